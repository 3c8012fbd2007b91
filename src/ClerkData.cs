/*
 * Holds one clerk's saved state (identity, level and experience, salary, stamina, job and duties,
 * abilities, potentials, skills, mood and loose flags) and derives game values from it by
 * combining that state with config records and the effect managers. Skill ids in skills resolve to
 * SkillVOList, RefreshSkillEffect folds their effects into the CP dictionaries and SkillTypeList,
 * and RefreshValue then mixes base ability, the mood coefficient and those CP values into the
 * final ability table, capped by potential. RefreshStateInNewDay runs the once-a-day update of
 * fatigue, stamina, salary and mood streaks and ends with RefreshValue. Only the raw fields are
 * saved: DecodeJson writes them as a flat string dictionary and EncodeDic reads them back, leaving
 * the effect and ability tables to be rebuilt by RefreshSkillEffect and RefreshValue afterwards.
 */
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// The inherited id is what IsTravel compares with the team travel data and what DecodeJson saves
/// under "id".
/// </summary>
public class ClerkData : BaseVO
{
    /// <summary>
    /// Null for ordinary clerks; IsSPClerk tests this and spID reads and writes it through the
    /// config.
    /// </summary>
    public ClerkSPInfoVO spVO;
    public string name;
    public string headAssets;
    public string bodyAssets;
    /// <summary>
    /// WorkDay subtracts this from the current game day.
    /// </summary>
    public int entryDay;

    /// <summary>
    /// Selects the level row used by MaxExp, and the title JobName shows when job is 0; IsMaxLevel
    /// compares it with the number of level rows.
    /// </summary>
    public int lv;
    public int baseLV;
    public int exp;

    public int eduType;
    public int majorType;
    public int defaultSalary;
    /// <summary>
    /// Raw salary before effects; Salary and FirePay read it through the effect manager, and
    /// AddSalary changes it.
    /// </summary>
    public int salary;
    /// <summary>
    /// IsTired is true only at exactly 0; AddHp caps it at MaxHp and MinusHp floors it at 0.
    /// </summary>
    public int hp;
    /// <summary>
    /// Positive means manager (IsMgr) and also picks the title in JobName; a negative value shows
    /// the title stored under -1.
    /// </summary>
    public int job;
    /// <summary>
    /// Holds ClerkDutyType values cast to int; AddDuty skips ids already present.
    /// </summary>
    public List<int> dutyList;

    /// <summary>
    /// Keyed by the ClerkAbilityType name, unlike abilityDic and addAbilityDic, which use the enum
    /// itself; these string-keyed tables are the ones saved, the enum-keyed ones are recomputed.
    /// </summary>
    public Dictionary<string, int> baseAbilityDic;
    public Dictionary<string, int> potentialDic;
    
    /// <summary>
    /// -1 means no manager skill; EncodeDic also resets it to -1 when the config has no record for
    /// the saved id.
    /// </summary>
    public int mgrSkill;
    public List<int> skills;
    /// <summary>
    /// Gets each added skill id plus that skill's mutex ids and may hold the same id more than
    /// once; RemoveSkill drops one occurrence per id, so if two skills both list id 7 as mutex, 7
    /// stays blocked until both are removed.
    /// </summary>
    public List<int> cantSkills;

    /// <summary>
    /// Saved as "1" or "0".
    /// </summary>
    public bool isNew;
    /// <summary>
    /// Built with a back-reference to this clerk; Mood, IsRgn and the daily update read its streak
    /// counters.
    /// </summary>
    public ClerkMoodData moodDA;

    // 临时数据.
    public Dictionary<string, int> dataPrefs;
    /// <summary>
    /// Each list is saved as its own JSON string inside the outer JSON string.
    /// </summary>
    public Dictionary<string, List<int>> dataPrefsList;

    /// <summary>
    /// Maps to and from the special-info record: -1 stands for none, any other value is looked up
    /// in the config, which is how EncodeDic restores spVO from a saved number.
    /// </summary>
    public int spID
    {
        get
        {
            if(spVO == null)
                return -1;
            return spVO.id;
        }
        set
        {
            if (value == -1)
            {
                spVO = null;
                return;
            }
            spVO = BaseSingle<ConfigManager>.GetInstance().GetClerkSPInfoVO(value);
        }
    }

    /// <summary>
    /// Seeds every ability table with 0 for every ClerkAbilityType, because RefreshValue reads
    /// these entries by indexer and RefreshSkillEffect adds to them with +=, both of which would
    /// throw on a missing key.
    /// </summary>
    public ClerkData()
    {
        dutyList = new List<int>();
        skills = new List<int>();
        cantSkills = new List<int>();
        mgrSkill = -1;
        moodDA = new ClerkMoodData(this);
        baseAbilityDic = new Dictionary<string, int>();
        potentialDic = new Dictionary<string, int>();
        abilityDic = new Dictionary<ClerkAbilityType, int>();
        addAbilityDic = new Dictionary<ClerkAbilityType, int>();
        
        CPAbility = new Dictionary<ClerkAbilityType, int>();
        CPAbilityRate = new Dictionary<ClerkAbilityType, float>();
        CPTiredAbility = new Dictionary<ClerkAbilityType, int>();
        CPTiredAbilityRate = new Dictionary<ClerkAbilityType, float>();
        foreach (ClerkAbilityType type in Enum.GetValues(typeof(ClerkAbilityType)))
        {
            int temp;
            
            // Chained assignment sets both integer tables and temp to 0, and temp then zeroes the
            // other four tables.
            CPAbility[type] = CPTiredAbility[type] = temp = 0;
            addAbilityDic[type] = abilityDic[type] = potentialDic[type.ToString()] = baseAbilityDic[type.ToString()] = temp;
            
            CPAbilityRate[type] = CPTiredAbilityRate[type] = 0;
        }

        SkillVOList = new List<ClerkSkillsVO>();
        SkillTypeList = new List<StoreEffectType>();
        LazyActionList = new List<ClerkLazyActionType>();
        CPCashierNoBadFeedback_VT = new Dictionary<int, int>();
        CPCashierNoBadFeedback_RT = new Dictionary<int, int>();
        CPCashierAddFeedback_RT = new Dictionary<int, int>();
        CPCashierAddFeedback_VT = new Dictionary<int, int>();

        dataPrefs = new Dictionary<string, int>();
        dataPrefsList = new Dictionary<string, List<int>>();
    }

