/*
 * Keeps one case supplier's saved state: its config entry, new case ids, per-case sell counts
 * keyed by the id as a string, and a string-keyed preference store. Setting id also loads the
 * config entry. DecodeJson writes each collection as a nested JSON string inside one flat string
 * map, and EncodeJson parses that map back through EncodeDic.
 */
using System.Collections.Generic;
using System;
using LitJson;

public class CaseSupplierData : BaseVO
{
    public CaseSupplierVO csVO;
    public List<int> newCaseList;
    public Dictionary<string, int> sellCaseDic;

    public Dictionary<string, string> dataPrefs;

    /// <summary>
    /// Hides the base id, so csVO is refreshed from ConfigManager on every assignment through this
    /// type, including in EncodeDic.
    /// </summary>
    public new int id
    {
        get
        {
            return base.id;
        }
        set
        {
            csVO = BaseSingle<ConfigManager>.GetInstance().GetCaseSupplierVO(value);
            base.id = value;
        }
    }

    public CaseSupplierData() : base()
    {
        dataPrefs = new Dictionary<string, string>();
        newCaseList = new List<int>();
        sellCaseDic = new Dictionary<string, int>();
    }

    /// <summary>
    /// Leaves the collections null, so the methods below can't run until EncodeDic assigns new
    /// ones.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();
        newCaseList.Clear();
        newCaseList = null;
        dataPrefs.Clear();
        dataPrefs = null;
        sellCaseDic.Clear();
        sellCaseDic = null;
        csVO = null;
    }

    /// <summary>
    /// The flag is just whether the "isOpen" key exists, so it is saved and restored with
    /// dataPrefs.
    /// </summary>
    public bool IsOpen
    {
        get
        {
            return dataPrefs.ContainsKey("isOpen");
        }
        set
        {
            if (value)
            {
                dataPrefs["isOpen"] = "";
            }
            else
            {
                dataPrefs.Remove("isOpen");
            }
        }
    }

    public void AddSellCase(int id, int count)
    {
        sellCaseDic[id.ToString()] = count;
    }

    public void AddNewCase(int id)
    {
        if (!newCaseList.Contains(id))
        {
            newCaseList.Add(id);
        }
    }

    /// <summary>
    /// An unknown id gives 0, the default TryGetValue leaves in count.
    /// </summary>
    public int GetSellCaseCount(int id)
    {
        string key = id.ToString();
        int count;
        sellCaseDic.TryGetValue(key, out count);
        return count;
    }

    /// <summary>
    /// Ids with no entry are ignored, and no floor is applied: a count of 2 minus 3 is stored as
    /// -1.
    /// </summary>
    public void SubSellCaseCount(int id, int value)
    {
        string key = id.ToString();
        int count;
        if (sellCaseDic.TryGetValue(key, out count))
        {
            count -= value;
            sellCaseDic[key] = count;
        }
    }

    public override string DecodeJson()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("id", id.ToString());
        data.Add("newList", LitJson.JsonMapper.ToJson(newCaseList));
        data.Add("dataPrefs", LitJson.JsonMapper.ToJson(dataPrefs));
        data.Add("sellCaseDic", LitJson.JsonMapper.ToJson(sellCaseDic));
        return LitJson.JsonMapper.ToJson(data);
    }

    public override void EncodeJson(string jsonData)
    {
        Dictionary<string, string> data = JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        EncodeDic(data);
    }

    public override void EncodeDic(Dictionary<string, string> data)
    {
        id = int.Parse(data["id"]);
        newCaseList = GameDataUtility.EncodeJsonIntList(data["newList"]);
        dataPrefs = JsonMapper.ToObject<Dictionary<string, string>>(data["dataPrefs"]);
        sellCaseDic = JsonMapper.ToObject<Dictionary<string, int>>(data["sellCaseDic"]);
    }
}
