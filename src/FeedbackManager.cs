/*
 * Builds customer and staff feedback entries whose scores are adjusted by talents and finance
 * effects, and turns the sum of yesterday's scores into a feedback level and effect. Customer
 * entries are returned to the caller, while staff entries go straight into
 * GameManager.TodayFeedbackList. The level chosen by ConfirmTodayFeedbackEffect is kept in
 * feedbackVO and read by GetFeedbackLevel, GetFeedbackEffect and the floor-popularity adjustment.
 */
using System.Collections.Generic;
using UnityEngine;

public class FeedbackManager : BaseSingle<FeedbackManager>
{
    private GameManager gameMgr;
    private FeedbackVO feedbackVO;

    public FeedbackManager()
    {
        gameMgr = BaseSingle<GameManager>.GetInstance();
    }

    /// <summary>
    /// Sums yesterday's scores and keeps the first config band whose inclusive range holds the sum,
    /// in dictionary order. For example, -12 falls in a band of -20 to -1. If no band matches, the
    /// previous feedbackVO stays and no event is sent.
    /// </summary>
    public void ConfirmTodayFeedbackEffect()
    {
        List<FeedbackData> fdList = gameMgr.YesterdayFeedbackList;
        int scoreSum = 0;
        if (fdList.Count > 0)
        {
            foreach (var item in fdList)
            {
                scoreSum += item.score;
            }
        }

        foreach (var item in BaseSingle<ConfigManager>.GetInstance().feedbackDic.Values)
        {
            if (scoreSum >= item.minRange && scoreSum <= item.maxRange)
            {
                feedbackVO = item;

                BaseSingle<EventManager>.GetInstance().Send("FEEDBACK_EFFECT_UPDATE");

                break;
            }
        }
    }

    public FeedbackData Add排队结账Feedback(string icon)
    {
        int score = -3;
        return this.Add顾客Feedback(FeedBackType.排队结账, icon, 0, score);
    }

    public FeedbackData Add购物数量Feedback(string icon, int floorIndex)
    {
        int score = -5;
        return this.Add顾客Feedback(FeedBackType.购物数量, icon, floorIndex, score);
    }

    public FeedbackData Add商品种类Feedback(string icon, int floorIndex)
    {
        int score = -1;
        return this.Add顾客Feedback(FeedBackType.商品种类, icon, floorIndex, score);
    }

    public FeedbackData Add楼层主题Feedback(string icon, int floorIndex, int score)
    {
        return this.Add顾客Feedback(FeedBackType.楼层主题, icon, floorIndex, score);
    }

    public FeedbackData Add商品满意Feedback(string icon, int floorIndex, int score)
    {
        return this.Add顾客Feedback(FeedBackType.商品满意, icon, floorIndex, score);
    }

    public FeedbackData Add设施加成Feedback(VisitorVO vVO, StoreInsideCaseEntityData caseEtyDA)
    {
        int score = 0;
        caseEtyDA.Feedback.TryGetValue(vVO.type, out score);
        return this.Add顾客Feedback(FeedBackType.设施加成, vVO.icon, caseEtyDA.floorIndex, score, "" + caseEtyDA.sciDA.id);
    }

    public FeedbackData Add前台设施加成Feedback(VisitorVO vVO, int cID, int score)
    {
        return this.Add顾客Feedback(FeedBackType.设施加成, vVO.icon, 0, score, "" + cID);
    }

    public FeedbackData Add赌博Feedback(string icon, int floorIndex, int score, string content)
    {
        return this.Add顾客Feedback(FeedBackType.赌博, icon, floorIndex, score, content);
    }

    /// <summary>
    /// Positive scores go through the positive adjustment and zero or negative ones through the
    /// negative adjustment, so an entry's sign never flips. If the adjusted score is 0, no entry is
    /// made and null is returned. The stored floorIndex is one higher than the one passed in.
    /// </summary>
    public FeedbackData Add顾客Feedback(FeedBackType type, string icon, int floorIndex, int score, string content = "")
    {
        if (score > 0)
        {
            this.Get顾客正反馈数值的变化(ref score);
        }
        else
        {
            this.Get顾客负反馈数值的变化(ref score);
        }

        if (score != 0)
        {
            return new FeedbackData() { type = type, icon = icon, score = score, floorIndex = floorIndex + 1, content = content };
        }
        return null;
    }

