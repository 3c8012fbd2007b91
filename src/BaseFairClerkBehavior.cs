/*
 * Runs a fair clerk's actions as pooled behavior objects. GetBehavior hands out a recycled or
 * newly built instance for a FairClerkBehaviorType, EnterBehavior binds it to a clerk, the owner
 * calls Update every frame, and RecoveryBehavior returns it to the pool. Each behavior works as a
 * small state machine: it swaps the fun delegate, and Update invokes that delegate. MoveToPos
 * installs a per-frame mover that hands control to a callback on arrival. The two defense
 * behaviors take a target from the store's wait list, walk the clerk there, send a counterattack
 * event, and free the clerk when the matching result event arrives.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

//集市店员行为系统
//集市店员调用行为系统实现各种功能

public enum FairClerkBehaviorType
{
    wait,//等待
    payment,//收银
    shelves,//上架//这是摆放小货柜
    fixBox,//修理//修理集市货柜
    destructionBox,//破坏//破坏小的集市货柜,搜刮一样
    dizzy,
    defense,
    robGuest,

    moneyBox,//收钱
    putMoneySafe,//存入保险箱
    defenseBox,//防御货柜
    defenseRobGuest,//防御抢客
    sendLeaflets,//派发传单
}
public class BaseFairClerkBehavior
{
    /// <summary>
    /// This is the pool key, because RecoveryBehavior files an instance under this value. Each
    /// subclass sets it in its constructor, and the fallback in GetNewBehavior sets it explicitly.
    /// </summary>
    public FairClerkBehaviorType type;

    protected FairClerkEntity clerkEty;
    /// <summary>
    /// Holds the step that Update runs each frame. Behaviors change state by reassigning it, and
    /// null means idle.
    /// </summary>
    protected Action fun;

    #region 行为池
    //行为池
    private static Dictionary<FairClerkBehaviorType, List<BaseFairClerkBehavior>> behaviorPool = new Dictionary<FairClerkBehaviorType, List<BaseFairClerkBehavior>>();

    //获得一个全新的类（没有池）
    private static BaseFairClerkBehavior GetNewBehavior(FairClerkBehaviorType type)
    {
        // defense, moneyBox and putMoneySafe have no case here. They get a plain
        // BaseFairClerkBehavior with only type set, so Update does nothing until something assigns
        // fun.
        switch (type)
        {
            case FairClerkBehaviorType.wait:
                return new FCWaitBehavior();
            case FairClerkBehaviorType.payment:
                return new FCPaymentBehavior();
            case FairClerkBehaviorType.shelves:
                return new FCShelvesBehavior();
            case FairClerkBehaviorType.fixBox:
                return new FCFixBoxBehavior();
            case FairClerkBehaviorType.destructionBox:
                return new FCDestructionBoxBehavior();
            case FairClerkBehaviorType.dizzy:
                return new FCDizzyBehavior();
            case FairClerkBehaviorType.defenseBox:
                return new FCDefenseBoxBehavior();
            case FairClerkBehaviorType.robGuest:
                return new FCRobGuestBehavior();
            case FairClerkBehaviorType.defenseRobGuest:
                return new FCDefenseRobGuestBehavior();
            case FairClerkBehaviorType.sendLeaflets:
                return new FCSendLeafletsBehavior();
            default:
                return new BaseFairClerkBehavior() { type = type };
        }
    }

    //通过类型获得行为
    public static BaseFairClerkBehavior GetBehavior(FairClerkBehaviorType type)
    {
        List<BaseFairClerkBehavior> list;

        // The first request for a type creates its empty list, so the dictionary gains a key per
        // type and never drops one.
        if (!behaviorPool.TryGetValue(type, out list))
        {
            list = new List<BaseFairClerkBehavior>();
            behaviorPool.Add(type, list);
        }

        BaseFairClerkBehavior re;

        // Reuses the oldest recycled instance first, taken from index 0, and builds a new one only
        // when the list is empty. A reused instance is exactly as ExitBehavior left it: clerkEty
        // and fun are null, while the movement fields keep old values until MoveToPos overwrites
        // them.
        if (list.Count > 0)
        {
            re = list[0];
            list.RemoveAt(0);
        }
        else
        {
            re = GetNewBehavior(type);
        }

        return re;
    }
    //通过类型获得行为
    public static T GetBehavior<T>(FairClerkBehaviorType type) where T : BaseFairClerkBehavior
    {
        // The as-cast yields null, not an exception, when the instance for this type is not a T.
        return GetBehavior(type) as T;
    }

    //回收行为
    public static void RecoveryBehavior(BaseFairClerkBehavior behavior)
    {
        List<BaseFairClerkBehavior> list;

        // Files the instance under its own type field and creates the list on first use, as
        // GetBehavior does. ExitBehavior is not called here.
        if (!behaviorPool.TryGetValue(behavior.type, out list))
        {
            list = new List<BaseFairClerkBehavior>();
            behaviorPool.Add(behavior.type, list);
        }

        list.Add(behavior);
    }
    #endregion


    //抽象update
    public virtual void Update()
    {
        // fun may reassign itself while running; for example, MoveFun swaps in its callback on
        // arrival. The new delegate first runs on the next Update.
        if (fun != null)
        {
            fun();
        }
    }
    //开始行为
    public virtual void EnterBehavior(FairClerkEntity _clerkEty)
    {
        // Subclasses call this first so that clerkEty is set before they read the clerk's store
        // data.
        clerkEty = _clerkEty;
    }
    //结束行为
    public virtual void ExitBehavior()
    {
        // Clearing fun stops any move or pending step in progress, because Update then does
        // nothing.
        clerkEty = null;
        fun = null;
    }

    //主要执行方法区域
    //方法在店员不同行为状态下使用可以起到通用效果

    //释放店员
    protected void ClerkFree()
    {
        clerkEty.ClerkFree();
    }
    //移动到对应的隔离间
    protected void MoveToBackstage(Action _moveCallBackFun)
    {

        //在隔离间
        if (clerkEty.layerIndex == 2)
        {
            // On layer 2 the target is the edge on the clerk's side, either +440 or -440. For
            // example, x=120 moves to 440, and x=0 counts as the left side and moves to -440. An x
            // outside -440..440 matches neither branch, so no move starts and the callback never
            // runs.
            Vector2 nowPos = clerkEty.transform.anchoredPosition;
            //在右边
            if (nowPos.x > 0 && nowPos.x <= 440)
            {
                MoveToPos(440, _moveCallBackFun);
            }
            //在左边
            else if (nowPos.x <= 0 && nowPos.x >= -440)
            {
                MoveToPos(-440, _moveCallBackFun);
            }
        }
        //在双格隔壁
        else
        {
            // The store parity mirrors the door side: w is 1 for odd storeIndex and -1 otherwise.
            // For example, storeIndex 3 on layer 0 moves to -440, and storeIndex 2 on layer 0
            // moves to 440.
            int w = -1;
            if (clerkEty.storeIndex % 2 == 1)
                w = 1;
            //在左边门
            if (clerkEty.layerIndex == 0)
            {
                MoveToPos(-440 * w, _moveCallBackFun);
            }
            //在右边
            else
            {
                MoveToPos(440 * w, _moveCallBackFun);
            }
        }
    }


    /// <summary>
    /// These fields describe the one active horizontal move. A new MoveToPos call overwrites them,
    /// so a behavior runs only one move at a time.
    /// </summary>
    private float targetX;
    /// <summary>
    /// Signed speed in units per second. Its sign chooses which arrival test MoveFun applies.
    /// </summary>
    private float moveDir;//也限制了x轴的移动
    private Vector2 oriPos;  //东西的原始位置
    private Action moveCallBackFun;
    //移动到x轴的某个点
    protected void MoveToPos(float _targetX, Action _moveCallBackFun)
    {
        targetX = _targetX;
        // The starting y is kept for the whole move; only x changes.
        oriPos = clerkEty.transform.anchoredPosition;
        // A target equal to the start picks the negative direction, and MoveFun then arrives on
        // its first frame because x <= targetX at once.
        if (_targetX > oriPos.x)
        {
            moveDir = clerkEty.moveSpeed;
        }
        else
        {
            moveDir = -clerkEty.moveSpeed;
        }
        moveCallBackFun = _moveCallBackFun;
        // The move begins on the next Update, not during this call.
        fun = MoveFun;
    }

    //移动方法
    private void MoveFun()
    {
        //超过预定位置则停在预定位置
        oriPos.x += Time.deltaTime * moveDir;  //x加减
        // Overshoot is clamped to targetX. For example, at speed 200 with dt 0.1, starting at
        // x=430 toward 440 gives 450, which snaps to 440.
        if (moveDir > 0)
        {
            if (oriPos.x >= targetX)
            {
                oriPos.x = targetX;
                // On arrival the callback becomes fun and runs from the next Update. With no
                // callback, the behavior goes idle.
                if (moveCallBackFun != null)
                {
                    fun = moveCallBackFun;
                }
                else
                {
                    fun = null;
                }
                moveCallBackFun = null;
            }
        }
        else if (oriPos.x <= targetX)
        {
            oriPos.x = targetX;
            if (moveCallBackFun != null)
            {
                fun = moveCallBackFun;
            }
            else
            {
                fun = null;
            }
            moveCallBackFun = null;
        }

        // Written every frame, including the arrival frame, so the clerk ends exactly on targetX.
        clerkEty.transform.anchoredPosition = oriPos;
    }


    //当移动速度发生变化时，这个东西用于更新速度
    public void RefreshMoveSpeed()
    {
        // Keeps the sign of the current direction and takes the clerk's new speed as the
        // magnitude. A moveDir of 0 takes the negative branch.
        if (moveDir > 0)
        {
            moveDir = clerkEty.moveSpeed;
        }
        else
        {
            moveDir = -clerkEty.moveSpeed;
        }
    }
}

//站在窗口前防御
public class FCDefenseBoxBehavior : BaseFairClerkBehavior
{
    /// <summary>
    /// The box taken from the wait list on entry. Result events are matched against this same
    /// reference.
    /// </summary>
    private FairStoreBoxEntityData defenseBox;
    public FCDefenseBoxBehavior()
    {
        type = FairClerkBehaviorType.defenseBox;
    }

    public override void EnterBehavior(FairClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);

        // Claims the first waiting box and removes it from the shared list. The list must be
        // non-empty, or indexing [0] throws ArgumentOutOfRangeException.
        List<FairStoreBoxEntityData> waitToDefenseBoxList = this.clerkEty.storeEty.data.waitToDefenseBoxList;
        defenseBox = waitToDefenseBoxList[0];
        waitToDefenseBoxList.Remove(defenseBox);

        // The clerk walks straight to the box only if it is already in that box's store on layer
        // 0. Otherwise it first walks to the backstage edge, and the callback then switches
        // layers. Either way, entry also subscribes to FAIR_DEFENSE_BOX_RESULT.
        if (this.clerkEty.storeIndex != defenseBox.storeIndex || clerkEty.layerIndex != 0)
        {
            MoveToBackstage(MoveToBoxLayerCallBack);
        }
        else
        {
            fun = MoveToBox;
        }

        //等待防御结果
        BaseSingle<EventManager>.GetInstance().AddListener("FAIR_DEFENSE_BOX_RESULT", OnDefenseBoxResultHandle);
    }

    public override void ExitBehavior()
    {
        defenseBox = null;
        // Unsubscribing here stops a pooled instance from reacting to results for a box it no
        // longer defends.
        BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_DEFENSE_BOX_RESULT", OnDefenseBoxResultHandle);
        base.ExitBehavior();
    }
    //防守完成监听
    private void OnDefenseBoxResultHandle(EventData e)
    {
        FairStoreBoxEntityData tempFsbDA = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
        // Results for other boxes are ignored, since the comparison is by reference. Freeing
        // happens on the next Update through fun, not inside the event callback.
        if (defenseBox == tempFsbDA)
        {
            fun = DefenseOver;
        }
    }
    //防守结束
    private void DefenseOver()
    {
        ClerkFree();
    }

    //到防守处
    private void MoveToBoxLayerCallBack()
    {
        // Puts the clerk into the target store's layer 0 before the walk. The box position is read
        // afterwards, in MoveToBox.
        clerkEty.ChangeLayer(defenseBox.storeIndex, 0);
        fun = MoveToBox;
    }
    //移动到防守位置
    private void MoveToBox()
    {
        // MoveToPos replaces fun, so MoveToBox runs only once and walking starts on the next
        // Update.
        float pos = clerkEty.storeEty.mgr.GetStoreBoxPos(defenseBox.storeIndex, defenseBox.boxIndex);
        MoveToPos(pos, MoveToBoxCallBack);
    }
    //移动到防守位置回调
    private void MoveToBoxCallBack()
    {
        // The clerk then stands idle at the box until the result handler installs DefenseOver.
        fun = null;
        EventData ed = new EventData("FAIR_COUNTERATTACK_BOX");
        ed.SetParameter("fsbDA", defenseBox);
        ed.SetParameter("defClerk", clerkEty);
        ed.Send();
        ed.CleanUp();
    }
}

//站在门口防御
public class FCDefenseRobGuestBehavior : BaseFairClerkBehavior
{
    private FairStoreEntityData defenseStore;
    public FCDefenseRobGuestBehavior()
    {
        type = FairClerkBehaviorType.defenseRobGuest;
    }

    public override void EnterBehavior(FairClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);

        // Claims the first waiting store in the same way. An empty list throws here as well.
        List<FairStoreEntityData> waitToDefenseRobGuestList = clerkEty.storeEty.data.waitToDefenseRobGuestList;

        defenseStore = waitToDefenseRobGuestList[0];
        waitToDefenseRobGuestList.Remove(defenseStore);

        // This defense takes place on layer 2 of the target store. Otherwise the clerk walks to
        // the backstage edge first, and entry subscribes to FAIR_DEFENSE_ROBGUEST_RESULT.
        if (this.clerkEty.storeIndex != defenseStore.storeIndex || clerkEty.layerIndex != 2)
        {
            MoveToBackstage(MoveToStoreLayerCallBack);
        }
        else
        {
            fun = MoveToStore;
        }

        //等待防御结果
        BaseSingle<EventManager>.GetInstance().AddListener("FAIR_DEFENSE_ROBGUEST_RESULT", OnDefenseRobGuestResultHandle);
    }
    public override void ExitBehavior()
    {
        base.ExitBehavior();
        defenseStore = null;
        BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_DEFENSE_ROBGUEST_RESULT", OnDefenseRobGuestResultHandle);
    }

    //防守完成监听
    private void OnDefenseRobGuestResultHandle(EventData e)
    {
        FairStoreEntityData tempFsDA = e.GetParameter<FairStoreEntityData>("fsDA");
        // Only the result for this store's data, matched by reference, ends the defense, and
        // freeing is deferred to the next Update.
        if (defenseStore == tempFsDA)
        {
            fun = DefenseOver;
        }
    }
    //防守结束
    private void DefenseOver()
    {
        ClerkFree();
    }

    //到防守处
    private void MoveToStoreLayerCallBack()
    {
        // Switches the clerk to layer 2 of the defended store, and the next Update walks it to the
        // fixed indoor spot at x=60.
        clerkEty.ChangeLayer(defenseStore.storeIndex, 2);
        fun = MoveToStore;
    }
    //移动到防守位置
    private void MoveToStore()
    {
        //因为是在室内，所以位置固定
        MoveToPos(60, MoveToStoreCallBack);
    }
    //移动到防守位置回调
    private void MoveToStoreCallBack()
    {
        // Goes idle at x=60 and announces the counterattack, then waits for the result event.
        fun = null;
        EventData ed = new EventData("FAIR_COUNTERATTACK_ROBGUEST");
        ed.SetParameter("fsDA", defenseStore);
        ed.SetParameter("defClerk", clerkEty);
        ed.Send();
        ed.CleanUp();
    }
}
