/*
 * Loads one option of a station event: its type, text, function string, success and failure
 * dialogs and effect lists, and an optional condition. GetOptionConditionType3AbilityType reads
 * the stored condition content, so EncodeJson must run before it. ResfrshConfigText reloads only
 * the option and dialog texts.
 */
using System.Collections.Generic;
using LitJson;

public class StationEventOptionInfoVO : BaseConfigVO
{
    public int eventID;
    public int optionType;
    public string optionText;
    public OptionConditionType optionConditionType;
    public string optionConditionContent;
    public string function;
    public string successDialog;
    public List<BaseEffectData> successResult;
    public string failDialog;
    public List<BaseEffectData> failResult;

    public override void EncodeJson(JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        eventID = int.Parse(jsonData["eventID"].ToString());
        optionType = int.Parse(jsonData["optionType"].ToString());
        optionText = jsonData["optionText"].ToString();
        function= jsonData["function"].ToString();
        successDialog = jsonData["successDialog"].ToString();
        failDialog = jsonData["failDialog"].ToString();
        // Results are '|'-separated effect strings. Any "-1" part is skipped, so "-1" alone gives
        // an empty list.
        string[] strings= jsonData["successResult"].ToString().Split('|');
        successResult = new List<BaseEffectData>();
        BaseEffectData baseEffectData;
        foreach (var item in strings) {
            if (item!= "-1") {
                baseEffectData = new BaseEffectData();
                baseEffectData.EncodeEffectValue(item);
                successResult.Add(baseEffectData);
            }
        }
        strings = jsonData["failResult"].ToString().Split('|');
        failResult = new List<BaseEffectData>();
        foreach (var item in strings)
        {
            if (item != "-1")
            {
                baseEffectData = new BaseEffectData();
                baseEffectData.EncodeEffectValue(item);
                failResult.Add(baseEffectData);
            }
        }
        // "-1" means no condition: the type becomes 一般, the method returns early and
        // optionConditionContent stays unset. Otherwise the value is "type,content", and content
        // keeps only the second ',' part as raw text.
        string str = jsonData["optionCondition"].ToString();
        if (str == "-1")
        {
            optionConditionType = OptionConditionType.一般;
            return;
        }
        strings = str.Split(',');
        optionConditionType = (OptionConditionType)int.Parse(strings[0]);
        optionConditionContent = strings[1];
    }

    public override void ResfrshConfigText(JsonData jsonData)
    {
        optionText = jsonData["optionText"].ToString();
        successDialog = jsonData["successDialog"].ToString();
        failDialog = jsonData["failDialog"].ToString();
    }

    public ClerkAbilityType GetOptionConditionType3AbilityType() {
        if (optionConditionType != OptionConditionType.能力限定) {
            return ClerkAbilityType.luck;
        }
        // For 能力限定 the first '^' part of the content is the ability type, so "2^50" gives ability
        // 2. Every other condition type returns luck.
        string[] strings = optionConditionContent.Split('^');
        return (ClerkAbilityType)int.Parse(strings[0]);
    }

}
