/*
 * Sends a clerk to repair the next box queued in its store. It claims the box with isFix, walks to
 * layer 0 of the box's store and then to the box, and waits FairFixBoxTime seconds before calling
 * FixBox and raising FAIR_FIX_BOX_RESULT. ExitBehavior drops the claim and puts the box back in
 * the queue while isInComplete is still false, so a job that ends early leaves the box for another
 * clerk.
 */
using UnityEngine;
using System.Collections.Generic;

public class FCFixBoxBehavior : BaseFairClerkBehavior {
    FairStoreBoxEntityData occupyCase;
    RectTransform tipUI;
    
    float fixTime;
    float processTime;

    public FCFixBoxBehavior(){
        type = FairClerkBehaviorType.fixBox;
    }

    override public void EnterBehavior(FairClerkEntity _clerkEty){
        base.EnterBehavior(_clerkEty);
        
        List<FairStoreBoxEntityData> steList = clerkEty.storeEty.data.waitToFixBoxList;
        // The head of the queue is claimed straight away; an empty list throws on the index.
        occupyCase = steList[0];
        steList.Remove(occupyCase);
        occupyCase.isFix = true;

        if(clerkEty.storeIndex != occupyCase.storeIndex || clerkEty.layerIndex != 0){
            MoveToBackstage(MoveToBoxLayerCallBack);
        }else{
            fun = MoveToBox;
        }
        
    }

    override public void ExitBehavior(){
        if(occupyCase != null){
            occupyCase.isFix = false;
            if(!occupyCase.isInComplete){
                clerkEty.storeEty.data.waitToFixBoxList.Add(occupyCase);
            }
            occupyCase = null;
        }
        if(tipUI != null){
            StoreEntityTipsUI.RecoveryTipEntity(tipUI);
            tipUI = null;
        }

        base.ExitBehavior();
    }

    //到达基础层回调
    void MoveToBoxLayerCallBack(){
        clerkEty.ChangeLayer(occupyCase.storeIndex,0);
        fun = MoveToBox;
    }

    //移动到设施
    void MoveToBox(){
        // The clerk stops at the box's own x position, with no offset.
        float destX = clerkEty.storeEty.mgr.GetStoreBoxPos(occupyCase.storeIndex,occupyCase.boxIndex);
        MoveToPos(destX,MoveToBoxCallBack);
    }

    //到达设施回调
    void MoveToBoxCallBack(){
        tipUI = StoreEntityTipsUI.GetTipEntity("TipsFix");
        tipUI.SetParent(clerkEty.transform);
        tipUI.anchoredPosition = new Vector2(-60,60);
        tipUI.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
        tipUI.localScale = Vector3.one;

        fixTime = FairFormulaUtility.FairFixBoxTime(clerkEty.clerkDA);
        processTime = fixTime;
        fun = WaitToDone;

        //开始修理,播放音效
        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_build");
    }

    //等待修理完成
    void WaitToDone(){
        processTime -= Time.deltaTime;
        if(processTime <= 0f){
            StoreEntityTipsUI.RecoveryTipEntity(tipUI);
            tipUI = null;

            // occupyCase is left set, so ExitBehavior checks isInComplete to decide whether the
            // box is queued again.
            occupyCase.itemUI.FixBox();

            EventData ed = new EventData("FAIR_FIX_BOX_RESULT");
            ed.SetParameter("fsbDA",occupyCase);
            ed.Send();
            ed.CleanUp();

            ClerkFree();
        }
    }

}
