using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 陈列柜移除
/// </summary>
public class VisitorConditionData_515 : VisitorConditionData
{
    /// <summary>
    ///     陈列柜
    /// </summary>
    private List<int> caseList;

    /// <summary>
    /// With 与 every listed case must be absent; any other value means one absent case is enough.
    /// </summary>
    private ConditionLogicType logicType;

    /// <summary>
    /// Format is "floor_id^id^..._logic"; the logic code is taken from arr[2] before arr is
    /// overwritten.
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
    /// The store-wide path reads the case info dictionary and treats a case as placed when its
    /// casePosList is non-empty. The floor path looks only at active case entities on the given
    /// floor.
    /// </summary>
    public override bool MatchCondition(StoreFloorEntityData sfEtyDA,
        StoreVisitorInfoData sviDA)
    {
        List<StoreInsideCaseEntityData> caseEtyDataList;
        if (sfEtyDA == null)
        {
            var storeCaseInfoDataDic =
                  BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoDic();
            // Fails on the first listed id that is placed somewhere. Ids absent from the
            // dictionary are skipped, so a list of only unknown ids passes.
            if (logicType == ConditionLogicType.与)
            {
                foreach (var caseID in caseList)
                {
                    StoreCaseInfoData caseDA;
                    if (storeCaseInfoDataDic.TryGetValue(caseID,
                        out caseDA))
                    {
                        if (caseDA.casePosList.Count > 0)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            else
            {
                // Passes on the first listed id that is in the dictionary and has no position.
                // Unlike the item version, an id missing from the dictionary does not count as
                // removed here.
                foreach (var caseID in caseList)
                {
                    StoreCaseInfoData caseDA;
                    if (storeCaseInfoDataDic.TryGetValue(caseID, out caseDA))
                    {
                        if (caseDA.casePosList.Count <= 0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        caseEtyDataList = sfEtyDA.caseEtyList;

        // On one floor, OR passes when at least one listed id has no active case on this floor.
        if (logicType == ConditionLogicType.或)
        {
            // The copy keeps caseList intact. Each active case strikes one occurrence of its id,
            // so for caseList [4, 9] and only case 4 active the copy ends as [9] and the check
            // passes.
            var listCase = new List<int>(caseList);
            foreach (var item in caseEtyDataList)
            {
                if (item.IsActivity)
                {
                    listCase.Remove(item.sciDA.id);
                }
            }
            return listCase.Count > 0;
        }
        else
        {
            // AND fails if any listed id has an active case here. An empty floor passes.
            foreach (var item in caseEtyDataList)
            {
                if (item.IsActivity && caseList.Contains(item.sciDA.id))
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Same text layout as the placement condition, with template key "28_32". Case names are
    /// separated by commas, the any-of suffix is added for 或, and a full stop ends the text.
    /// </summary>
    public override string GetConditionInfo()
    {
        string str = BaseSingle<ConfigManager>
            .GetInstance()
            .gameTextDic["28_32"];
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