    /// <summary>
    /// Empties and drops the collections and the mood object; after this call most members throw on
    /// access, so the object is not meant to be used again.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();
        if (skills != null)
        {
            skills.Clear();
            skills = null;
        }

        if (cantSkills != null)
        {
            cantSkills.Clear();
            cantSkills = null;
        }

        if (dutyList != null)
        {
            dutyList.Clear();
            dutyList = null;
        }

        if (baseAbilityDic != null)
        {
            baseAbilityDic.Clear();
            baseAbilityDic = null;
        }
        
        if (addAbilityDic != null)
        {
            addAbilityDic.Clear();
            addAbilityDic = null;
        }
        
        if (abilityDic != null)
        {
            abilityDic.Clear();
            abilityDic = null;
        }

        if (potentialDic != null)
        {
            potentialDic.Clear();
            potentialDic = null;
        }

        if (moodDA != null)
        {
            // The mood object gets its own CleanUp before its reference is dropped.
            moodDA.CleanUp();
            moodDA = null;
        }

        if (CPAbility != null)
        {
            CPAbility.Clear();
            CPAbility = null;
        }

        if (CPAbilityRate != null)
        {
            CPAbilityRate.Clear();
            CPAbilityRate = null;
        }

        if (CPTiredAbility != null)
        {
            CPTiredAbility.Clear();
            CPTiredAbility = null;
        }

        if (CPTiredAbilityRate != null)
        {
            CPTiredAbilityRate.Clear();
            CPTiredAbilityRate = null;
        }

        if (SkillVOList != null)
        {
            SkillVOList.Clear();
            SkillVOList = null;
        }

        if (SkillTypeList != null)
        {
            SkillTypeList.Clear();
        }

        if (LazyActionList != null)
        {
            LazyActionList.Clear();
            LazyActionList = null;
        }

        if (CPCashierAddFeedback_RT != null)
        {
            CPCashierAddFeedback_RT.Clear();
            CPCashierAddFeedback_RT = null;
        }
        
        if (CPCashierAddFeedback_VT != null)
        {
            CPCashierAddFeedback_VT.Clear();
            CPCashierAddFeedback_VT = null;
        }
        
        if (CPCashierNoBadFeedback_RT != null)
        {
            CPCashierNoBadFeedback_RT.Clear();
            CPCashierNoBadFeedback_RT = null;
        }
        
        if (CPCashierNoBadFeedback_VT != null)
        {
            CPCashierNoBadFeedback_VT.Clear();
            CPCashierNoBadFeedback_VT = null;
        }

        if (dataPrefs != null)
        {
            dataPrefs.Clear();
            dataPrefs = null;
        }

