/*
 * Wraps one clerk: its data, its pooled image and speech-bubble UI, the store it belongs to, and
 * its current store and layer indices. Each frame, Update invokes behaviorFun, a multicast
 * delegate holding the current behavior's Update and, while a bubble is shown, WaitTalkOver.
 * ChangeBehavior swaps behaviors through the BaseFairClerkBehavior pool. ClerkFree reports the
 * clerk to the store's execute manager before sending it back to wait. CleanUp exits the current
 * behavior and returns the UI entities.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FairClerkEntity
{
    public FairStoreEntity storeEty;
    public ClerkImageUI assets;
    private TalkUI talkUI;
    public ClerkData clerkDA;
    private float talkTime;
    public float dizzyTime;
    private BaseFairClerkBehavior currBehavior;
    public int storeIndex;
    public int layerIndex;
    private Action behaviorFun;
    /// <summary>
    /// Default speed; FairStoreEntity overwrites it from the clerk data when the clerk is created.
    /// </summary>
    private float _moveSpeed = 200f;
    public FairClerkEntity(ClerkData da,FairStoreEntity _storeEty)
    {
        clerkDA = da;
        storeEty = _storeEty;
        assets = ClerkImageUI.GetNewEntity();
        assets.SetData(clerkDA);
        assets.transfrom.localScale = Vector3.one;
        talkUI = TalkUI.GetNewEntity();
        talkUI.SetParent(assets.transfrom);
        talkUI.transfrom.localScale = Vector3.one;
        // Places the bubble up and to the left of the clerk image; it starts hidden.
        talkUI.transfrom.anchoredPosition = new Vector2(-50,100);
        talkUI.HideUI();
    }
    /// <summary>
    /// 改变行为状态
    /// </summary>
    public void ChangeBehavior(FairClerkBehaviorType type)
    {
        // Requesting the type already running does nothing, so the current behavior is neither
        // exited nor re-entered.
        if(currBehavior != null)
        {
            if(currBehavior.type == type)
            {
                return;
            }
            // The old behavior is unhooked and exited before it goes back to the pool, so a pooled
            // instance does not keep ticking.
            behaviorFun -= currBehavior.Update;
            currBehavior.ExitBehavior();
            BaseFairClerkBehavior.RecoveryBehavior(currBehavior);
        }
        currBehavior = BaseFairClerkBehavior.GetBehavior(type);
        behaviorFun += currBehavior.Update;
        // EnterBehavior runs last, so the new behavior is already hooked into Update when it
        // starts.
        currBehavior.EnterBehavior(this);
    }
    /// <summary>
    /// 获取当前促销行为
    /// </summary>
    public BaseFairClerkBehavior GetBehavior()
    {
        return currBehavior;
    }
    /// <summary>
    /// 获取当前行为状态
    /// </summary>
    public FairClerkBehaviorType GetCurrBehaviorType()
    {
        if(currBehavior == null)
        {
            // With no behavior yet, the clerk reports wait.
            return FairClerkBehaviorType.wait;
        }
        return currBehavior.type;
    }
    /// <summary>
    /// 改变图层
    /// </summary>
    /// <param name="_storeIndex"></param>
    /// <param name="_layerIndex"></param>
    public void ChangeLayer(int _storeIndex, int _layerIndex)
    {
        storeEty.SetClerkLayer(this, _storeIndex, _layerIndex);
    }
    /// <summary>
    /// 销毁
    /// </summary>
    public void Recovery()
    {

    }
    public void Update()
    {
        if(behaviorFun != null)
        {
            behaviorFun();
        }
    }
    public void ShowTalk(string str)
    {
        talkUI.SetTalkString(str);
        talkUI.ShowUI();
        talkTime = 2f;
        // Removing before adding keeps a single WaitTalkOver subscription; a new line restarts the
        // 2 second timer.
        behaviorFun -= WaitTalkOver;
        behaviorFun += WaitTalkOver;
    }
    private void WaitTalkOver()
    {
        talkTime -= Time.deltaTime;
        if(talkTime <= 0f)
        {
            talkUI.HideUI();
            behaviorFun -= WaitTalkOver;
        }
    }
    public void SetParent(RectTransform parent)
    {
        assets.SetParent(parent);
        // Clerks are drawn at 0.8 scale once parented to a store layer.
        assets.transfrom.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }
    public RectTransform transform
    {
        get
        {
            return assets.transfrom;
        }
    }
    /// <summary>
    /// 移动速度
    /// </summary>
    public float moveSpeed
    {
        get
        {
            return _moveSpeed;
        }
        set
        {
            _moveSpeed = value;
        }
    }
    #region 行为
    /// <summary>
    /// 被击倒
    /// </summary>
    public void BeKnockedDown(float dizzyT)
    {
        dizzyTime = dizzyT;
        ChangeBehavior(FairClerkBehaviorType.dizzy);
    }
    #endregion

    /// <summary>
    /// 执行任务空闲
    /// </summary>
    public void ClerkFree()
    {
        // The manager is told first, then the switch to wait sends the clerk backstage.
        storeEty.executeMgr.ClerkFree(this);
        ChangeBehavior(FairClerkBehaviorType.wait);
    }
    public void CleanUp()
    {
        if(currBehavior != null)
        {
            currBehavior.ExitBehavior();
            BaseFairClerkBehavior.RecoveryBehavior(currBehavior);
            currBehavior = null;
        }
        UITools.RecoveryUIEntity(talkUI);
        talkUI = null;
        UITools.RecoveryUIEntity(assets);
        assets = null;
        clerkDA = null;
        storeEty = null;
        behaviorFun = null;
    }
}
