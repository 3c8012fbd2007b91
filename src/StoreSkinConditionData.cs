/*
 * Factory and range test for store skin conditions: types 600 to 699 map by reflection to classes
 * named StoreSkinConditionData_ followed by the number.
 */
using UnityEngine;
using System.Reflection;

public abstract class StoreSkinConditionData : DynamicConditionData 
{
	public static BaseConditionData GetConditionData(StoreConditionType type)
	{
		return Assembly.GetExecutingAssembly().CreateInstance("StoreSkinConditionData_" + (int)type) as BaseConditionData;
	}

	public static bool IsConditionData(int type)
	{
		if (type >= 600 && type <= 699)
		{
			return true;
		}

		return false;
	}
}
