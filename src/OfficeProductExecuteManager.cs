/*
 * Applies one textbook effect to a clerk and returns a short text describing what changed.
 * ExecuteTextbookEffect switches on the effect type, casts effectValue to the matching value
 * class, and changes the clerk's abilities, potential, hp, experience, habits or mood. It then
 * calls the clerk's refresh methods so that derived values follow. Ability and potential gains add
 * a bonus from the store's chief talent officer, found through GetTalentMgr, and GetAbilityTypes
 * widens attType 0 to every ability. An effect type not listed leaves the clerk untouched and
 * returns an empty string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 办公室产品(教材)效果执行：培训成功时把教材效果用到员工身上，返回结果描述。
/// </summary>
public class OfficeProductExecuteManager : BaseSingle<OfficeProductExecuteManager>
{
    private ConfigManager configMgr;

    public OfficeProductExecuteManager()
    {
        // The config manager is fetched once at construction and reused for skill, mood and
        // ability names.
        configMgr = BaseSingle<ConfigManager>.GetInstance();
    }

    /// <summary>
    /// 执行教材效果，返回效果描述
    /// </summary>
    public string ExecuteTextbookEffect(ClerkData clerkDA, BaseEffectData effect)
    {
        string desc = "";
        switch (effect.type)
        {
            case StoreEffectType.教材Textbook_员工属性改变:
            {
                ProductEffectValueData_801 value = effect.effectValue as ProductEffectValueData_801;
                // The chief talent officer adds a bonus, as the train screen shows.
                int addValue = value.addValue + ClerkFormulaUtility.Get经理培训加成(GetTalentMgr());
                foreach (ClerkAbilityType type in GetAbilityTypes(value.attType))
                {
                    // Training raises the base value up to the clerk's potential.
                    int newValue = Mathf.Min(clerkDA.GetBaseAbility(type) + addValue, clerkDA.GetPotential(type));
                    // The Max keeps training from ever lowering a value: base 40, add 15 and
                    // potential 50 give min(55,50)=50, while a base of 60 already above potential
                    // 50 stays 60.
                    newValue = Mathf.Max(newValue, clerkDA.GetBaseAbility(type));
                    clerkDA.SetBaseAbility(type, newValue);
                }
                clerkDA.RefreshValue();
                // The text shows the requested gain, not the amount actually added after the cap.
                desc = GetAbilityName(value.attType) + "+" + addValue;
                break;
            }
            case StoreEffectType.教材Textbook_员工属性上限改变:
            {
                ProductEffectValueData_807 value = effect.effectValue as ProductEffectValueData_807;
                int addValue = value.addValue + ClerkFormulaUtility.Get经理培训加成(GetTalentMgr());
                foreach (ClerkAbilityType type in GetAbilityTypes(value.attType))
                {
                    // SetPotential caps the result at the maximum potential.
                    clerkDA.SetPotential(type, clerkDA.GetBasePotential(type) + addValue);
                }
                clerkDA.RefreshValue();
                desc = GetAbilityName(value.attType) + "上限+" + addValue;
                break;
            }
            case StoreEffectType.教材Textbook_恢复体力:
            {
                ProductEffectValueData_802 value = effect.effectValue as ProductEffectValueData_802;
                int oldHp = clerkDA.hp;
                // The gain is a flat part plus a share of MaxHp rounded to an int: hpAddValue 10,
                // hpAddRate 0.2 and MaxHp 100 ask for 30.
                clerkDA.AddHp(value.hpAddValue + Mathf.RoundToInt(clerkDA.MaxHp * value.hpAddRate));
                clerkDA.RefreshValue();
                // Reading hp before and after makes the text show the change actually observed
                // rather than the amount asked for.
                desc = "体力+" + (clerkDA.hp - oldHp);
                break;
            }
            case StoreEffectType.教材Textbook_增加经验:
            {
                ProductEffectValueData_803 value = effect.effectValue as ProductEffectValueData_803;
                int oldExp = clerkDA.exp;
                clerkDA.AddExp(value.expAddValue + Mathf.RoundToInt(clerkDA.MaxExp * value.expAddRate));
                desc = "经验+" + (clerkDA.exp - oldExp);
                break;
            }
            case StoreEffectType.教材Textbook_升一级:
            {
                // Fills the experience bar, so the clerk is ready for the next level.
                clerkDA.exp = clerkDA.MaxExp;
                desc = "经验已满，可以升级";
                break;
            }
            case StoreEffectType.教材Textbook_获得一个指定的癖好:
            {
                ProductEffectValueData_804 value = effect.effectValue as ProductEffectValueData_804;
                // A habit the clerk already has is not added again, but the text still reports it.
                if (!clerkDA.HasSkill(value.addClerkSkillID))
                {
                    clerkDA.AddSkill(value.addClerkSkillID);
                    clerkDA.RefreshSkillEffect();
                    clerkDA.RefreshMood();
                    clerkDA.RefreshValue();
                }
                ClerkSkillsVO skillVO = configMgr.GetClerkSkillsVO(value.addClerkSkillID);
                // Falls back to the numeric id when the config has no entry.
                desc = "获得癖好：" + (skillVO != null ? skillVO.name : value.addClerkSkillID.ToString());
                break;
            }
            case StoreEffectType.教材Textbook_去除一个随机癖好:
            {
                ProductEffectValueData_805 value = effect.effectValue as ProductEffectValueData_805;
                int skillID = ClerkFormulaUtility.RemoveClerkSkill(clerkDA, value.removeClerkSkillPerferType);
                // RemoveClerkSkill returns -1 when nothing was removed; the refreshes run only
                // after a real removal.
                if (skillID != -1)
                {
                    clerkDA.RefreshSkillEffect();
                    clerkDA.RefreshMood();
                    clerkDA.RefreshValue();
                    ClerkSkillsVO skillVO = configMgr.GetClerkSkillsVO(skillID);
                    desc = "去除癖好：" + (skillVO != null ? skillVO.name : skillID.ToString());
                }
                else
                {
                    desc = "没有可以去除的癖好";
                }
                break;
            }
            case StoreEffectType.教材Textbook_额外心情:
            {
                ProductEffectValueData_808 value = effect.effectValue as ProductEffectValueData_808;
                clerkDA.moodDA.AddOtherMood(value.clerkMoodIndexID);
                clerkDA.RefreshMood();
                clerkDA.RefreshValue();
                ClerkMoodIndexVO moodVO = configMgr.GetClerkMoodIndexVO(value.clerkMoodIndexID);
                // The mood text comes from config; with no config entry the result is empty.
                desc = moodVO != null ? moodVO.moodText : "";
                break;
            }
        }
        return desc;
    }

    /// <summary>
    /// 首席人才官(没有时为null)
    /// </summary>
    private ClerkData GetTalentMgr()
    {
        ClerkData mgrCDA = null;
        // mgrCDA stays null when the store has no chief talent officer, and that null is what the
        // bonus formula receives.
        BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席人才官, out mgrCDA);
        return mgrCDA;
    }

    /// <summary>
    /// attType 0 stands for every ability, as on the train screen.
    /// </summary>
    private List<ClerkAbilityType> GetAbilityTypes(int attType)
    {
        List<ClerkAbilityType> list = new List<ClerkAbilityType>();
        // A new list is built on each call; 0 expands to every value of ClerkAbilityType, and any
        // other number is cast to one type without a range check.
        if (attType == 0)
        {
            foreach (ClerkAbilityType type in Enum.GetValues(typeof(ClerkAbilityType)))
            {
                list.Add(type);
            }
        }
        else
        {
            list.Add((ClerkAbilityType)attType);
        }
        return list;
    }

    private string GetAbilityName(int attType)
    {
        ClerkAbilityInfoVO vo = configMgr.GetClerkAbilityInfoVO(attType);
        if (vo != null)
        {
            return vo.name;
        }
        // Without a config entry, the name falls back to a fixed label for 0 or to the enum
        // member's name.
        return attType == 0 ? "全部能力" : ((ClerkAbilityType)attType).ToString();
    }
}
