/*
 * Walks the clerk to a randomized spot near its store's leaflet position and shows a borrowed
 * shout tip there, then sets fun to WaitToDone, which counts down and adds store heat before
 * walking to a new spot.
 */
using UnityEngine;

public class FCSendLeafletsBehavior : BaseFairClerkBehavior {
    RectTransform tipUI;
    float sendLeafletsTime;
    float processTime;

    public FCSendLeafletsBehavior() {
        type = FairClerkBehaviorType.sendLeaflets;
    }

    public override void EnterBehavior(FairClerkEntity _clerkEty) {
        base.EnterBehavior(_clerkEty);
        clerkEty.ChangeLayer(clerkEty.storeEty.data.storeIndex, 2);
        // Offset of up to 100 either side, e.g. a base of 400 gives a target between 300 and 500.
        float toPos = clerkEty.storeEty.mgr.storeUI.sendLeafletsPosXDic[clerkEty.storeIndex] + Random.Range(-100f, 100f);
        MoveToPos(toPos, MoveToSendLeafletsPos);

        if (tipUI == null) {
            tipUI = StoreEntityTipsUI.GetTipEntity("TipsShout");
            tipUI.gameObject.SetActive(false);
        }
    }

    public override void ExitBehavior() {
        if (tipUI != null) {
            StoreEntityTipsUI.RecoveryTipEntity(tipUI);
            tipUI = null;
        }
        base.ExitBehavior();
    }

    void MoveToSendLeafletsPos() {
        // Parent to the clerk to place the tip 100 above it, then move it to the tips layer
        // keeping that world position.
        tipUI.SetParent(clerkEty.transform);
        tipUI.anchoredPosition = new Vector2(0, 100f);
        tipUI.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer, true);
        tipUI.localScale = Vector3.one;
        tipUI.gameObject.SetActive(true);
        sendLeafletsTime = FairFormulaUtility.FairSendLeafletsTime(clerkEty.clerkDA);
        processTime = sendLeafletsTime;
        fun = WaitToDone;
    }

    void WaitToDone() {
        processTime -= Time.deltaTime;
        if (processTime <= 0) {
            // Reset so every cycle lasts equally long and adds heat once.
            processTime = sendLeafletsTime;
            clerkEty.storeEty.data.storeHeat += FairFormulaUtility.FairSendLeafletsAddHeat(clerkEty.clerkDA);

            float toPos = clerkEty.storeEty.mgr.storeUI.sendLeafletsPosXDic[clerkEty.storeIndex] + Random.Range(-100f, 100f);
            MoveToPos(toPos, MoveToSendLeafletsPos);

            // Hidden while walking; arrival shows it again.
            tipUI.gameObject.SetActive(false);
        }
    }
}
