/*
 * Builds one news configuration entry from a JSON row. EncodeJson fills every field, splitting
 * delimited strings into lists and numbers, while ResfrshConfigText reloads only the title, tips
 * and content lines. The literal "-1" marks an absent content, time or effect column. After
 * EncodeJson has built the effect list, TryGetEffectValueData searches it for an effect of a given
 * StoreEffectType.
 */
using System.Collections.Generic;
using LitJson;

public class NewsVO : BaseConfigVO {
    public string title;
    public List<string> contentList;
    public List<BaseEffectData> effect;
    public string beginTips;
    public string endTips;
    public int time1;
    public int time2;
    public int weight;
    public int conditionType;
    public int conditionValue;
    public int delay;
    public int type;

    public override void EncodeJson(JsonData jsonData) {
        id = int.Parse(jsonData["id"].ToString());
        title = jsonData["title"].ToString();
        beginTips = jsonData["beginTips"].ToString();
        endTips = jsonData["endTips"].ToString();
        weight = int.Parse(jsonData["weight"].ToString());
        delay = int.Parse(jsonData["delay"].ToString());
        type = int.Parse(jsonData["type"].ToString());
        contentList = new List<string>();
        // Content lines are separated by '|'. A value of "-1" leaves contentList empty rather than
        // null.
        string data = jsonData["content"].ToString();
        if (data != "-1") {
            string[] strs = data.Split('|');
            foreach (var item in strs) {
                contentList.Add(item);
            }
        }

        // Time is "start,end", so "3,7" gives time1 = 3 and time2 = 7. On "-1" both fields keep
        // their previous values, which are 0 on a new object.
        data = jsonData["time"].ToString();
        if (data != "-1") {
            string[] strs = data.Split(',');
            time1 = int.Parse(strs[0]);
            time2 = int.Parse(strs[1]);
        }
        data = jsonData["condition"].ToString();
        // Condition is either "type,value" or a lone type. "2,5" sets type 2 and value 5, while
        // "2" sets only conditionType and leaves conditionValue unchanged.
        string[] strs_c = data.Split(',');
        if (strs_c.Length > 1) {
            conditionType = int.Parse(strs_c[0]);
            conditionValue = int.Parse(strs_c[1]);
        } else {
            conditionType = int.Parse(strs_c[0]);
        }
        // Each '|'-separated effect string is decoded by BaseEffectData.EncodeEffectValue. "-1"
        // leaves the list empty.
        effect = new List<BaseEffectData>();
        data = jsonData["effect"].ToString();
        if(data != "-1") {
            string[] strs = data.Split('|');
            foreach (var item in strs) {
                BaseEffectData effectData = new BaseEffectData();
                effectData.EncodeEffectValue(item);
                effect.Add(effectData);
            }
        }

    }

    public override void ResfrshConfigText(JsonData jsonData) {
        title = jsonData["title"].ToString();
        beginTips = jsonData["beginTips"].ToString();
        endTips = jsonData["endTips"].ToString();
        // Rebuilds contentList the same way EncodeJson does, so a text reload replaces the old
        // lines instead of appending to them.
        contentList = new List<string>();
        string data = jsonData["content"].ToString();
        if (data != "-1") {
            string[] strs = data.Split('|');
            foreach (var item in strs) {
                contentList.Add(item);
            }
        }
    }

    /// <summary>
    /// Returns true for the first effect whose type matches. The out value is null when that
    /// effect's value is not a T, yet the result is still true. The effect list must already exist,
    /// so EncodeJson has to run first.
    /// </summary>
    public bool TryGetEffectValueData<T>(StoreEffectType type,out T eff) where T :EffectValueData{
        foreach (var item in effect) {
            if(item.type == type) {
                eff = item.effectValue as T;
                return true;
            }
        }
        eff = null;
        return false;
    }
}
