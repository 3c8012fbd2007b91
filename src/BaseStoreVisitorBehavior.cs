/*
 * Base for visitor behaviors: it pools instances per type, the same way the truck behaviors do,
 * and supplies shared horizontal walking and floating reward tips. A subclass starts a walk with
 * MoveToPos or MoveToBackstage, passing a callback. MoveFun then moves the visitor a little each
 * frame through fun. When the target is reached, the callback itself becomes fun, so it runs on
 * each later Update until it replaces fun or the behavior exits. FlyTips is a coroutine that
 * spawns one tip per reward key, or one per unit for item keys, 0.3 seconds apart, and then
 * empties the dictionary it was given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseStoreVisitorBehavior
{
    // 行为类型
    public StoreVisitorBehaviorType type;

    /// <summary>
    /// Static pool shared by all visitors; lists are created lazily, and instances come out of the
    /// front and go back onto the end.
    /// </summary>
    private static Dictionary<StoreVisitorBehaviorType, List<BaseStoreVisitorBehavior>> behaviorPool = new Dictionary<StoreVisitorBehaviorType, List<BaseStoreVisitorBehavior>>();

    public static BaseStoreVisitorBehavior GetNewBehavior(StoreVisitorBehaviorType type)
    {
        switch (type)
        {
            case StoreVisitorBehaviorType.wait:
                return new BaseStoreVisitorBehavior();
            case StoreVisitorBehaviorType.payment:
                return new SVPaymentBehavior();
            case StoreVisitorBehaviorType.shopping:
                return new SVShoppingBehavior();
            case StoreVisitorBehaviorType.leave:
                return new SVLeaveBehavior();
            case StoreVisitorBehaviorType.passStore:
                return new SVPassStoreBehavior();
            case StoreVisitorBehaviorType.visitCase:
                return new SVVisitCaseBehavior();
            case StoreVisitorBehaviorType.findNeed:
                return new SVFindNeedBehavior();
            default:
                return new BaseStoreVisitorBehavior();
        }
    }

    public static BaseStoreVisitorBehavior GetBehavior(StoreVisitorBehaviorType type)
    {
        List<BaseStoreVisitorBehavior> list;
        if (!behaviorPool.TryGetValue(type, out list))
        {
            list = new List<BaseStoreVisitorBehavior>();
            behaviorPool.Add(type, list);
        }

        BaseStoreVisitorBehavior behavior;
        if (list.Count > 0)
        {
            behavior = list[0];
            list.RemoveAt(0);
        }
        else
        {
            behavior = GetNewBehavior(type);
        }
        return behavior;
    }

    public static T GetBehavior<T>(StoreVisitorBehaviorType type) where T : BaseStoreVisitorBehavior
    {
        return GetBehavior(type) as T;
    }

    public static void RecoveryBehavior(BaseStoreVisitorBehavior behavior)
    {
        List<BaseStoreVisitorBehavior> list;
        if (!behaviorPool.TryGetValue(behavior.type, out list))
        {
            list = new List<BaseStoreVisitorBehavior>();
            behaviorPool.Add(behavior.type, list);
        }

        list.Add(behavior);
    }

    public virtual void Update()
    {
        if (fun != null)
        {
            fun();
        }
    }

    // 行为执行函数
    protected StoreVisitorEntity visitorEty;
    protected Action fun;

    public virtual void EnterBehavior(StoreVisitorEntity _visitorEty)
    {
        visitorEty = _visitorEty;
    }

    public virtual void ExitBehavior()
    {
        visitorEty = null;
        fun = null;
        // Clears the pending walk callback too, so a pooled instance cannot later fire a callback
        // from its previous visitor.
        callBackFun = null;
    }

    protected void MoveToBackstage(Action _moveCallBackFun)
    {
        // On layer 6 the visitor always walks to 440. Otherwise the nearer side is picked: 120
        // walks to 440, and -300 walks to -440. An x outside -440..440 matches neither branch, so
        // no walk starts and the callback is never set.
        if (visitorEty.svEtyDA.layerIndex == 6)
        {
            // 如果已经是在后台 去货架有道具区 以免走到门口
            MoveToPos(440, _moveCallBackFun);
        }
        else
        {
            Vector2 pos = visitorEty.GetCurrPosition();
            if (pos.x > 0 && pos.x <= 440)
            {
                MoveToPos(440, _moveCallBackFun);
            }
            else if (pos.x <= 0 && pos.x >= -440)
            {
                MoveToPos(-440, _moveCallBackFun);
            }
        }
    }

    // 移动到固定位置
    protected void MoveToPos(float _targetX, Action _moveCallBackFun)
    {
        // Stores the target and a signed speed. For example, speed 100 and target 440 from x 200
        // gives moveDir 100, facing flipped to true. A target equal to the current x takes the
        // negative branch and finishes on the first MoveFun.
        targetX = _targetX;
        oriPos = visitorEty.GetCurrPosition();
        if (_targetX > oriPos.x)
        {
            moveDir = visitorEty.moveSpeed;
            // 顾客转向正方向
            visitorEty.SetFlipX(true);
        }
        else
        {
            moveDir = -visitorEty.moveSpeed;
            // 顾客转向反方向
            visitorEty.SetFlipX(false);
        }
        callBackFun = _moveCallBackFun;

        // The walk only progresses once this visitor's Update calls fun each frame.
        fun = MoveFun;
    }

    private void MoveFun()
    {
        // Works on a cached copy of the position. At moveDir 100 and deltaTime 0.02, x advances by
        // 2 per frame, and an overshoot is clamped exactly to targetX.
        oriPos.x += Time.deltaTime * moveDir;
        if (moveDir > 0)
        {
            if (oriPos.x >= targetX)
            {
                oriPos.x = targetX;
                if (callBackFun != null)
                    fun = callBackFun;
                else
                    fun = null;
                callBackFun = null;
            }
        }
        else
        {
            if (oriPos.x <= targetX)
            {
                oriPos.x = targetX;
                if (callBackFun != null)
                    fun = callBackFun;
                else
                    fun = null;
                callBackFun = null;
            }
        }

        visitorEty.SetCurrPosition(oriPos);
    }

    /// <summary>
    /// Reapplies the visitor's current moveSpeed while keeping the direction. A moveDir of zero
    /// takes the negative branch.
    /// </summary>
    public void RefreshMoveSpeed()
    {
        if(moveDir > 0)
        {
            moveDir = visitorEty.moveSpeed;
        }
        else
        {
            moveDir = -visitorEty.moveSpeed;
        }
    }
    
    protected IEnumerator FlyTips(Dictionary<string,int> tips)
    {
        // When the visitor's layer is not shown, no tips are spawned, but the dictionary is still
        // cleared at the end.
        if (visitorEty.IsShowLayer)
        {
            Transform parnet = visitorEty.transform.parent;

            Vector2 pos = visitorEty.GetCurrPosition();
            // Tips start 100 above the visitor. Each addCoin key raises this by another 50, and
            // the raise also applies to every tip spawned after it.
            pos.y += 100;
            List<string> kList = new List<string>(tips.Keys);
            while (kList.Count > 0)
            {
                RectTransform rt;
                string key = kList[0];

                float animSpeed = 1;
                try
                {
                    // Reward keys produce one tip each and are dropped at once. Any other key
                    // counts as an item id and produces one tip per unit: a count of 3 yields
                    // three tips over three loop passes.
                    if (key == "addPraise")
                    {
                        rt = StoreEntityTipsUI.GetNewRatingTipEntity(tips[key]);
                        kList.RemoveAt(0);
                    }
                    else if (key == "addCoin")
                    {
                        pos.y += 50;
                        rt = StoreEntityTipsUI.GetTipsCoinEntity(tips[key]);
                        kList.RemoveAt(0);
                        // 音效
                        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_gainMoney");
                    }
                    else if (key == "addMoney")
                    {
                        rt = StoreEntityTipsUI.GetNewCashTipEntity(tips[key]);
                        kList.RemoveAt(0);
                        // 音效
                        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_gainMoney");
                    }
                    else if (key == "addRating")
                    {
                        rt = StoreEntityTipsUI.GetTipEntity("TipsRating2");
                        animSpeed = 2;
                        kList.RemoveAt(0);
                    }
                    else
                    {
                        // 物品UI
                        rt = StoreEntityTipsUI.GetBuyPropsTipEntity(key);

                        // 一件物品一个UI
                        tips[key] = tips[key] - 1;
                        if (tips[key] <= 0)
                        {
                            kList.RemoveAt(0);
                        }
                    }
                }
                catch (Exception)
                {
                    // On any exception while building a tip, the error is logged with the key and
                    // its count, the dictionary is emptied, and the coroutine stops.
                    OCLog.UploadErrorLog("FlyTips :" + key + "  ---   " + tips[key]);
                    kList.RemoveAt(0);
                    tips.Clear();
                    yield break;
                }


                // Positions the tip in the visitor's parent space, then reparents it one level up
                // while keeping its world position.
                rt.SetParent(parnet);
                rt.anchoredPosition = pos;
                rt.SetParent(parnet.parent, true);
                rt.localScale = Vector3.one;

                StoreEntityTipsUI.RecoveryTipEntity(rt, animSpeed);

                // Spaces consecutive tips 0.3 seconds apart.
                yield return new WaitForSeconds(0.3f);
            }
        }

        tips.Clear();
    }

    // 目标位置
    private float targetX;
    // 移动方向和速度
    private float moveDir;

    // 任务等待时间
    private float taskWaitTime;

    // 原始位置
    Vector2 oriPos;

    // 移动完成后的回调函数
    private Action callBackFun;
}
