/*
 * Builds and reads the store talent state held in GameManager.StoreTalent. InitStoreTalent zeroes
 * every bonus field and fills a talent table keyed by each TalentVO's pos string, opening only
 * "1a". FinishStoreTalent completes the talent in progress once game time reaches its
 * completeTime, then opens related talents whose prerequisites are all active. It also queues a
 * popup; closing it sends notices and runs the talent's effects. The Get accessors add the stored
 * bonuses onto values the caller passes by ref.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
public class TalentManager : BaseSingle<TalentManager>
{
    /// <summary>
    /// Cached once in the constructor; all accessors read StoreTalent through it.
    /// </summary>
    GameManager gameMgr;

    public TalentManager()
    {
        gameMgr = GameManager.GetInstance();
    }

    #region 商会数据
    /// <summary>
    /// 初始化商会天赋数据
    /// </summary>
    public void InitStoreTalent()
    {
        // Every bonus starts at zero, so each accessor below changes nothing until effects alter
        // these fields.
        StoreTalentData storeTalent = new StoreTalentData();
        //----------数据默认值
        //流量与人气相关
        storeTalent.firstVisitAddCash = 0;
        storeTalent.floorPopAddRate = 0;
        storeTalent.floorPopAddValue = 0;
        //设施相关
        storeTalent.caseMaintainCostAddRate = 0;
        storeTalent.caseMaintainCostAddValue = 0;
        //风险大厦相关
        storeTalent.totalTaxAddValue = 0;
        storeTalent.totalTaxAddRate = 0;
        storeTalent.totalRentAddValue = 0;
        storeTalent.totalRentAddRate = 0;
        //头脑风暴相关
        storeTalent.designCostAddValue = 0;
        storeTalent.designCostAddRate = 0;
        storeTalent.designTimeAddValue = 0;
        storeTalent.sellPropPriceAddValue = 0;
        storeTalent.sellPropPriceAddRate = 0;
        //反馈相关
        storeTalent.feedbackGoodEffectAddRate = 0;
        storeTalent.clerkGoodFeedbackAddValue = 0;
        storeTalent.clerkBadFeedbackAddValue = 0;
        storeTalent.visitorGoodFeedbackAddValue = 0;
        storeTalent.visitorBadFeedbackAddValue = 0;
        //交易相关
        storeTalent.signPropPriceAddRate = 0;
        //员工相关
        storeTalent.fireClerkAddRate = 0;
        storeTalent.findVisitorAddValue = 0;
        storeTalent.clerkGetSkillAddValue = 0;
        storeTalent.clerkGetMgrSkillAddValue = 0;
        storeTalent.trainClerkAddRateValue = 0;
        storeTalent.trainClerkAddRateRate = 0;
        storeTalent.clerkGoodMoodAddAbilitycoefficient = 0;
        storeTalent.clerkSalaryAddRate = 0;
        storeTalent.clerkPotentialAddRate = 0;
        //----------
        //生成数据
        Dictionary<string, TalentData> storeTalentDic = new Dictionary<string, TalentData>();
        Dictionary<int, TalentVO> voDic = ConfigManager.GetInstance().talentDic;
        foreach (var item in voDic.Keys)
        {
            TalentData dt = new TalentData();
            dt.id = item;
            dt.isActivity = false;
            dt.completeTime = 0;
            // Keyed by pos rather than id. Two TalentVOs with the same pos make Add throw
            // ArgumentException.
            storeTalentDic.Add(voDic[item].pos, dt);
        }
        // Only talent "1a" starts open. A config without pos "1a" makes this indexer throw
        // KeyNotFoundException.
        storeTalentDic["1a"].isOpen = true;
        storeTalent.storeTalentDic = storeTalentDic;
        gameMgr.StoreTalent = storeTalent;
        //----------
        //初始化部分数据
        gameMgr.MaxTalentPoint = ConfigManager.defaultTalentPoint;
    }


    #region 游戏天赋
    /// <summary>
    /// 完成当前设置的商会天赋
    /// </summary>
    public bool FinishStoreTalent()
    {
        // Returns false with no change if no talent is in progress, it is already active, or its
        // time has not come. Example: completeTime 120 fails at GameTime 119 and passes at 120.
        TalentData storeTD = gameMgr.CurrTalentData;
        if (storeTD == null)
            return false;
        if (storeTD.isActivity)
            return false;
        if (gameMgr.GameTime < storeTD.completeTime)
            return false;

        storeTD.isActivity = true;
        TalentVO tVO = storeTD.tVO;
        // tVO is saved before CurrTalentData is cleared, and the popup closure uses it after the
        // current slot is freed.
        gameMgr.CurrTalentData = null;

        #region 解锁相关天赋开放
        Dictionary<string, TalentData> dic = gameMgr.GetStoreTalentDic();
        List<string> pos = tVO.relate;
        List<TalentData> dataList = new List<TalentData>();
        foreach (var item in pos)
        {
            // relate lists the pos keys of talents this one leads to; keys missing from the table
            // are skipped. storeTD is reused as the out variable, since only tVO is needed from
            // here on.
            if (dic.TryGetValue(item, out storeTD))
            {
                dataList.Add(storeTD);
            }
        }
        // A candidate opens only if every talent whose relate list contains its pos is active. The
        // finished talent already counts, being marked active above. Example: "2a" listed by both
        // "1a" and "1b" stays closed when "1a" finishes while "1b" is inactive.
        foreach (var item in dataList)
        {
            bool canOpen = true;
            foreach (var item2 in dic.Values)
            {
                if (item2.tVO.relate.Contains(item.tVO.pos))
                {
                    if (!item2.isActivity)
                    {
                        canOpen = false;
                        break;
                    }
                }
            }
            if (canOpen)
                item.isOpen = true;
        }
        #endregion

        // Notices and effects are deferred until the popup closes; only the unlock above happens
        // at once.
        GameFunctionBufferEventData guideTask = new GameFunctionBufferEventData()
        {
            buffFun = (fun) =>
            {
                ShowTalentDoneUI.ShowShowTalentDoneUI(tVO);
                ShowTalentDoneUI.OnComplete.AddListener(data =>
                {
                    ShowTalentDoneUI.OnComplete.RemoveAllListener();
                    //更新商会数据
                    EventData notice = new EventData("ADD_STORE_TIPS");
                    // Text "28_12" has its [name] placeholder replaced with the talent's name.
                    string text = ConfigManager.GetInstance().gameTextDic["28_12"].Replace("[name]", tVO.name);
                    notice.SetParameter("tips", text);
                    notice.Send();
                    // The same EventData is renamed and sent again, so STORE_TALENT also carries
                    // the "tips" parameter alongside tID.
                    notice.eventName = "STORE_TALENT";
                    notice.SetParameter("tID", tVO.id);
                    notice.Send();
                    notice.CleanUp();
                    foreach (var item in tVO.effectList)
                    {
                        // Each effect's effectValue is cast with as and executed. The talent's
                        // effects run only here, after the player closes the popup.
                        TalentEffectValueData esData = item.effectValue as TalentEffectValueData;
                        esData.ExecuteEffect();
                    }
                    fun();
                });
            },
            buffName = "TalentManager line:130"
        };
        guideTask.Send();

        return true;
    }
    #endregion
    #endregion

    #region 获取数值
    /// <summary>
    /// 获得顾客首次进店赠予的现金
    /// </summary>
    public int Get顾客首次进店赠予的现金()
    {
        // Returns the stored amount directly instead of adding onto a caller value like the other
        // accessors.
        return gameMgr.StoreTalent.firstVisitAddCash;
    }
    /// <summary>
    /// 获得楼层人气变化
    /// </summary>
    public void Get楼层人气变化(ref int value, ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        // Adds onto the caller's numbers instead of replacing them, so the caller passes a base or
        // running total. Example: value 100 with a bonus of 20 becomes 120, and rate 0.1 with 0.05
        // becomes 0.15; the caller decides how the two combine.
        value += storeTalent.floorPopAddValue;
        rate += storeTalent.floorPopAddRate;
    }
    /// <summary>
    /// 获得设施维护费变化
    /// </summary>
    public void Get设施维护费变化(ref int value, ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        value += storeTalent.caseMaintainCostAddValue;
        rate += storeTalent.caseMaintainCostAddRate;
    }
    /// <summary>
    /// 获得总税费变化
    /// </summary>
    public void Get总税费变化(ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        // Only the rate changes; the caller keeps its own flat value.
        rate += storeTalent.totalTaxAddRate;
    }
    /// <summary>
    /// 获得楼层总租金变化
    /// </summary>
    public void Get楼层总租金变化(ref int value, ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        value += storeTalent.totalRentAddValue;
        rate += storeTalent.totalRentAddRate;
    }
    /// <summary>
    /// 获得员工正反馈数值的变化
    /// </summary>
    public void Get员工正反馈数值的变化(ref int value, ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        // Only the flat value is adjusted here.
        value += storeTalent.clerkGoodFeedbackAddValue;
    }
    /// <summary>
    /// 获取员工负反馈数值的变化
    /// </summary>
    public void Get员工负反馈数值的变化(ref int value, ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        value += storeTalent.clerkBadFeedbackAddValue;
    }
    /// <summary>
    /// 获得顾客正反馈数值的变化
    /// </summary>
    public void Get顾客正反馈数值的变化(ref int value, ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        value += storeTalent.visitorGoodFeedbackAddValue;
    }
    /// <summary>
    /// 获取顾客负反馈数值的变化
    /// </summary>
    public void Get顾客负反馈数值的变化(ref int value, ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        value += storeTalent.visitorBadFeedbackAddValue;
    }
    /// <summary>
    /// 获得一次头脑风暴花费的时间变化
    /// </summary>
    public void Get头脑风暴花费的时间变化(ref int value)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        // Adds the stored time change onto the caller's per-session time.
        value += storeTalent.designTimeAddValue;
    }
    /// <summary>
    /// 获得一次头脑风暴花费的金钱变化
    /// </summary>
    public void Get头脑风暴花费的金钱变化(ref int value, ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        value += storeTalent.designCostAddValue;
        rate += storeTalent.designCostAddRate;
    }
    /// <summary>
    /// 获得商品售价变化
    /// </summary>
    public void Get商品售价变化(ref int value, ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        value += storeTalent.sellPropPriceAddValue;
        rate += storeTalent.sellPropPriceAddRate;
    }
    /// <summary>
    /// 获得正面反馈产生的人气加成效果变化
    /// </summary>
    public void Get正面反馈产生的人气加成效果变化(ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        rate += storeTalent.feedbackGoodEffectAddRate;
    }
    /// <summary>
    /// 获得签约商品消耗的铜币变化
    /// </summary>
    public void Get签约商品消耗的铜币变化(ref int value, ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        // Only the rate is adjusted here.
        rate += storeTalent.signPropPriceAddRate;
    }
    /// <summary>
    /// 获得员工解雇赔偿变化
    /// </summary>
    public void Get员工解雇赔偿变化(ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        rate += storeTalent.fireClerkAddRate;
    }
    /// <summary>
    /// 获取发现新顾客机率变化
    /// </summary>
    public void Get发现新顾客机率变化(ref int value)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        // The findVisitor bonus is added onto the caller's chance value.
        value += storeTalent.findVisitorAddValue;
    }
    /// <summary>
    /// 获取员工获得技能机率变化
    /// </summary>
    public void Get员工获得技能机率变化(ref int value)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        value += storeTalent.clerkGetSkillAddValue;
    }
    /// <summary>
    /// 获取员工获得经理技能机率变化
    /// </summary>
    public void Get员工获得经理技能机率变化(ref int value)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        value += storeTalent.clerkGetMgrSkillAddValue;
    }
    /// <summary>
    /// 获取培训员工时培训成功率额外变化
    /// </summary>
    public void Get培训员工时培训成功率额外变化(ref int value, ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        value += storeTalent.trainClerkAddRateValue;
        // Both parts are added, the flat bonus to value and the rate bonus to rate, as with the
        // other paired accessors.
        rate += storeTalent.trainClerkAddRateRate;
    }
    /// <summary>
    /// 获取员工正面效果变化
    /// </summary>
    public void Get员工正面效果变化(ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        // Adds the good-mood ability coefficient onto the caller's rate.
        rate += storeTalent.clerkGoodMoodAddAbilitycoefficient;
    }
    /// <summary>
    /// 获得人力成本变化
    /// </summary>
    public void Get人力成本变化(ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        rate += storeTalent.clerkSalaryAddRate;
    }
    public void Get员工潜力变化(ref float rate)
    {
        StoreTalentData storeTalent = gameMgr.StoreTalent;
        // Adds the potential rate bonus onto the caller's rate, the same way as the other
        // rate-only accessors.
        rate += storeTalent.clerkPotentialAddRate;
    }
    #endregion

}
