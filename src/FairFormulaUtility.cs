using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 剁手节(展会)公式：店员做事的时间与效果、打架、游客大巴时刻。
/// Abilities are on the same 0..~200 scale as in ClerkFormulaUtility, where 25 points make one
/// step.
/// </summary>
public class FairFormulaUtility
{
    /// <summary>
    /// A time that starts at start seconds and falls by perStep for every 25 points of the
    /// ability, never below min.
    /// </summary>
    private static float StepTime(ClerkData clerkDA, ClerkAbilityType type, float start, float perStep, float min)
    {
        return Mathf.Max(start - clerkDA.GetAbility(type) / 25.0f * perStep, min);
    }

    /// <summary>
    /// 展会收银时间(s)：收银 50 时 1.75s，不少于 0.25s
    /// </summary>
    public static float FairClerkPaymentTime(ClerkData clerkDA)
    {
        return StepTime(clerkDA, ClerkAbilityType.cashier, 2.25f, 0.25f, 0.25f);
    }

    /// <summary>
    /// 拆箱子(破坏对手货箱)时间(s)：搬运 50 时 8s，不少于 2s
    /// </summary>
    public static float FairDestructionBoxTime(ClerkData clerkDA)
    {
        return StepTime(clerkDA, ClerkAbilityType.carry, 10f, 1f, 2f);
    }

    /// <summary>
    /// 修箱子时间(s)：建造 50 时 6s，不少于 1.5s
    /// </summary>
    public static float FairFixBoxTime(ClerkData clerkDA)
    {
        return StepTime(clerkDA, ClerkAbilityType.build, 8f, 1f, 1.5f);
    }

    /// <summary>
    /// 抢客(在对手店前吆喝)时间(s)：雄辩 50 时 8s，不少于 2s
    /// </summary>
    public static float FairRobGuest(ClerkData clerkDA)
    {
        return StepTime(clerkDA, ClerkAbilityType.eloq, 10f, 1f, 2f);
    }

    /// <summary>
    /// 抢客成功抢走的热度：雄辩 50 时 9，运气再加 0~2
    /// </summary>
    public static int FairRobGuestHeat(ClerkData clerkDA)
    {
        int eloq = clerkDA.GetAbility(ClerkAbilityType.eloq);
        int luck = clerkDA.GetBaseAbility(ClerkAbilityType.luck);
        return 5 + eloq / 25 * 2 + UnityEngine.Random.Range(0, 1 + Mathf.Clamp(luck / 25, 0, 2));
    }

    /// <summary>
    /// 发传单一次增加的热度：雄辩 50 时 4
    /// </summary>
    public static int FairSendLeafletsAddHeat(ClerkData clerkDA)
    {
        int eloq = clerkDA.GetAbility(ClerkAbilityType.eloq);
        return 2 + eloq / 25;
    }

    /// <summary>
    /// 发一次传单的时间(s)：雄辩 50 时 5s，不少于 1.5s
    /// </summary>
    public static float FairSendLeafletsTime(ClerkData clerkDA)
    {
        int eloq = clerkDA.GetAbility(ClerkAbilityType.eloq);
        float res = 6f - eloq / 25.0f * 0.5f;
        return Mathf.Max(res, 1.5f);
    }

    /// <summary>
    /// 打架：返回胜者。
    /// Power is carry plus half of speed plus a luck-sized random bonus; a tie goes to the first
    /// clerk (the one who started the fight).
    /// </summary>
    public static ClerkData FairBattle(ClerkData clerkDA1, ClerkData clerkDA2)
    {
        float power1 = GetBattlePower(clerkDA1);
        float power2 = GetBattlePower(clerkDA2);
        return power1 >= power2 ? clerkDA1 : clerkDA2;
    }

    /// <summary>
    /// 被打晕倒的时间(s)：胜者越强、败者搬运越高越短；2~8s
    /// </summary>
    public static float Get被打晕倒时间(ClerkData winDA, ClerkData loseDA)
    {
        float res = 4f + (winDA.GetAbility(ClerkAbilityType.carry) - loseDA.GetAbility(ClerkAbilityType.carry)) / 25.0f * 0.5f;
        return Mathf.Clamp(res, 2f, 8f);
    }

    /// <summary>
    /// 游客大巴到达的整点(9:00~21:00 的展会内)，从小到大；第一个是第一班车
    /// </summary>
    public static List<int> GetVisitorBusInterval()
    {
        List<int> list = new List<int>();
        int startHour = GameConst.fairStartTime / 3600;
        int overHour = GameConst.fairOverTime / 3600;
        // A bus every 2 or 3 hours from an hour after opening, e.g. 10, 12, 15, 17, 19.
        int hour = startHour + 1;
        while (hour < overHour)
        {
            list.Add(hour);
            hour += UnityEngine.Random.Range(2, 4);
        }
        return list;
    }

    private static float GetBattlePower(ClerkData clerkDA)
    {
        int luck = Mathf.Max(clerkDA.GetBaseAbility(ClerkAbilityType.luck), 0);
        return clerkDA.GetAbility(ClerkAbilityType.carry)
            + clerkDA.GetAbility(ClerkAbilityType.speed) * 0.5f
            + UnityEngine.Random.Range(0f, 10f + luck);
    }
}
