/*
 * Saves and restores the office state as a flat string map in which each field is its own JSON
 * string. Plain lists and maps go through LitJson directly, while lists of value objects go
 * through DecodeJsonList and GameDataUtility.EncodeJsonList. The design data is optional and is
 * marked by a sentinel string when absent.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreOfficeData : BaseVO
{
    public List<int> financeCardList;//拥有的财务卡数组
    public int changeFinanceCardValue;//更换财务卡消耗的值
    public List<int> useingSourceFCList;//正在使用的营业来源财务卡列表-所有正在生效的列表
    public List<int> useingCostFCList;//正在使用的spend花费来源财务卡列表
    public List<int> useingActivityFCList;//正在使用的activity活动来源财务卡列表
    public List<PropsComboVO> diyPropsComboList;//玩家设置的商品组合列表
    public Dictionary<string, int> caseBlueprintDic;//指订单有的设计品图id:0，指订单有的教材id:1，购买的创意id:2，商品主题企划书id:3
    public Dictionary<string, int> textBookDic;
    public Dictionary<string, int> ideaDic;
    public List<string> floorThemeList;
    public List<StoreOfficeAdvData> regionAdvList;//区域顾客招募
    /// <summary>
    /// May be null; it is then written as -1.
    /// </summary>
    public StoreOfficeDesignData designData;

    public override string DecodeJson()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("financeCardList", LitJson.JsonMapper.ToJson(this.financeCardList));
        dic.Add("changeFinanceCardValue", changeFinanceCardValue.ToString());
        dic.Add("useingSourceFCList", LitJson.JsonMapper.ToJson(this.useingSourceFCList));
        dic.Add("useingCostFCList", LitJson.JsonMapper.ToJson(this.useingCostFCList));
        dic.Add("useingActivityFCList", LitJson.JsonMapper.ToJson(this.useingActivityFCList));
        dic.Add("diyPropsComboList", DecodeJsonList(this.diyPropsComboList));
        dic.Add("caseBlueprintDic", LitJson.JsonMapper.ToJson(this.caseBlueprintDic));
        dic.Add("textBookDic", LitJson.JsonMapper.ToJson(this.textBookDic));
        dic.Add("ideaDic", LitJson.JsonMapper.ToJson(this.ideaDic));
        dic.Add("floorThemeList", LitJson.JsonMapper.ToJson(this.floorThemeList));
        // regionAdvList is stored under the key soaList, and EncodeDic reads it back from that
        // key.
        dic.Add("soaList", DecodeJsonList(regionAdvList));
        // A missing design is written as the string -1, which EncodeDic reads as no design.
        if (designData != null)
        {
            dic.Add("designData", designData.DecodeJson());
        }
        else
        {
            dic.Add("designData", "-1");
        }
        return LitJson.JsonMapper.ToJson(dic);
    }

    public override void EncodeJson(string jsonData)
    {
        Dictionary<string, string> dic = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        this.EncodeDic(dic);
    }

    /// <summary>
    /// Every key except useingActivityFCList must be present. A map that lacks that key gets an
    /// empty list instead of an exception.
    /// </summary>
    public override void EncodeDic(Dictionary<string, string> data)
    {
        this.financeCardList = GameDataUtility.EncodeJsonIntList(data["financeCardList"]);
        this.changeFinanceCardValue = int.Parse(data["changeFinanceCardValue"]);
        this.useingSourceFCList = GameDataUtility.EncodeJsonIntList(data["useingSourceFCList"]);
        this.useingCostFCList = GameDataUtility.EncodeJsonIntList(data["useingCostFCList"]);
        this.diyPropsComboList = GameDataUtility.EncodeJsonList<PropsComboVO>(data["diyPropsComboList"]);
        this.caseBlueprintDic = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(data["caseBlueprintDic"]);
        this.textBookDic = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(data["textBookDic"]);
        this.ideaDic = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(data["ideaDic"]);
        this.floorThemeList = LitJson.JsonMapper.ToObject<List<string>>(data["floorThemeList"]);
        this.regionAdvList = GameDataUtility.EncodeJsonList<StoreOfficeAdvData>(data["soaList"]);
        if (data.ContainsKey("useingActivityFCList"))
        {
            this.useingActivityFCList = GameDataUtility.EncodeJsonIntList(data["useingActivityFCList"]);
        }
        else
        {
            this.useingActivityFCList = new List<int>();
        }
        // On -1, designData is left as it was rather than set to null, so an instance that already
        // held a design keeps it.
        if (data["designData"] != "-1")
        {
            this.designData = new StoreOfficeDesignData();
            this.designData.EncodeJson(data["designData"]);
        }
    }
}