        if (dataPrefsList != null)
        {
            dataPrefsList.Clear();
            dataPrefsList = null;
        }
    }

    /// <summary>
    /// Effect-adjusted salary: the manager may change the neutral rate 1 and offset 0, then the
    /// result is clamped to 1..MaxSalary; salary 1000 with rate 1.1 and offset 50 gives 1150.
    /// </summary>
    public int Salary
    {
        get
        {
            float rateSal = 1;
            int valueSal = 0;
            BaseSingle<StoreEffectExecuteManager>.GetInstance().Get员工日薪变化(this, ref valueSal, ref rateSal);
            return Mathf.Clamp(((int) (salary * rateSal)) + valueSal, 1, MaxSalary);
        }
    }

    /// <summary>
    /// Expected salary, used as the base of the salary-to-expectation ratio in
    /// GetClerkSalaryMoodVO; managers get 0.2 added to the rate, so 1000 with no other effects
    /// becomes 1200, and the result never goes below 0.
    /// </summary>
    public int DefaultSalary
    {
        get
        {
            int ds = defaultSalary;
            float salR = 1;
            int salV = 0;
            BaseSingle<StoreEffectExecuteManager>.GetInstance().Get员工期望薪资变化(this, ref salV, ref salR);
            if (IsMgr) salR += 0.2f;
            return Mathf.Max(((int) (ds * salR)) + salV, 0);
        }
    }

    /// <summary>
    /// Salary is already clamped to MaxSalary, so this is true only when it sits exactly at the
    /// cap.
    /// </summary>
    public bool IsMaxSalary
    {
        get { return Salary >= MaxSalary; }
    }

    public int MaxSalary
    {
        get { return 9999; }
    }

    /// <summary>
    /// Applies office-wide mood effects to the mood object's raw value and clamps the result to
    /// 0..100.
    /// </summary>
    public int Mood
    {
        get
        {
            float rateMood = 1;
            int valueMood = 0;
            BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Get员工心情额外变化(ref valueMood, ref rateMood);
            return Mathf.Clamp(((int) (moodDA.Mood * rateMood)) + valueMood, 0, 100);
        }
    }

    public bool IsMgr
    {
        get { return job > 0; }
    }

    /// <summary>
    /// 是否是打酱油的
    /// </summary>
    public bool IsRgn
    {
        // moodFeedback falls by one each day Mood is 35 or less and returns to 0 otherwise, so
        // starting from 0 this turns true on the third such day in a row.
        get { return moodDA.moodFeedback <= -3; }
    }

    /// <summary>
    /// 是否是生意达人开始后重组的团队成员.
    /// </summary>
    public bool IsTravel
    {
        // True when this clerk's id is the travel leader or one of the members; false whenever no
        // travel data exists.
        get
        {
            TeamtravelData travelDA = BaseSingle<GameManager>.GetInstance().GameStation.travelDA;
            if (travelDA != null)
            {
                if (travelDA.leaderId == id) return true;
                if (travelDA.MemberList.Contains(id)) return true;
            }

            return false;
        }
    }
    
    /// <summary>
    /// Only a clerk on the travel team whose StayDay is 0 or below counts as away; everyone else is
    /// in the store.
    /// </summary>
    public bool IsInStore
    {
        get
        {
            if (IsTravel)
            {
                if (BaseSingle<GameManager>.GetInstance().GameStation.travelDA.StayDay <= 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public bool IsTired
    {
        get { return hp == 0; }
    }

    public bool IsMaxLevel
    {
        get { return lv >= BaseSingle<ConfigManager>.GetInstance().clerkLvInfoDic.Count; }
    }

    public int MaxLevel
    {
        get { return BaseSingle<ConfigManager>.GetInstance().clerkLvInfoDic.Count; }
    }

    /// <summary>
    /// A sick clerk uses a fixed cap of 100 instead of the formula value.
    /// </summary>
    public int MaxHp
    {
        get { return IsSick ? 100 : ClerkFormulaUtility.Get员工体力最大值(this); }
    }

    public bool IsMaxHp
    {
        // Exact comparison; AddHp caps hp at MaxHp, but a change in MaxHp, such as falling sick,
        // can leave hp on either side of it.
        get { return hp == MaxHp; }
    }

    /// <summary>
    /// Reads the experience limit of the current level row, so lv must have a row in the config.
    /// </summary>
    public int MaxExp
    {
        get
        {
            ClerkLvInfoVO lvInfoVO = BaseSingle<ConfigManager>.GetInstance().GetClerkLvInfoVO(lv);
            return lvInfoVO.expLimit;
        }
    }

    public bool IsSPClerk
    {
        get { return spVO != null; }
    }

    public int WorkDay
    {
        get { return BaseSingle<GameManager>.GetInstance().GetCurrDay() - entryDay; }
    }

    /// <summary>
    /// Three days of effect-adjusted Salary scaled by 1 plus the effect value: Salary 1000 with 0.5
    /// gives 4500; a value below -1 is floored at 0.
    /// </summary>
    public int FirePay
    {
        get
        {
            float temp = 0;
            BaseSingle<StoreEffectExecuteManager>.GetInstance().Get员工解雇赔偿变化(ref temp);
            return Mathf.Max((int) ((Salary * 3) * (1 + temp)), 0);
        }
    }

    /// <summary>
    /// Checks whether this object is among the values of the game's clerk dictionary.
    /// </summary>
    public bool IsMyClerk
    {
        get { return BaseSingle<GameManager>.GetInstance().GetClerkDic().ContainsValue(this); }
    }
    
    public int EduLevel
    {
        get { return BaseSingle<ConfigManager>.GetInstance().GetClerkEduVO(eduType).level; }
    }

    /// <summary>
    /// Sickness is stored only as the presence of the "IsSick" key in dataPrefs; its value is the
    /// count SickDay returns.
    /// </summary>
    public bool IsSick
    {
        get
        {
            return dataPrefs.ContainsKey("IsSick");
        }
    }

    public int SickDay
    {
        // TryGetValue leaves temp at 0 when the key is missing, so a healthy clerk reports 0.
        get
        {
            int temp;
            dataPrefs.TryGetValue("IsSick", out temp);
            return temp;
        }
        set
        {
            // Setting 0 removes the key, which is what makes IsSick false again; any other value,
            // including a negative one, keeps the clerk sick.
            if (value == 0)
            {
                dataPrefs.Remove("IsSick");
                return;
            }
            dataPrefs["IsSick"] = value;
        }
    }

    /// <summary>
    /// Only the key's presence matters; the stored 0 carries no meaning.
    /// </summary>
    public bool IsRest
    {
        get
        {
            return dataPrefs.ContainsKey("IsRest");
        }
        set
        {
            if (value)
            {
                dataPrefs["IsRest"] = 0;
            }
            else
            {
                dataPrefs.Remove("IsRest");
            }
        }
    }
    
    #region Refresh
    /// <summary>
    /// Daily update that runs only for clerks in the store; the order matters because the stamina
    /// gain, the mood refresh and the moodFeedback check all feed the closing RefreshValue.
    /// </summary>
    public void RefreshStateInNewDay()
    {
        if (IsInStore)
        {
            // Resting clears the fatigue streak before it is checked, so a resting clerk never
            // triggers the fatigue notice.
            if (IsRest)
            {
                moodDA.tiredFeedback = 0;
            }
            if (moodDA.tiredFeedback <= -3)
            {
                BaseSingle<FeedbackManager>.GetInstance().Add员工疲劳Feedback(headAssets);
            }
            ClerkFormulaUtility.Execute过夜增加体力(this);

            // Clerks whose skills carry the 癖好_老实人 effect skip the salary streak entirely.
            if (!Has特殊癖好效果(StoreEffectType.癖好_老实人))
            {
                ClerkSalaryMoodVO salVO = GetClerkSalaryMoodVO();
                // Positive streak: a negative count is reset to 0 and a notice is sent while the
                // count is at most 3 before incrementing, so from 0 it notifies on days one to
                // four (count 0 to 3) and then stays silent.
                if (salVO.feedback > 0)
                {
                    if (moodDA.salaryFeedback < 0) moodDA.salaryFeedback = 0;
                    if (moodDA.salaryFeedback <= 3)
                    {
                        moodDA.salaryFeedback++;
                        BaseSingle<FeedbackManager>.GetInstance().Add员工薪资Feedback(headAssets, salVO.feedback, salVO.feedbackText);
                    }
                }
                else if (salVO.feedback < 0)
                {
                    if (moodDA.salaryFeedback > 0) moodDA.salaryFeedback = 0;
                    moodDA.salaryFeedback--;
                    if (moodDA.salaryFeedback < -3)
                    {
                        BaseSingle<FeedbackManager>.GetInstance().Add员工薪资Feedback(headAssets,salVO.feedback,salVO.feedbackText);
                    }
                }
                else
                {
                    // A neutral salary row breaks either streak.
                    moodDA.salaryFeedback = 0;
                }
            }

            // Keys are copied first because the loop writes to and removes from otherMood, which
            // would break enumeration of its own key collection.
            List<string> keys = new List<string>(moodDA.otherMood.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                // Each extra mood entry moves 5 toward zero and is dropped once it reaches or
                // crosses zero: 12 becomes 7, then 2, then is removed; -8 becomes -3, then is
                // removed; a stored 0 is removed at once.
                var temp = moodDA.otherMood[keys[i]];
                if (temp > 0)
                {
                    temp -= 5;
                    if (temp <= 0)
                    {
                        moodDA.otherMood.Remove(keys[i]);
                    }
                    else
                    {
                        moodDA.otherMood[keys[i]] = temp;
                    }
                }
                else if (temp < 0)
                {
                    temp += 5;
                    if (temp >= 0)
                    {
                        moodDA.otherMood.Remove(keys[i]);
                    }
                    else
                    {
                        moodDA.otherMood[keys[i]] = temp;
                    }
                }
                else
                {
                    moodDA.otherMood.Remove(keys[i]);
                }
            }

            // Integer division by 10 truncates toward zero, so a duty mood of 25 is sent as 2 and
            // -7 as 0.
            var tempValue = moodDA.GetDutyMood();
            if (tempValue > 0)
            {
                BaseSingle<FeedbackManager>.GetInstance().Add员工喜欢工作Feedback(headAssets, tempValue/10);
            }
            else if (tempValue < 0)
            {
                BaseSingle<FeedbackManager>.GetInstance().Add员工讨厌工作Feedback(headAssets, tempValue/10);
            }
            
            // Mood is refreshed before it is compared with 35 so the check sees today's values.
            RefreshMood();
            if (Mood <= 35)
            {
                moodDA.moodFeedback--;
            }
            else
            {
                moodDA.moodFeedback = 0;
            }
            // Runs last so abilities reflect the new mood and the current hp.
            RefreshValue();
        }
    }

    /// <summary>
    /// Changes the raw salary, then refreshes mood before abilities, because RefreshValue reads the
    /// mood coefficient.
    /// </summary>
    public void AddSalary(int addValue)
    {
        salary += addValue;
        
        RefreshMood();
        RefreshValue();
    }

    /// <summary>
    /// Raw stored potential; a missing entry reads as 0.
    /// </summary>
    public int GetBasePotential(ClerkAbilityType type)
    {
        int temp = 0;
        
        potentialDic.TryGetValue(type.ToString(), out temp);
        return temp;
    }
    
    public void SetBasePotential(ClerkAbilityType type, int value)
    {
        potentialDic[type.ToString()] = value;
    }
    
    /// <summary>
    /// Effect-adjusted potential, rounded: 80 with rate 0.25 gives 100. RefreshValue uses it as the
    /// ability ceiling.
    /// </summary>
    public int GetPotential(ClerkAbilityType type)
    {
        int temp = 0;
        potentialDic.TryGetValue(type.ToString(), out temp);
        float rate = 0;
        BaseSingle<StoreEffectExecuteManager>.GetInstance().Get员工潜力变化(ref rate);
        temp = Mathf.RoundToInt(temp * (1 + rate));
        return temp;
    }

    /// <summary>
    /// Unlike SetBasePotential, this caps the stored value at ClerkFormulaUtility.MaxPotential.
    /// </summary>
    public void SetPotential(ClerkAbilityType type, int value)
    {
        value = Mathf.Min(value, ClerkFormulaUtility.MaxPotential);
        potentialDic[type.ToString()] = value;
    }
    
    public int GetBaseAbility(ClerkAbilityType type)
    {
        int temp = 0;
        
        baseAbilityDic.TryGetValue(type.ToString(), out temp);
        return temp;
    }
    
    public void SetBaseAbility(ClerkAbilityType type, int value)
    {
        baseAbilityDic[type.ToString()] = value;
    }

    /// <summary>
    /// The bonus part of the ability as last computed by RefreshValue, before the final clamp.
    /// </summary>
    public int GetAddAbility(ClerkAbilityType type)
    {
        int temp = 0;
        
        addAbilityDic.TryGetValue(type, out temp);
        return temp;
    }
    
    /// <summary>
    /// Final ability from the last RefreshValue; luck is skipped there, so its entry keeps the
    /// value set in the constructor.
    /// </summary>
    public int GetAbility(ClerkAbilityType type)
    {
        int temp = 0;
        
        abilityDic.TryGetValue(type, out temp);
        return temp;
    }
    
    /// <summary>
    /// Enum.Parse throws ArgumentException when the name matches no ClerkAbilityType member.
    /// </summary>
    public int GetAbility(string typeName)
    {
        return GetAbility((ClerkAbilityType) Enum.Parse(typeof(ClerkAbilityType), typeName));
    }

    /// <summary>
    /// Going from manager (job above 0) to non-manager adds an extra mood entry through
    /// AddOtherMood(1) before mood and abilities are refreshed.
    /// </summary>
    public void SetJob(int _job)
    {
        bool bMgr = IsMgr;
        job = _job;
        if (!IsMgr && bMgr)
        {
            moodDA.AddOtherMood(1);
        }
        RefreshMood();
        RefreshValue();
    }

    /// <summary>
    /// Caps at MaxHp but has no lower bound.
    /// </summary>
    public void AddHp(int value)
    {
        hp += value;
        hp = Mathf.Min(MaxHp, hp);
    }
    
    /// <summary>
    /// Adds its argument, so a reduction is passed as a negative number; the result floors at 0,
    /// and clerks with the 癖好_不会消耗体力 effect are left untouched.
    /// </summary>
    public void MinusHp(int value)
    {
        if (Has特殊癖好效果(StoreEffectType.癖好_不会消耗体力))
            return;
        
        hp += value;
        hp = Mathf.Max(0, hp);
    }

    public void RefreshMood()
    {
        moodDA.RefreshMood();
    }

    /// <summary>
    /// For each ability but luck: bonus = (int)(base × (mood coefficient + skill rate)) + skill
    /// value, with the tired rate and value added only when hp is 0; final = base + bonus clamped
    /// to 1..GetPotential. Base 50, coefficient 0.1, rate 0.2, value 5 gives bonus 20 and 70, cut
    /// to 60 if potential is 60.
    /// </summary>
    public void RefreshValue()
    {
        foreach (ClerkAbilityType cAT in Enum.GetValues(typeof(ClerkAbilityType)))
        {
            if (cAT == ClerkAbilityType.luck) continue;
            
            int baseValue = GetBaseAbility(cAT);
            float rateValue = moodDA.AddAbilitycoefficient + CPAbilityRate[cAT];
            int cpValue = CPAbility[cAT];
            if (IsTired)
            {
                rateValue += CPTiredAbilityRate[cAT];
                cpValue += CPTiredAbility[cAT];
            }
            int addValue = ((int) (baseValue * rateValue)) + cpValue;
            addAbilityDic[cAT] = addValue;
            int value = baseValue + addValue;
            value = Mathf.Clamp(value, 1, GetPotential(cAT));
            abilityDic[cAT] = value;
        }
    }

    #endregion

    #region Skill
    /// <summary>
    /// Filled by RefreshSkillEffect from skill effects; the tired pair applies only while IsTired.
    /// </summary>
    private Dictionary<ClerkAbilityType, int> CPAbility;                    // 能力
    private Dictionary<ClerkAbilityType, float> CPAbilityRate;                  // 能力系数.
    private Dictionary<ClerkAbilityType, int> CPTiredAbility;                   // 疲劳时的能力
    private Dictionary<ClerkAbilityType, float> CPTiredAbilityRate;             // 疲劳时的能力系数
        
    /// <summary>
    /// Config records for the ids in skills, kept in step by AddSkill, RemoveSkill and EncodeDic.
    /// </summary>
    public List<ClerkSkillsVO> SkillVOList;          // 技能列表
    /// <summary>
    /// Each distinct effect type found on the current skills; Has特殊癖好效果 reads it, so it is only
    /// current after RefreshSkillEffect.
    /// </summary>
    public List<StoreEffectType> SkillTypeList;
    public List<ClerkLazyActionType> LazyActionList;

    /// <summary>
    /// The _VT tables are keyed by visitor type and the _RT tables by region id; key 0 acts as a
    /// match-anything entry in TryGet收银时增加喜爱度 and Has收银时免除负面评价.
    /// </summary>
    public Dictionary<int, int> CPCashierAddFeedback_VT;                        // 收银台特殊增加喜爱度 人群
    public Dictionary<int, int> CPCashierAddFeedback_RT;                        // 收银台特殊增加喜爱度 区域
    public Dictionary<int, int> CPCashierNoBadFeedback_VT;                        // 收银台消除负反馈 人群
    public Dictionary<int, int> CPCashierNoBadFeedback_RT;                        // 收银台消除负反馈 区域
    private Dictionary<ClerkAbilityType, int> addAbilityDic;                  // 额外能力
    private Dictionary<ClerkAbilityType, int> abilityDic;                   // 能力

    /// <summary>
    /// Rebuilds all skill-derived tables from SkillVOList from scratch, so repeated calls give the
    /// same result; changes take effect in abilities only after the next RefreshValue.
    /// </summary>
    public void RefreshSkillEffect()
    {
        SkillTypeList.Clear();
        LazyActionList.Clear();
        CPCashierAddFeedback_RT.Clear();
        CPCashierNoBadFeedback_RT.Clear();
        CPCashierNoBadFeedback_VT.Clear();
        CPCashierAddFeedback_VT.Clear();
        int temp;
        foreach (ClerkAbilityType type in Enum.GetValues(typeof(ClerkAbilityType)))
        {
            CPAbility[type] = CPTiredAbility[type] = 0;
            CPAbilityRate[type] = CPTiredAbilityRate[type] = 0;
        }
        
        foreach (ClerkSkillsVO skillVO in SkillVOList)
        {
            foreach (BaseEffectData childDA in skillVO.effectList)
            {
                // An abilityType of 0 applies the bonus to every ability; any other value is cast
                // to a single ClerkAbilityType.
                if (childDA.type == StoreEffectType.癖好_员工属性变化)
                {
                    ClerkPreferenceEffectValueData_2001 effectData = childDA.effectValue as ClerkPreferenceEffectValueData_2001;
                    if (effectData.abilityType == 0)
                    {
                        foreach (ClerkAbilityType type in Enum.GetValues(typeof(ClerkAbilityType)))
                        {
                            CPAbility[type] += effectData.addValue;
                            CPAbilityRate[type] += effectData.addRate;
                        }
                    }
                    else
                    {
                        CPAbility[(ClerkAbilityType)effectData.abilityType] += effectData.addValue;
                        CPAbilityRate[(ClerkAbilityType)effectData.abilityType] += effectData.addRate;
                    }
                }
                else if (childDA.type == StoreEffectType.癖好_行为_员工偷懒)
                {
                    ClerkPreferenceEffectValueData_2003 effectData = childDA.effectValue as ClerkPreferenceEffectValueData_2003;
                    if (!LazyActionList.Contains(effectData.lazyActionType)) LazyActionList.Add(effectData.lazyActionType);
                }
                else if (childDA.type == StoreEffectType.癖好_对收银对象额外增加喜爱度_人群)
                {
                    ClerkPreferenceEffectValueData_2004 effectData = childDA.effectValue as ClerkPreferenceEffectValueData_2004;
                    // TryGetValue leaves temp at 0 for a new key, so bonuses from several skills
                    // add up: two skills each giving 10 to visitor type 3 store 20.
                    CPCashierAddFeedback_VT.TryGetValue(effectData.visitorType, out  temp);
                    CPCashierAddFeedback_VT[effectData.visitorType] = temp + effectData.addFeedback;
                }
                else if (childDA.type == StoreEffectType.癖好_对收银对象额外增加喜爱度)
                {
                    ClerkPreferenceEffectValueData_2014 effectData = childDA.effectValue as ClerkPreferenceEffectValueData_2014;
                    CPCashierAddFeedback_RT.TryGetValue(effectData.regionID, out  temp);
                    CPCashierAddFeedback_RT[effectData.regionID] = temp + effectData.addFeedback;
                }
                else if (childDA.type == StoreEffectType.癖好_对收银对象消除负反馈)
                {
                    ClerkPreferenceEffectValueData_2015 effectData = childDA.effectValue as ClerkPreferenceEffectValueData_2015;
                    // Negative-feedback removal is a flag, so several skills naming the same
                    // region still store 1.
                    CPCashierNoBadFeedback_RT[effectData.regionID] = 1;
                }
                else if (childDA.type == StoreEffectType.癖好_对收银对象消除负反馈_人群)
                {
                    ClerkPreferenceEffectValueData_2027 effectData = childDA.effectValue as ClerkPreferenceEffectValueData_2027;
                    CPCashierNoBadFeedback_VT[effectData.visitorType] = 1;
                }

                // Checked on its own after the chain above; the tired bonuses use the same
                // abilityType 0 rule.
                if (childDA.type == StoreEffectType.癖好_疲劳时能力加成)
                {
                    ClerkPreferenceEffectValueData_2010 effectData = childDA.effectValue as ClerkPreferenceEffectValueData_2010;
                    if (effectData.abilityType == 0)
                    {
                        foreach (ClerkAbilityType type in Enum.GetValues(typeof(ClerkAbilityType)))
                        {
                            CPTiredAbility[type] += effectData.addValue;
                            CPTiredAbilityRate[type] += effectData.addRate;
                        }
                    }
                    else
                    {
                        CPTiredAbility[(ClerkAbilityType)effectData.abilityType] += effectData.addValue;
                        CPTiredAbilityRate[(ClerkAbilityType)effectData.abilityType] += effectData.addRate;
                    }
                }
                // Every effect type is recorded once, whichever branch handled it.
                if (!SkillTypeList.Contains(childDA.type)) SkillTypeList.Add(childDA.type);
            }
        }
    }

    /// <summary>
    /// 仅当为-1时，返回false.
    /// </summary>
    public bool HasMgrSkill()
    {
        return mgrSkill != -1;
    }

    /// <summary>
    /// Looks up the config record for mgrSkill.
    /// </summary>
    public ManagerSkillVO GetMgrSkillVO()
    {
        return  BaseSingle<ConfigManager>.GetInstance().GetManagerSkillVO(mgrSkill);
    }

    /// <summary>
    /// The id enters skills before the lookup, so if the lookup or the mutex copy throws, the id
    /// stays in skills while SkillVOList and cantSkills may lack it, and only the id is logged.
    /// AddSkill itself checks neither CanAddSkill nor IsMaxSkillCount, and effects change only at
    /// the next RefreshSkillEffect.
    /// </summary>
    public void AddSkill(int skillId)
    {
        skills.Add(skillId);
        try
        {
            ClerkSkillsVO temp = BaseSingle<ConfigManager>.GetInstance().GetClerkSkillsVO(skillId);
            SkillVOList.Add(temp);
            cantSkills.Add(skillId);
            cantSkills.AddRange(temp.mutex);
        }
        catch (Exception)
        {
            Debug.Log(skillId);
        }
    }

    /// <summary>
    /// Acts only when the id was in skills, then removes the record and one occurrence of the id
    /// and of each of its mutex ids from cantSkills.
    /// </summary>
    public void RemoveSkill(int skillId)
    {
        if (skills.Remove(skillId))
        {
            ClerkSkillsVO temp = BaseSingle<ConfigManager>.GetInstance().GetClerkSkillsVO(skillId);
            SkillVOList.Remove(temp);
            cantSkills.Remove(skillId);
            foreach (int id in temp.mutex)
            {
                cantSkills.Remove(id);
            }
        }
    }

    public bool CanAddSkill(int skillId)
    {
        return !cantSkills.Contains(skillId);
    }
    
    public bool HasSkill(int skillID)
    {
        return skills.Contains(skillID);
    }

    /// <summary>
    /// The skill count cap is 6.
    /// </summary>
    public bool IsMaxSkillCount()
    {
        return skills.Count >= 6;
    }

    public bool Has特殊癖好效果(StoreEffectType type)
    {
        return SkillTypeList.Contains(type);
    }

    /// <summary>
    /// Adds the bonus for the visitor's region, the region-0 entry, the visitor's type and the
    /// type-0 entry; region bonus 5 plus a region-0 bonus 3 with no type entries gives 8 and
    /// returns true.
    /// </summary>
    public bool TryGet收银时增加喜爱度(VisitorVO vVO, out int addValue)
    {
        addValue = 0;
        
        if (CPCashierAddFeedback_RT.ContainsKey(vVO.region))
        {
            addValue += CPCashierAddFeedback_RT[vVO.region];   
        }
        if (CPCashierAddFeedback_RT.ContainsKey(0))
        {
            addValue += CPCashierAddFeedback_RT[0];   
        }
        if (CPCashierAddFeedback_VT.ContainsKey(vVO.type))
        {
            addValue += CPCashierAddFeedback_VT[vVO.type];   
        }
        if (CPCashierAddFeedback_VT.ContainsKey(0))
        {
            addValue += CPCashierAddFeedback_VT[0];   
        }
        
        return addValue != 0;
    }
    
    /// <summary>
    /// A 0 key in either table removes negative feedback for every visitor; otherwise the visitor's
    /// region or type must be listed.
    /// </summary>
    public bool Has收银时免除负面评价(VisitorVO vVO)
    {
        if (CPCashierNoBadFeedback_RT.ContainsKey(0))
        {
            return true;
        }
        if (CPCashierNoBadFeedback_VT.ContainsKey(0))
        {
            return true;
        }
        return CPCashierNoBadFeedback_RT.ContainsKey(vVO.region) || CPCashierNoBadFeedback_VT.ContainsKey(vVO.type);
    }
    
    /// <summary>
    /// Sums isLike over the work-preference effects whose dutyType is 0 or equals the given duty;
    /// returns 0 unless SkillTypeList, filled by RefreshSkillEffect, contains that effect type.
    /// </summary>
    public int GetDuty喜好程度(ClerkDutyType type)
    {
        int temp = 0;
        if (Has特殊癖好效果(StoreEffectType.癖好_员工工作喜好))
        {
            foreach (ClerkSkillsVO skillVO in SkillVOList)
            {
                foreach (var effectData in skillVO.effectList)
                {
                    if (effectData.type == StoreEffectType.癖好_员工工作喜好)
                    {
                        ClerkPreferenceEffectValueData_2002 effectValue = effectData.effectValue as ClerkPreferenceEffectValueData_2002;
                        if (effectValue.dutyType == 0 || effectValue.dutyType == (int) type)
                        {
                            temp += effectValue.isLike;
                        }
                    }
                }
            }
        }

        return temp;
    }
    #endregion
    
    #region Tool
    
    /// <summary>
    /// Counts current skills whose config prefer field equals the given value.
    /// </summary>
    public int GetSkillPreferCount(int value)
    {
        int result = 0;
        ConfigManager configManager = BaseSingle<ConfigManager>.GetInstance();
        foreach (int skillID in skills)
        {
            if (configManager.GetClerkSkillsVO(skillID).prefer == value)
            {
                result ++;
            }
        }
        return result;
    }
    
    public bool CanAddExp()
    {
        int maxExp = MaxExp;
        if (exp < maxExp)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Scales the gain by the office effect, floors it at 0 and caps exp at MaxExp, returning true
    /// when the cap is reached: 30 × 1.5 + 5 = 50 on exp 80 with limit 100 stores 100 and returns
    /// true. Levelling up is left to the caller through CanLevelUp.
    /// </summary>
    public bool AddExp(int _exp)
    {
        float rateExp2 = 1;
        int valueExp2 = 0;
        BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Get员工经验获取速度变化(this, ref valueExp2, ref rateExp2);
        _exp = (int) (_exp * rateExp2) + valueExp2;
        _exp = Mathf.Max(_exp, 0);
        
        int maxExp = MaxExp;
        exp += _exp;
        if (exp >= maxExp)
        {
            exp = maxExp;
            return true;
        }
        return false;
    }
    
    public bool CanLevelUp()
    {
        if (!IsMaxLevel && exp >= MaxExp)
        {
            return true;
        }

        return false;
    }

    public bool HasDuty(ClerkDutyType type)
    {
        return dutyList.Contains((int) type);
    }
    
    /// <summary>
    /// Unlike AddAllDuty, adding or removing one duty does not refresh mood or abilities.
    /// </summary>
    public void AddDuty(ClerkDutyType type)
    {
        int _type = (int) type;
        if (!dutyList.Contains(_type))
        {
            dutyList.Add(_type);
        }
    }

    /// <summary>
    /// Replaces the list with every ClerkDutyType value, then refreshes mood and abilities.
    /// </summary>
    public void AddAllDuty()
    {
        dutyList.Clear();
        foreach (ClerkDutyType type in Enum.GetValues(typeof(ClerkDutyType)))
        {
            dutyList.Add((int) type);
        }
        RefreshMood();
        RefreshValue();
    }
        
    public bool RemoveDuty(ClerkDutyType type)
    {
        return dutyList.Remove((int) type);
    }

    /// <summary>
    /// Walks the mood rows in dictionary enumeration order and returns the first whose value is -1
    /// or at least the current Mood; with rows 30, 60 and -1 in that order, Mood 45 picks the 60
    /// row. Returns null when no row matches.
    /// </summary>
    public ClerkMoodVO GetClerkMoodVO()
    {
        Dictionary<int, ClerkMoodVO> moodDic = BaseSingle<ConfigManager>.GetInstance().clerkMoodDic;
        int mood = Mood;
        foreach (ClerkMoodVO vo in moodDic.Values)
        {
            if (vo.value == -1)
            {
                return vo;
            }

            if (mood <= vo.value)
            {
                return vo;
            }
        }

        return null;
    }
    
    public ClerkSalaryMoodVO GetClerkSalaryMoodVO()
    {
        Dictionary<int, ClerkSalaryMoodVO> moodDic = BaseSingle<ConfigManager>.GetInstance().clerkSalaryMoodDic;
        // The local salary shadows the field and holds Salary as a percent of DefaultSalary: 1200
        // against 1000 gives 120, matched against salaryBound the same way as the mood rows.
        int salary = (int)((float) Salary / (float) DefaultSalary * 100);
        foreach (ClerkSalaryMoodVO vo in moodDic.Values)
        {
            if (vo.salaryBound == -1)
            {
                return vo;
            }

            if (salary <= vo.salaryBound)
            {
                return vo;
            }
        }

        return null;
    }
    #endregion

    #region Property Tool
    
    /// <summary>
    /// Wraps the name in a Unity rich-text color tag chosen by education level 1, 2 or 3; any other
    /// level gets the default tag.
    /// </summary>
    public string ColorName
    {
        get
        {
            switch(EduLevel)
            {
                case 1: return "<color=#00ff00>" + name + "</color>";
                case 2: return "<color=#00deff>" + name + "</color>";
                case 3: return "<color=#ffcc00>" + name + "</color>";
                default: return "<color=#ff0000>" + name + "</color>";
            }
        }
    }
    
    public string JobName
    {
        get
        {
            if (job > 0)
            {
                return BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(job).name;
            }
            if (job < 0)
            {
                return BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(-1).name;
            }
            return BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(lv).name;
        }
    }
    
    public string EduName
    {
        // Indexes the dictionary directly, so an eduType missing from the config throws
        // KeyNotFoundException.
        get { return BaseSingle<ConfigManager>.GetInstance().clerkEduDic[eduType].name; }
    }

    public string MoodIcon
    {
        // Throws when GetClerkMoodVO finds no row and returns null.
        get { return GetClerkMoodVO().icon; }
    }
    #endregion

    #region Save & Load
    /// <summary>
    /// Every value becomes a string; lists and dictionaries are nested as JSON text, and
    /// dataPrefsList is encoded list by list before the outer table is encoded, which EncodeDic
    /// undoes in the same two steps. Keys here must match those read in EncodeDic.
    /// </summary>
    public override string DecodeJson()
    {
        Dictionary<string, string> saveDic = new Dictionary<string, string>();

        saveDic.Add("id", id.ToString());
        // Saves the id or -1, so the spID setter on load can look the record up again.
        saveDic.Add("spID", spID.ToString());
        saveDic.Add("name", name);
        saveDic.Add("headAssets", headAssets);
        saveDic.Add("bodyAssets", bodyAssets);
        saveDic.Add("entryDay", entryDay.ToString());

        saveDic.Add("lv", lv.ToString());
        saveDic.Add("baseLV", baseLV.ToString());
        saveDic.Add("exp", exp.ToString());

        saveDic.Add("eduType", eduType.ToString());
        saveDic.Add("majorType", majorType.ToString());
        saveDic.Add("defaultSalary", defaultSalary.ToString());
        saveDic.Add("salary", salary.ToString());
        saveDic.Add("hp", hp.ToString());
        saveDic.Add("job", job.ToString());
        saveDic.Add("dutyList", JsonMapper.ToJson(dutyList));

        saveDic.Add("baseAbilityDic", JsonMapper.ToJson(baseAbilityDic));
        saveDic.Add("potentialDic", JsonMapper.ToJson(potentialDic));

        saveDic.Add("mgrSkill", mgrSkill.ToString());
        saveDic.Add("skills", JsonMapper.ToJson(skills));
        saveDic.Add("cantSkills", JsonMapper.ToJson(cantSkills));

        saveDic.Add("isNew", isNew ? "1": "0");
        
        // The mood object serializes itself and its text is stored as one string value.
        saveDic.Add("moodDA", moodDA.DecodeJson());
        
        saveDic.Add("dataPrefs", JsonMapper.ToJson(dataPrefs));
        Dictionary<string, string> tempDataDic = new Dictionary<string, string>();
        foreach (string key in dataPrefsList.Keys)
        {
            tempDataDic.Add(key, JsonMapper.ToJson(dataPrefsList[key]));
        }
        saveDic.Add("dataPrefsList", JsonMapper.ToJson(tempDataDic));
        return JsonMapper.ToJson(saveDic);
    }

    public override void EncodeJson(string jsonData)
    {
        // Parses the top level as a string dictionary, matching the shape DecodeJson writes.
        Dictionary<string, string> jsonObject = JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        EncodeDic(jsonObject);
    }

    public override void EncodeJson(JsonData jsonData)
    {
    }
    
    /// <summary>
    /// Every key except dataPrefs and dataPrefsList is required, and a missing one throws
    /// KeyNotFoundException. The CP tables, SkillTypeList and the ability tables are not rebuilt
    /// here; RefreshSkillEffect and RefreshValue must run afterwards for them to match the loaded
    /// skills.
    /// </summary>
    public override void EncodeDic(Dictionary<string, string> data)
    {
        id = int.Parse(data["id"]);
        // Goes through the spID setter, so -1 clears spVO and other values load the config record.
        spID = int.Parse(data["spID"]);
        name = data["name"];
        headAssets = data["headAssets"];
        bodyAssets = data["bodyAssets"];
        entryDay = int.Parse(data["entryDay"]);

        lv = int.Parse(data["lv"]);
        baseLV = int.Parse(data["baseLV"]);
        exp = int.Parse(data["exp"]);

        eduType = int.Parse(data["eduType"]);
        majorType = int.Parse(data["majorType"]);
        defaultSalary = int.Parse(data["defaultSalary"]);
        salary = int.Parse(data["salary"]);
        hp = int.Parse(data["hp"]);
        job = int.Parse(data["job"]);
        dutyList = GameDataUtility.EncodeJsonIntList(data["dutyList"]);

        baseAbilityDic = JsonMapper.ToObject<Dictionary<string, int>> (data["baseAbilityDic"]);

        potentialDic = JsonMapper.ToObject<Dictionary<string, int>>(data["potentialDic"]);

        mgrSkill = int.Parse(data["mgrSkill"]);
        skills = GameDataUtility.EncodeJsonIntList(data["skills"]);
        cantSkills = GameDataUtility.EncodeJsonIntList(data["cantSkills"]);

        isNew = data["isNew"] == "1";

        // Loads into the existing mood object, which keeps its back-reference to this clerk.
        moodDA.EncodeJson(data["moodDA"]);
        
        // When the key is absent, dataPrefs stays empty, so an older save loads as neither sick
        // nor resting.
        dataPrefs.Clear();
        if(data.ContainsKey("dataPrefs"))
            dataPrefs = JsonMapper.ToObject<Dictionary<string, int>>(data["dataPrefs"]);
        dataPrefsList.Clear();
        if (data.ContainsKey("dataPrefsList"))
        {
            Dictionary<string, string> temp = JsonMapper.ToObject<Dictionary<string, string>>(data["dataPrefsList"]);
            foreach (var key in temp.Keys)
            {
                dataPrefsList.Add(key, GameDataUtility.EncodeJsonIntList(temp[key]));
            }
        }

        // Appends a record for each loaded skill id, so this expects SkillVOList to start empty,
        // as it does after construction.
        foreach (int skillID in skills)
        {
            SkillVOList.Add(BaseSingle<ConfigManager>.GetInstance().GetClerkSkillsVO(skillID));
        }
        
        if (HasMgrSkill() && BaseSingle<ConfigManager>.GetInstance().GetManagerSkillVO(mgrSkill) == null)
        {
            mgrSkill = -1;
        }
    }
    #endregion
}
