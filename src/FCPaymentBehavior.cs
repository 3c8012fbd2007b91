/*
 * Walks a clerk to its own store's counter on layer 1 and hands it to the counter. The clerk is
 * registered on entry and set up on arrival, and the counter is released through executeMgr when
 * the behaviour exits.
 */
using UnityEngine;

public class FCPaymentBehavior : BaseFairClerkBehavior {
    public FCPaymentBehavior(){
        type = FairClerkBehaviorType.payment;
    }

    override public void EnterBehavior(FairClerkEntity _clerkEty){
        base.EnterBehavior(_clerkEty);

        clerkEty.storeEty.counterEty.RegisterClerk(clerkEty);

        //如果员工不在目标层,则优先移动到目标层再过去
        bool inWhichLayer = clerkEty.storeIndex != clerkEty.storeEty.data.storeIndex || clerkEty.layerIndex != 1;
        if(inWhichLayer){
            MoveToBackstage(MoveToCounterLayerCallBack);
        }else{
            MoveToCounter();
        }

    }

    override public void ExitBehavior(){
        clerkEty.storeEty.executeMgr.ReleaseCounter();
        base.ExitBehavior();
    }

    //到达收银层回调
    void MoveToCounterLayerCallBack(){
        clerkEty.ChangeLayer(clerkEty.storeEty.data.storeIndex,1);
        fun = MoveToCounter;
    }

    //移动到可收账的位置
    void MoveToCounter(){
        float destX = clerkEty.storeEty.mgr.storeUI.counterPosXDic[clerkEty.storeEty.data.storeIndex];
        MoveToPos(destX,MoveToCounterCallBack);
    }

    //到达可收账位置回调
    void MoveToCounterCallBack(){
        // Clearing fun stops the step chain, so the clerk stays at the counter until the behaviour
        // is exited.
        fun = null;
        clerkEty.storeEty.counterEty.SetupCounter();
    }
}
