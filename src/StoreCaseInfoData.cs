/*
 * Keeps the player's record of one case type: how many are owned, where each placed copy stands,
 * and whether it is newly unlocked. Positions are strings of the form "floor,caseIndex", which
 * OnShelves and OffShelves add and remove while also setting the case's build time. DecodeJson
 * writes the record as a flat JSON object of strings, and EncodeJson or EncodeDic read it back. On
 * reading, id is set through the property so the matching config is reloaded.
 */
using System.Collections.Generic;
using LitJson;

public class StoreCaseInfoData : BaseVO
{
    /// <summary>
    /// 商店家具配置
    /// </summary>
    public CaseVO caseVO;

    /// <summary>
    /// 库存数量
    /// </summary>
    public int storeCount;

    /// <summary>
    /// 设施位置
    /// (floor, index)
    /// </summary>
    public List<string> casePosList;

    /// <summary>
    /// 是否为新解锁
    /// true:新解锁
    /// false:已记录
    /// </summary>
    public bool isNew;

    public new int id
    {
        get
        {
            return base.id;
        }
        set
        {
            // Setting id also loads the matching case config, so id must be assigned before caseVO
            // is read.
            caseVO = BaseSingle<ConfigManager>.GetInstance().GetCaseVO(value);
            base.id = value;
        }
    }

    public StoreCaseInfoData()
    {
        casePosList = new List<string>();
    }

    public override void CleanUp()
    {
        base.CleanUp();
        caseVO = null;
        if (casePosList != null)
        {
            casePosList.Clear();
            casePosList = null;
        }
    }

    /// <summary>
    /// 剩余库存数量
    /// </summary>
    public int RemainCount
    {
        get
        {
            // Owned minus placed: a storeCount of 3 with two positions recorded gives 1.
            return storeCount - casePosList.Count;
        }
    }

    public int OnStoreCount
    {
        get
        {
            return casePosList.Count;
        }
    }


    public string NewName
    {
        get
        {
            return "newCase_" + id;
        }
    }

    /// <summary>
    /// 增加位置记录
    /// </summary>
    /// <param name="floor">楼层</param>
    /// <param name="index">位置姿态下标</param>
    public void OnShelves(StoreBaseCaseEntityData sbcEtyDA)
    {
        string posStr = sbcEtyDA.floorIndex + "," + sbcEtyDA.caseIndex;
        // A position already recorded is not added twice, but the build time is still reset.
        if (casePosList.IndexOf(posStr) == -1)
        {
            casePosList.Add(posStr);
        }
        //建造时间设置
        sbcEtyDA.buildTime = ClerkFormulaUtility.StoreCaseBuildingTime();
    }

    /// <summary>
    /// 下架位置记录
    /// </summary>
    /// <param name="floor"></param>
    /// <param name="index"></param>
    public void OffShelves(StoreBaseCaseEntityData sbcEtyDA)
    {
        string posStr = sbcEtyDA.floorIndex + "," + sbcEtyDA.caseIndex;
        // Removing a position that is not recorded changes nothing except clearing the build time.
        casePosList.Remove(posStr);
        //当前位置没有建造中的物体,建造时间设置
        sbcEtyDA.buildTime = 0;
    }

    public override string DecodeJson()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("id", id.ToString());
        dic.Add("storeCount", storeCount.ToString());
        // The position list is nested as a JSON string inside the flat string dictionary.
        dic.Add("casePosList", JsonMapper.ToJson(casePosList));
        dic.Add("isNew", isNew ? "1" : "0");
        return JsonMapper.ToJson(dic);
    }

    public override void EncodeJson(string jsonData)
    {
        Dictionary<string, string> dic = JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        EncodeDic(dic);
    }

    public override void EncodeDic(Dictionary<string, string> data)
    {
        id = int.Parse(data["id"]);
        storeCount = int.Parse(data["storeCount"]);
        casePosList = JsonMapper.ToObject<List<string>>(data["casePosList"]);
        // Any value other than "1" reads as not new, and records already seen are added to the
        // illustration collection on load.
        isNew = data["isNew"] == "1" ? true : false;
        if (isNew == false)
        {
            BaseSingle<GlobalDataManager>.GetInstance().AddCaseIllustrations(id);
        }
    }
}
