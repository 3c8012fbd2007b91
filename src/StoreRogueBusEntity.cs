/*
 * Represents one bus, drawn as a truck image, with a talk bubble and a swappable behavior.
 * ChangeBehavior moves the bus between pooled BaseStoreRogueBusBehavior objects. The current
 * behavior's Update and a talk timer both hang on behaviorFun, which Update invokes. CleanUp
 * returns the behavior and UI objects to their pools, after which the entity holds no references.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StoreRogueBusEntity
{
    public float moveSpeed = 200f;
    private StoreRogueMgr mgr;
    private TruckImageUI assets;
    private TalkUI talkUI;//唯一的对话UI
    private float talkTime;
    private BaseStoreRogueBusBehavior currBehavior;
    private Action behaviorFun;
    public StoreRogueBusEntity(StoreRogueMgr _mgr)
    {
        mgr = _mgr;
        assets = TruckImageUI.GetNewEntity();
        assets.SetAssets("truck");

        talkUI = TalkUI.GetNewEntity();
        talkUI.SetParent(assets.transfrom);
        talkUI.transfrom.localScale = Vector3.one;
        // The bubble sits above the truck and stays hidden until ShowTalk.
        talkUI.transfrom.anchoredPosition = new Vector2(-55, 115);
        talkUI.HideUI();
    }

    public void ChangeBehavior(StoreRogueBusBehaviorType type)
    {
        if (currBehavior != null)
        {
            // Asking for the current type does nothing, so the behavior is not re-entered.
            if (currBehavior.type == type)
            {
                return;
            }
            else
            {
                // The old behavior is unhooked, exited and pooled before the new one is taken, so
                // it stops running in this chain.
                behaviorFun -= currBehavior.Update;
                currBehavior.ExitBehavior();
                BaseStoreRogueBusBehavior.RecoveryBehavior(currBehavior);
            }
        }
        currBehavior = BaseStoreRogueBusBehavior.GetBehavior(type);
        // Hooked before EnterBehavior; the behavior's first step runs on the next Update.
        behaviorFun += currBehavior.Update;
        currBehavior.EnterBehavior(this);
    }

    public StoreRogueBusBehaviorType GetCurrBehaviorType()
    {
        if (currBehavior == null)
        {
            // With no behavior yet, the bus reports wait.
            return StoreRogueBusBehaviorType.wait;
        }
        return currBehavior.type;
    }

    public void ShowTalk(string str)
    {
        talkUI.SetTalkString(str);
        talkUI.ShowUI();
        talkTime = 1;
        // Removing first keeps exactly one timer subscription; a second call within the second
        // just restarts the one-second countdown.
        behaviorFun -= WaitTalkOver;
        behaviorFun += WaitTalkOver;
    }

    /// <summary>
    /// 临时的消息动画控制
    /// </summary>
    private void WaitTalkOver()
    {
        // Example: at 0.25 s per frame, the bubble hides on the fourth call.
        talkTime -= Time.deltaTime;
        if(talkTime <= 0)
        {
            talkUI.HideUI();
            behaviorFun -= WaitTalkOver;
        }
    }

    public void Update()
    {
        if (behaviorFun != null)
        {
            behaviorFun();
        }
    }

    public void Recovery()
    {
        mgr.RecoveryBus();
    }

    public void SetParent(RectTransform parent)
    {
        assets.SetParent(parent);
        assets.transfrom.localScale = Vector3.one;
    }

    public RectTransform transform
    {
        get { return assets.transfrom; }
    }

    public void CleanUp()
    {
        if (currBehavior != null)
        {
            currBehavior.ExitBehavior();
            BaseStoreRogueBusBehavior.RecoveryBehavior(currBehavior);
            currBehavior = null;
        }
        UITools.RecoveryUIEntity(talkUI);
        talkUI = null;
        UITools.RecoveryUIEntity(assets);
        assets = null;
        mgr = null;
        behaviorFun = null;
    }
}