    public void Add员工疲劳Feedback(string icon)
    {
        int score = -5;
        this.Add员工Feedback(FeedBackType.员工疲劳, icon, score);
    }

    public void Add员工入职Feedback(string icon)
    {
        int score = 1;
        this.Add员工Feedback(FeedBackType.新入职, icon, score);
    }

    public void Add员工升职Feedback(string icon)
    {
        int score = 1;
        this.Add员工Feedback(FeedBackType.升职, icon, score);
    }

    public void Add员工辞职Feedback(string icon)
    {
        int score = -10;
        this.Add员工Feedback(FeedBackType.辞职, icon, score);
    }

    public void Add员工不能辞职Feedback(string icon)
    {
        int score = -10;
        this.Add员工Feedback(FeedBackType.不能辞职, icon, score);
    }

    public void Add员工薪资Feedback(string icon, int score, string content)
    {
        this.Add员工Feedback(FeedBackType.员工薪资, icon, score, content);
    }

    public void Add员工喜欢工作Feedback(string icon, int score)
    {
        this.Add员工Feedback(FeedBackType.喜欢工作, icon, score);
    }

    public void Add员工讨厌工作Feedback(string icon, int score)
    {
        this.Add员工Feedback(FeedBackType.讨厌工作, icon, score);
    }

    /// <summary>
    /// Same adjustment as the customer path, but the entry is added to today's list with floor 0.
    /// The adjusted score is returned even when it is 0 and nothing was added.
    /// </summary>
    public int Add员工Feedback(FeedBackType type, string icon, int score, string content = "")
    {
        if (score > 0)
        {
            this.Get员工正反馈数值的变化(ref score);
        }
        else
        {
            this.Get员工负反馈数值的变化(ref score);
        }

        if (score != 0)
        {
            FeedbackData fd = new FeedbackData();
            fd.type = type;
            fd.icon = icon;
            fd.score = score;
            fd.floorIndex = 0;
            fd.content = content;
            gameMgr.TodayFeedbackList.Add(fd);
        }
        return score;
    }

    public void Get员工负反馈数值的变化(ref int score)
    {
        float rate = 1;
        int num = 0;
        BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Get员工负反馈数值的变化(ref num, ref rate);
        BaseSingle<TalentManager>.GetInstance().Get员工负反馈数值的变化(ref num, ref rate);
        // The finance and talent managers change num and rate in turn. The cast truncates toward
        // zero: -5 with rate 1.1 gives (int)(-5.5) = -5, and num is then added. Clamping to 0 or
        // below keeps the score negative or zero.
        score = (int)(score * rate) + num;
        score = Mathf.Min(score, 0);
    }

    public void Get员工正反馈数值的变化(ref int score)
    {
        float rate = 1;
        int num = 0;
        BaseSingle<TalentManager>.GetInstance().Get员工正反馈数值的变化(ref num, ref rate);
        score = (int)(score * rate) + num;
        // Clamping to 0 or above keeps a positive score from turning negative.
        score = Mathf.Max(score, 0);
    }

    public void Get顾客正反馈数值的变化(ref int score)
    {
        float rate = 1;
        int num = 0;
        BaseSingle<TalentManager>.GetInstance().Get顾客正反馈数值的变化(ref num, ref rate);
        score = (int)(score * rate) + num;
        score = Mathf.Max(score, 0);
    }
    public void Get顾客负反馈数值的变化(ref int score)
    {
        float rate = 1;
        int num = 0;
        BaseSingle<TalentManager>.GetInstance().Get顾客负反馈数值的变化(ref num, ref rate);
        score = (int)(score * rate) + num;
        score = Mathf.Min(score, 0);
    }

    public int GetFeedbackLevel()
    {
        if (feedbackVO == null)
        {
            return 0;
        }
        return feedbackVO.level;
    }

    public float GetFeedbackEffect()
    {
        if (feedbackVO == null)
        {
            return 0;
        }
        return feedbackVO.effect;
    }

    /// <summary>
    /// Adds the current feedback effect, or 0 before any level is set, to the caller's popularity
    /// rate. Only a positive effect gets the extra talent adjustment.
    /// </summary>
    public void Get楼层人气变化(ref int value, ref float rate)
    {
        float a = this.GetFeedbackEffect();
        rate += a;
        if (a > 0)
        {
            BaseSingle<TalentManager>.GetInstance().Get正面反馈产生的人气加成效果变化(ref rate);
        }
    }
}
