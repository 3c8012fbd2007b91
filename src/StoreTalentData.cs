/*
 * Holds the store's talent state and the bonuses talents grant, and turns all of it into one save
 * string and back. Every bonus property reads and writes a named entry in dataPrefs. Integers are
 * kept as they are, and fractional rates are kept as whole hundredths, so the whole set saves as
 * one int map. DecodeJson builds nested JSON: each TalentData and each int list is serialized to
 * its own string first, and the outer map holds those strings. EncodeJson parses the outer map,
 * and EncodeDic undoes each inner layer, rebuilding storeTalentDic and finding currTalent again by
 * id.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
/// <summary>
/// 店铺天赋数据
/// </summary>

public class StoreTalentData : BaseVO
{
	//天赋数据字典
    public Dictionary<string, TalentData> storeTalentDic;
    //当前天赋
    public TalentData currTalent;
    //这里要存的值都要通游戏存档
    public Dictionary<string, int> dataPrefs;
    //补充记录列表
    public Dictionary<string, List<int>> dataPrefsList;

    /// <summary>
    /// Only the two pref dictionaries are created here. storeTalentDic and currTalent stay null
    /// until EncodeDic runs or other code assigns them. DecodeJson loops over storeTalentDic, so it
    /// needs a value first.
    /// </summary>
    public StoreTalentData()
    {
        dataPrefs = new Dictionary<string, int>();
        dataPrefsList = new Dictionary<string, List<int>>();
    }

    public override void CleanUp()
    {
        base.CleanUp();

        // After these nulls, every bonus property throws NullReferenceException. Only EncodeDic,
        // which assigns new dictionaries, makes the object usable again.
        dataPrefs.Clear();
        dataPrefs = null;
        dataPrefsList.Clear();
        dataPrefsList = null;
    }


    /// <summary>
    /// 开局时增加的现金
    /// </summary>
    public int firstVisitAddCash
    {
        // The indexer throws KeyNotFoundException when the key was never set or loaded, so this
        // getter and every other plain getter need the key present. Only floorToStorageRatio and
        // recoveryCaseBlueprintRate fall back to 0.
        get { return dataPrefs["firstVisitAddCash"]; }
        set { dataPrefs["firstVisitAddCash"] = value; }
    }

    /// <summary>
    /// 商品区增加的人气数值
    /// </summary>
    public int floorPopAddValue
    {
        get { return dataPrefs["floorPopAddValue"]; }
        set { dataPrefs["floorPopAddValue"] = value; }
    }
    /// <summary>
    ///  商品区人气增加比率
    /// </summary>
    public float floorPopAddRate
    {
        // Rates are saved as whole hundredths, so a stored 15 reads back as 0.15.
        get { return dataPrefs["floorPopAddRate"] * 0.01f; }
        // The cast truncates toward zero, so precision below 0.01 is lost. Setting 0.157 stores 15
        // and reads back as 0.15, and -0.157 stores -15.
        set { dataPrefs["floorPopAddRate"] = (int)(value * 100); }
    }

    /// <summary>
    /// 固定开支(每天)的数值
    /// </summary>
    public int caseMaintainCostAddValue
    {
        get { return dataPrefs["caseMaintainCostAddValue"]; }
        set { dataPrefs["caseMaintainCostAddValue"] = value; }
    }
    /// <summary>
    /// 固定开支(每天)的比率
    /// </summary>
    public float caseMaintainCostAddRate
    {
        get { return dataPrefs["caseMaintainCostAddRate"] * 0.01f; }
        set { dataPrefs["caseMaintainCostAddRate"] = (int)(value * 100); }
    }

    /// <summary>
    /// 每天交给国家投入税务的增加值
    /// </summary>
    public int totalTaxAddValue
    {
        get { return dataPrefs["totalTaxAddValue"]; }
        set { dataPrefs["totalTaxAddValue"] = value; }
    }
    /// <summary>
    /// 每天交给国家投入税务的增加比率
    /// </summary>
    public float totalTaxAddRate
    {
        get { return dataPrefs["totalTaxAddRate"] * 0.01f; }
        set { dataPrefs["totalTaxAddRate"] = (int)(value * 100); }
    }

    /// <summary>
    /// 每天交给国家投入租金的增加值
    /// </summary>
    public int totalRentAddValue
    {
        get { return dataPrefs["totalRentAddValue"]; }
        set { dataPrefs["totalRentAddValue"] = value; }
    }
    /// <summary>
    /// 每天交给国家投入租金的增加比率
    /// </summary>
    public float totalRentAddRate
    {
        get { return dataPrefs["totalRentAddRate"] * 0.01f; }
        set { dataPrefs["totalRentAddRate"] = (int)(value * 100); }
    }


    /// <summary>
    /// 设计成本的增加值
    /// </summary>
    public int designCostAddValue
    {
        get { return dataPrefs["designCostAddValue"]; }
        set { dataPrefs["designCostAddValue"] = value; }
    }
    /// <summary>
    /// 设计成本的增加比率
    /// </summary>
    public float designCostAddRate
    {
        get { return dataPrefs["designCostAddRate"] * 0.01f; }
        set { dataPrefs["designCostAddRate"] = (int)(value * 100); }
    }

    /// <summary>
    /// 设计时间的增加值
    /// </summary>
    public int designTimeAddValue
    {
        get { return dataPrefs["designTimeAddValue"]; }
        set { dataPrefs["designTimeAddValue"] = value; }
    }


    /// <summary>
    /// 销售道具价格的增加值
    /// </summary>
    public int sellPropPriceAddValue
    {
        get { return dataPrefs["sellPropPriceAddValue"]; }
        set { dataPrefs["sellPropPriceAddValue"] = value; }
    }
    /// <summary>
    /// 销售道具价格的增加比率
    /// </summary>
    public float sellPropPriceAddRate
    {
        get { return dataPrefs["sellPropPriceAddRate"] * 0.01f; }
        set { dataPrefs["sellPropPriceAddRate"] = (int)(value * 100); }
    }


    /// <summary>
    ///  采购道具价格的增加比率
    /// </summary>
    public float signPropPriceAddRate
    {
        get { return dataPrefs["signPropPriceAddRate"] * 0.01f; }
        set { dataPrefs["signPropPriceAddRate"] = (int)(value * 100); }
    }

    /// <summary>
    /// 收到客人满意反馈的概率的增加比率
    /// </summary>
    public float feedbackGoodEffectAddRate
    {
        get { return dataPrefs["feedbackGoodEffectAddRate"] * 0.01f; }
        set { dataPrefs["feedbackGoodEffectAddRate"] = (int)(value * 100); }
    }

    /// <summary>
    /// 店员的满意反馈的增加值
    /// </summary>
    public int clerkGoodFeedbackAddValue
    {
        get { return dataPrefs["clerkGoodFeedbackAddValue"]; }
        set { dataPrefs["clerkGoodFeedbackAddValue"] = value; }
    }
    /// <summary>
    /// 店员的不满意反馈的增加值
    /// </summary>
    public int clerkBadFeedbackAddValue
    {
        get { return dataPrefs["clerkBadFeedbackAddValue"]; }
        set { dataPrefs["clerkBadFeedbackAddValue"] = value; }
    }

    /// <summary>
    /// 顾客的满意反馈的增加值
    /// </summary>
    public int visitorGoodFeedbackAddValue
    {
        get { return dataPrefs["visitorGoodFeedbackAddValue"]; }
        set { dataPrefs["visitorGoodFeedbackAddValue"] = value; }
    }


    /// <summary>
    /// 顾客的不满意反馈的增加值
    /// </summary>
    public int visitorBadFeedbackAddValue
    {
        get { return dataPrefs["visitorBadFeedbackAddValue"]; }
        set { dataPrefs["visitorBadFeedbackAddValue"] = value; }
    }
    /// <summary>
    /// 辞退店员时给予的补偿增加率
    /// </summary>
    public float fireClerkAddRate
    {
        get { return dataPrefs["fireClerkAddRate"] * 0.01f; }
        set { dataPrefs["fireClerkAddRate"] = (int)(value * 100); }
    }

    /// <summary>
    /// 寻找客人时给予现金增加值
    /// </summary>
    public int findVisitorAddValue
    {
        get { return dataPrefs["findVisitorAddValue"]; }
        set { dataPrefs["findVisitorAddValue"] = value; }
    }

    /// <summary>
    /// 让店员掌握技能的核心技能点数的增加值
    /// </summary>
    public int clerkGetSkillAddValue
    {
        get { return dataPrefs["clerkGetSkillAddValue"]; }
        set { dataPrefs["clerkGetSkillAddValue"] = value; }
    }
    /// <summary>
    /// 让店员掌握技能的管理技能点数的增加值
    /// </summary>
    public int clerkGetMgrSkillAddValue
    {
        get { return dataPrefs["clerkGetMgrSkillAddValue"]; }
        set { dataPrefs["clerkGetMgrSkillAddValue"] = value; }
    }


    /// <summary>
    /// 让店员进入熟练度等级训练的增加值
    /// </summary>
    public int trainClerkAddRateValue
    {
        get { return dataPrefs["trainClerkAddRateValue"]; }
        set { dataPrefs["trainClerkAddRateValue"] = value; }
    }
    /// <summary>
    ///  让店员进入熟练度等级训练的增加的比率
    /// </summary>
    public float trainClerkAddRateRate
    {
        get { return dataPrefs["trainClerkAddRateRate"] * 0.01f; }
        set { dataPrefs["trainClerkAddRateRate"] = (int)(value * 100); }
    }
	
	 /// <summary>
    /// 让店员情绪状态为满意时素质增加的系数
    /// </summary>
    public float clerkGoodMoodAddAbilitycoefficient
    {
        get { return dataPrefs["clerkGoodMoodAddAbilitycoefficient"] * 0.01f; }
        set { dataPrefs["clerkGoodMoodAddAbilitycoefficient"] = (int)(value * 100); }
    }
	
    /// <summary>
    /// 让店员的工资增加的比率
    /// </summary>
    public float clerkSalaryAddRate
    {
        get { return dataPrefs["clerkSalaryAddRate"] * 0.01f; }
        set { dataPrefs["clerkSalaryAddRate"] = (int)(value * 100); }
    }


    /// <summary>
    /// 让店员有潜能的概率的增加的比率
    /// </summary>
    public float clerkPotentialAddRate
    {
        get { return dataPrefs["clerkPotentialAddRate"] * 0.01f; }
        set { dataPrefs["clerkPotentialAddRate"] = (int)(value * 100); }
    }
	
	
    /// <summary>
    /// 商品区到仓库货品的转移比率增加(0-100)
    /// </summary>
    public int floorToStorageRatio
    {
        // Unlike the getters above, this one reads with TryGetValue, so a missing key yields 0
        // instead of throwing. The 0-100 range in the summary is not checked by the setter.
        get {
            int result = 0;
            dataPrefs.TryGetValue("floorToStorageRatio", out result);
            return result; 
        }
        set { dataPrefs["floorToStorageRatio"] = value; }
    }

    /// <summary>
    /// 怪盗回收设计图几率的增加(0-100)
    /// </summary>
    public int recoveryCaseBlueprintRate
    {
        get {
            int result = 0;
            dataPrefs.TryGetValue("recoveryCaseBlueprintRate", out result);
            return result;
        }
        set { dataPrefs["recoveryCaseBlueprintRate"] = value; }
    }


    public override string DecodeJson()
    {
        // The outer map holds only strings, so each inner structure is serialized to its own JSON
        // string first, and the result nests JSON inside JSON strings.
        Dictionary<string, string> result = new Dictionary<string, string>();

        Dictionary<string, string> tDic = new Dictionary<string, string>();
        foreach (string key in storeTalentDic.Keys)
        {
            // Each talent writes itself through TalentData.DecodeJson, so its field layout is
            // defined there. Keys are copied unchanged, so EncodeDic can restore the same
            // dictionary keys.
            tDic.Add(key, storeTalentDic[key].DecodeJson());
        }

        result.Add("tDic", JsonMapper.ToJson(tDic));


        // Only the talent id is saved, not the object. -1 marks that there is no current talent,
        // and EncodeDic turns it back into null.
        if (currTalent == null)
        {
            result.Add("currTalent", "-1");
        }
        else
        {
            result.Add("currTalent", currTalent.id.ToString());
        }

        // dataPrefs already maps strings to ints, so it goes to JSON in one step, with the rates
        // in it as their hundredths integers.
        result.Add("dataPrefs", JsonMapper.ToJson(dataPrefs));

        Dictionary<string, string> dataPrefsList1 = new Dictionary<string, string>();
        // Each int list becomes its own JSON string under the same key, matching the per-key parse
        // in EncodeDic.
        foreach (var key in dataPrefsList.Keys)
        {
            dataPrefsList1.Add(key, JsonMapper.ToJson(dataPrefsList[key]));
        }
        result.Add("dataPrefsList", JsonMapper.ToJson(dataPrefsList1));

        return JsonMapper.ToJson(result);
    }

    public override void EncodeJson(string jsonData)
    {
        // Only the outer layer is parsed here and EncodeDic does the rest, so a caller that
        // already holds the outer map can call EncodeDic directly.
        Dictionary<string, string> data = JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        EncodeDic(data);
    }

    public override void EncodeDic(Dictionary<string, string> data)
    {
        // The keys currTalent, tDic, dataPrefs and dataPrefsList must all be present in data, or
        // the indexer throws KeyNotFoundException. int.Parse throws FormatException on a
        // non-numeric id.
        int currTalentID = int.Parse(data["currTalent"]);
        Dictionary<string, string> tDic = JsonMapper.ToObject<Dictionary<string, string>>(data["tDic"]);

        // A new dictionary replaces the old one, so talents loaded earlier are no longer held
        // here.
        storeTalentDic = new Dictionary<string, TalentData>();
        foreach (string key in tDic.Keys)
        {

            TalentData tData = new TalentData();
            tData.EncodeJson(tDic[key]);

            storeTalentDic.Add(key, tData);

            // currTalent is found by comparing saved ids, so it ends up as the same instance
            // stored in storeTalentDic. If two talents share the id, the later one in the loop
            // wins.
            if (tData.id == currTalentID)
            {
                currTalent = tData;
            }
        }

        // This is checked after the loop, so a saved -1 yields null even when a talent in the loop
        // carried id -1.
        if (currTalentID == -1)
        {
            currTalent = null;
        }

        // dataPrefs is replaced, not merged. Keys absent from the save disappear, and their plain
        // getters throw until the keys are written again.
        dataPrefs = JsonMapper.ToObject<Dictionary<string, int>>(data["dataPrefs"]);


        Dictionary<string, string> dataPrefsList1 = JsonMapper.ToObject<Dictionary<string, string>>(data["dataPrefsList"]);
        // The list map is rebuilt from scratch, with each entry parsed from its JSON string back
        // into a list of ints by GameDataUtility.EncodeJsonIntList.
        dataPrefsList = new Dictionary<string, List<int>>();
        foreach (var key in dataPrefsList1.Keys)
        {
            dataPrefsList.Add(key, GameDataUtility.EncodeJsonIntList(dataPrefsList1[key]));
        }
    }



}
