/*
 * Holds store value objects and the effect records that drive store bonuses. An effect is written
 * as the text "type,payload". BaseEffectData parses the numeric type, asks GetEffectValueData for
 * the matching payload object, and then lets that object read the payload through its EncodeString
 * override. The payload class is found by reflection: a prefix chosen by the code's numeric range
 * is joined to the code itself, so each code needs a class named prefix_code. Once the payload is
 * parsed, the display methods turn the type and payload into text keys, icon names and colored
 * strings. Clone and the JSON methods rebuild payloads through the same factory.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine;
/// <summary>
/// Per-visitor counters held in two dictionaries, both keyed by the integer value of VisitorType.
/// </summary>
public class StoreCrowdData : BaseVO
{
    public Dictionary<int, int> crowdFrequency;
    public Dictionary<int, int> crowdPassTime;
    public StoreCrowdData()
    {
        crowdFrequency = new Dictionary<int, int>();
        crowdPassTime = new Dictionary<int, int>();
        // Seeds every defined VisitorType with 0, so an indexer read for any of them finds a key.
        // Enum members that share a value collapse into a single key.
        foreach (VisitorType item in Enum.GetValues(typeof(VisitorType)))
        {
            crowdFrequency[(int)item] = 0;
            crowdPassTime[(int)item] = 0;
        }
    }
    /// <summary>
    /// Empties both dictionaries and then nulls them, so the object must not be read after cleanup.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();
        crowdFrequency.Clear();
        crowdFrequency = null;
        crowdPassTime.Clear();
        crowdPassTime = null;
    }
}
public class StoreCurrencyData : BaseVO
{
    public StoreCurrencyType type;
    public int value;
    /// <summary>
    /// Expects "type,value" with two integers. For example, "2,150" gives type (StoreCurrencyType)2
    /// and value 150. A string with no comma fails at array[1], and non-numeric text fails in
    /// int.Parse.
    /// </summary>
    public StoreCurrencyData(string str)
    {
        string[] array = str.Split(',');
        type = (StoreCurrencyType)int.Parse(array[0]);
        value = int.Parse(array[1]);
    }
}
public class BaseEffectData : BaseVO
{
    /// <summary>
    /// Payload whose concrete class depends on type. It stays null until EncodeEffectValue,
    /// EncodeJson or Clone fills it.
    /// </summary>
    public EffectValueData effectValue;
    public StoreEffectType type;
    /// <summary>
    /// Reads "type,payload". Only the text after the first comma is handed to the payload, which is
    /// why payloads use '^' or '_' as their inner separators. For example, "16,2^10%" sets type 16
    /// and passes "2^10%" to CaseEffectValueData_16.
    /// </summary>
    public void EncodeEffectValue(string str)
    {
        string[] array = str.Split(',');
        // This parse sits outside the try, so a non-numeric type code throws to the caller instead
        // of being logged.
        type = (StoreEffectType)int.Parse(array[0]);
        try
        {
            effectValue = GetEffectValueData(type);
            // The payload part is optional. "7" creates the payload object but leaves its fields
            // at their defaults.
            if (array.Length >= 2)
            {
                effectValue.EncodeString(array[1]);
            }
        }
        catch (Exception)
        {
            // Any failure in the factory or in the payload parse only logs the type and the raw
            // string. effectValue may then be null or only partly filled, so callers cannot assume
            // it is usable.
            Debug.Log(type.ToString() + "     " + str);
        }
    }
    /// <summary>
    /// Inverse of EncodeEffectValue. It calls DecodeString on effectValue, so it needs a non-null
    /// payload.
    /// </summary>
    public string DecodeEffectValue()
    {
        return ((int)type).ToString() + "," + effectValue.DecodeString();
    }
    /// <summary>
    /// Returns an icon name for the combo effect types. The favour case casts the payload to
    /// PropsComboEffectValueData_304 and appends its audience number, so an audience of 3 gives
    /// "combo_support3". Any other type returns an empty string.
    /// </summary>
    public string GetComboEffectIcon()
    {
        string str = "";
        switch (type)
        {
            case StoreEffectType.商品组合_商品热度变化:
                str = "combo_heat";
                break;
            case StoreEffectType.商品组合_商品售价变化:
                str = "combo_profit";
                break;
            case StoreEffectType.商品组合_商品人气变化:
                str = "combo_pop";
                break;
            case StoreEffectType.商品组合_商品喜爱度变化:
                {
                    PropsComboEffectValueData_304 p = (PropsComboEffectValueData_304)effectValue;
                    str = "combo_support" + p.visitorAudType;
                    break;
                }
        }
        return str;
    }
    /// <summary>
    /// Returns a tip text key for combo effects, or an empty string for non-combo types.
    /// </summary>
    public string GetComboEffectTip()
    {
        string str = "";
        switch (type)
        {
            case StoreEffectType.商品组合_商品热度变化:
                str = "tips_heatUp";
                break;
            case StoreEffectType.商品组合_商品售价变化:
                str = "tips_profitUp";
                break;
            case StoreEffectType.商品组合_商品人气变化:
                str = "tips_popUp";
                break;
            case StoreEffectType.商品组合_商品喜爱度变化:
                {
                    PropsComboEffectValueData_304 p = (PropsComboEffectValueData_304)effectValue;
                    // The tip points up when either the flat value or the rate is positive.
                    // Otherwise it points down, and this includes an all-zero payload. An audience
                    // number outside 1–4 leaves the result empty.
                    if (p.value > 0 || p.rate > 0f)
                    {
                        switch (p.visitorAudType)
                        {
                            case 1:
                                str = "tips_likeUpChild";
                                break;
                            case 2:
                                str = "tips_likeUpOld";
                                break;
                            case 3:
                                str = "tips_likeUpFemale";
                                break;
                            case 4:
                                str = "tips_likeUpMale";
                                break;
                        }
                    }
                    else
                    {
                        switch (p.visitorAudType)
                        {
                            case 1:
                                str = "tips_likeDownChild";
                                break;
                            case 2:
                                str = "tips_likeDownOld";
                                break;
                            case 3:
                                str = "tips_likeDownFemale";
                                break;
                            case 4:
                                str = "tips_likeDownMale";
                                break;
                        }
                    }
                    break;
                }
        }
        return str;
    }
    /// <summary>
    /// Returns a tip key for facility effects. Several codes share one key, for example the three
    /// price-related codes all give "tips_profitUp".
    /// </summary>
    public string GetCaseEffectTip()
    {
        string str = "";
        switch (type)
        {
            case StoreEffectType.设施_设施个体_货架上的商品售价变化:
            case StoreEffectType.设施_设施个体_货架上的商品售价案顾客喜爱度变化:
            case StoreEffectType.设施_设施个体_货架上的商品售价案顾客喜爱度比例变化:
                str = "tips_profitUp";
                break;
            case StoreEffectType.设施_设施个体_货架上的商品热度变化:
                {
                    CaseEffectValueData_8 c8 = (CaseEffectValueData_8)effectValue;
                    // A negative rate or a negative flat value selects the down tip. A zero
                    // payload counts as up, which is the opposite of how the favour tips below
                    // treat zero.
                    if (c8.caseShelfPropsHeatAddRate < 0f || c8.caseShelfPropsHeatAddValue < 0)
                    {
                        str = "tips_heatDown";
                    }
                    else
                    {
                        str = "tips_heatUp";
                    }
                    break;
                }
            case StoreEffectType.设施_设施个体_货架上的商品组合效果变化:
                str = "tips_comboUp";
                break;
            case StoreEffectType.设施_设施个体_货架上的商品人气变化:
                str = "tips_popUp";
                break;
            case StoreEffectType.设施_前台设施_收银设施有几率获得额外收入:
                str = "tips_extraIncome";
                break;
            case StoreEffectType.设施_设施个体_购物时增加评价:
            case StoreEffectType.设施_前台设施_收银设施有几率获得好评:
                str = "tips_feedbackUp";
                break;
            case StoreEffectType.设施_设施个体_货架容量变化:
                str = "tips_maxUp";
                break;
            case StoreEffectType.设施_设施个体_最大库存变化:
                str = "tips_storageUp";
                break;
            case StoreEffectType.设施_设施个体_增强设施对顾客的效果:
                str = "tips_powerUp";
                break;
            case StoreEffectType.设施_设施个体_设施使用空间变化:
                str = "tips_limitUp";
                break;
            case StoreEffectType.设施_设施个体_设施或货架上的商品喜爱度变化:
                {
                    CaseEffectValueData_16 c2 = (CaseEffectValueData_16)effectValue;
                    // Same rule as the combo favour tip: positive value or rate means up, anything
                    // else means down. Audience numbers outside 1–4 leave the key empty.
                    if (c2.supportAddValue > 0 || c2.supportAddRate > 0f)
                    {
                        switch (c2.visitorAudType)
                        {
                            case 1:
                                str = "tips_likeUpChild";
                                break;
                            case 2:
                                str = "tips_likeUpOld";
                                break;
                            case 3:
                                str = "tips_likeUpFemale";
                                break;
                            case 4:
                                str = "tips_likeUpMale";
                                break;
                        }
                    }
                    else
                    {
                        switch (c2.visitorAudType)
                        {
                            case 1:
                                str = "tips_likeDownChild";
                                break;
                            case 2:
                                str = "tips_likeDownOld";
                                break;
                            case 3:
                                str = "tips_likeDownFemale";
                                break;
                            case 4:
                                str = "tips_likeDownMale";
                                break;
                        }
                    }
                    break;
                }
            // These codes return an empty string, the same result as any code not listed in the
            // switch.
            case StoreEffectType.设施_前台设施_有机率将收银设施上的商品利润转化为铜钱:
            case StoreEffectType.设施_前台设施_延长排队产生差评的时间:
            case StoreEffectType.设施_设施个体_在本层购物时不会产生差评:
            case StoreEffectType.设施_设施个体_赌博设施:
            case StoreEffectType.设施_设施个体_使用设施时评价变化:
            case StoreEffectType.设施_设施个体_使用设施时购买力变化:
            case StoreEffectType.设施_前台设施_增加好评吸引新顾客的几率:
            case StoreEffectType.设施_前台设施_降低差评流失顾客的效果:
                break;
        }
        return str;
    }
    /// <summary>
    /// Looks up display text in the config text table. The shelf-facility code and the combo code
    /// for the same stat share a key, so both read the same label.
    /// </summary>
    public string GetEffectString()
    {
        string str;
        switch (type)
        {
            case StoreEffectType.设施_设施个体_货架上的商品热度变化:
            case StoreEffectType.商品组合_商品热度变化:
                str = BaseSingle<ConfigManager>.GetInstance().gameTextDic["c_27"];
                break;
            case StoreEffectType.设施_设施个体_货架上的商品售价变化:
            case StoreEffectType.商品组合_商品售价变化:
                str = BaseSingle<ConfigManager>.GetInstance().gameTextDic["c_34"];
                break;
            case StoreEffectType.设施_设施个体_货架上的商品人气变化:
            case StoreEffectType.商品组合_商品人气变化:
                str = BaseSingle<ConfigManager>.GetInstance().gameTextDic["c_35"];
                break;
            case StoreEffectType.设施_设施个体_设施或货架上的商品喜爱度变化:
                {
                    CaseEffectValueData_16 c2 = (CaseEffectValueData_16)effectValue;
                    // Audience 0 uses the single key "25_35" on its own. Any other audience gets
                    // its name from GameFormulaUtility, placed in front of the "c_38" label.
                    if (c2.visitorAudType == 0)
                    {
                        str = BaseSingle<ConfigManager>.GetInstance().gameTextDic["25_35"];
                    }
                    else
                    {
                        str = GameFormulaUtility.VisitorTypeString(c2.visitorAudType) + BaseSingle<ConfigManager>.GetInstance().gameTextDic["c_38"];
                    }
                    break;
                }
            case StoreEffectType.商品组合_商品喜爱度变化:
                {
                    PropsComboEffectValueData_304 p = (PropsComboEffectValueData_304)effectValue;
                    if (p.visitorAudType == 0)
                    {
                        str = BaseSingle<ConfigManager>.GetInstance().gameTextDic["25_35"];
                    }
                    else
                    {
                        str = GameFormulaUtility.VisitorTypeString(p.visitorAudType) + BaseSingle<ConfigManager>.GetInstance().gameTextDic["c_38"];
                    }
                    break;
                }
            default:
                str = "";
                break;
        }
        return str;
    }
    /// <summary>
    /// Builds a colored rich-text label for combo effects only. A non-combo type returns an empty
    /// string.
    /// </summary>
    public string GetComboEffectString()
    {
        string str;
        switch (type)
        {
            case StoreEffectType.商品组合_商品热度变化:
                str = BaseSingle<ConfigManager>.GetInstance().gameTextDic["c_27"];
                break;
            case StoreEffectType.商品组合_商品售价变化:
                str = BaseSingle<ConfigManager>.GetInstance().gameTextDic["c_34"];
                break;
            case StoreEffectType.商品组合_商品人气变化:
                str = BaseSingle<ConfigManager>.GetInstance().gameTextDic["c_35"];
                break;
            case StoreEffectType.商品组合_商品喜爱度变化:
                str = BaseSingle<ConfigManager>.GetInstance().gameTextDic["c_38"];
                break;
            default:
                str = "";
                break;
        }
        // The payload is cast only after the type has matched a combo code, so payloads of other
        // effect families are never cast here.
        if (str != "")
        {
            PropsComboEffectValueData p = (PropsComboEffectValueData)effectValue;
            // The first matching case wins: positive value, then positive rate, then negative
            // value, then negative rate. For example, value 5 gives
            // "<color=#ffcc00>label+5</color>", and rate -0.1 gives the teal tag with "-10%". A
            // zero value and zero rate leave the plain label without color.
            if (p.value > 0)
            {
                str = "<color=#ffcc00>" + str + "+" + p.value + "</color>";
            }
            else if (p.rate > 0f)
            {
                str = "<color=#ffcc00>" + str + "+" + p.rate * 100f + "%</color>";
            }
            else if (p.value < 0)
            {
                str = "<color=#439596>" + str + p.value + "</color>";
            }
            else if (p.rate < 0f)
            {
                str = "<color=#439596>" + str + p.rate * 100f + "%</color>";
            }
        }
        return str;
    }
    /// <summary>
    /// Cleans up the payload before dropping it. A null payload is skipped.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();
        if (effectValue != null)
        {
            effectValue.CleanUp();
            effectValue = null;
        }
    }
    /// <summary>
    /// Copies the type, then builds a fresh payload from the factory and refills it by feeding the
    /// source payload's DecodeString output into EncodeString. The copy therefore shares no payload
    /// object with the source. A null payload stays null in the copy.
    /// </summary>
    public BaseEffectData Clone()
    {
        BaseEffectData instance = new BaseEffectData
        {
            type = type
        };
        if (effectValue != null)
        {
            instance.effectValue = GetEffectValueData(type);
            instance.effectValue.EncodeString(effectValue.DecodeString());
        }
        return instance;
    }
    /// <summary>
    /// Chooses the payload family by testing numeric ranges in a fixed order, and the first family
    /// that claims the code wins. The ranges shown are 1–99 for cases, 400–499 for blueprints and
    /// 2000–2999 for clerk preferences. A code claimed by no family reaches the final branch and
    /// throws.
    /// </summary>
    public EffectValueData GetEffectValueData(StoreEffectType type)
    {
        EffectValueData result;
        int num = (int)type;
        if (FinanceEffectValueData.IsEffectValueData(num))
        {
            result = FinanceEffectValueData.GetEffectValueData(type);
        }
        else if (TalentEffectValueData.IsEffectValueData(num))
        {
            result = TalentEffectValueData.GetEffectValueData(type);
        }
        else if (ProductEffectValueData.IsEffectValueDdata(num))
        {
            result = ProductEffectValueData.GetEffectValueData(type);
        }
        else if (PropsComboEffectValueData.IsEffectValueData(num))
        {
            result = PropsComboEffectValueData.GetEffectValueData(type);
        }
        else if (CaseEffectValueData.IsEffectValueData(num))
        {
            result = CaseEffectValueData.GetEffectValueData(type);
        }
        else if (ManagerEffectValueData.IsEffectValueData(num))
        {
            result = ManagerEffectValueData.GetEffectValueData(type);
        }
        else if (CaseBlueprintEffectValueData.IsEffectValueData(num))
        {
            result = CaseBlueprintEffectValueData.GetEffectValueData(type);
        }
        else if (FloorThemeEffectValueData.IsEffectValueData(num))
        {
            result = FloorThemeEffectValueData.GetEffectValueData(type);
        }
        else if (VisitorEffectValueData.IsEffectValueData(num))
        {
            result = VisitorEffectValueData.GetEffectValueData(type);
        }
        else if (StationEventEffectValueData.IsEffectValueData(num))
        {
            result = StationEventEffectValueData.GetEffectValueData(type);
        }
        else if (ClerkPreferenceEffectValueData.IsEffectValueData(num))
        {
            result = ClerkPreferenceEffectValueData.GetEffectValueData(type);
        }
        else if (OfficeEffectValueData.IsEffectValueData(num))
        {
            result = OfficeEffectValueData.GetEffectValueData(type);
        }
        else if (SupplierEffectValueData.IsEffectValueData(num))
        {
            result = SupplierEffectValueData.GetEffectValueData(type);
        }
        else
        {
            // News is tested last. If it also rejects the code, the exception names the effect
            // type.
            if (!NewsEffectValueData.IsEffectValueData(num))
            {
                throw new Exception("GameEffect Error : No Registered \"EffectValue/" + type.ToString() + "\"");
            }
            result = NewsEffectValueData.GetEffectValueData(type);
        }
        return result;
    }
    /// <summary>
    /// Writes a JSON object whose two members are both strings, the numeric type and the payload
    /// text. effectValue must be non-null here.
    /// </summary>
    public override string DecodeJson()
    {
        Dictionary<string, string> objs = new Dictionary<string, string>
        {
            {
                "type",
                ((int)type).ToString()
            },
            {
                "effectValue",
                effectValue.DecodeString()
            }
        };
        return JsonMapper.ToJson(objs);
    }
    /// <summary>
    /// Restores the payload as the type-specific subclass chosen by the type code, so typed
    /// fields are filled here.
    /// </summary>
    public override void EncodeJson(string jsonData)
    {
        Dictionary<string, string> dictionary = JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        type = (StoreEffectType)int.Parse(dictionary["type"]);
        // When a family claims the code but has no class for it, the factory returns null. This
        // falls back to a plain EffectValueData, so the payload is parsed by the base
        // EncodeString. A code that no family claims still throws.
        effectValue = GetEffectValueData(type) ?? new EffectValueData();
        effectValue.EncodeString(dictionary["effectValue"]);
    }
}
/// <summary>
/// Factory for codes 400–499. For example, code 406 instantiates
/// "CaseBlueprintEffectValueData_406".
/// </summary>
public class CaseBlueprintEffectValueData
{
    public static EffectValueData GetEffectValueData(StoreEffectType type)
    {
        // CreateInstance looks up the full type name in the executing assembly and returns null if
        // no such type exists. The `as` cast also gives null for a type that is not an
        // EffectValueData.
        return Assembly.GetExecutingAssembly().CreateInstance("CaseBlueprintEffectValueData_" + (int)type) as EffectValueData;
    }
    public static bool IsEffectValueData(int type)
    {
        if (type >= 400 && type <= 499)
        {
            return true;
        }
        return false;
    }
}
/// <summary>
/// Codes with empty bodies carry no payload fields of their own, so any payload text goes to the
/// inherited EncodeString.
/// </summary>
public class CaseBlueprintEffectValueData_400 : EffectValueData
{
}
public class CaseBlueprintEffectValueData_401 : EffectValueData
{
    public int value;
    public override void EncodeString(string str)
    {
        // The entire payload is one integer. A '%' sign or an empty string makes int.Parse throw.
        value = int.Parse(str);
    }
}
public class CaseBlueprintEffectValueData_402 : EffectValueData
{
    public int pop;
    public override void EncodeString(string str)
    {
        pop = int.Parse(str);
    }
}
public class CaseBlueprintEffectValueData_403 : EffectValueData
{
    public int heat;
    public override void EncodeString(string str)
    {
        heat = int.Parse(str);
    }
}
public class CaseBlueprintEffectValueData_404 : EffectValueData
{
    public int value;
    public override void EncodeString(string str)
    {
        value = int.Parse(str);
    }
}
public class CaseBlueprintEffectValueData_405 : EffectValueData
{
    public int maxStorageAddValue;
    public override void EncodeString(string str)
    {
        maxStorageAddValue = int.Parse(str);
    }
}
public class CaseBlueprintEffectValueData_406 : EffectValueData
{
    public int caseAudType;
    public int supportAddValue;
    public override void EncodeString(string str)
    {
        // This class splits on '_' rather than '^'. For example, "2_30" gives caseAudType 2 and
        // supportAddValue 30. Parts after the second are ignored, and a missing second part
        // throws.
        string[] array = str.Split('_');
        caseAudType = int.Parse(array[0]);
        str = array[1];
        supportAddValue = int.Parse(str);
    }
}
public class CaseBlueprintEffectValueData_407 : EffectValueData
{
    public int audType;
    public int value;
    public override void EncodeString(string str)
    {
        // Same "audience_value" layout as code 406. For example, "1_5" gives audType 1 and value
        // 5.
        string[] array = str.Split('_');
        audType = int.Parse(array[0]);
        str = array[1];
        value = int.Parse(str);
    }
}
public class CaseBlueprintEffectValueData_408 : EffectValueData
{
    public int pop;
    public override void EncodeString(string str)
    {
        pop = int.Parse(str);
    }
}
public class CaseBlueprintEffectValueData_409 : EffectValueData
{
    public int value;
    public override void EncodeString(string str)
    {
        value = int.Parse(str);
    }
}
public class CaseBlueprintEffectValueData_410 : EffectValueData
{
}
public class CaseBlueprintEffectValueData_411 : EffectValueData
{
}
/// <summary>
/// Factory for codes 1–99. Codes inside this range that have no class, such as 5, yield null.
/// </summary>
public class CaseEffectValueData
{
    public static EffectValueData GetEffectValueData(StoreEffectType type)
    {
        return Assembly.GetExecutingAssembly().CreateInstance("CaseEffectValueData_" + (int)type) as EffectValueData;
    }
    public static bool IsEffectValueData(int type)
    {
        if (type >= 1 && type <= 99)
        {
            return true;
        }
        return false;
    }
}
public class CaseEffectValueData_2 : EffectValueData
{
    public int visitorAudType;
    public int feedbackAddValue;
    public override void EncodeString(string str)
    {
        // Two integers separated by '^'. For example, "3^10" gives audience 3 and feedback +10.
        string[] array = str.Split('^');
        visitorAudType = int.Parse(array[0]);
        feedbackAddValue = int.Parse(array[1]);
    }
}
public class CaseEffectValueData_3 : EffectValueData
{
    public int casePopAddValue;
    public override void EncodeString(string str)
    {
        casePopAddValue = int.Parse(str);
    }
}
public class CaseEffectValueData_4 : EffectValueData
{
    public int addCoinMin;
    public int addCoinMax;
    public override void EncodeString(string str)
    {
        string[] array = str.Split('^');
        addCoinMin = int.Parse(array[0]);
        addCoinMax = int.Parse(array[1]);
    }
    /// <summary>
    /// UnityEngine.Random.Range with int arguments excludes its upper bound, so the +1 makes
    /// addCoinMax reachable. With min 10 and max 20 this returns 10 through 20.
    /// </summary>
    public int GetRandomValue()
    {
        return UnityEngine.Random.Range(addCoinMin, addCoinMax + 1);
    }
}
public class CaseEffectValueData_8 : EffectValueData
{
    public int caseShelfPropsHeatAddValue;
    public float caseShelfPropsHeatAddRate;
    public override void EncodeString(string str)
    {
        // A '%' marks a rate stored as a fraction, and its absence marks a flat value, so only one
        // of the two fields is set. For example, "15%" gives a rate of 0.15f, and "15" gives a
        // flat value of 15 with the rate left at 0.
        int num = str.IndexOf('%');
        if (num != -1)
        {
            str = str.Remove(num, 1);
            caseShelfPropsHeatAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            caseShelfPropsHeatAddValue = int.Parse(str);
        }
    }
}
public class CaseEffectValueData_10 : EffectValueData
{
    public int caseShelfPropsPriceAddValue;
    public float caseShelfPropsPriceAddRate;
    public override void EncodeString(string str)
    {
        // Same percent-or-flat rule as code 8, applied to shelf price.
        int num = str.IndexOf('%');
        if (num != -1)
        {
            str = str.Remove(num, 1);
            caseShelfPropsPriceAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            caseShelfPropsPriceAddValue = int.Parse(str);
        }
    }
}
public class CaseEffectValueData_13 : EffectValueData
{
    public int caseShelfPropsPopAddValue;
    public float caseShelfPropsPopAddRate;
    public override void EncodeString(string str)
    {
        // Same percent-or-flat rule as code 8, applied to shelf popularity.
        int num = str.IndexOf('%');
        if (num != -1)
        {
            str = str.Remove(num, 1);
            caseShelfPropsPopAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            caseShelfPropsPopAddValue = int.Parse(str);
        }
    }
}
public class CaseEffectValueData_14 : EffectValueData
{
    public float caseShelfPropsComboEffRate;
    public override void EncodeString(string str)
    {
        // Only a percent payload is read. Text without '%' leaves the rate at 0 and does not
        // throw.
        int num = str.IndexOf('%');
        if (num != -1)
        {
            str = str.Remove(num, 1);
            caseShelfPropsComboEffRate = float.Parse(str) * 0.01f;
        }
    }
}
public class CaseEffectValueData_15 : EffectValueData
{
    public int storageMaxAddValue;
    public override void EncodeString(string str)
    {
        storageMaxAddValue = int.Parse(str);
    }
}
public class CaseEffectValueData_16 : EffectValueData
{
    public int visitorAudType;
    public int supportAddValue;
    public float supportAddRate;
    public override void EncodeString(string str)
    {
        // Audience first, then a percent or flat amount. For example, "2^10%" gives audience 2 and
        // supportAddRate 0.1, while "4^-3" gives audience 4 and supportAddValue -3.
        string[] array = str.Split('^');
        string text = array[0];
        visitorAudType = int.Parse(text);
        text = array[1];
        int num = text.IndexOf('%');
        if (num != -1)
        {
            text = text.Remove(num, 1);
            supportAddRate = float.Parse(text) * 0.01f;
        }
        else
        {
            supportAddValue = int.Parse(text);
        }
    }
}
public class CaseEffectValueData_18 : EffectValueData
{
    public int caseShelfMaxCountAddValue;
    public override void EncodeString(string str)
    {
        caseShelfMaxCountAddValue = int.Parse(str);
    }
}
public class CaseEffectValueData_19 : EffectValueData
{
    public float addCoinRate;
    public int chance;
    public override void EncodeString(string str)
    {
        // The chance keeps its whole-number percent, while the coin rate becomes a fraction
        // whether or not it has '%'. For example, "30%^50%" and "30^50" both give chance 30 and
        // addCoinRate 0.5.
        string[] array = str.Split('^');
        int num = array[0].IndexOf('%');
        if (num != -1)
        {
            array[0] = array[0].Remove(num, 1);
        }
        chance = int.Parse(array[0]);
        num = array[1].IndexOf('%');
        if (num != -1)
        {
            array[1] = array[1].Remove(num, 1);
        }
        addCoinRate = float.Parse(array[1]) * 0.01f;
    }
}
public class CaseEffectValueData_20 : EffectValueData
{
    public int delayTime;
    public override void EncodeString(string str)
    {
        delayTime = int.Parse(str);
    }
}
public class CaseEffectValueData_21 : EffectValueData
{
    public int chance;
    public float cashAddRate;
    public int cashAddValue;
    public override void EncodeString(string str)
    {
        // The chance is a whole-number percent. The second part is a rate if it carries '%' and a
        // flat amount otherwise. For example, "20%^5" gives chance 20 and cashAddValue 5.
        string[] array = str.Split('^');
        int num = array[0].IndexOf('%');
        if (num != -1)
        {
            array[0] = array[0].Remove(num, 1);
        }
        chance = int.Parse(array[0]);
        num = array[1].IndexOf('%');
        if (num != -1)
        {
            array[1] = array[1].Remove(num, 1);
            cashAddRate = float.Parse(array[1]) * 0.01f;
        }
        else
        {
            cashAddValue = int.Parse(array[1]);
        }
    }
}
public class CaseEffectValueData_22 : EffectValueData
{
}
public class CaseEffectValueData_23 : EffectValueData
{
    public int chance;
    public int winFeedback;
    public int winCash;
    public int loseFeedback;
    public int loseCoin;
    public override void EncodeString(string str)
    {
        // Five '^'-separated integers in a fixed order: chance, win feedback, win cash, lose
        // feedback, lose coin. Only the first may carry '%'. Fewer than five parts throws.
        string[] array = str.Split('^');
        int num = array[0].IndexOf('%');
        if (num != -1)
        {
            array[0] = array[0].Remove(num, 1);
        }
        chance = int.Parse(array[0]);
        winFeedback = int.Parse(array[1]);
        winCash = int.Parse(array[2]);
        loseFeedback = int.Parse(array[3]);
        loseCoin = int.Parse(array[4]);
    }
}
public class CaseEffectValueData_24 : EffectValueData
{
    public int feedbackAddValue;
    public override void EncodeString(string str)
    {
        feedbackAddValue = int.Parse(str);
    }
}
public class CaseEffectValueData_25 : EffectValueData
{
    public int limitAddValue;
    public override void EncodeString(string str)
    {
        limitAddValue = int.Parse(str);
    }
}
public class CaseEffectValueData_26 : EffectValueData
{
    public int visitorType;
    public int ratio;
    public override void EncodeString(string str)
    {
        // Two '^'-separated integers, a visitor type and a ratio kept as written.
        string[] array = str.Split('^');
        visitorType = int.Parse(array[0]);
        ratio = int.Parse(array[1]);
    }
}
public class CaseEffectValueData_27 : EffectValueData
{
    public int visitorType;
    public override void EncodeString(string str)
    {
        visitorType = int.Parse(str);
    }
}
public class CaseEffectValueData_28 : EffectValueData
{
    public int addValue;
    public override void EncodeString(string str)
    {
        addValue = int.Parse(str);
    }
}
public class CaseEffectValueData_29 : EffectValueData
{
    public int visitorType;
    public int ratio;
    public override void EncodeString(string str)
    {
        string[] array = str.Split('^');
        visitorType = int.Parse(array[0]);
        ratio = int.Parse(array[1]);
    }
}
public class CaseEffectValueData_30 : EffectValueData
{
    public int rate;
    public override void EncodeString(string str)
    {
        rate = int.Parse(str);
    }
}
public class CaseEffectValueData_31 : EffectValueData
{
    public int value;
    public override void EncodeString(string str)
    {
        value = int.Parse(str);
    }
}
public class CaseEffectValueData_32 : EffectValueData
{
    public int chance;
    public int feedback;
    public override void EncodeString(string str)
    {
        // The chance may carry '%', which is stripped, and the feedback is a plain integer. For
        // example, "40%^2" gives chance 40 and feedback 2.
        string[] array = str.Split('^');
        int num = array[0].IndexOf('%');
        if (num != -1)
        {
            array[0] = array[0].Remove(num, 1);
        }
        chance = int.Parse(array[0]);
        feedback = int.Parse(array[1]);
    }
}
/// <summary>
/// An effect tied to a host case, which also records the cases that fall within the host's effect
/// range.
/// </summary>
public class CaseRangeEffectData : BaseEffectData
{
    public StoreBaseCaseEntityData host;
    /// <summary>
    /// Starts empty so that reads before EncodeRange find a list. EncodeRange replaces it.
    /// </summary>
    public List<StoreBaseCaseEntityData> caseEffLinkCaseEtyList = new List<StoreBaseCaseEntityData>();
    public void EncodeRange(StoreBaseCaseEntityData _host)
    {
        host = _host;
        // The helper is chosen by the host's runtime type. Any host that is not an inside case
        // goes through the front-case helper after an `as` cast, and both paths use the range
        // stored on the host's caseVO.
        if (_host is StoreInsideCaseEntityData)
        {
            caseEffLinkCaseEtyList = StoreUtility.GetEffectLinkCaseEty(_host as StoreInsideCaseEntityData, _host.sciDA.caseVO.effRange);
        }
        else
        {
            caseEffLinkCaseEtyList = StoreUtility.GetEffectLinkFrontCaseEty(_host as StoreFrontCaseEntityData, _host.sciDA.caseVO.effRange);
        }
    }
    /// <summary>
    /// Drops the host reference and nulls the list. A later EncodeRange assigns a new list, so the
    /// object can be filled again.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();
        host = null;
        caseEffLinkCaseEtyList.Clear();
        caseEffLinkCaseEtyList = null;
    }
}
/// <summary>
/// Factory for codes 2000–2999. Codes with no class, such as 2007, yield null.
/// </summary>
public class ClerkPreferenceEffectValueData
{
    public static EffectValueData GetEffectValueData(StoreEffectType type)
    {
        return Assembly.GetExecutingAssembly().CreateInstance("ClerkPreferenceEffectValueData_" + (int)type) as EffectValueData;
    }
    public static bool IsEffectValueData(int type)
    {
        if (type >= 2000 && type <= 2999)
        {
            return true;
        }
        return false;
    }
}
public class ClerkPreferenceEffectValueData_2001 : EffectValueData
{
    public int abilityType;
    public int addValue;
    public float addRate;
    public override void EncodeString(string str)
    {
        // An ability type, then a percent or flat amount. For example, "3^20%" gives ability 3 and
        // addRate 0.2, while "3^20" gives addValue 20.
        string[] array = str.Split('^');
        abilityType = int.Parse(array[0]);
        str = array[1];
        int num = str.IndexOf('%');
        if (num != -1)
        {
            str = str.Remove(num, 1);
            addRate = float.Parse(str) * 0.01f;
        }
        else
        {
            addValue = int.Parse(str);
        }
    }
}
public class ClerkPreferenceEffectValueData_2002 : EffectValueData
{
    public int dutyType;
    public int isLike;
    public override void EncodeString(string str)
    {
        string[] array = str.Split('^');
        dutyType = int.Parse(array[0]);
        isLike = int.Parse(array[1]);
    }
}
public class ClerkPreferenceEffectValueData_2003 : EffectValueData
{
    public ClerkLazyActionType lazyActionType;
    public override void EncodeString(string str)
    {
        // The integer is cast without any check that it names a defined ClerkLazyActionType
        // member.
        lazyActionType = (ClerkLazyActionType)int.Parse(str);
    }
}
public class ClerkPreferenceEffectValueData_2004 : EffectValueData
{
    public int visitorType;
    public int addFeedback;
    public override void EncodeString(string str)
    {
        string[] array = str.Split('^');
        visitorType = int.Parse(array[0]);
        addFeedback = int.Parse(array[1]);
    }
}
public class ClerkPreferenceEffectValueData_2005 : EffectValueData
{
}
public class ClerkPreferenceEffectValueData_2006 : EffectValueData
{
    public int faintTimeAddValue;
    public override void EncodeString(string str)
    {
        faintTimeAddValue = int.Parse(str);
    }
}
public class ClerkPreferenceEffectValueData_2008 : EffectValueData
{
}
public class ClerkPreferenceEffectValueData_2009 : EffectValueData
{
}
public class ClerkPreferenceEffectValueData_2010 : EffectValueData
{
    public int abilityType;
    public int addValue;
    public float addRate;
    public override void EncodeString(string str)
    {
        // Same layout as code 2001.
        string[] array = str.Split('^');
        abilityType = int.Parse(array[0]);
        str = array[1];
        int num = str.IndexOf('%');
        if (num != -1)
        {
            str = str.Remove(num, 1);
            addRate = float.Parse(str) * 0.01f;
        }
        else
        {
            addValue = int.Parse(str);
        }
    }
}
public class ClerkPreferenceEffectValueData_2011 : EffectValueData
{
}
public class ClerkPreferenceEffectValueData_2012 : EffectValueData
{
}
public class ClerkPreferenceEffectValueData_2013 : EffectValueData
{
}
public class ClerkPreferenceEffectValueData_2014 : EffectValueData
{
    public int regionID;
    public int addFeedback;
    public override void EncodeString(string str)
    {
        string[] array = str.Split('^');
        regionID = int.Parse(array[0]);
        addFeedback = int.Parse(array[1]);
    }
}
public class ClerkPreferenceEffectValueData_2015 : EffectValueData
{
    public int regionID;
    public override void EncodeString(string str)
    {
        regionID = int.Parse(str);
    }
}
public class ClerkPreferenceEffectValueData_2016 : EffectValueData
{
}
public class ClerkPreferenceEffectValueData_2017 : EffectValueData
{
}
public class ClerkPreferenceEffectValueData_2018 : EffectValueData
{
    public float rate;
    public override void EncodeString(string str)
    {
        // Every '%' is removed and the number is always treated as a percent, so "25" and "25%"
        // both give 0.25.
        str = str.Replace("%", "");
        rate = float.Parse(str) * 0.01f;
    }
}
