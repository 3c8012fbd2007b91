/*
 * Checks whether listed display case types are placed, either anywhere in the store or on one
 * floor, with all-of or any-of logic. EncodeString reads floor, case ids and logic code.
 * MatchCondition works from the store's case info dictionary when no floor is passed, and from
 * that floor's active case entities when one is. GetConditionInfo lists the case names in a text
 * template.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 部分陈列柜摆放
/// </summary>
public class VisitorConditionData_503 : VisitorConditionData
{
    /// <summary>
    ///     陈列柜
    /// </summary>
    private List<int> caseList;

    /// <summary>
    /// With 与 every listed case id must be present; any other value means one present id is enough.
    /// </summary>
    private ConditionLogicType logicType;

    /// <summary>
    /// Same layout as the item conditions: "floor_id^id^..._logic". The logic code is taken from
    /// arr[2] before arr is overwritten by the id split.
    /// </summary>
    public override void EncodeString(string str)
    {
        string[] arr = str.Split('_');
        floorIndex = int.Parse(arr[0]);
        logicType = (ConditionLogicType)int.Parse(arr[2]);
        arr = arr[1].Split('^');
        caseList = new List<int>();
        for (int i = 0; i < arr.Length; ++i)
        {
            caseList.Add(int.Parse(arr[i]));
        }
    }

    /// <summary>
    /// An empty case list gives true on the 与 paths and false on the others.
    /// </summary>
    public override bool MatchCondition(StoreFloorEntityData sfEtyDA,
        StoreVisitorInfoData sviDA)
    {
        List<StoreInsideCaseEntityData> caseEtyDataList;
        if (sfEtyDA == null)
        {
            var storeCaseInfoDataDic =
                BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoDic();
            if (logicType == ConditionLogicType.与)
            {
                // Works on a copy so caseList survives between calls. Each case info that has at
                // least one placed position strikes its id off the copy, and the condition passes
                // once nothing is left.
                var listCase = new List<int>(caseList);
                foreach (var caseDA in storeCaseInfoDataDic.Values)
                {
                    if (caseDA.casePosList.Count > 0)
                    {
                        listCase.Remove(caseDA.id);
                    }
                }
                return listCase.Count <= 0;
            }
            else
            {
                foreach (var caseDA in storeCaseInfoDataDic.Values)
                {
                    if (caseList.Contains(caseDA.id) && caseDA.casePosList.Count > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        // The floor path does not check IsBuilding; it reads the floor's case entities as they
        // are.
        caseEtyDataList = sfEtyDA.caseEtyList;

        if (logicType == ConditionLogicType.与)
        {
            // Each active case removes one occurrence of its id. An id listed twice therefore
            // needs two active cases of that id before the list empties.
            var listCase = new List<int>(caseList);
            foreach (var item in caseEtyDataList)
            {
                if (item.IsActivity)
                {
                    listCase.Remove(item.sciDA.id);
                }
            }
            return listCase.Count <= 0;
        }
        else
        {
            foreach (var item in caseEtyDataList)
            {
                if (item.IsActivity && caseList.Contains(item.sciDA.id))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Builds the text from the template at key "28_20", fills the floor placeholder for -1, 0 and
    /// 1, and appends the comma-separated case names. The any-of suffix is added only for 或, and a
    /// full stop ends the text.
    /// </summary>
    public override string GetConditionInfo()
    {
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_20"];
        if (floorIndex == -1)
        {
            str = str.Replace(
                "[floorIndex]",
                BaseSingle<ConfigManager>
                    .GetInstance()
                    .gameTextDic["28_15"]);
        }
        else if (floorIndex == 0)
        {
            str = str.Replace(
                "[floorIndex]",
                BaseSingle<ConfigManager>
                    .GetInstance()
                    .gameTextDic["28_16"]);
        }
        else if (floorIndex == 1)
        {
            str = str.Replace("[floorIndex]", "");
        }
        for (int i = 0; i < caseList.Count; ++i)
        {
            str += BaseSingle<ConfigManager>
                .GetInstance()
                .GetCaseVO(caseList[i])
                .ColorName;
            if (i != caseList.Count - 1)
            {
                str += ",";
            }
        }
        if (logicType == ConditionLogicType.或)
        {
            str += BaseSingle<ConfigManager>
                .GetInstance()
                .gameTextDic["28_18"];
        }
        str += "。";
        return str;
    }
}
