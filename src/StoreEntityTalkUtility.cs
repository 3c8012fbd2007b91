using System;
using System.Collections.Generic;

/// <summary>
/// 店铺实体(店员、顾客)的对白：storeTalkInfo 表按触发类型(trigger)分组，按权重(weight)随机一句。
/// "0" means nothing to say, which the speakers skip.
/// </summary>
public class StoreEntityTalkUtility
{
    /// <summary>
    /// <触发类型, 该类型的对白>
    /// </summary>
    private static Dictionary<int, List<StoreTalkInfoVO>> talkDic = new Dictionary<int, List<StoreTalkInfoVO>>();

    /// <summary>
    /// 注册对白(配置加载后调用)
    /// </summary>
    public static void RegisterStoreEntityTalk()
    {
        talkDic = new Dictionary<int, List<StoreTalkInfoVO>>();
        Dictionary<int, StoreTalkInfoVO> dic = BaseSingle<ConfigManager>.GetInstance().storeTalkInfoDic;
        if (dic == null)
        {
            return;
        }
        // The rows are kept by reference, so a language refresh of the table shows here too.
        foreach (StoreTalkInfoVO vo in dic.Values)
        {
            List<StoreTalkInfoVO> list;
            if (!talkDic.TryGetValue(vo.trigger, out list))
            {
                list = new List<StoreTalkInfoVO>();
                talkDic.Add(vo.trigger, list);
            }
            list.Add(vo);
        }
    }

    /// <summary>
    /// 按触发类型随机一句对白；没有时为 "0"
    /// </summary>
    public static string GetStoreTalk(int type)
    {
        List<StoreTalkInfoVO> list;
        if (!talkDic.TryGetValue(type, out list) || list.Count <= 0)
        {
            return "0";
        }
        int total = 0;
        foreach (StoreTalkInfoVO vo in list)
        {
            total += Math.Max(vo.weight, 0);
        }
        if (total <= 0)
        {
            return list[UnityEngine.Random.Range(0, list.Count)].content;
        }
        // For example weights 1, 3 give the first line for roll 0 and the second for rolls 1 to 3.
        int roll = UnityEngine.Random.Range(0, total);
        foreach (StoreTalkInfoVO vo in list)
        {
            roll -= Math.Max(vo.weight, 0);
            if (roll < 0)
            {
                return vo.content;
            }
        }
        return list[list.Count - 1].content;
    }
}
