/*
 * Knocks a clerk down for the time stored in clerkEty.dizzyTime. On entry it shows a faint tip,
 * lays the clerk on its side and plays a sound. Dizzy counts the time down, then stands the clerk
 * up and sends it backstage before freeing it.
 */
using UnityEngine;

public class FCDizzyBehavior : BaseFairClerkBehavior {
    RectTransform tipUI;

    float dizzyTime;

    public FCDizzyBehavior(){
        type = FairClerkBehaviorType.dizzy;
    }

    override public void EnterBehavior(FairClerkEntity _clerkEty){
        base.EnterBehavior(_clerkEty);

        fun = Dizzy;

        dizzyTime = clerkEty.dizzyTime;

        tipUI = StoreEntityTipsUI.GetTipEntity("TipsFaint");
        tipUI.SetParent(clerkEty.transform);
        tipUI.anchoredPosition = new Vector2(-43,50);
        tipUI.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
        tipUI.localScale = Vector3.one;

        // A 90-degree z rotation lays the clerk down; Dizzy sets it back to zero.
        clerkEty.transform.localEulerAngles = new Vector3(0,0,90);

        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_knockDown");
    }

    override public void ExitBehavior(){
        if(tipUI != null){
            StoreEntityTipsUI.RecoveryTipEntity(tipUI);
            tipUI = null;
        }
        base.ExitBehavior();
    }

    void Dizzy(){
        dizzyTime -= Time.deltaTime;
        if(dizzyTime <= 0){
            StoreEntityTipsUI.RecoveryTipEntity(tipUI);
            tipUI = null;

            clerkEty.transform.localEulerAngles = Vector3.zero;

            MoveToBackstage(MoveToBackstageCallBack);
        }
    }
    
    void MoveToBackstageCallBack(){
        ClerkFree();
    }

}
