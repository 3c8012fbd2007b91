/*
 * Parses one case config row, expanding the packed "audience" and "shelfInfo" strings into
 * dictionaries and flags. Each VisitorType starts with a zero need and a zero feedback, so lookups
 * by visitor type always find a key. BuyPrice reads effect adjustments through
 * StoreEffectExecuteManager at call time, and LevelName resolves a title through ConfigManager.
 */
using System.Collections.Generic;
using UnityEngine;
public class CaseVO : BaseConfigVO
{
    public string name;
    public string desc;

    public int level;
    public int type;
    public int subtype;
    public string assets;
    public string boxAssets;
    public Dictionary<int, int>
    audience;//需要观众(观众类型，需要数量)
    //最需要的观众类型
    public int topAudienceType;
    public int limit;
    public int addPop;
    public string effect;
    public string rangeEff;
    public string effRange;
    public int maintain;
    public int condition;
    public string size;
    public int maxCount;
    public int price;
    public int caseSupplierID;

    //情境模拟反馈文本
    public string feedbackText;
    public Dictionary<int, int>
        audFeedback;//顾客反馈的关于该观众类型的体验
    public int blueprintSlot;
    public bool isShelf;
    public int shelfCount;
    public int shelfStore;
    public int productPrice;
    /// <summary>
    /// Numeric columns use int.Parse, so a missing or non-numeric value throws partway through.
    /// </summary>
    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        name = jsonData["name"].ToString();

        desc = jsonData["desc"].ToString();

        type = int.Parse(jsonData["type"].ToString());
        subtype = int.Parse(jsonData["subtype"].ToString());
        assets = jsonData["assets"].ToString();
        boxAssets = jsonData["box"].ToString();
        condition = int.Parse(jsonData["condition"].ToString());
        maintain = int.Parse(jsonData["maintain"].ToString());
        size = jsonData["size"].ToString();
        maxCount = int.Parse(jsonData["maxCount"].ToString());

        effect = jsonData["effect"].ToString();


        price = int.Parse(jsonData["price"].ToString());
        caseSupplierID = int.Parse(jsonData["caseSupplierID"].ToString());
        level = int.Parse(jsonData["level"].ToString());
        feedbackText = jsonData["feedbackText"].ToString();
        addPop = int.Parse(jsonData["addPop"].ToString());
        limit = int.Parse(jsonData["limit"].ToString());
        effRange = jsonData["effRange"].ToString();
        rangeEff = jsonData["rangeEff"].ToString();



        blueprintSlot = int.Parse(jsonData["blueprintSlot"].ToString());
        productPrice = int.Parse(jsonData["productPrice"].ToString());

        audience = new Dictionary<int, int>();
        audFeedback = new Dictionary<int, int>();
        // Seeding every enum value with 0 lets HasAudience and callers index either dictionary
        // without checking for the key.
        foreach (VisitorType vt in System.Enum.GetValues(typeof(VisitorType)))
        {
            audFeedback[(int)vt] = audience[(int)vt] = 0;
        }
        topAudienceType = -1;
        int topAudienceValue = 0;
        string audValueStr = jsonData["audience"].ToString();
        // "-1" marks a case with no audience entries; otherwise entries are comma-separated
        // "type_need_feedback" triples, and each must have three parts.
        if (audValueStr != "-1")
        {
            string[] values = audValueStr.Split(',');
            foreach (string singalValue in values)
            {
                string[] tempValues = singalValue.Split('_');
                int vtId = int.Parse(tempValues[0]);
                int temValue2 = int.Parse(tempValues[1]);
                // Zero values are skipped, leaving the seeded 0; a type id outside VisitorType is
                // added as a new key when its value is nonzero.
                if (temValue2 != 0)
                {
                    audience[vtId] = temValue2;
                }
                // The strictly largest need wins; a tie with the current top clears
                // topAudienceType to -1 but keeps the top value, so only a later, larger need sets
                // it again. E.g. "1_3_0,2_5_1,3_5_0" ends with -1, while appending "4_6_0" would
                // give 4.
                if (temValue2 > topAudienceValue)
                {
                    topAudienceType = vtId;
                    topAudienceValue = temValue2;
                }
                else if (temValue2 == topAudienceValue)
                {
                    topAudienceType = -1;
                }
                temValue2 = int.Parse(tempValues[2]);
                if (temValue2 != 0)
                {
                    audFeedback[vtId] = temValue2;
                }
            }
        }

        // "-1" means not a shelf; otherwise "count,store" fills shelfCount and shelfStore, which
        // are left untouched when the case is not a shelf.
        string shelfStr = jsonData["shelfInfo"].ToString();
        isShelf = (shelfStr != "-1");
        if (isShelf)
        {
            string[] temp = shelfStr.Split(',');
            shelfCount = int.Parse(temp[0]);
            shelfStore = int.Parse(temp[1]);
        }

    }

    public override void ResfrshConfigText(LitJson.JsonData jsonData)
    {
        name = jsonData["name"].ToString();
        desc = jsonData["desc"].ToString();
        feedbackText = jsonData["feedbackText"].ToString();
    }

    /// <summary>
    /// Levels 1 to 3 each get their own color tag; any other level falls back to the level-1 tag.
    /// </summary>
    public string ColorName
    {
        get
        {
            switch (level)
            {
                case 1:
                    return "<color=#00ff00>"
                    + name + "</color>";
                case 2:
                    return "<color=#00deff>"
                    + name + "</color>";
                case 3:
                    return "<color=#ffcc00>"
                    + name + "</color>";
            }
            return "<color=#00ff00>"
                    + name + "</color>";
        }
    }

    public string LevelName
    {
        get
        {
            // Title ids are offset by 80 from the level, so level 2 reads title 82.
            return BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(level + 80).name;
        }
    }



    /// <summary>
    /// Here tp is a multiplier starting at 1: price 200, tp 0.8 and outAdd 5 give 160 + 5 = 165,
    /// and the result is never below 1.
    /// </summary>
    public int BuyPrice
    {
        get
        {

            int bp = price;
            float tp = 1.0f;

            int outAdd = 0;
            BaseSingle<StoreEffectExecuteManager>.GetInstance().Get购买设施所需金钱的变化(ref outAdd, ref tp);

            return Mathf.Max((int)(bp * tp) + outAdd, 1);

        }
    }

    /// <summary>
    /// False when no entry has a nonzero need, which includes every case parsed from "-1".
    /// </summary>
    public bool HasAudience()
    {
        foreach (int c in audience.Values)
        {
            if (c != 0)
            { return true; }
        }
        return false;
    }
}
