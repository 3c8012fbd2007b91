/*
 * State of one store at the fair: its boxes, clerks, known products, sales, heat and ranks, plus
 * the work lists used by the visitor simulation. The sellCount, storeHeat, sellRank and heatRank
 * setters fire their dispatchers only when the value really changes. storeHeat is also clamped to
 * popInit..popMax and tells FairManager to refresh the store crowd. RefreshPropsToPropsComboEffect
 * finds combos among runs of adjacent active boxes, passes them to each active box and recomputes
 * that box's stats. RefreshValue then folds the box Audience values into the store's Audience and
 * the news-adjusted proportions in AudProDic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class FairStoreEntityData : BaseVO
{
    /// <summary>
    /// Loads the OpponentVO that Name and Logo read, so id must be assigned through this type
    /// before those are used.
    /// </summary>
    public new int id
    {
        set
        {
            oppVO = BaseSingle<ConfigManager>.GetInstance().GetOpponentVO(value);
            base.id = value;
        }
        get
        {
            return base.id;
        }
    }
    public OpponentVO oppVO;//配置数据

  

    private int _sellRank = 0;
    private int _heatRank = 0;
    #region 参数
    /// <summary>
    /// 自己以外的唯一ID
    /// </summary>
    public int storeIndex = 0;

    public List<FairStoreBoxEntityData> boxList = null;
    public List<ClerkData> clerkList = null;
    /// <summary>
    /// 掌握的商品
    /// </summary>
    public List<FairPropsInfoData> propsList = null;


    private int _sellCount = 0;
    /// <summary>
    /// 售出商品数量
    /// </summary>
    public int sellCount
    {
        get { return _sellCount; }
        set
        {
            if (_sellCount != value)
            {
                _sellCount = value;
                if (onSellCountChangeDispatcher != null)
                {
                    onSellCountChangeDispatcher.Dispatcher(null);
                }
            }
        }
    }

    private int _storeHeat = 0;
    /// <summary>
    /// 展会热度
    /// </summary>
    public int storeHeat
    {
        get { return _storeHeat; }
        set
        {
            // popInit and popMax must be set first. With both at their default 0 every value
            // becomes 0. Example: popInit 10 and popMax 100 turn 150 into 100.
            int v = Mathf.Clamp(value, popInit, popMax);
            if (_storeHeat != v)
            {
                _storeHeat = v;

                if (onStoreHeatChangeDispatcher != null)
                {
                    onStoreHeatChangeDispatcher.Dispatcher(null);
                }

                // Runs after the dispatcher, on every real change of the clamped value.
                BaseSingle<FairManager>.GetInstance().RefreshStoreCrowd(this);
            }
        }
    }

    /// <summary>
    /// 热度上限
    /// </summary>
    public int popMax = 0;
    /// <summary>
    /// 热度初始值
    /// </summary>
    public int popInit = 0;

    /// <summary>
    /// 是否正在攻击自己
    /// </summary>
    public bool isRobGuest = false;
    #endregion

    public StoreCrowdData scDA = null;
    #region 展示
    public FairStoreLaneUI assets = null;
    #endregion

    #region 属性变化派发器
    private EventDispatcher<EventData> onSellCountChangeDispatcher = null;
    public EventDispatcher<EventData> OnSellCountChange
    {
        get
        {
            if (onSellCountChangeDispatcher == null)
            {
                onSellCountChangeDispatcher = new EventDispatcher<EventData>();
            }
            return onSellCountChangeDispatcher;
        }
    }


    private EventDispatcher<EventData> onStoreHeatChangeDispatcher = null;
    public EventDispatcher<EventData> OnStoreHeatChange
    {
        get
        {
            if (onStoreHeatChangeDispatcher == null)
            {
                onStoreHeatChangeDispatcher = new EventDispatcher<EventData>();
            }
            return onStoreHeatChangeDispatcher;
        }
    }

    private EventDispatcher<EventData> onSellRankChangeDispatcher = null;
    public EventDispatcher<EventData> OnSellRankChange
    {
        get
        {
            if (onSellRankChangeDispatcher == null)
            {
                onSellRankChangeDispatcher = new EventDispatcher<EventData>();
            }
            return onSellRankChangeDispatcher;
        }
    }
    /// <summary>
    /// 出售商品数量排名
    /// </summary>
    public int sellRank
    {
        get { return _sellRank; }
        set
        {
            if (_sellRank != value)
            {
                _sellRank = value;

                if (onSellRankChangeDispatcher != null)
                {
                    onSellRankChangeDispatcher.Dispatcher(null);
                }
            }
        }
    }


    private EventDispatcher<EventData> onHeatRankChangeDispatcher = null;
    public EventDispatcher<EventData> OnHeatRankChange
    {
        get
        {
            if (onHeatRankChangeDispatcher == null)
            {
                onHeatRankChangeDispatcher = new EventDispatcher<EventData>();
            }
            return onHeatRankChangeDispatcher;
        }
    }
    /// <summary>
    /// 热度排名
    /// </summary>
    public int heatRank
    {
        get { return _heatRank; }
        set
        {
            if (_heatRank != value)
            {
                _heatRank = value;

                if (onHeatRankChangeDispatcher != null)
                {
                    onHeatRankChangeDispatcher.Dispatcher(null);
                }
            }
        }
    }


    private EventDispatcher<EventData> onPropsComboChangeDispatcher = null;
    public EventDispatcher<EventData> OnPropsComboChange
    {
        get
        {
            if (onPropsComboChangeDispatcher == null)
            {
                onPropsComboChangeDispatcher = new EventDispatcher<EventData>();
            }
            return onPropsComboChangeDispatcher;
        }
    }
    #endregion

    #region 赋值
    public string Name
    {
        get { return oppVO.name; }
    }
    public string Logo
    {
        get { return oppVO.logo; }
    }
    #endregion
    #region 参观计算用

    /// <summary>
    /// 在门店内排队等的观众
    /// </summary>
    public List<int> readyVisitorList = new List<int>();
    /// <summary>
    /// 在收银台等待结账的观众
    /// </summary>
    public List<FVPaymentBehavior> waitToPaymentVisitorList = new List<FVPaymentBehavior>();

    /// <summary>
    /// 空闲的格子柜子
    /// </summary>
    public List<FairStoreBoxItemUI> emptyCaseBoxList = new List<FairStoreBoxItemUI>();    
    

    /// <summary>
    /// 待维修的格子柜子
    /// </summary>
    public List<FairStoreBoxEntityData> waitToFixBoxList = new List<FairStoreBoxEntityData>();
    /// <summary>
    /// 待销毁的格子柜子
    /// </summary>
    public List<FairStoreBoxEntityData> waitToDestructionBoxList = new List<FairStoreBoxEntityData>();
    /// <summary>
    /// 可以防御的格子
    /// </summary>
    public List<FairStoreBoxEntityData> waitToDefenseBoxList = new List<FairStoreBoxEntityData>();




    /// <summary>
    /// 可以被抢顾客的对手
    /// </summary>
    public List<FairStoreEntityData> waitToRobGuestList = new List<FairStoreEntityData>();
    public List<FairStoreEntityData> waitToDefenseRobGuestList = new List<FairStoreEntityData>();
    #endregion

    public FairStoreEntityData()
    {
        Audience = new Dictionary<int, int>();
        AudProDic = new Dictionary<int, float>();
    }

    /// <summary>
    /// 获取商品信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public FairPropsInfoData GetFairPropsInfoData(int id)
    {
        // Linear search that returns the first product with a matching id, or null.
        foreach (var fpiDA in propsList)
        {
            if (fpiDA.id == id)
            {
                return fpiDA;
            }
        }
        return null;
    }



    public Dictionary<int, int> Audience;
    public Dictionary<int, float> AudProDic;
    public void RefreshValue()
    {
        int key;
        int value;

        // Every VisitorType key is reset to 0 before the active boxes are folded in.
        foreach (var type in Enum.GetValues(typeof(VisitorType)))
        {
            key = (int) type;
            Audience[key] = 0;
        }

        foreach (var b in boxList)
        {
            if (b.IsActivity)
            {
                foreach (var key1 in b.Audience.Keys)
                {
                    if (Audience.TryGetValue(key1, out value))
                    {
                        // Forms a running pairwise average rather than a mean, and the total
                        // starts at 0. Example: active boxes with 40 and then 60 give (0 + 40) / 2
                        // = 20, then (20 + 60) / 2 = 40.
                        Audience[key1] = Mathf.RoundToInt((value + b.Audience[key1])/2.0F);
                    }
                    else
                    {
                        Audience[key1] = b.Audience[key1];
                    }
                }
            }
        }

        RefreshFloorProportion();
    }

    /// <summary>
    /// 计算楼层信任度比例
    /// </summary>
    public void RefreshFloorProportion()
    {
        var news = BaseSingle<NewsManager>.GetInstance();
        // Reads visitor types 1–4 through the indexer, so those keys must exist in Audience.
        int a = Audience[1];
        int b = Audience[2];
        int c = Audience[3];
        int d = Audience[4];
        int all = a + b + c + d;
        float fa = 0.0F;
        float fb = 0.0F;
        float fc = 0.0F;
        float fd = 0.0F;
        // With no audience at all, every proportion stays 0. Otherwise each share is shifted by
        // that type's news float and clamped to 0–1, so the four need not sum to 1. Example: 30 of
        // 100 is 0.3, and a +0.1 shift makes 0.4.
        if (all != 0)
        {
            fa = (float) a/all;
            fa += news.Get顾客比例浮动(1);
            fa = Mathf.Clamp01(fa);
            fb = (float) b/all;
            fb += news.Get顾客比例浮动(2);
            fb = Mathf.Clamp01(fb);
            fc = (float) c/all;
            fc += news.Get顾客比例浮动(3);
            fc = Mathf.Clamp01(fc);
            fd = (float) d/all;
            fd += news.Get顾客比例浮动(4);
            fd = Mathf.Clamp01(fd);
        }
        AudProDic[1] = fa;
        AudProDic[2] = fb;
        AudProDic[3] = fc;
        AudProDic[4] = fd;
    }




    public List<int> propsComboList;
    /// <summary>
    /// 刷新开启的药品组合效果
    /// </summary>
    public void RefreshPropsToPropsComboEffect()
    {
        // Replaced on every call, and holds the ids of the combos found in this pass.
        propsComboList = new List<int>();
        var com = BaseSingle<PropsComboManager>.GetInstance();
        List<int> list = new List<int>();
        string key;
        Dictionary<string, PropsComboVO> dic;
        FairStoreBoxEntityData fc;
        PropsComboVO temp;
        List<PropsComboVO> activityList = new List<PropsComboVO>();
        foreach (var c in boxList)
        {
            list.Clear();
            if (c.IsActivity)
            {
                //添加自身的商品
                list.Add(c.propsID);
                //根据开启药品ID获取当前组合规则表
                dic = com.GetPropsComboDicWithPID(c.propsID);
                // From each active box, walks right while the next boxes are active. Each step
                // adds that box's product id, sorts the ids and looks up the comma-joined key.
                // Example: products 7, 3, 5 in boxes 0–2 check "3,7" and then "3,5,7" from box 0.
                // A lone product is never looked up, and a combo id already found is skipped. Box
                // positions are read as boxList[boxIndex + i], so list position and boxIndex must
                // match.
                for (int i = 1; i < boxList.Count; i++)
                {
                    if ((c.boxIndex + i) >= boxList.Count)
                    {
                        break;
                    }
                    fc = boxList[c.boxIndex + i];
                    if (!fc.IsActivity)
                    {
                        break;
                    }
                    list.Add(fc.propsID);
                    list.Sort();

                    key = BaseVO.ListToString<int>(list, ",");
                    if (dic.TryGetValue(key, out temp) && !propsComboList.Contains(temp.id))
                    {
                        propsComboList.Add(temp.id);
                        activityList.Add(temp);


                    }
                }
            }
        }

        // Every active box gets the whole combo list and keeps only the combos containing its own
        // product. Inactive boxes keep their previous stats.
        foreach (var c in boxList)
        {
            if (c.IsActivity)
            {
                c.RefreshPropsToPropsComboEffect(activityList);
                c.RefershValue();
            }
        }

        if (onPropsComboChangeDispatcher != null)
        {
            onPropsComboChangeDispatcher.Dispatcher(null);
        }
    }



    #region 继承父类方法
    public override void CleanUp()
    {
        base.CleanUp();

        foreach (var boxDA in boxList)
        {
            boxDA.CleanUp();
        }
        boxList.Clear();
        boxList = null;

        // Clerk data is cleaned only for a nonzero storeIndex, but the list is dropped in both
        // cases.
        if (storeIndex != 0)//如果不是自己
        {
            foreach (var clerkDA in clerkList)
            {
                clerkDA.CleanUp();
            }
        }
        clerkList.Clear();
        clerkList = null;

        foreach (var pInfoDA in propsList)
        {
            pInfoDA.CleanUp();
        }
        propsList.Clear();
        propsList = null;


        // scDA must be set by the time CleanUp runs.
        scDA.CleanUp();
        scDA = null;

        emptyCaseBoxList.Clear();
        emptyCaseBoxList = null;
        waitToPaymentVisitorList.Clear();
        waitToPaymentVisitorList = null;
        waitToFixBoxList.Clear();
        waitToFixBoxList = null;
        waitToDestructionBoxList.Clear();
        waitToDestructionBoxList = null;
        waitToDefenseBoxList.Clear();
        waitToDefenseBoxList = null;
        waitToRobGuestList.Clear();
        waitToRobGuestList = null;
        readyVisitorList.Clear();
        readyVisitorList = null;

        assets = null;

        if (onSellCountChangeDispatcher != null)
        {
            onSellCountChangeDispatcher.CleanUp();
            onSellCountChangeDispatcher = null;
        }
        if (onStoreHeatChangeDispatcher != null)
        {
            onStoreHeatChangeDispatcher.CleanUp();
            onStoreHeatChangeDispatcher = null;
        }
        if (onSellRankChangeDispatcher != null)
        {
            onSellRankChangeDispatcher.CleanUp();
            onSellRankChangeDispatcher = null;
        }
        if (onHeatRankChangeDispatcher != null)
        {
            onHeatRankChangeDispatcher.CleanUp();
            onHeatRankChangeDispatcher = null;
        }
        if (onPropsComboChangeDispatcher != null)
        {
            onPropsComboChangeDispatcher.CleanUp();
            onPropsComboChangeDispatcher = null;
        }
        Audience.Clear();
        Audience = null;
    }
    #endregion

}
