/*
 * Parses research config rows from JSON and exposes their effective duration. The time column is
 * stored in seconds, and the Time property adjusts it with values from OfficeFinanceExecuteManager
 * each time it is read.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 营销研究
/// </summary>
public class TalentVO : BaseConfigVO
{
    //位置图标
    public string pos;
    //名字
    public string name;
    //类型(1.销售类型 2.客流类型 3.推广类型)
    public int type;
    //描述
    public string desc;
    //关联的详情业绩类型
    public List<string> relate;
    //持续时间(S)
    public int time;
    //图标
    public string icon;
    //效果
    public List<BaseEffectData> effectList;

    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.pos = jsonData["pos"].ToString();
        this.name = jsonData["name"].ToString();
        this.type = int.Parse(jsonData["type"].ToString());
        // The config gives days, which are stored as seconds: 2 becomes 172800.
        this.time = int.Parse(jsonData["time"].ToString()) * 86400;
        this.icon = jsonData["icon"].ToString();
        this.desc = jsonData["desc"].ToString();
        this.relate = new List<string>();
        // Split returns at least one part, so an empty text yields one empty entry.
        string[] relateArray = jsonData["relate"].ToString().Split(',');
        foreach (string s in relateArray)
        {
            this.relate.Add(s);
        }
        this.effectList = new List<BaseEffectData>();
        if (jsonData["effect"].ToString() != "-1")
        {
            string[] effArray = jsonData["effect"].ToString().Split('|');
            BaseEffectData bed;
            foreach (string s in effArray)
            {
                bed = new BaseEffectData();
                bed.EncodeEffectValue(s);
                this.effectList.Add(bed);
            }
        }
    }
    public override void ResfrshConfigText(JsonData jsonData)
    {
        name = jsonData["name"].ToString();
        this.desc = jsonData["desc"].ToString();
    }
    /// <summary>
    /// 消耗时间
    /// </summary>
    public int Time
    {
        get
        {
            float gainSpeed = 1;
            int addTime = 0;
            BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Get发展路线研究时间变化(ref addTime, ref gainSpeed);
            // The manager may change the speed factor and the flat addition through ref. The
            // product is truncated, and the result never drops below 1; e.g. 172800 * 0.5 - 3600 =
            // 82800.
            return Mathf.Max((int)(this.time * gainSpeed) + addTime, 1);
        }
    }
}
