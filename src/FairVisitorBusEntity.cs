/*
 * A bus on the street. It owns a pooled truck image, its data and its manager, and holds one
 * current behavior from the bus-behavior pool. The manager calls Update each frame, which forwards
 * to the current behavior. Recovery asks the manager to unhook and clean up the bus, which puts
 * the behavior back in the pool and recycles the image.
 */
using System;
using UnityEngine;

/// <summary>
/// 游客大巴实体类
/// </summary>
public class FairVisitorBusEntity
{
    private TruckImageUI assets;

    public FairVisitorBusEntityData data;
    public FairVisitorMgr mgr;

    private BaseFairVisitorBusBehavior currBehavior;
    private Action behaviorFun;

    /// <summary>
    /// Units per second along anchored x. Behaviors read it when a move starts and in
    /// RefreshMoveSpeed.
    /// </summary>
    public float moveSpeed = 200f;

    public FairVisitorBusEntity(FairVisitorBusEntityData _data, FairVisitorMgr _mgr)
    {
        data = _data;
        mgr = _mgr;

        assets = TruckImageUI.GetNewEntity();
        assets.SetAssets("bus");
    }

    /// <summary>
    /// 改变游客大巴行为
    /// </summary>
    /// <param name="type"></param>
    public void ChangeBehavior(FairVisitorBusBehaviorType type)
    {
        if (currBehavior != null)
        {
            // Asking for the current type again does nothing, so the running state is not reset.
            if (currBehavior.type == type)
                return;

            behaviorFun -= currBehavior.Update;
            currBehavior.ExitBehavior();
            BaseFairVisitorBusBehavior.RecoveryBehavior(currBehavior);
        }

        // EnterBehavior binds this entity as busEty before any step of the behavior runs.
        currBehavior = BaseFairVisitorBusBehavior.GetBehavior(type);
        behaviorFun += currBehavior.Update;
        currBehavior.EnterBehavior(this);
    }

    public void Update()
    {
        if (currBehavior != null)
            currBehavior.Update();
    }

    public void Recovery()
    {
        mgr.RecoveryBus(this);
    }

    public void SetParent(RectTransform parent)
    {
        assets.SetParent(parent);
        assets.transfrom.localScale = Vector3.one;
    }

    /// <summary>
    /// Exposes the image's RectTransform. Behaviors move the bus through its anchoredPosition.
    /// </summary>
    public RectTransform transform
    {
        get
        {
            return assets.transfrom;
        }
    }

    /// <summary>
    /// The behavior exits while data and mgr are still set. Only after that are the image and data
    /// released.
    /// </summary>
    public void CleanUp()
    {
        if (currBehavior != null)
        {
            currBehavior.ExitBehavior();
            BaseFairVisitorBusBehavior.RecoveryBehavior(currBehavior);
            currBehavior = null;
        }

        UITools.RecoveryUIEntity(assets);
        assets = null;

        data.CleanUp();
        data = null;
        mgr = null;
    }
}
