/*
 * Runs the visitors inside the store front. Update, called each frame, spawns at most one visitor
 * from MyStoreManager's ready queue, then invokes the multicast updateFun, which holds each live
 * visitor's Update plus one-shot tasks such as resetting the payment queue. CREATE_NEW_VISITOR
 * events spawn a visitor at once, and StartStore and StopStore attach and detach the event
 * handlers. Spawned visitors are tracked in visitorList and MyStoreManager.existenceVisitor and
 * placed on the street layer, and RecoveryVisitor undoes those registrations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//控制商店内顾客
public class StoreVisitorMgr
{
    private List<StoreVisitorEntity> visitorList;
    private MyStoreManager myStoreMgr;
    private VisitorManager visitorMgr;
    public StoreFrontUI storeUI;
    /// <summary>
    /// A multicast delegate: nulling it in CloseStore or CleanUp stops every visitor's Update at
    /// once, without removing the visitors from visitorList.
    /// </summary>
    private Action updateFun;
    public StoreVisitorMgr(StoreFrontUI _storeUI)
    {
        storeUI = _storeUI;
        visitorList = new List<StoreVisitorEntity>();
        myStoreMgr = BaseSingle<MyStoreManager>.GetInstance();
        visitorMgr = BaseSingle<VisitorManager>.GetInstance();
    }
    #region 开启停止关闭
    //初始化商店数据
    public void InitStoreData()
    {
    }
    //清理数据
    public void CleanStoreData()
    {
        foreach (StoreVisitorEntity storeVisitorEty in visitorList)
        {
            storeVisitorEty.CleanUp();
        }
        visitorList.Clear();
        // Nulling updateFun drops every visitor Update that CreateNewVisitor subscribed.
        updateFun = null;
    }
    //开始营业
    public void StartStore()
    {
        BaseSingle<EventManager>.GetInstance().AddListener("RESET_PAYMENT_VISITOR_POS", OnResetPaymentVisitorPosHnadle);
        BaseSingle<EventManager>.GetInstance().AddListener("CREATE_NEW_VISITOR", OnCreateNewVisitorHandle);
    }
    public void StopStore()
    {
        BaseSingle<EventManager>.GetInstance().RemoveListener("RESET_PAYMENT_VISITOR_POS", OnResetPaymentVisitorPosHnadle);
        BaseSingle<EventManager>.GetInstance().RemoveListener("CREATE_NEW_VISITOR", OnCreateNewVisitorHandle);
    }
    //打开要开的门
    public void OpenStore()
    {
    }
    //关闭门
    public void CloseStore()
    {
        updateFun = null;
    }
    public void Update()
    {
        CreateNewVisitor();
        if (updateFun != null)
        {
            updateFun();
        }
    }
    //电脑摇头重置
    public void CleanStoreVisitor()
    {
        foreach (StoreVisitorEntity storeVisitorEty in visitorList)
        {
            storeVisitorEty.svEtyDA.targetList.Clear();
            storeVisitorEty.svEtyDA.visitCaseDic.Clear();
        }
    }
    #endregion
    #region 事件监听
    private void OnResetPaymentVisitorPosHnadle(EventData e)
    {
        // Removing before adding keeps the reset subscribed only once, even when several events
        // arrive before the next Update.
        updateFun -= ResetWaitPaymentVisitorPos;
        updateFun += ResetWaitPaymentVisitorPos;
    }
    private void OnCreateNewVisitorHandle(EventData e)
    {
        StoreVisitorEntityData svEtyDA = e.GetParameter<StoreVisitorEntityData>("svEtyDA");
        CreateNewVisitor(svEtyDA);
    }
    #endregion
    private void ResetWaitPaymentVisitorPos()
    {
        // Unsubscribes itself first so the reset runs only once; iterating a copy lets
        // waitToPaymentVisitorList change while ResetWaitPos runs without breaking the loop.
        updateFun -= ResetWaitPaymentVisitorPos;
        foreach (SVPaymentBehavior waitVisitor in new List<SVPaymentBehavior>(myStoreMgr.waitToPaymentVisitorList))
        {
            waitVisitor.ResetWaitPos();
        }
    }
    /// <summary>
    /// Only the head of the queue is taken on each call, so a backlog of N ready visitors enters
    /// over N frames.
    /// </summary>
    private void CreateNewVisitor()
    {
        List<StoreVisitorEntityData> readyList = myStoreMgr.readyVisitorList;
        if (readyList.Count > 0)
        {
            StoreVisitorEntityData svEtyDA = readyList[0];
            readyList.RemoveAt(0);
            CreateNewVisitor(svEtyDA);
        }
    }
    private void CreateNewVisitor(StoreVisitorEntityData svEtyDA)
    {
        // New feedback, shopping and fail collections, plus the target and visit-case data
        // computed by MyStoreManager, are assigned before the entity is built from svEtyDA.
        svEtyDA.feedbackList = new List<FeedbackData>();
        svEtyDA.targetList = myStoreMgr.CheckStoreCrowdBuyProps(svEtyDA);
        svEtyDA.shoppingDic = new Dictionary<int, int>();
        svEtyDA.failDic = new Dictionary<int, int>();
        svEtyDA.visitCaseDic = myStoreMgr.CheckStoreCrowdVisitCase(svEtyDA);
        svEtyDA.InitVisitorEffect();
        StoreVisitorEntity storeVisitorEty = new StoreVisitorEntity(svEtyDA, this);
        visitorList.Add(storeVisitorEty);
        // The spawn x falls between -590 and -540 (-440 minus 100 to 150), which staggers
        // arrivals; y is overwritten right after by SetVisitorLayer.
        storeVisitorEty.SetCurrPosition(new Vector2(-440 - UnityEngine.Random.Range(100f, 150f), 0));
        storeVisitorEty.moveSpeed = GameFormulaUtility.StoreVisitorMoveSpeed();
        myStoreMgr.existenceVisitor.Add(svEtyDA);
        updateFun += storeVisitorEty.Update;
        svEtyDA.ExecuteCreateFun();
        // Floor -1 with layer 6 places the new visitor on the street layer before it starts the
        // passStore behavior.
        SetVisitorLayer(storeVisitorEty, -1, 6);
        storeVisitorEty.ChangeBehavior(StoreVisitorBehaviorType.passStore);
    }
    /// <summary>
    /// 回收访客
    /// </summary>
    /// <param name="visitorEty"></param>
    public void RecoveryVisitor(StoreVisitorEntity visitorEty)
    {
        // Undoes each registration made in CreateNewVisitor: the existence list, visitorList, the
        // floor position callback and the Update subscription.
        myStoreMgr.existenceVisitor.Remove(visitorEty.svEtyDA);
        visitorMgr.RecoveryVisitor(visitorEty.svEtyDA.sviDA);
        visitorList.Remove(visitorEty);

        storeUI.RemoveEntityUpdateFun(visitorEty.svEtyDA.floorIndex, visitorEty.ConfirmPositionToAssets);
        visitorEty.CleanUp();
        updateFun -= visitorEty.Update;
    }
    public void CleanUp()
    {
        storeUI = null;
        updateFun = null;
    }
    /// <summary>
    /// 设置访客层级
    /// </summary>
    /// <param name="visitorEty"></param>
    /// <param name="floor"></param>
    /// <param name="layer"></param>
    public void SetVisitorLayer(StoreVisitorEntity visitorEty, int floor, int layer)
    {
        Vector2 pos = visitorEty.GetCurrPosition();
        // The position callback is removed under the old floorIndex before that index changes,
        // then re-added under the new floor, so it stays registered with the floor the visitor is
        // on.
        storeUI.RemoveEntityUpdateFun(visitorEty.svEtyDA.floorIndex, visitorEty.ConfirmPositionToAssets);
        pos.y = 0;
        // Layer 6 is the street at y -32, and layer 0 is the counter layer; any other layer comes
        // from floorLayerDic[floor][layer], and both of these use y -75. x is kept unchanged.
        if (layer == 6)
        {
            visitorEty.SetParent(storeUI.streetLayer);
            pos.y = -32;
        }
        else if (layer == 0)
        {
            visitorEty.SetParent(storeUI.visitorCounterLayer);
            pos.y = -75;
        }
        else
        {
            visitorEty.SetParent(storeUI.floorLayerDic[floor][layer]);
            pos.y = -75;
        }
        visitorEty.SetCurrPosition(pos);
        visitorEty.svEtyDA.layerIndex = layer;
        visitorEty.svEtyDA.floorIndex = floor;
        storeUI.AddEntityUpdateFun(visitorEty.svEtyDA.floorIndex, visitorEty.ConfirmPositionToAssets);
    }
}
