/*
 * Runs the fair's crowd: a visitor list, a bus list, and a multicast updateFun that Update invokes
 * each frame. StartFair subscribes to game-time changes and FAIR_OVER, and adds CreateNewVisitor
 * to updateFun, so queued walk-in visitors spawn every frame. The time handler spawns a bus when
 * the current hour equals the next scheduled hour. Each bus and visitor adds its own Update to
 * updateFun when created and removes it in RecoveryBus or RecoveryVisitor. InitFairData must run
 * before the time handler fires, because it fills the schedule. StopFair drops updateFun as a
 * whole, entity updates included.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游客管理器
/// </summary>
public class FairVisitorMgr
{
	public List<FairVisitorEntity> visitorList;			//游客列表
    public List<FairVisitorBusEntity> busList;          //游客大巴列表

    private FairManager fairMgr;
    private GameManager gameMgr;

    //大巴来客表
    private List<int> busSchedule;
    //游客波次时间
    private int visitorWaveTime;

    #region 视图

    public FairStoreUI storeUI;             //游乐园UI

    /// <summary>
    /// Holds CreateNewVisitor plus the Update of every live bus and visitor.
    /// </summary>
    private Action updateFun;

    #endregion

    public FairVisitorMgr(FairStoreUI _storeUI)
    {
        storeUI = _storeUI;

        busList = new List<FairVisitorBusEntity>();
        visitorList = new List<FairVisitorEntity>();
        fairMgr = BaseSingle<FairManager>.GetInstance();
        gameMgr = BaseSingle<GameManager>.GetInstance();
    }

    public void InitFairData()
    {
        busSchedule = FairFormulaUtility.GetVisitorBusInterval();
        // The first entry becomes the pending wave hour and the rest are queued. The list must
        // have at least one entry.
        visitorWaveTime = busSchedule[0];
        busSchedule.RemoveAt(0);
    }

    public void CleanFairData()
    {
        CleanVisitor();
        CleanVisitorBus();
    }

    /// <summary>
    /// 开始嘉年华
    /// </summary>
    public void StartFair()
    {
        gameMgr.onGameTimeChange.AddListener(OnGameTimeChangeHandle);
        BaseSingle<EventManager>.GetInstance().AddListener("FAIR_OVER", OnFairOverHandle);

        // Adding this makes the manager poll every store's ready queue each frame.
        updateFun += CreateNewVisitor;
    }

    /// <summary>
    /// 停止嘉年华
    /// </summary>
    public void StopFair()
    {
        gameMgr.onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
        BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_OVER", OnFairOverHandle);

        // Setting this to null removes every chained update at once, including those of live buses
        // and visitors.
        updateFun = null;
    }

    /// <summary>
    /// 嘉年华结束
    /// </summary>
    /// <param name="e"></param>
    private void OnFairOverHandle(EventData e)
    {
        // Visitors not in payment are sent to leave. Paying visitors stay only if they already
        // hold a counter.
        foreach (FairVisitorEntity item in visitorList)
        {
            if (item.GetCurrBehaviorType() != FairVisitorBehaviorType.payment)
            {
                item.ChangeBehavior(FairVisitorBehaviorType.leave);
            }
            else
            {
                // Assumes the payment behavior's instance is an FVPaymentBehavior.
                if ((item.GetBehavior() as FVPaymentBehavior).occupyCounter == null)
                    item.ChangeBehavior(FairVisitorBehaviorType.leave);
            }
        }
    }

    public void Update()
    {
        if (updateFun != null)
            updateFun();
    }

    /// <summary>
    /// 创建新游客
    /// </summary>
    private void CreateNewVisitor()
    {
        // Empties each store's ready queue in full, placing every new visitor at x -440 on the
        // street layer.
        foreach (FairStoreEntityData _fairStoreData in fairMgr.storeList)
        {
            List<int> visitorList = _fairStoreData.readyVisitorList;

            while (visitorList.Count > 0)
            {
                FairVisitorEntityData _fairVisitorData = new FairVisitorEntityData();
                // A queue entry is a visitor type. The actual visitor id is picked at random for
                // that type.
                _fairVisitorData.id = BaseSingle<VisitorManager>.GetInstance().GetRandomFairVisitorIdWithType(visitorList[0]);
                visitorList.RemoveAt(0);

                _fairVisitorData.storeIndex = _fairStoreData.storeIndex;
                // The targets come from the visitor's type and the store's products. The shopping
                // behavior draws its shelf boxes from this dictionary.
                _fairVisitorData.targetDic = fairMgr.CheckFairCrowdBuyProps(_fairVisitorData.vVO.type, _fairStoreData);
                _fairVisitorData.shoppingDic = new Dictionary<int, int>();
                // A fixed purchase of 50 feeds the item-count formula in shopping.
                _fairVisitorData.purchase = 50;

                FairVisitorEntity visitorEty = new FairVisitorEntity(_fairVisitorData, this);
                visitorEty.SetParent(storeUI.streetLayer);
                visitorEty.transform.anchoredPosition = new Vector2(-440, -25);
                visitorEty.moveSpeed = GameFormulaUtility.StoreVisitorMoveSpeed();
                visitorEty.ChangeBehavior(FairVisitorBehaviorType.getDown);

                this.visitorList.Add(visitorEty);
                updateFun += visitorEty.Update;
            }
        }
    }

    /// <summary>
    /// 创建游客大巴
    /// </summary>
    private void CreateVisitorBus()
    {
        FairVisitorBusEntity busEty = new FairVisitorBusEntity(new FairVisitorBusEntityData(), this);

        busEty.SetParent(storeUI.streetLayer);
        // As the first sibling, the bus is drawn behind visitors on the street layer.
        busEty.transform.SetAsFirstSibling();
        // The bus starts off to the left at x -550 and waits there until its behavior drives it to
        // x 0.
        busEty.transform.anchoredPosition = new Vector2(-550, -25);
        busEty.ChangeBehavior(FairVisitorBusBehaviorType.visitorBus);

        busList.Add(busEty);

        updateFun += busEty.Update;
    }

    /// <summary>
    /// 大巴中下来一个客户
    /// </summary>
    public void CreateBusVisitor(int storeIndex, int type)
    {
        FairStoreEntityData fairStoreData = fairMgr.GetFairStoreData(storeIndex);

        FairVisitorEntityData _fairVisitorData = new FairVisitorEntityData();
        _fairVisitorData.id = BaseSingle<VisitorManager>.GetInstance().GetRandomFairVisitorIdWithType(type);
        _fairVisitorData.storeIndex = storeIndex;
        _fairVisitorData.targetDic = fairMgr.CheckFairCrowdBuyProps(_fairVisitorData.vVO.type, fairStoreData);
        _fairVisitorData.shoppingDic = new Dictionary<int, int>();
        _fairVisitorData.purchase = 50;

        FairVisitorEntity visitorEty = new FairVisitorEntity(_fairVisitorData, this);
        visitorEty.SetParent(storeUI.streetLayer);
        // Bus passengers appear at x 0, where the arriving bus stops.
        visitorEty.transform.anchoredPosition = new Vector2(0, -25);
        visitorEty.moveSpeed = GameFormulaUtility.StoreVisitorMoveSpeed();
        visitorEty.ChangeBehavior(FairVisitorBehaviorType.getDown);

        this.visitorList.Add(visitorEty);
        updateFun += visitorEty.Update;
    }

    private void OnGameTimeChangeHandle(EventData e)
    {
        //到达游乐园时间点，生成大巴
        if (visitorWaveTime != -1 && gameMgr.GetCurrHour() == visitorWaveTime)
        {
            CreateVisitorBus();

            if (busSchedule.Count > 0)
            {
                visitorWaveTime = busSchedule[0];
                busSchedule.RemoveAt(0);
            }
            else
            {
                visitorWaveTime = -1;
            }
        }
    }

    /// <summary>
    /// 设置游客层级
    /// </summary>
    /// <param name="visitorEty"></param>
    /// <param name="storeIndex"></param>
    /// <param name="layerIndex">0：商店前台层          1：货架上层      2：货架下层</param>
    public void SetVisitorLayer(FairVisitorEntity visitorEty, int storeIndex, int layerIndex)
    {
        FairStoreLaneUI storeLaneUI = BaseSingle<FairManager>.GetInstance().GetFairStoreData(storeIndex).assets;
        Vector2 vPos = visitorEty.transform.anchoredPosition;
        // y starts at 0, which layers 1 and 2 keep. Layer 0 takes its y from the shelf table.
        // Layer 2 also keeps the current x.
        vPos.y = 0;

        // Odd stores mirror x. For layer 0, even stores get x 440 and odd stores x -440. Layer 1
        // is the reverse.
        int zOrder = -1;
        if (storeIndex % 2 == 1)
            zOrder = 1;

        if (layerIndex == 0)
        {
            visitorEty.SetParent(storeLaneUI.visitorShelflayer);
            vPos.y = storeUI.visitorShelfPosYDic[storeIndex];
            vPos.x = -440 * zOrder;
        }
        else if(layerIndex == 1)
        {
            visitorEty.SetParent(storeLaneUI.counterlayer);
            vPos.x = 440 * zOrder;
        }
        else
        {
            visitorEty.SetParent(storeLaneUI.visitorFrontlayer);
        }
        visitorEty.transform.anchoredPosition = vPos;

        visitorEty.storeIndex = storeIndex;
        visitorEty.layerIndex = layerIndex;
    }

    public void RecoveryBus(FairVisitorBusEntity busEty)
    {
        busList.Remove(busEty);

        // Unhooking from updateFun during its own invocation is allowed: the current frame's
        // invocation list still finishes, and later frames skip this bus.
        updateFun -= busEty.Update;

        busEty.CleanUp();
        busEty = null;
    }

    public void RecoveryVisitor(FairVisitorEntity visitorEty)
    {
        visitorList.Remove(visitorEty);

        updateFun -= visitorEty.Update;

        visitorEty.CleanUp();
        visitorEty = null;
    }

    /// <summary>
    /// 清除游客数据
    /// </summary>
    private void CleanVisitor()
    {
        foreach (FairVisitorEntity visitorEty in visitorList)
        {
            visitorEty.CleanUp();
        }
        visitorList.Clear();
    }

    /// <summary>
    /// 清除游客大巴数据
    /// </summary>
    private void CleanVisitorBus()
    {
        foreach (FairVisitorBusEntity visitorBus in busList)
        {
            visitorBus.CleanUp();
        }
        busList.Clear();
    }

    /// <summary>
    /// 通过商店服务和盒子索引计算出盒子的位置
    /// </summary>
    /// <param name="_storeIndex">商店索引</param>
    /// <param name="_boxIndex">盒子索引</param>
    /// <returns></returns>
    public float GetStoreBoxPos(int _storeIndex, int _boxIndex)
    {
        // Odd stores use the position entries from 3 onward. Example: store 1, box 2 reads key 5.
        if (_storeIndex % 2 == 1)
        {
            _boxIndex += 3;
        }
        return storeUI.casePropsPosXDic[_boxIndex];
    }
}
