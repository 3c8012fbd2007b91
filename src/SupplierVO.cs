/*
 * Parses supplier config rows from JSON, turning the relation column into a list of ints and the
 * effect column into a list of relation-gated effect entries. Each entry,
 * SupplierRelationEffectConditionData, holds a threshold, a compare type, info texts and parsed
 * BaseEffectData. Its Compare method tests a relation value against that threshold.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 供货商
/// </summary>
public class SupplierVO : BaseConfigVO
{
    //名字
    public string name;
    public string npcName;
    //图标
    public string icon;
    //解锁等级
    public int level;
    //签约费
    public int signCost;
    //小镇访聘
    //visitinvite
    public List<int> relation;
    //位置
    public int location;
    //签约页描述
    public string desc;
    //采购页描述
    public string desc2;
    //关系度关系影响
    public List<SupplierRelationEffectConditionData> effectList;

    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.npcName = jsonData["name_1"].ToString();
        this.icon = jsonData["icon"].ToString();
        this.level = int.Parse(jsonData["level"].ToString());
        this.signCost = int.Parse(jsonData["signCost"].ToString());
        this.location = int.Parse(jsonData["location"].ToString());
        desc = jsonData["desc"].ToString();
        desc2 = jsonData["desc2"].ToString();
        relation = new List<int>();
        string relationStr = jsonData["relation"].ToString();
        // An empty relation text leaves the list empty; otherwise every comma-separated part must
        // parse as an int.
        if (relationStr != "")
        {
            string[] relationArray = relationStr.Split(',');
            foreach (string s in relationArray)
            {
                relation.Add(int.Parse(s));
            }
        }
        relationStr = jsonData["effect"].ToString();
        this.effectList = new List<SupplierRelationEffectConditionData>();
        // -1 marks no effects; otherwise entries are separated by | and each is parsed on its own.
        if (relationStr != "-1")
        {
            string[] relationArray = relationStr.Split('|');
            foreach (string s in relationArray)
            {
                SupplierRelationEffectConditionData sec = new SupplierRelationEffectConditionData();
                sec.EncodeString(s);
                this.effectList.Add(sec);
            }
        }
    }

    public override void ResfrshConfigText(JsonData jsonData)
    {
        this.name = jsonData["name"].ToString();
        this.npcName = jsonData["name_1"].ToString();
        desc = jsonData["desc"].ToString();
        desc2 = jsonData["desc2"].ToString();
        string relationStr = jsonData["effect"].ToString();
        // The refresh re-parses the effect entries as well as names and descriptions. It assigns a
        // new list, so code holding the old list keeps the old entries.
        this.effectList = new List<SupplierRelationEffectConditionData>();
        if (relationStr != "-1")
        {
            string[] relationArray = relationStr.Split('|');
            foreach (string s in relationArray)
            {
                SupplierRelationEffectConditionData sec = new SupplierRelationEffectConditionData();
                sec.EncodeString(s);
                this.effectList.Add(sec);
            }
        }
    }
}

/// <summary>
/// 好感度影响
/// </summary>
public class SupplierRelationEffectConditionData : BaseVO
{
    //好感度条件
    public int relation;
    //比较类型
    public ConditionCompareType ccType;
    //好感度影响信息
    public List<string> effectInfo;
    /// <summary>
    /// Effects parsed from the fourth part, one per $-separated item, in the same order as the
    /// text.
    /// </summary>
    public List<BaseEffectData> effectList;
    public override void EncodeString(string str)
    {
        // The format is threshold_compareType_infos_effects, with $ between items inside the last
        // two parts; e.g. 50_2_a$b_x$y gives relation 50, compare type 2, effectInfo a and b, and
        // two effects parsed from x and y.
        string[] strs = str.Split('_');
        this.relation = int.Parse(strs[0]);
        this.ccType = (ConditionCompareType)int.Parse(strs[1]);
        effectInfo = new List<string>();
        foreach(string eff in strs[2].Split('$'))
        {
            effectInfo.Add(eff);
        }
        effectList = new List<BaseEffectData>();
        foreach(string eff in strs[3].Split('$'))
        {
            BaseEffectData bed = new BaseEffectData();
            bed.EncodeEffectValue(eff);
            effectList.Add(bed);
        }
    }

    /// <summary>
    /// 判断条件是否成立
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool Compare(int value)
    {
        // With relation 50 and 大于等于, Compare(60) is true and Compare(40) is false; a compare type
        // not listed here gives false.
        switch (this.ccType)
        {
            case ConditionCompareType.等于:
                return value == this.relation;
            case ConditionCompareType.不等于:
                return value != this.relation;
            case ConditionCompareType.大于等于:
                return value >= this.relation;
            case ConditionCompareType.小于等于:
                return value <= this.relation;
        }
        return false;
    }
}
