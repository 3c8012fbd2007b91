/*
 * Holds the truck off-screen until a game time computed on entry. That time is the current
 * GameTime plus the delay returned by StoreEffectExecuteManager. The behavior listens to game-time
 * changes rather than running per frame.
 */
using UnityEngine;

/// <summary>
/// 卡车开始准备充货
/// </summary>
public class STStockingBehavior : BaseStoreTruckBehavior
{
    // 充货时间
    private int stockingTime;

    public STStockingBehavior()
    {
        type = StoreTruckBehaviorType.stocking;
    }

    public override void EnterBehavior(StoreTruckEntity _truckEty)
    {
        base.EnterBehavior(_truckEty);

        // Example: GameTime 1000 with a delay of 30 fires on the first tick where GameTime is 1030
        // or more.
        stockingTime = BaseSingle<GameManager>.GetInstance().GameTime + BaseSingle<StoreEffectExecuteManager>.GetInstance().Get货车延迟时间();
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.AddListener(OnGameTimeChangeHandle);
    }

    public override void ExitBehavior()
    {
        // Unsubscribes before the base clears truckEty, so a later tick cannot reach a null truck
        // through a pooled instance.
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
        base.ExitBehavior();
    }

    private void OnGameTimeChangeHandle(EventData e)
    {
        if (BaseSingle<GameManager>.GetInstance().GameTime >= stockingTime)
        {
            // 通知充货
            BaseSingle<EventManager>.GetInstance().Send("STOCKING_PROPS");
            // 更换行为
            truckEty.ChangeBehavior(StoreTruckBehaviorType.come);
        }
    }
}
