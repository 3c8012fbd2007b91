/*
 * Holds one talent's research state: whether it is active and open, and its total and completed
 * research time. Setting id through this class loads tVO from ConfigManager. DecodeJson writes
 * every field as a string, with booleans as "1" or "0", and EncodeDic parses them back in the same
 * form.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 天赋数据
/// </summary>
public class TalentData : BaseVO
{
    public TalentVO tVO;
    public bool isActivity;//是否已经激活
    public bool isOpen;//是否打开
    public int totalTime;//总研究时间
    public int completeTime;//已经研究时间


    /// <summary>
    /// 天赋基本id
    /// </summary>
    public new int id
    {
        get { return base.id; }
        set
        {
            tVO = BaseSingle<ConfigManager>.GetInstance().GetTalentVO(value);
            base.id = value;
        }
    }

    public override string DecodeJson()
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        result.Add("id", id.ToString());
        result.Add("totalTime", totalTime.ToString());
        result.Add("completeTime", completeTime.ToString());
        result.Add("isActivity", isActivity ? "1" : "0");
        result.Add("isOpen", isOpen ? "1" : "0");

        return JsonMapper.ToJson(result);
    }

    public override void EncodeJson(string jsonData)
    {
        Dictionary<string, string> data = JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        EncodeDic(data);
    }

    public override void EncodeDic(Dictionary<string, string> data)
    {
        id = int.Parse(data["id"]);
        totalTime = int.Parse(data["totalTime"]);
        completeTime = int.Parse(data["completeTime"]);
        // Any stored text other than "1" reads as false.
        isActivity = data["isActivity"] == "1" ? true : false;
        isOpen = data["isOpen"] == "1" ? true : false;
    }
}
