/*
 * Holds the state of one design job as named ints in dataPrefs, plus a rateDic that this code only
 * stores and restores. The typed properties read missing keys as defaults, and IdeaVO resolves the
 * stored idea through ConfigManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreOfficeDesignData : BaseVO
{
    public Dictionary<string, int> rateDic;
    public Dictionary<string, int> dataPrefs;

    public StoreOfficeDesignData()
    {
        dataPrefs = new Dictionary<string, int>();
        rateDic = new Dictionary<string, int>();
    }

    /// <summary>
    /// Both dictionaries end up null, so the properties fail until EncodeDic assigns new ones.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();
        if (dataPrefs != null)
        {
            dataPrefs.Clear();
            dataPrefs = null;
        }
        if (rateDic != null)
        {
            rateDic.Clear();
            rateDic = null;
        }
    }

    public int StartTime
    {
        get
        {
            int value;
            dataPrefs.TryGetValue("StartTime", out value);
            return value;
        }

        set
        {
            dataPrefs["StartTime"] = value;
        }
    }

    public int CostDay
    {
        get
        {
            int value;
            dataPrefs.TryGetValue("CostDay", out value);
            return value;
        }

        set
        {
            dataPrefs["CostDay"] = value;
        }
    }

    /// <summary>
    /// Unlike StartTime and CostDay, a missing IdeaId reads as -1 rather than 0.
    /// </summary>
    public int IdeaId
    {
        get
        {
            int value;
            if (!dataPrefs.TryGetValue("IdeaId", out value))
                value = -1;
            return value;
        }

        set
        {
            dataPrefs["IdeaId"] = value;
        }
    }

    public IdeaVO IdeaVO
    {
        get
        {
            int ideaId = IdeaId;
            // Only positive ids are looked up, so both a missing id (-1) and 0 give null.
            if (ideaId > 0)
                return BaseSingle<ConfigManager>.GetInstance().GetIdeaVO(ideaId);
            return null;
        }
    }

    #region 重写父类方法

    public override string DecodeJson()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("rateDic", LitJson.JsonMapper.ToJson(this.rateDic));
        dic.Add("dataPrefs", LitJson.JsonMapper.ToJson(this.dataPrefs));
        return LitJson.JsonMapper.ToJson(dic);
    }

    public override void EncodeJson(string jsonData)
    {
        Dictionary<string, string> dic = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        this.EncodeDic(dic);
    }

    /// <summary>
    /// Replaces both dictionaries with the parsed ones; both keys must be present.
    /// </summary>
    public override void EncodeDic(Dictionary<string, string> data)
    {
        this.rateDic = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(data["rateDic"]);
        this.dataPrefs = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(data["dataPrefs"]);
    }

    #endregion
}
