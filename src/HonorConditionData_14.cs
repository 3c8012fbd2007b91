/*
 * Counts the distinct themes currently set on store floors. A floor theme change event calls
 * ReachCondition. MatchCondition collects the unique themeIDs of floors that have a theme and
 * compares how many there are with the threshold.
 */
using UnityEngine;
using System.Collections.Generic;

//使用过N种风格
public class HonorConditionData_14 : HonorConditionData
{
	private int count;

	public override void EncodeString(string str)
	{
		count = int.Parse(str);
	}
	
	public override void RegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().AddListener("STORE_FLOOR_THEME_CHANGE", OnTriggerConditionHandle);
	}

	public override void UnRegisterCondition()
	{
		BaseSingle<EventManager>.GetInstance().RemoveListener("STORE_FLOOR_THEME_CHANGE", OnTriggerConditionHandle);
	}

	private void OnTriggerConditionHandle(EventData eda)
	{
		ReachCondition();
	}

	public override bool MatchCondition()
	{
		List<int> usedThemeIDList = new List<int>();
		List<StoreFloorEntityData> sfEtyList = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();
		foreach (StoreFloorEntityData data in sfEtyList)
		{
			// The Contains check keeps duplicates out: floors themed 4, 4 and 7 give two distinct
			// themes, so count 2 matches and count 3 does not.
			if (data.HasTheme() && !usedThemeIDList.Contains(data.themeID))
			{
				usedThemeIDList.Add(data.themeID);
			}
		}
		if (usedThemeIDList.Count >= count) return true;
		return false;
	}
}
