

/// <summary>
/// Collects the modifiers that adjust store mechanics and returns them through the caller's
/// accumulators. The mechanics include training, product combos, facility upgrades, finance card
/// slots, brainstorming, maintenance, taxes, rent, popularity, prices, customer search and clerk
/// quirks. The sources are the chief managers' skills, development-route prefs, talent, office,
/// office-finance, feedback and news managers, and each clerk's quirk effects. Most methods take a
/// ref value and/or ref rate and only add their own part, so the caller seeds the base and every
/// source piles on top. Manager checks find whoever holds a chief job through TryGetStoreMgr and
/// then require an exact effect type. Quirk checks sum every matching effect across all of a
/// clerk's skills.
/// </summary>
public class StoreEffectExecuteManager : BaseSingle<StoreEffectExecuteManager>
{
    /// <summary>
    /// Collaborator singletons are cached once, so each getter reads through these fields instead
    /// of calling GetInstance on every query.
    /// </summary>
    GameManager gameMgr;
    ClerkManager clerkMgr;
    TalentManager talentMgr;
    OfficeManager offMgr;
    OfficeFinanceExecuteManager offFinMgr;
    ConfigManager configMgr;
    FeedbackManager feedbackMgr;
    NewsManager newsMgr;

    /// <summary>
    /// All eight collaborators are resolved here, so their singletons must be obtainable when this
    /// instance is first created.
    /// </summary>
    public StoreEffectExecuteManager()
    {
        gameMgr = GameManager.GetInstance();
        clerkMgr = ClerkManager.GetInstance();
        talentMgr = TalentManager.GetInstance();
        offMgr = OfficeManager.GetInstance();
        offFinMgr = OfficeFinanceExecuteManager.GetInstance();
        configMgr = ConfigManager.GetInstance();
        feedbackMgr = FeedbackManager.GetInstance();
        newsMgr = NewsManager.GetInstance();
    }




    #region 人事部

    /// <summary>
    /// Adds the chief talent officer's bonus only when that officer has a skill whose effect is
    /// exactly this type; otherwise value and rate come back unchanged, so callers must initialise
    /// them. Example: value 10 and rate 0.1, with managerEffAddValue 5 and managerEffAddRate 0.2,
    /// become 15 and 0.3.
    /// </summary>
    public void Get培训员工时经理加成值额外变化变化(ref int value, ref float rate)
    {
        ClerkData clerkDA;
        if (clerkMgr.TryGetStoreMgr(ClerkJobType.首席人才官, out clerkDA) && clerkDA.HasMgrSkill())
        {
            ManagerSkillVO skillVO = clerkDA.GetMgrSkillVO();
            if (skillVO.effect.type == StoreEffectType.经理_人事部_培训员工时_经理加成值额外变化)
            {
                ManagerEffectValueData_901 effectVOData = skillVO.effect.effectValue as ManagerEffectValueData_901;
                value += effectVOData.managerEffAddValue;
                rate += effectVOData.managerEffAddRate;
            }
        }
    }

    /// <summary>
    /// The manager skill here raises only rate. value can change only through the talent call at
    /// the end.
    /// </summary>
    public void Get培训员工时培训成功率额外变化(ref int value, ref float rate)
    {
        ClerkData clerkDA;
        if (clerkMgr.TryGetStoreMgr(ClerkJobType.首席人才官, out clerkDA) && clerkDA.HasMgrSkill())
        {
            ManagerSkillVO skillVO = clerkDA.GetMgrSkillVO();
            if (skillVO.effect.type == StoreEffectType.经理_人事部_培训员工时_培训成功率额外变化)
            {
                ManagerEffectValueData_902 effectVOData = skillVO.effect.effectValue as ManagerEffectValueData_902;
                rate += effectVOData.trainChanceAddValue;
            }
        }
        // The talent contribution runs whether or not anyone holds the chief talent post or has a
        // matching skill.
        talentMgr.Get培训员工时培训成功率额外变化(ref value, ref rate);
    }

    #endregion

    #region 销售部

