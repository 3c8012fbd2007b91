/*
 * Base class and factory for visitor conditions: types 500 to 599 map by reflection to
 * VisitorConditionData_ followed by the number. Subclasses override the per-floor MatchCondition
 * and GetConditionInfo.
 */
using System.Reflection;

public class VisitorConditionData : BaseConditionData
{
	/// <summary>
	/// Subclasses set this in EncodeString.
	/// </summary>
	public int floorIndex;

	public static BaseConditionData GetConditionData(StoreConditionType type)
	{
		return Assembly.GetExecutingAssembly().CreateInstance("VisitorConditionData_" + (int)type) as BaseConditionData;
	}

	public static bool IsConditionData(int type)
	{
		if (type >= 500 && type <= 599)
		{
			return true;
		}

		return false;
	}

	public override bool MatchCondition()
	{
		return true;
	}

	public virtual bool MatchCondition(StoreFloorEntityData sfEtyDA, StoreVisitorInfoData sviDA)
	{
		return true;
	}

	public virtual string GetConditionInfo()
	{
		return "";
	}
}
