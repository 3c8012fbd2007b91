/*
 * Tracks customer recruiting for one region and keeps its state as named ints in dataPrefs. The
 * visitor lists combine the region's configured visitors, the player's visitor records and a level
 * from the store effects. FindNewVisitor draws a random id from the list of visitors not yet
 * obtained.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreOfficeAdvData : BaseVO
{
    public Dictionary<string, int> dataPrefs = null;

    public StoreOfficeAdvData()
    {
        dataPrefs = new Dictionary<string, int>();
    }

    /// <summary>
    /// After CleanUp, dataPrefs is null, so the properties fail until EncodeDic assigns a new
    /// dictionary.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();
        if (dataPrefs != null)
        {
            dataPrefs.Clear();
            dataPrefs = null;
        }
    }

    public int RegionId
    {
        get
        {
            // A missing key reads as 0.
            int value;
            dataPrefs.TryGetValue("RegionId", out value);
            return value;
        }

        set
        {
            dataPrefs["RegionId"] = value;
        }
    }

    public bool IsFinding
    {
        // Only whether the key exists matters; the stored 1 is never read.
        get
        {
            return dataPrefs.ContainsKey("IsFinding");
        }

        set
        {
            if (value == true)
                dataPrefs["IsFinding"] = 1;
            else
                dataPrefs.Remove("IsFinding");
        }
    }

    public int SearchRate
    {
        get
        {
            int value = 0;
            dataPrefs.TryGetValue("SearchRate", out value);
            return value;
        }

        set
        {
            dataPrefs["SearchRate"] = value;
        }
    }

    public string GetRegionName()
    {
        return BaseSingle<ConfigManager>.GetInstance().GetRegionVO(RegionId).name;
    }

    /// <summary>
    /// The loop runs at most once. It returns a random candidate id, with Random.Range excluding
    /// the upper bound, or -1 when no visitor is left.
    /// </summary>
    public int FindNewVisitor()
    {
        List<VisitorVO> vvoList = GetUnFindVisitorList();
        while (vvoList.Count > 0)
        {
            return vvoList[UnityEngine.Random.Range(0, vvoList.Count)].id;
        }
        return -1;
    }

    /// <summary>
    /// A visitor with no record is offered if its purchase level is 1 or equals the effect level,
    /// and level 5 admits every level; e.g. at level 3 an unrecorded level-2 visitor is skipped. A
    /// recorded visitor is offered whenever it is not yet obtained, whatever its level.
    /// </summary>
    public List<VisitorVO> GetUnFindVisitorList()
    {
        List<VisitorVO> vvoList = new List<VisitorVO>();
        List<VisitorVO> allList = BaseSingle<ConfigManager>.GetInstance().GetVisitorWithRegion(this.RegionId);
        Dictionary<int, StoreVisitorInfoData> vidt = BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic();
        //获取发掘顾客消费等级等级
        int lv = BaseSingle<StoreEffectExecuteManager>.GetInstance().Get发掘顾客等级等级();
        StoreVisitorInfoData sviData = null;
        foreach (VisitorVO vvo in allList)
        {

            if (!vidt.TryGetValue(vvo.id, out sviData))
            {
                if (vvo.purchaseLv == 1)
                {
                    vvoList.Add(vvo);
                }
                else if (lv == 5 || vvo.purchaseLv == lv)
                {
                    vvoList.Add(vvo);
                }
            }
            else
            {
                if (!sviData.IsGet)
                {
                    vvoList.Add(vvo);
                }
            }

        }
        return vvoList;
    }

    /// <summary>
    /// Returns the region's visitors whose record is marked as obtained; unrecorded visitors are
    /// never included.
    /// </summary>
    public List<VisitorVO> GetFindVisitorList()
    {
        List<VisitorVO> vvoList = new List<VisitorVO>();
        List<VisitorVO> allList = BaseSingle<ConfigManager>.GetInstance().GetVisitorWithRegion(this.RegionId);
        Dictionary<int, StoreVisitorInfoData> vidt = BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic();
        StoreVisitorInfoData sviData = null;
        foreach (VisitorVO vvo in allList)
        {
            if (vidt.TryGetValue(vvo.id, out sviData) && sviData.IsGet)
            {
                vvoList.Add(vvo);
            }
        }
        return vvoList;
    }

    #region 重写父类方法

    /// <summary>
    /// dataPrefs is nested as its own JSON string inside the outer string map, and EncodeDic parses
    /// it back in a second step.
    /// </summary>
    public override string DecodeJson()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("dataPrefs", LitJson.JsonMapper.ToJson(this.dataPrefs));
        return LitJson.JsonMapper.ToJson(dic);
    }

    public override void EncodeJson(string jsonData)
    {
        Dictionary<string, string> dic = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        this.EncodeDic(dic);
    }

    public override void EncodeDic(Dictionary<string, string> data)
    {
        this.dataPrefs = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(data["dataPrefs"]);
    }
    #endregion
}