    /// <summary>
    /// A stored development-route pref wins outright: its saved number is returned as the level and
    /// the marketing chief is never checked. Without the pref, a matching marketing-chief skill
    /// gives level 1 and anything else gives 0.
    /// </summary>
    public int Get组合商品时可以选择额外的效果等级()
    {
        // The pref key is the enum member's name produced by ToString, so renaming that member
        // changes which saved key is read.
        if (gameMgr.HasGamePrefs(StoreEffectType.发展路线_捆绑销售.ToString()))
        {
            return gameMgr.GetGamePrefs(StoreEffectType.发展路线_捆绑销售.ToString());
        }
        ClerkData clerkDA;
        if (clerkMgr.TryGetStoreMgr(ClerkJobType.首席市场官, out clerkDA) && clerkDA.HasMgrSkill())
        {
            if (clerkDA.GetMgrSkillVO().effect.type == StoreEffectType.经理_销售部_组合商品时可以选择额外的效果)
            {
                return 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// When no pref is stored the level defaults to 1, not 0, unlike the combo-effect level above.
    /// </summary>
    public int Get发掘顾客等级等级()
    {
        if (gameMgr.HasGamePrefs(StoreEffectType.发展路线_解锁发掘顾客等级.ToString()))
        {
            return gameMgr.GetGamePrefs(StoreEffectType.发展路线_解锁发掘顾客等级.ToString());
        }
        return 1;
    }

    /// <summary>
    /// Same lookup as the training bonus, but it uses the chief marketing officer and the
    /// combo-cost fields of the effect data.
    /// </summary>
    public void Get组合商品时需要的经费变化(ref int value, ref float rate)
    {
        ClerkData clerkDA;
        if (clerkMgr.TryGetStoreMgr(ClerkJobType.首席市场官, out clerkDA) && clerkDA.HasMgrSkill())
        {
            ManagerSkillVO skillVO = clerkDA.GetMgrSkillVO();
            if (skillVO.effect.type == StoreEffectType.经理_销售部_组合商品时需要的经费变化)
            {
                ManagerEffectValueData_904 effectVOData = skillVO.effect.effectValue as ManagerEffectValueData_904;
                value += effectVOData.modPropsComboCostAddValue;
                rate += effectVOData.modPropsComboCostAddRate;
            }
        }
    }
    #endregion

    #region 设计部

    /// <summary>
    /// Only the chief designer's skill affects the facility upgrade cost here. The value and rate
    /// additions come from the modCaseCost fields.
    /// </summary>
    public void Get改造设施需要的经费变化(ref int value, ref float rate)
    {
        ClerkData clerkDA;
        if (clerkMgr.TryGetStoreMgr(ClerkJobType.首席设计师, out clerkDA) && clerkDA.HasMgrSkill())
        {
            ManagerSkillVO skillVO = clerkDA.GetMgrSkillVO();
            if (skillVO.effect.type == StoreEffectType.经理_设计部_改造设施需要的经费变化)
            {
                ManagerEffectValueData_907 effectVOData = skillVO.effect.effectValue as ManagerEffectValueData_907;
                value += effectVOData.modCaseCostAddValue;
                rate += effectVOData.modCaseCostAddRate;
            }
        }
    }

    #endregion

    #region 财务室

    /// <summary>
    /// This getter overwrites instead of adding. Slot type 0 sets both maxima to the same count, 1
    /// sets only value1, 2 sets only value2, and any other type leaves both alone. Example: type 1
    /// with count 4 and inputs (2, 3) yields (4, 3).
    /// </summary>
    public void Get设定财务卡槽最大值(ref int value1, ref int value2)
    {
        ClerkData clerkDA;
        if (clerkMgr.TryGetStoreMgr(ClerkJobType.首席会计师, out clerkDA) && clerkDA.HasMgrSkill())
        {
            ManagerSkillVO skillVO = clerkDA.GetMgrSkillVO();
            if (skillVO.effect.type == StoreEffectType.经理_财务室_设定财务卡槽最大值)
            {
                ManagerEffectValueData_908 effectVOData = skillVO.effect.effectValue as ManagerEffectValueData_908;
                if (effectVOData.financeCardSlotType == 0)
                {
                    value1 = effectVOData.setFinanceCardSlotMaxCount;
                    value2 = effectVOData.setFinanceCardSlotMaxCount;
                }
                else if (effectVOData.financeCardSlotType == 1)
                {
                    value1 = effectVOData.setFinanceCardSlotMaxCount;
                }
                else if (effectVOData.financeCardSlotType == 2)
                {
                    value2 = effectVOData.setFinanceCardSlotMaxCount;
                }
            }
        }
    }
    #endregion

    #region 公关部

    /// <summary>
    /// A regionID of 0 in the skill data covers every region; otherwise the requested region must
    /// match exactly. Example: skill region 0 protects region 5, while skill region 3 protects only
    /// region 3.
    /// </summary>
    public bool Has地区顾客流失保护(int regionID)
    {
        ClerkData clerkDA;
        if (clerkMgr.TryGetStoreMgr(ClerkJobType.首席公关官, out clerkDA) && clerkDA.HasMgrSkill())
        {
            ManagerSkillVO skillVO = clerkDA.GetMgrSkillVO();
            if (skillVO.effect.type == StoreEffectType.经理_公关部_某地区顾客不会流失)
            {
                ManagerEffectValueData_909 effectVOData = skillVO.effect.effectValue as ManagerEffectValueData_909;
                if (effectVOData.regionID == 0 || regionID == effectVOData.regionID)
                {
                    return true;
                }
            }
        }
        return false;
    }

    #endregion

    #region 头脑风暴

    /// <summary>
    /// The office-finance and talent calls each receive the running value in turn. The design
    /// chief's designTimeAddValue is then added last, and there is no rate part for time.
    /// </summary>
    public void Get头脑风暴花费的时间变化(ref int value)
    {
        // 办公室财务信息卡,针对进行研究时(如:头脑风暴,研究,训练)
        offFinMgr.Get头脑风暴花费的时间变化(ref value);
        // 特殊天赋
        talentMgr.Get头脑风暴花费的时间变化(ref value);
        // 设计部，员工进行研究时，需要的天数增加
        ClerkData clerkDA;
        if (clerkMgr.TryGetStoreMgr(ClerkJobType.首席设计师, out clerkDA) && clerkDA.HasMgrSkill())
        {
            ManagerSkillVO skillVO = clerkDA.GetMgrSkillVO();
            // This checks the chief designer's post, and the bonus counts only if the skill's type
            // is the brainstorming-time one. A designer with the cost skill instead adds nothing
            // here.
            if (skillVO.effect.type == StoreEffectType.经理_设计部_头脑风暴需要的时间变化)
            {
                ManagerEffectValueData_906 effectVOData = skillVO.effect.effectValue as ManagerEffectValueData_906;
                value += effectVOData.designTimeAddValue;
            }
        }
    }

    /// <summary>
    /// The office-finance source receives only value, so any rate change comes from the talent
    /// manager and the design chief.
    /// </summary>
    public void Get头脑风暴花费的金钱变化(ref int value, ref float rate)
    {
        // 办公室财务信息卡,针对进行研究时(如:头脑风暴,研究,训练)
        offFinMgr.Get头脑风暴花费的金钱变化(ref value);
        // 特殊天赋
        talentMgr.Get头脑风暴花费的金钱变化(ref value, ref rate);
        // 设计部，员工进行研究时，需要的铜板增加
        ClerkData clerkDA;
        if (clerkMgr.TryGetStoreMgr(ClerkJobType.首席设计师, out clerkDA) && clerkDA.HasMgrSkill())
        {
            ManagerSkillVO skillVO = clerkDA.GetMgrSkillVO();
            if (skillVO.effect.type == StoreEffectType.经理_设计部_头脑风暴需要的经费变化)
            {
                ManagerEffectValueData_905 effectVOData = skillVO.effect.effectValue as ManagerEffectValueData_905;
                value += effectVOData.designCostAddValue;
                rate += effectVOData.designCostAddRate;
            }
        }
    }
    #endregion

    #region 维护费

    /// <summary>
    /// The facility argument is used only to hand its caseVO to the finance-card lookup. The talent
    /// and office-manager modifiers apply the same to every facility.
    /// </summary>
    public void Get设施维护费变化(StoreCaseInfoData sciDA, ref int value, ref float rate)
    {
        // 办公室财务信息卡，针对设施
        offFinMgr.Get设施类型维护费变化(sciDA.caseVO, ref value, ref rate);
        // 特殊天赋
        talentMgr.Get设施维护费变化(ref value, ref rate);
        // 经理技能9205
        offMgr.Get设施维护费变化(ref value, ref rate);
    }

    #endregion

    #region 建筑材料费
    /// <summary>
    /// The furniture-city discount from the news manager is added straight onto rate after the
    /// treasure cards have run.
    /// </summary>
    public void Get购买设施所需金钱的变化(ref int value, ref float rate)
    {
        //探宝卡
        offFinMgr.Get购买设施所需金钱的变化(ref value, ref rate);
        // 活动，修整日-家具城
        rate += newsMgr.Get家具城折扣();
    }

    public void Get扩建楼层所需金钱的变化(ref int value, ref float rate)
    {
        //探宝卡
        offFinMgr.Get扩建楼层所需金钱的变化(ref value, ref rate);
    }

    public void Get扩建楼层所需时间的变化(ref int value, ref float rate)
    {
        //探宝卡
        offFinMgr.Get扩建楼层所需时间的变化(ref value, ref rate);
    }
    #endregion

    #region 经理承担员工作用
    /// <summary>
    /// Only the existence of the development-route pref counts; the number stored under that key is
    /// not read.
    /// </summary>
    public bool Can刷出特殊店员()
    {
        if (gameMgr.HasGamePrefs(StoreEffectType.发展路线_超级员工.ToString()))
        {
            return true;
        }
        return false;
    }
    #endregion

    #region 员工偏好效果
    /// <summary>
    /// The attacker's quirk adds to value and the defender's quirk adds to rate, and both can apply
    /// in one call. Has特殊癖好效果 gates each full scan. Every matching effect in every skill is summed,
    /// so duplicates stack: two attacker effects of 1 and 2 add 3.
    /// </summary>
    public void Get剁手节员工被击倒的眩晕时间变化(ClerkData atkClerk, ClerkData defClerk, ref int value, ref float rate)
    {
        if (atkClerk.Has特殊癖好效果(StoreEffectType.癖好_剁手节员工被击倒的眩晕时间变化))
        {
            foreach (ClerkSkillsVO clerkSkillsVO in atkClerk.SkillVOList)
            {
                foreach (BaseEffectData baseEffectData in clerkSkillsVO.effectList)
                {
                    if (baseEffectData.type == StoreEffectType.癖好_剁手节员工被击倒的眩晕时间变化)
                    {
                        ClerkPreferenceEffectValueData_2006 effData = baseEffectData.effectValue as ClerkPreferenceEffectValueData_2006;
                        value += effData.faintTimeAddValue;
                    }
                }
            }
        }
        if (defClerk.Has特殊癖好效果(StoreEffectType.癖好_被打倒眩晕时间变化))
        {
            foreach (ClerkSkillsVO clerkSkillsVO in defClerk.SkillVOList)
            {
                foreach (BaseEffectData baseEffectData in clerkSkillsVO.effectList)
                {
                    if (baseEffectData.type == StoreEffectType.癖好_被打倒眩晕时间变化)
                    {
                        ClerkPreferenceEffectValueData_2020 effData = baseEffectData.effectValue as ClerkPreferenceEffectValueData_2020;
                        rate += effData.rate;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The same scan as the stun-time quirk, summing each matching effect's rate for this clerk
    /// only; a clerk without the quirk leaves rate unchanged.
    /// </summary>
    public void Get剁手节员工捣毁货架时间变化(ClerkData cDA, ref float rate)
    {
        if (cDA.Has特殊癖好效果(StoreEffectType.癖好_捣毁货架加成))
        {
            foreach (ClerkSkillsVO clerkSkillsVO in cDA.SkillVOList)
            {
                foreach (BaseEffectData baseEffectData in clerkSkillsVO.effectList)
                {
                    if (baseEffectData.type == StoreEffectType.癖好_捣毁货架加成)
                    {
                        ClerkPreferenceEffectValueData_2018 effData = baseEffectData.effectValue as ClerkPreferenceEffectValueData_2018;
                        rate += effData.rate;
                    }
                }
            }
        }
    }

    /// <summary>
    /// This uses the same gate-then-scan pattern; repeated quirk effects across skills add up in
    /// rate.
    /// </summary>
    public void Get员工修复与建造货架时间变化(ClerkData cDA, ref float rate)
    {
        if (cDA.Has特殊癖好效果(StoreEffectType.癖好_建造与修复时间变化))
        {
            foreach (ClerkSkillsVO clerkSkillsVO in cDA.SkillVOList)
            {
                foreach (BaseEffectData baseEffectData in clerkSkillsVO.effectList)
                {
                    if (baseEffectData.type == StoreEffectType.癖好_建造与修复时间变化)
                    {
                        ClerkPreferenceEffectValueData_2021 effData = baseEffectData.effectValue as ClerkPreferenceEffectValueData_2021;
                        rate += effData.rate;
                    }
                }
            }
        }
    }

    /// <summary>
    /// This uses the same gate-then-scan pattern; the grab-customer time quirk feeds only rate.
    /// </summary>
    public void Get剁手节员工抢客时间变化(ClerkData cDA, ref float rate)
    {
        if (cDA.Has特殊癖好效果(StoreEffectType.癖好_抢客时间变化))
        {
            foreach (ClerkSkillsVO clerkSkillsVO in cDA.SkillVOList)
            {
                foreach (BaseEffectData baseEffectData in clerkSkillsVO.effectList)
                {
                    if (baseEffectData.type == StoreEffectType.癖好_抢客时间变化)
                    {
                        ClerkPreferenceEffectValueData_2022 effData = baseEffectData.effectValue as ClerkPreferenceEffectValueData_2022;
                        rate += effData.rate;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The result comes from the chief talent officer's skill alone, adding its addRate when the
    /// effect type is the negative-effect one.
    /// </summary>
    public void Get员工负面效果变化(ClerkData cDA, ref float rate)
    {
        ClerkData clerkDA;
        if (clerkMgr.TryGetStoreMgr(ClerkJobType.首席人才官, out clerkDA) && clerkDA.HasMgrSkill())
        {
            ManagerSkillVO skillVO = clerkDA.GetMgrSkillVO();
            if (skillVO.effect.type == StoreEffectType.经理_人事部_员工负面效果变化)
            {
                ManagerEffectValueData_912 effectVOData = skillVO.effect.effectValue as ManagerEffectValueData_912;
                rate += effectVOData.addRate;
            }
        }
    }

    /// <summary>
    /// Movement speed uses the same gate-then-scan quirk sum. Example: effects of 0.1 and 0.05
    /// raise rate by 0.15.
    /// </summary>
    public void Get员工移动速度变化(ClerkData cDA, ref float rate)
    {
        if (cDA.Has特殊癖好效果(StoreEffectType.癖好_移动速度变化))
        {
            foreach (ClerkSkillsVO clerkSkillsVO in cDA.SkillVOList)
            {
                foreach (BaseEffectData baseEffectData in clerkSkillsVO.effectList)
                {
                    if (baseEffectData.type == StoreEffectType.癖好_移动速度变化)
                    {
                        ClerkPreferenceEffectValueData_2023 effData = baseEffectData.effectValue as ClerkPreferenceEffectValueData_2023;
                        rate += effData.rate;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restocking speed uses the same quirk sum, with effect data of the 2024 kind.
    /// </summary>
    public void Get员工补货速度变化(ClerkData cDA, ref float rate)
    {
        if (cDA.Has特殊癖好效果(StoreEffectType.癖好_补货速度变化))
        {
            foreach (ClerkSkillsVO clerkSkillsVO in cDA.SkillVOList)
            {
                foreach (BaseEffectData baseEffectData in clerkSkillsVO.effectList)
                {
                    if (baseEffectData.type == StoreEffectType.癖好_补货速度变化)
                    {
                        ClerkPreferenceEffectValueData_2024 effData = baseEffectData.effectValue as ClerkPreferenceEffectValueData_2024;
                        rate += effData.rate;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Carrying speed uses the same quirk sum, with effect data of the 2025 kind.
    /// </summary>
    public void Get员工搬运速度变化(ClerkData cDA, ref float rate)
    {
        if (cDA.Has特殊癖好效果(StoreEffectType.癖好_搬运速度变化))
        {
            foreach (ClerkSkillsVO clerkSkillsVO in cDA.SkillVOList)
            {
                foreach (BaseEffectData baseEffectData in clerkSkillsVO.effectList)
                {
                    if (baseEffectData.type == StoreEffectType.癖好_搬运速度变化)
                    {
                        ClerkPreferenceEffectValueData_2025 effData = baseEffectData.effectValue as ClerkPreferenceEffectValueData_2025;
                        rate += effData.rate;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checkout speed uses the same quirk sum, with effect data of the 2026 kind.
    /// </summary>
    public void Get员工收银速度变化(ClerkData cDA, ref float rate)
    {
        if (cDA.Has特殊癖好效果(StoreEffectType.癖好_收银速度变化))
        {
            foreach (ClerkSkillsVO clerkSkillsVO in cDA.SkillVOList)
            {
                foreach (BaseEffectData baseEffectData in clerkSkillsVO.effectList)
                {
                    if (baseEffectData.type == StoreEffectType.癖好_收银速度变化)
                    {
                        ClerkPreferenceEffectValueData_2026 effData = baseEffectData.effectValue as ClerkPreferenceEffectValueData_2026;
                        rate += effData.rate;
                    }
                }
            }
        }
    }
    #endregion

    #region 员工特质效果
    /// <summary>
    /// Staff potential is a straight pass-through to the talent manager's rate modifier.
    /// </summary>
    public void Get员工潜力变化(ref float rate)
    {
        talentMgr.Get员工潜力变化(ref rate);
    }

    /// <summary>
    /// Only the talent manager contributes to this rate.
    /// </summary>
    public void Get员工正面效果变化(ClerkData cDA, ref float rate)
    {
        talentMgr.Get员工正面效果变化(ref rate);
    }

    /// <summary>
    /// Labour cost rate also comes solely from the talent manager.
    /// </summary>
    public void Get人力成本变化(ref float rate)
    {
        talentMgr.Get人力成本变化(ref rate);
    }
    #endregion

    #region 税费相关
    /// <summary>
    /// Tax rate collects four sources in order: office finance cards, talent, news events, then the
    /// chief accountant's tax skill. The accountant adds its addRate only on an exact type match.
    /// </summary>
    public void Get总税费变化(ref float rate)
    {
        offFinMgr.Get总税费变化(ref rate);
        talentMgr.Get总税费变化(ref rate);
        newsMgr.Get总税费变化(ref rate);
        ClerkData clerkDA;
        if (clerkMgr.TryGetStoreMgr(ClerkJobType.首席会计师, out clerkDA) && clerkDA.HasMgrSkill())
        {
            ManagerSkillVO skillVO = clerkDA.GetMgrSkillVO();
            if (skillVO.effect.type == StoreEffectType.经理_财务室_税收变化)
            {
                ManagerEffectValueData_915 effectVOData = skillVO.effect.effectValue as ManagerEffectValueData_915;
                rate += effectVOData.addRate;
            }
        }
    }

    /// <summary>
    /// Total rent passes the running value and rate through finance cards, talent and office
    /// manager in that order.
    /// </summary>
    public void Get楼层总租金变化(ref int value, ref float rate)
    {
        offFinMgr.Get楼层总租金变化(ref value, ref rate);
        talentMgr.Get楼层总租金变化(ref value, ref rate);
        offMgr.Get楼层总租金变化(ref value, ref rate);
    }

    /// <summary>
    /// The clerk is forwarded to both sources, so finance cards and the office manager can tailor
    /// the wage change per clerk.
    /// </summary>
    public void Get员工日薪变化(ClerkData clerkDA, ref int value, ref float rate)
    {
        offFinMgr.Get员工日薪变化(clerkDA, ref value, ref rate);
        offMgr.Get员工日薪变化(clerkDA, ref value, ref rate);
    }

    /// <summary>
    /// The news modifier is applied first. The clerk's own salary-expectation quirks then add to
    /// rate only, and every matching effect is counted.
    /// </summary>
    public void Get员工期望薪资变化(ClerkData clerkDA, ref int value, ref float rate)
    {
        newsMgr.Get员工期望薪资变化(clerkDA, ref value, ref rate);

        if (clerkDA.Has特殊癖好效果(StoreEffectType.癖好_期望薪资变化))
        {
            foreach (ClerkSkillsVO clerkSkillsVO in clerkDA.SkillVOList)
            {
                foreach (BaseEffectData baseEffectData in clerkSkillsVO.effectList)
                {
                    if (baseEffectData.type == StoreEffectType.癖好_期望薪资变化)
                    {
                        ClerkPreferenceEffectValueData_2028 effData = baseEffectData.effectValue as ClerkPreferenceEffectValueData_2028;
                        rate += effData.rate;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Dismissal compensation rate comes from the talent manager alone.
    /// </summary>
    public void Get员工解雇赔偿变化(ref float rate)
    {
        talentMgr.Get员工解雇赔偿变化(ref rate);
    }
    #endregion

    #region 人气
    /// <summary>
    /// Floor popularity passes through five sources in turn: talent, feedback, office manager, news
    /// and finance cards, all sharing the same value and rate.
    /// </summary>
    public void Get楼层人气变化(ref int value, ref float rate)
    {
        talentMgr.Get楼层人气变化(ref value, ref rate);
        feedbackMgr.Get楼层人气变化(ref value, ref rate);
        offMgr.Get楼层人气变化(ref value, ref rate);
        newsMgr.Get楼层人气变化(ref value, ref rate);
        offFinMgr.Get楼层人气变化(ref value, ref rate);
    }
    #endregion

    #region 售价相关
    /// <summary>
    /// Selling price is adjusted by talent first, then by the office manager.
    /// </summary>
    public void Get商品售价变化(ref int value, ref float rate)
    {
        talentMgr.Get商品售价变化(ref value, ref rate);
        offMgr.Get商品售价变化(ref value, ref rate);
    }

    /// <summary>
    /// Contract coin cost goes through finance cards first, then talent.
    /// </summary>
    public void Get签约商品消耗的铜币变化(ref int value, ref float rate)
    {
        offFinMgr.Get签约商品消耗的铜币变化(ref value, ref rate);
        talentMgr.Get签约商品消耗的铜币变化(ref value, ref rate);
    }
    #endregion

    #region 顾客访问率相关
    /// <summary>
    /// Talent adjusts only value. The PR chief's search skill then adds both value and rate, with
    /// the same region rule as the churn protection. Example: skill region 0 with advAddValue 5
    /// boosts a search in any region by 5.
    /// </summary>
    public void Get发现新顾客机率变化(int regionID, ref int value, ref float rate)
    {
        // 特殊天赋
        talentMgr.Get发现新顾客机率变化(ref value);

        ClerkData clerkDA;
        if (clerkMgr.TryGetStoreMgr(ClerkJobType.首席公关官, out clerkDA) && clerkDA.HasMgrSkill())
        {
            ManagerSkillVO skillVO = clerkDA.GetMgrSkillVO();
            if (skillVO.effect.type == StoreEffectType.经理_公关部_某地区搜索顾客成功率上升)
            {
                ManagerEffectValueData_910 effectVOData = skillVO.effect.effectValue as ManagerEffectValueData_910;
                if (effectVOData.regionID == 0 || regionID == effectVOData.regionID)
                {
                    value += effectVOData.advAddValue;
                    rate += effectVOData.advAddRate;
                }
            }
        }
    }
    #endregion

    #region 员工技能相关
    /// <summary>
    /// Skill-gain chance is changed only by the talent manager.
    /// </summary>
    public void Get员工获得技能机率变化(ref int value)
    {
        talentMgr.Get员工获得技能机率变化(ref value);
    }

    /// <summary>
    /// Manager-skill-gain chance is changed only by the talent manager.
    /// </summary>
    public void Get员工获得经理技能机率变化(ref int value)
    {
        talentMgr.Get员工获得经理技能机率变化(ref value);
    }

    public void Get员工每日恢复体力变化(ref int addValue, ref float addRate)
    {
        ClerkData clerkDA;
        // This checks the chief talent officer's slot, matching the HR department named by the
        // effect type. The bonus applies only when whoever holds that slot has that skill. Only
        // addRate is changed, and addValue is passed through untouched.
        if (clerkMgr.TryGetStoreMgr(ClerkJobType.首席人才官, out clerkDA) && clerkDA.HasMgrSkill())
        {
            ManagerSkillVO skillVO = clerkDA.GetMgrSkillVO();
            if (skillVO.effect.type == StoreEffectType.经理_人事部_员工每天恢复的体力值)
            {
                ManagerEffectValueData_914 effectVOData = skillVO.effect.effectValue as ManagerEffectValueData_914;
                addRate += effectVOData.addRate;
            }
        }
    }

    #endregion

    /// <summary>
    /// The delivery truck delay is whatever the news manager reports.
    /// </summary>
    public int Get货车延迟时间()
    {
        return newsMgr.Get货车延迟时间();
    }

    /// <summary>
    /// The news manager receives the visitor data and addValue; addRate is returned as the caller
    /// passed it.
    /// </summary>
    public void Get顾客购买力变化(StoreVisitorInfoData sviDA, ref int addValue, ref float addRate)
    {
        newsMgr.Get顾客购买力变化(sviDA, ref addValue);
    }


    /// <summary>
    /// 设施前台“差评流失顾客”需要的好评
    /// </summary>
    public int Get差评流失顾客的效果()
    {
        // The sum starts at 0, so with no front-desk entities, none active, or no matching effect
        // the result is 0.
        int num = 0;
        foreach (StoreFrontCaseEntityData entityDA in this.gameMgr.GetStoreFrontCaseEtyList())
        {
            // Only active front-desk entities count; inactive ones add nothing even if they carry
            // the effect.
            if (entityDA.IsActivity)
            {
                foreach (BaseEffectData effectData in entityDA.takeEffectList)
                {
                    if (effectData.type == StoreEffectType.设施_前台设施_降低差评流失顾客的效果)
                    {
                        // Each matching effect's value adds up across all active entities.
                        // Example: two active desks with values 2 and 3 give 5.
                        num += (effectData.effectValue as CaseEffectValueData_31).value;
                    }
                }
            }
        }
        return num;
    }

    /// <summary>
    /// 设施前台“好评吸引新顾客的几率”需要的好评
    /// </summary>
    public int Get好评吸引新顾客的几率()
    {
        // The same active-entity scan as the bad-review effect, but it sums the rate field of the
        // 30-kind effect data as an integer.
        int num = 0;
        foreach (StoreFrontCaseEntityData entityDA in this.gameMgr.GetStoreFrontCaseEtyList())
        {
            if (entityDA.IsActivity)
            {
                foreach (BaseEffectData effectData in entityDA.takeEffectList)
                {
                    if (effectData.type == StoreEffectType.设施_前台设施_增加好评吸引新顾客的几率)
                    {
                        // Rates from several active front desks stack. Example: 10 and 15 give 25.
                        num += (effectData.effectValue as CaseEffectValueData_30).rate;
                    }
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Unlike the combo and customer-search levels, the stored number is ignored: the pref's
    /// presence gives 1 and its absence gives 0.
    /// </summary>
    public int Get火车站预算等级()
    {
        if (this.gameMgr.HasGamePrefs(StoreEffectType.发展路线_解锁火车站预算.ToString()))
        {
            return 1;
        }
        return 0;
    }
}
