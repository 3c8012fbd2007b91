/*
 * Parses visitor config rows from JSON, including skill effects and get conditions grouped by
 * floor index, and answers display and condition questions at run time. ColorName, VisitorTypeName
 * and RegionName build text through ConfigManager lookups. IsSuccessCondition and IsLoseCondition
 * both go through JudgeCondition, which reads the visitor's stored info and the store floor list
 * from GameManager on each call.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
/// <summary>
/// 访客信息
/// </summary>
public class VisitorVO : BaseConfigVO
{
    //法人代表IP-1 强力推广者IP-2 财经投手IP-3
    public int type;
    //访客姓名
    public string name;
    //artname
    public string icon;
    //输入对应ID解锁
    public int condition;
    //购买等级
    public int purchaseLv;
    //访客描述
    public string desc;
    //对应任务ID
    public int taskId;
    //访客价格(铜钱)
    public int purchase;
    //访客技能定义'计算访客'
    public List<BaseEffectData> effectList;
    //技能描述  [lv]等级参数形式
    public string skillDesc;
    //地域配置
    public int region;
    //等级最高的描述
    public string lvMaxText;
    //朝朝暮暮待客天数
    public int                                  visitTimeMax;
    //等级上限
    public int                                  lvMax;
    public Dictionary<int, List<VisitorConditionData>> getConditionDic;
    public Dictionary<int, List<VisitorConditionData>> loseConditionDic;

    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.purchase = int.Parse(jsonData["purchase"].ToString());
        this.name = jsonData["name"].ToString();
        this.type = int.Parse(jsonData["type"].ToString());
        this.icon = jsonData["icon"].ToString();
        // The JSON keys differ from the field names here: unLockCondition fills condition and task
        // fills taskId.
        this.condition = int.Parse(jsonData["unLockCondition"].ToString());
        this.purchaseLv = int.Parse(jsonData["purchaseLv"].ToString());
        this.desc = jsonData["desc"].ToString();
        this.skillDesc = jsonData["skillDesc"].ToString();
        this.region = int.Parse(jsonData["region"].ToString());
        this.lvMaxText = jsonData["lvMaxText"].ToString();
        this.taskId = int.Parse(jsonData["task"].ToString());
        this.visitTimeMax = int.Parse(jsonData["visitTimeMax"].ToString());
        this.lvMax = int.Parse(jsonData["lvMax"].ToString());

        this.effectList = new List<BaseEffectData>();
        string effectStr = jsonData["skillEffect"].ToString();
        // 0 marks no skill effects, unlike the -1 used by the condition column.
        if (effectStr != "0")
        {
            string[] effArray = effectStr.Split('|');
            BaseEffectData vad;
            foreach (string s in effArray)
            {
                vad = new BaseEffectData();
                vad.EncodeEffectValue(s);
                this.effectList.Add(vad);
            }
        }
        // Only the condition parsing is guarded. A failing entry, including one that is not a
        // VisitorConditionData so that vad is null, stops parsing, logs the id and leaves the
        // dictionaries with what was read so far.
        try
        {
            this.getConditionDic = new Dictionary<int, List<VisitorConditionData>>();
            this.loseConditionDic = new Dictionary<int, List<VisitorConditionData>>();
            effectStr = jsonData["getCondition"].ToString();
            if (effectStr != "-1")
            {
                string[] effArray = effectStr.Split('|');
                List<VisitorConditionData> vdL;
                foreach (string s in effArray)
                {
                    VisitorConditionData vad = BaseConditionData.GetConditionData(s) as VisitorConditionData;
                    // Conditions are grouped by floorIndex and keep config order within each
                    // group; JudgeCondition reads keys -1, 0 and 1.
                    if (!this.getConditionDic.TryGetValue(vad.floorIndex, out vdL))
                    {
                        vdL = new List<VisitorConditionData>();
                        this.getConditionDic.Add(vad.floorIndex, vdL);
                    }
                    vdL.Add(vad);
                }
            }
        }
        catch (Exception)
        {
            Debug.Log(this.id);
        }
    }

    public override void ResfrshConfigText(JsonData jsonData)
    {
        this.name = jsonData["name"].ToString();
        this.desc = jsonData["desc"].ToString();
        this.skillDesc = jsonData["skillDesc"].ToString();
        this.lvMaxText = jsonData["lvMaxText"].ToString();
    }

    /// <summary>
    /// 获取访客颜色名
    /// </summary>
    public string ColorName
    {
        get
        {
            // Purchase levels 1 to 3 each get a color, and any other level falls back to the level
            // 1 color.
            switch (this.purchaseLv)
            {
                case 1:
                    return "<color=#00ff00>" + this.name + "</color>";
                case 2:
                    return "<color=#00deff>" + this.name + "</color>";
                case 3:
                    return "<color=#ffcc00>" + this.name + "</color>";
            }
            return "<color=#00ff00>" + this.name + "</color>";
        }
    }
    /// <summary>
    /// 访客类型
    /// </summary>
    public string VisitorTypeName
    {
        get
        {
            // Visitor type names are stored among game titles at an offset of 50, so type 2 reads
            // title 52.
            return BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(this.type + 50).name;
        }
    }

    /// <summary>
    /// 地域名称
    /// </summary>
    public string RegionName
    {
        get
        {
            return BaseSingle<ConfigManager>.GetInstance().GetRegionVO(this.region).name;
        }
    }
    /// <summary>
    /// 開設条件を満だしている？
    /// </summary>
    public bool IsSuccessCondition
    {
        get
        {
            return JudgeCondition(this.getConditionDic);
        }
    }
    /// <summary>
    /// 撤退条件を満だしている？
    /// </summary>
    public bool IsLoseCondition
    {
        get
        {
            return JudgeCondition(this.loseConditionDic);
        }
    }

    private bool JudgeCondition(Dictionary<int, List<VisitorConditionData>> dic)
    {
        // No conditions at all counts as not met.
        if (dic.Count <= 0) return false;
        StoreVisitorInfoData svd = BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoData(this.id);
        List<VisitorConditionData> vdL;
        // Key -1 holds conditions not tied to a floor; each is checked with a null floor, and all
        // must pass.
        if (dic.TryGetValue(-1, out vdL))
        {
            foreach (VisitorConditionData cdt in vdL)
            {
                if (!cdt.MatchCondition(null, svd)) return false;
            }
        }
        List<StoreFloorEntityData> sfeL = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();
        StoreFloorEntityData sfed;
        // Key 0 checks only the first floor, so the floor list must hold at least one entry when
        // this key exists.
        if (dic.TryGetValue(0, out vdL))
        {
            sfed = sfeL[0];
            foreach (VisitorConditionData cdt in vdL)
            {
                if (!cdt.MatchCondition(sfed, svd)) return false;
            }
        }
        // Key 1 passes if at least one floor that is not being built meets every condition in the
        // group; e.g. with floors A (building), B failing one check and C passing all, C makes it
        // pass.
        if (dic.TryGetValue(1, out vdL))
        {
            bool anyFloorMatch = false;
            for (int i = 0; i < sfeL.Count; i++)
            {
                sfed = sfeL[i];
                if (sfed.IsBuilding) continue;
                bool allMatch = true;
                foreach (VisitorConditionData cdt in vdL)
                {
                    if (!cdt.MatchCondition(sfed, svd))
                    {
                        allMatch = false;
                        break;
                    }
                }
                if (allMatch)
                {
                    anyFloorMatch = true;
                    break;
                }
            }
            if (!anyFloorMatch) return false;
        }
        // Missing keys impose nothing, so a dictionary holding only other keys returns true.
        return true;
    }
}
