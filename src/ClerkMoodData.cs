/*
 * Computes a clerk's daily mood and turns it into an ability coefficient. RefreshMood adds up job,
 * salary, duty-preference, tiredness, other and tenure contributions, clamps the sum to 0–100, and
 * caches a coefficient of -0.2, 0 or +0.2. AddAbilitycoefficient only rescales that cached value
 * through the store-effect manager, so RefreshMood must run before the property is read.
 * Other-mood entries pile up per config id under string keys through AddOtherMood. The three
 * feedback counters, the tiredness log and the other-mood map round-trip through DecodeJson and
 * EncodeJson/EncodeDic, but Mood, the coefficient and the host clerk are not saved.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClerkMoodData : BaseVO
{
    //心情反馈
    public int moodFeedback = 0;
    //薪资反馈
    public int salaryFeedback = 0;
    //疲劳反馈
    public int tiredFeedback = 0;

    //近期疲劳日志
    public List<int> latelyTiredLogs = null;

    //其他本日心情 key => value 索引项id => 值
    public Dictionary<string, int> otherMood = null;

    /// <summary>
    /// Owning clerk, set only by the constructor and read by every mood calculation below; CleanUp
    /// nulls it, so none of those calculations can run after CleanUp.
    /// </summary>
    ClerkData hostCDA = null;

    //员工当前心情
    public int Mood = 0;

    //员工当前概率浮动
    float addAbilitycoefficient = 0.0f;

	public ClerkMoodData(ClerkData _clerkDA)
	{
		hostCDA = _clerkDA;

        latelyTiredLogs = new List<int>();
        otherMood = new Dictionary<string, int>();
	}

    public override void CleanUp()
    {
        if (latelyTiredLogs != null)
        {
            latelyTiredLogs.Clear();
            latelyTiredLogs = null;
        }
        if (otherMood != null)
        {
            otherMood.Clear();
            otherMood = null;
        }
        hostCDA = null;
    }

    /// <summary>
    /// 获得当前的加成
    /// </summary>
    public float AddAbilitycoefficient
    {
        get
        {
            // A zero coefficient returns 0 without asking the manager. Negative example: -0.2 with
            // per 0.5 gives -0.2 × 1.5 = -0.3. Mathf.Min keeps a negative result from turning
            // positive: per -1.5 would give +0.1, which becomes 0. The positive branch scales by
            // (1 + per) with no such bound.
            float frontAbility = addAbilitycoefficient;
            if (addAbilitycoefficient < 0.0f)
            {
                float per = 0.0f;
                BaseSingle<StoreEffectExecuteManager>.GetInstance().Get员工负面效果变化(hostCDA,ref per);
                frontAbility *= (1.0f + per);
                frontAbility = Mathf.Min(0.0f, frontAbility);
            }
            else if(addAbilitycoefficient > 0.0f)
            {
                float per = 0.0f;
                BaseSingle<StoreEffectExecuteManager>.GetInstance().Get员工正面效果变化(hostCDA, ref per);
                frontAbility *= (1.0f + per);
            }
            return frontAbility;
        }
    }

    /// <summary>
    /// 刷新员工心情
    /// 员工心情来源、加成计算
    /// </summary>
    public void RefreshMood()
    {
        // A clerk with 癖好_无心 gets a fixed mood of 50 and no coefficient, and every other source is
        // skipped.
        bool isOldMan = hostCDA.Has特殊癖好效果(StoreEffectType.癖好_无心);
        if (isOldMan)
        {
            Mood = 50;
            addAbilitycoefficient = 0.0f;
            return;
        }
        Mood = 0;


        //岗位基础影响，管理岗位+20
        int jobMood = GetJobMood();

        //值勤爱好影响
        int dutyMood = GetDutyMood();

        //疲劳影响
        int tiredMood = GetTiredMood();

        //其他影响
        int otherMood = GetOtherMood();

        //工作日影响
        int workDayMood = GetWorkDayMood();


        //薪资满意度影响
        int moodSalaryMood = 0;
        // 癖好_老实人 replaces the salary-satisfaction value with a flat 20.
        if (!hostCDA.Has特殊癖好效果(StoreEffectType.癖好_老实人))
        {
            moodSalaryMood = hostCDA.GetClerkSalaryMoodVO().mood;
        }
        else
        {
            moodSalaryMood = 20;
        }


        // Only salary, duty and tiredness are floored at zero here. Job and work-day values are
        // left alone, and GetOtherMood drops negative entries for the same habit by itself.
        if (hostCDA.Has特殊癖好效果(StoreEffectType.癖好_不会产生负面情绪))
        {
            moodSalaryMood = Mathf.Max(0, moodSalaryMood);
            dutyMood = Mathf.Max(0, dutyMood);
            tiredMood = Mathf.Max(0, tiredMood);
        }
        //心情结算
        Mood = jobMood + moodSalaryMood + dutyMood + tiredMood + otherMood + workDayMood;
        
        // Example: job 10 + salary 20 + duty 10 + tiredness -15 + other 5 + work day 5 gives 35.
        // That stays at 35 after clamping and falls into the -0.2 band below.
        Mood = Mathf.Clamp(Mood ,0, 100);

        // Bands: 0–35 gives -0.2, 36–65 gives 0, and 66–100 gives +0.2.
        if (Mood <= 35)
        {
            addAbilitycoefficient = -0.2f;
            return;
        }
        if(Mood >= 66)
        {
            addAbilitycoefficient = 0.2f;
            return;
        }
        addAbilitycoefficient = 0.0f;
    }

    /// <summary>
    /// 添加其他心情影响
    /// </summary>
    /// <param name="id">心情索引表ID</param>
    public void AddOtherMood(int id)
    {
        // Adds the configured addMoodValue to the total already stored for this id, so repeated
        // calls stack. TryGetValue leaves temp at 0 when the id is new.
        ClerkMoodIndexVO mioVO = BaseSingle<ConfigManager>.GetInstance().GetClerkMoodIndexVO(id);

        int temp = 0;
        otherMood.TryGetValue(id.ToString(), out temp);
        temp += mioVO.addMoodValue;
        otherMood[id.ToString()] = temp;
    }
    /// <summary>
    /// 添加其他心情影响
    /// </summary>
    /// <param name="id">索引表id</param>
    /// <param name="addValue">变动值</param>
    public void AddOtherMood(int id,int addValue)
    {
        // Uses the same id.ToString() key as the config-driven overload, so both feed one running
        // total per id.
        int temp = 0;
        otherMood.TryGetValue(id.ToString(), out temp);
        temp += addValue;
        otherMood[id.ToString()] = temp;
    }

    /// <summary>
    /// 获取岗位情绪影响
    /// </summary>
    /// <returns></returns>
    public int GetJobMood()
    {
        // The base value comes from the level config. A manager gets +20 on top unless the finance
        // card effect 财政卡_节流_办公室政治 is active.
        int mood = BaseSingle<ConfigManager>.GetInstance().GetClerkLvInfoVO(hostCDA.lv).mood;
        if (hostCDA.IsMgr)
        {
            if (!BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Has财政卡效果(StoreEffectType.财政卡_节流_办公室政治))
            {
                mood += 20;
            }
        }
        return mood;
    }

    /// <summary>
    /// 获取其他心情影响
    /// </summary>
    /// <returns></returns>
    public int GetOtherMood()
    {
        // Positive entries are always summed. Negative entries count only for clerks without
        // 癖好_不会产生负面情绪. Example: entries 10 and -4 give 6 normally, or 10 with the habit.
        bool hasSuffer = hostCDA.Has特殊癖好效果(StoreEffectType.癖好_不会产生负面情绪);

        int mood = 0;
        foreach (int value in otherMood.Values)
        {
            if (value > 0)
            {
                mood += value;
            }
            else if (!hasSuffer)
            {
                mood += value;
            }
        }
        return mood;
    }

    /// <summary>
    /// 获取值勤爱好影响
    /// </summary>
    /// <returns></returns>
    public int GetDutyMood()
    {
        int mood = 0;
        int exp = 0;
        // Each assigned duty adds +10 if its preference is positive and -10 if negative, and a
        // zero preference adds nothing. Example: two liked duties and one disliked give +10.
        foreach (ClerkDutyType duty in System.Enum.GetValues(typeof(ClerkDutyType)))
        {
            if (hostCDA.HasDuty(duty))
            {
                exp = hostCDA.GetDuty喜好程度(duty);
                if (exp > 0)
                {
                    mood += 10;
                }
                else if (exp < 0)
                {
                    mood -= 10;
                }
            }
        }
        return mood;
    }

    /// <summary>
    /// 获得疲劳影响
    /// </summary>
    /// <returns></returns>
    public int GetTiredMood()
    {
        // Each feedback point is worth 5 mood, and the sign carries through: tiredFeedback -3
        // gives -15.
        return tiredFeedback * 5;
    }

    /// <summary>
    /// 获得工作日影响
    /// </summary>
    /// <returns></returns>
    public int GetWorkDayMood()
    {
        int mood = 0;
        // Tenure bonus: WorkDay above 50 gives 10, 21–50 gives 5, and 20 or less gives 0.
        if (hostCDA.WorkDay > 50)
        {
            mood = 10;
        }
        else if (hostCDA.WorkDay > 20)
        {
            mood = 5;
        }
        return mood;
    }

    /// <summary>
    /// 解码Json
    /// </summary>
    /// <returns></returns>
    public override string DecodeJson()
    {
        // The list and the dictionary are first turned into JSON strings, so the saved object is a
        // flat string-to-string map that EncodeDic reads back.
        Dictionary<string, string> dic = new Dictionary<string, string>();

        dic.Add("moodFeedback", moodFeedback.ToString());
        dic.Add("salaryFeedback", salaryFeedback.ToString());
        dic.Add("tiredFeedback", tiredFeedback.ToString());
        dic.Add("latelyTiredLogs", LitJson.JsonMapper.ToJson(latelyTiredLogs));
        dic.Add("otherMood", LitJson.JsonMapper.ToJson(otherMood));

        string jsonData = LitJson.JsonMapper.ToJson(dic);

        return jsonData;
    }

    /// <summary>
    /// 编码Json
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(string jsonData)
    {
        // Expects the format produced by DecodeJson.
        Dictionary<string, string> dic = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
        EncodeDic(dic);
    }


    /// <summary>
    /// 编码字典格式的数据
    /// </summary>
    /// <param name="data"></param>
    public override void EncodeDic(Dictionary<string, string> data)
    {
        // All five keys must be present. A missing key or a non-integer value throws, and the
        // loaded collections replace the ones made in the constructor.
        moodFeedback = int.Parse(data["moodFeedback"]);
        salaryFeedback = int.Parse(data["salaryFeedback"]);
        tiredFeedback = int.Parse(data["tiredFeedback"]);
        latelyTiredLogs = GameDataUtility.EncodeJsonIntList(data["latelyTiredLogs"]);
        otherMood = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(data["otherMood"]);
    }
}
