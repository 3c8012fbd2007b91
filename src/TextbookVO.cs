/*
 * Parses textbook item config rows from JSON, each with one BaseEffectData, and uses that effect
 * to build display text and to check a clerk. GetEffectDesc fills placeholders in the description
 * from ConfigManager lookups. ColorName wraps the name in a rich-text color by level. CanUse
 * returns false when the effect would change nothing for the given clerk.
 */
using UnityEngine;
using LitJson;
/// <summary>
/// 道具配置
/// </summary>
public class TextbookVO : BaseConfigVO
{
    //icon
    public string icon;
    //商品名称
    public string name;
    //营业额加成
    public float spEffRate;
    //营业额加成描述
    public string effText;
    //效果描述
    public string desc;
    //效果('前端原数值'对应配置)
    public BaseEffectData effect;
    //商品价格
    public int productPrice;
    //等级
    public int level;

    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.icon = jsonData["icon"].ToString();
        this.name = jsonData["name"].ToString();
        this.spEffRate = float.Parse(jsonData["spEffRate"].ToString());
        this.effText = jsonData["effText"].ToString();
        this.desc = jsonData["desc"].ToString();
        this.productPrice = int.Parse(jsonData["productPrice"].ToString());
        this.level = int.Parse(jsonData["level"].ToString());
        string effectStr = jsonData["effect"].ToString();
        this.effect = new BaseEffectData();
        // The effect column holds a single effect, and no -1 or | handling is applied here.
        this.effect.EncodeEffectValue(effectStr);
    }

    public override void ResfrshConfigText(JsonData jsonData)
    {
        this.name = jsonData["name"].ToString();
        this.effText = jsonData["effText"].ToString();
        this.desc = jsonData["desc"].ToString();
    }

    /// <summary>
    /// Which placeholders get replaced depends on the effect type; for any other type the
    /// description is returned unchanged.
    /// </summary>
    public string GetEffectDesc()
    {
        string desc = this.desc;
        if (effect.type == StoreEffectType.教材Textbook_员工属性改变)
        {
            // The as cast expects the payload class that matches this effect type. pe801.attType
            // selects the ability whose name replaces [clerkAbilityType], and addValue fills
            // [textbookValue].
            ProductEffectValueData_801 pe801 = this.effect.effectValue as ProductEffectValueData_801;
            string clerkAbiName = BaseSingle<ConfigManager>.GetInstance().GetClerkAbilityInfoVO(pe801.attType).name;
            desc = desc.Replace("[clerkAbilityType]", clerkAbiName);
            desc = desc.Replace("[textbookValue]", "" + pe801.addValue);
        }
        else if (effect.type == StoreEffectType.教材Textbook_员工属性上限改变)
        {
            ProductEffectValueData_807 pe807 = this.effect.effectValue as ProductEffectValueData_807;
            string clerkAbiName = BaseSingle<ConfigManager>.GetInstance().GetClerkAbilityInfoVO(pe807.attType).name;
            desc = desc.Replace("[clerkAbilityType]", clerkAbiName);
            desc = desc.Replace("[textbookValue]", "" + pe807.addValue);
        }
        else if(effect.type == StoreEffectType.教材Textbook_获得一个指定的癖好 )
        {
            // Only [skillName] is filled here, with the name of the skill the textbook grants.
            ProductEffectValueData_804 pe804 = this.effect.effectValue as ProductEffectValueData_804;
            string clerkAbiName = BaseSingle<ConfigManager>.GetInstance().GetClerkSkillsVO(pe804.addClerkSkillID).name;
            desc = desc.Replace("[skillName]", clerkAbiName);
        }

        return desc;
    }
    public string ColorName
    {
        get
        {
            // Levels 1 to 3 each get their own color; any other level falls back to the level 1
            // color.
            switch (this.level)
            {
                case 1:
                    return "<color=#00ff00>" + this.name + "</color>";
                case 2:
                    return "<color=#00ffde>" + this.name + "</color>";
                case 3:
                    return "<color=#ffcc00>" + this.name + "</color>";
            }
            return "<color=#00ff00>" + this.name + "</color>";
        }
    }
    /// <summary>
    /// 通过效果类型判断是否可以使用
    /// </summary>
    /// <returns></returns>
    public bool CanUse(ClerkData cDA)
    {
        // Each branch returns false only when its effect would have no result; effect types with
        // no branch are usable.
        if (effect.type == StoreEffectType.教材Textbook_员工属性改变)
        {
            ProductEffectValueData_801 pe801 = this.effect.effectValue as ProductEffectValueData_801;
            //属性已满
            if (cDA.GetBaseAbility((ClerkAbilityType)pe801.attType) >= cDA.GetPotential((ClerkAbilityType)pe801.attType)) return false;
        }
        else if (effect.type == StoreEffectType.教材Textbook_恢复体力)
        {
            //体力已满
            if (cDA.IsMaxHp) return false;
        }
        else if (effect.type == StoreEffectType.教材Textbook_增加经验 || effect.type == StoreEffectType.教材Textbook_升一级)
        {
            //最大等级封顶
            if (cDA.IsMaxLevel || !cDA.CanAddExp()) return false;
        }
        else if (effect.type == StoreEffectType.教材Textbook_获得一个指定的癖好)
        {
            ProductEffectValueData_804 pe804 = this.effect.effectValue as ProductEffectValueData_804;
            //已有该癖好 或已满上限
            if (cDA.HasSkill(pe804.addClerkSkillID) || cDA.IsMaxSkillCount()) return false;
        }
        else if (effect.type == StoreEffectType.教材Textbook_去除一个随机癖好)
        {
            ProductEffectValueData_805 pe805 = this.effect.effectValue as ProductEffectValueData_805;
            // A clerk without skills cannot lose one. Type -1 or 1 also needs at least one skill
            // counted under that type, and any other type needs only some skill.
            if (cDA.skills.Count <= 0) return false;
            //毒性癖好
            if (pe805.removeClerkSkillPerferType == -1)
            {
                if (cDA.GetSkillPreferCount(-1) <= 0) return false;
            }
            else if (pe805.removeClerkSkillPerferType == 1)//优点癖好
            {
                if (cDA.GetSkillPreferCount(1) <= 0) return false;
            }
        }
        else if (effect.type == StoreEffectType.教材Textbook_员工属性上限改变)
        {
            ProductEffectValueData_807 pe805 = this.effect.effectValue as ProductEffectValueData_807;
            //属性已达上限
            if (cDA.GetBasePotential((ClerkAbilityType)pe805.attType) >= ClerkFormulaUtility.MaxPotential) return false;
        }
        return true;
    }
}
