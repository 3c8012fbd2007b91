/*
 * Represents a combo of prop IDs that carries one effect, and converts it to and from JSON.
 * EncodeJson parses the comma list "combo" into comboIDList and sorts it. DecodeJson and
 * DecodeJson2 write the id, combo flag and encoded effect back out. CleanUp releases the list and
 * the effect.
 */
using System.Collections.Generic;
using LitJson;

public class PropsComboVO : BaseConfigVO {
    public string comboFlag;
    public List<int> comboIDList;
    public BaseEffectData effect;

    /// <summary>
    /// The number of IDs minus one, so a two-item combo is level 1. This throws if comboIDList is
    /// null, for example after CleanUp.
    /// </summary>
    public int comboLevel {
        get {
            return comboIDList.Count - 1;
        }
    }

    public override void CleanUp() {
        base.CleanUp();
        if (comboIDList != null) {
            comboIDList.Clear();
            comboIDList = null;
        }
        if (effect != null) {
            effect.CleanUp();
            effect = null;
        }
    }

    public override string DecodeJson() {
        Dictionary<string, string> _da = new Dictionary<string, string>();
        _da.Add("id", id.ToString());
        _da.Add("combo", comboFlag);
        _da.Add("effect", effect.DecodeEffectValue());
        return JsonMapper.ToJson(_da);
    }

    public JsonData DecodeJson2() {
        JsonData da = new JsonData { ["id"] = id.ToString(), ["combo"] = comboFlag, ["effect"] = effect.DecodeEffectValue() };
        return da;
    }

    public override void EncodeJson(string jsonData) {
        EncodeJson(JsonMapper.ToObject(jsonData));
    }

    public override void EncodeJson(JsonData jsonData) {
        id = int.Parse(jsonData["id"].ToString());
        comboFlag = jsonData["combo"].ToString();
        string data = jsonData["effect"].ToString();
        effect = new BaseEffectData();
        effect.EncodeEffectValue(data);
        comboIDList = new List<int>();
        // Every part must be an integer. Sorting the list and then rebuilding comboFlag from it
        // with ListToString means the same IDs listed in any order give the same flag.
        string[] strs = comboFlag.Split(',');
        foreach (var item in strs) {
            comboIDList.Add(int.Parse(item));
        }
        comboIDList.Sort();
        comboFlag = ListToString(comboIDList, ",");
    }
}
