/*
 * Shows a tired tip above the clerk for three seconds, then switches the clerk to the rest
 * behavior. The tip comes from StoreEntityTipsUI and goes back there either when the timer ends or
 * on exit. Nulling the field after recovery keeps it from being returned twice.
 */
using UnityEngine;

public class SCTiredBehavior : BaseStoreClerkBehavior {

    private RectTransform tipUI;
    private float tiredTime;

    public SCTiredBehavior()
    {
        type = StoreClerkBehaviorType.tired;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(136);
        tipUI = StoreEntityTipsUI.GetTipEntity("TipsTired");
        tipUI.SetParent(clerkEty.transform);
        tipUI.anchoredPosition = Vector2.zero;
        tipUI.localScale = Vector3.one;
        tiredTime = 3;
        fun = WaitTired;
    }

    public override void ExitBehavior()
    {
        if (tipUI != null)
        {
            StoreEntityTipsUI.RecoveryTipEntity(tipUI);
            tipUI = null;
        }
        base.ExitBehavior();
    }

    private void WaitTired()
    {
        tiredTime -= Time.deltaTime;
        if (tiredTime <= 0)
        {
            // The tip is returned and nulled before ChangeBehavior, whose ExitBehavior call then
            // sees null and skips recovery.
            StoreEntityTipsUI.RecoveryTipEntity(tipUI);
            tipUI = null;
            clerkEty.ChangeBehavior(StoreClerkBehaviorType.rest);
        }
    }
}
