/*
 * Runs one clerk's job of breaking a box queued in its store's list. It claims the box, walks to
 * layer 0 of the box's store, then shakes the box and loops a sound while a timer runs down. The
 * fun field chains the steps, and each timed step subtracts Time.deltaTime per call. On arrival it
 * raises FAIR_DEFENSE_BOX and listens for FAIR_COUNTERATTACK_BOX, which can swap the timer for a
 * three-second fight in Buttle. ExitBehavior undoes the claim, tip, sound, Animator and listener.
 */
using UnityEngine;
using System.Collections.Generic;

public class FCDestructionBoxBehavior : BaseFairClerkBehavior {
    /// <summary>
    /// The box being attacked. It is null when the job was dropped on entry, which stops
    /// ExitBehavior from clearing isDestroy on a box this clerk never claimed.
    /// </summary>
    FairStoreBoxEntityData destroyBox;
    RectTransform tipUI;
    AudioSource sfx;
    Animator shakeAnima;

    float destructionTime;
    float processTime;

    FairClerkEntity defClerk;

    public FCDestructionBoxBehavior(){
        type = FairClerkBehaviorType.destructionBox;
    }

    override public void EnterBehavior(FairClerkEntity _clerkEty){
        base.EnterBehavior(_clerkEty);

        // Takes the head of the queue and removes it, so the list must hold at least one box;
        // indexing an empty list throws.
        List<FairStoreBoxEntityData> steList = clerkEty.storeEty.data.waitToDestructionBoxList;
        destroyBox = steList[0];
        steList.Remove(destroyBox);

        // Only a box that nobody is already destroying and whose isInComplete is still true is
        // claimed; isDestroy then marks it so the next clerk skips it.
        if(!destroyBox.isDestroy && destroyBox.isInComplete){
            destroyBox.isDestroy = true;
            // A clerk outside the box's store or off layer 0 goes backstage first, and the
            // callback then puts it on layer 0 of that store.
            if(clerkEty.storeIndex != destroyBox.storeIndex || clerkEty.layerIndex != 0){
                MoveToBackstage(MoveToBoxLayerCallBack);
            }else{
                fun = MoveToBox;
            }
        }else{
            destroyBox = null;
            ClerkFree();
        }
    }

    override public void ExitBehavior(){
        if(destroyBox != null){
            // The case rotation is zeroed while the box is still standing, so the shake does not
            // leave it tilted.
            if(destroyBox.isInComplete){
                destroyBox.itemUI.img_case.transform.localEulerAngles = Vector3.zero;
            }
            destroyBox.isDestroy = false;
            destroyBox = null;
        }
        if(tipUI != null){
            StoreEntityTipsUI.RecoveryTipEntity(tipUI);
            tipUI = null;
        }
        if(sfx != null){
            Object.Destroy(sfx.gameObject);
            sfx = null;
        }
        if(shakeAnima != null){
            Object.DestroyImmediate(shakeAnima);
            shakeAnima = null;
        }
        defClerk = null;
        BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_COUNTERATTACK_BOX",OnCounterattackBoxHandle);
        base.ExitBehavior();
    }

    //到达基础层回调
    void MoveToBoxLayerCallBack(){
        clerkEty.ChangeLayer(destroyBox.storeIndex,0);
        fun = MoveToBox;
    }

    //移动到设施
    void MoveToBox(){
        // The clerk stops 60 units past the box's position; for example, a box at x 400 gives a
        // target of 460.
        float destX = clerkEty.storeEty.mgr.GetStoreBoxPos(destroyBox.storeIndex,destroyBox.boxIndex) + 60;
        MoveToPos(destX,MoveToBoxCallBack);
    }

    //到达设施回调
    void MoveToBoxCallBack(){
        tipUI = StoreEntityTipsUI.GetTipEntity("TipsBroke2");
        // Parenting to the box and zeroing the position puts the tip on the box. Reparenting with
        // worldPositionStays true keeps that spot while moving the tip onto the tips layer, and
        // the scale is then reset to one.
        tipUI.SetParent(destroyBox.itemUI.transfrom);
        tipUI.anchoredPosition = Vector2.zero;
        tipUI.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
        tipUI.localScale = Vector3.one;

        sfx = BaseSingle<MusicManager>.GetInstance().PlaySoundEffect("sfx_beating",0,true);
        shakeAnima = destroyBox.itemUI.gameObject.AddComponent<Animator>();
        shakeAnima.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/BoxShakeAnima");

        destructionTime = FairFormulaUtility.FairDestructionBoxTime(clerkEty.clerkDA);
        processTime = destructionTime;
        fun = WaitToDone;

        FairStoreEntityData ownerFsDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(destroyBox.storeIndex);

        EventData ed = new EventData("FAIR_DEFENSE_BOX");
        ed.SetParameter("fsDA",ownerFsDA);
        ed.SetParameter("fsbDA",destroyBox);
        ed.Send();
        ed.CleanUp();

        // When the attacked store has index 0, a tip is posted with the attacking store's Name put
        // into text 28_2 in place of [name]; ownerFsDA is reused to hold that attacking store.
        if(ownerFsDA.storeIndex == 0){
            ownerFsDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(clerkEty.storeEty.data.storeIndex);
            EventData tip = new EventData("ADD_FAIR_TIPS");
            string tipContent = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_2"].Replace("[name]",ownerFsDA.Name);
            tip.SetParameter("tips",tipContent);
            tip.Send();
            tip.CleanUp();
        }

        BaseSingle<EventManager>.GetInstance().AddListener("FAIR_COUNTERATTACK_BOX",OnCounterattackBoxHandle);
    }

    //等待破坏完成
    void WaitToDone(){
        // Counts down by frame time: with a destructionTime of 5 at 60 frames per second, the box
        // falls after about 300 calls.
        processTime -= Time.deltaTime;
        if(processTime <= 0f){
            StoreEntityTipsUI.RecoveryTipEntity(tipUI);
            tipUI = null;

            if(sfx != null){
                Object.Destroy(sfx.gameObject);
                sfx = null;
            }
            Object.DestroyImmediate(shakeAnima);
            shakeAnima = null;
            destroyBox.itemUI.img_case.transform.localEulerAngles = Vector3.zero;

            EventData ed = new EventData("FAIR_DEFENSE_BOX_RESULT");
            ed.SetParameter("fsbDA",destroyBox);
            // Fail is the defending side's result: the attack went through without being stopped.
            ed.SetParameter("res",ResultType.Fail);
            ed.Send();
            ed.CleanUp();
            if(clerkEty.storeEty.data.storeIndex == 0){
                EventData tip = new EventData("ADD_FAIR_TIPS");
                tip.SetParameter("tips",BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_1"]);
                tip.Send();
                tip.CleanUp();
            }
            ClerkFree();
        }
    }

    void OnCounterattackBoxHandle(EventData e){
        if(e.GetParameter<FairStoreBoxEntityData>("fsbDA") == destroyBox){
            defClerk = e.GetParameter<FairClerkEntity>("defClerk");
            fun = Buttle;
            StoreEntityTipsUI.RecoveryTipEntity(tipUI);
            tipUI = null;
            if(sfx != null){
                Object.Destroy(sfx.gameObject);
                sfx = null;
            }
            Object.DestroyImmediate(shakeAnima);
            shakeAnima = null;
            destroyBox.itemUI.img_case.transform.localEulerAngles = Vector3.zero;

            processTime = 3f;
            tipUI = StoreEntityTipsUI.GetTipEntity("TipsFight2");
            tipUI.Find("obj").gameObject.SetActive(true);
            tipUI.Find("win_right").gameObject.SetActive(false);
            tipUI.Find("win_left").gameObject.SetActive(false);
            tipUI.SetParent(clerkEty.transform.parent);
            // The fight tip sits 30 units left of and 50 above the clerk; for example, a clerk at
            // (200, 0) puts it at (170, 50).
            Vector2 pos = clerkEty.transform.anchoredPosition;
            pos.x -= 30;
            pos.y += 50;
            tipUI.anchoredPosition = pos;
            tipUI.localScale = Vector3.one;
            tipUI.transform.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer,true);

            sfx = BaseSingle<MusicManager>.GetInstance().PlaySoundEffect("sfx_fighting",0,true);
        }
    }

    void Buttle(){
        processTime -= Time.deltaTime;
        if(processTime <= 0){
            tipUI.Find("obj").gameObject.SetActive(false);
            if(sfx != null){
                Object.Destroy(sfx.gameObject);
                sfx = null;
            }
            EventData ed = new EventData("FAIR_DEFENSE_BOX_RESULT");
            ed.SetParameter("fsbDA",destroyBox);
            // FairBattle returns the winner's data, so a reference equal to this clerk's data
            // means the attacker won.
            if(FairFormulaUtility.FairBattle(clerkEty.clerkDA,defClerk.clerkDA) == clerkEty.clerkDA){
                tipUI.Find("win_right").gameObject.SetActive(true);
                StoreEntityTipsUI.RecoveryTipEntity(tipUI,0.2f);
                tipUI = null;
                
                ed.SetParameter("res",ResultType.Fail);
                if(clerkEty.storeEty.data.storeIndex == 0){
                    EventData tip = new EventData("ADD_FAIR_TIPS");
                    tip.SetParameter("tips",BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_1"]);
                    tip.Send();
                    tip.CleanUp();
                }

                defClerk.BeKnockedDown(FairFormulaUtility.Get被打晕倒时间(clerkEty.clerkDA,defClerk.clerkDA));
                ClerkFree();
            }else{
                tipUI.Find("win_left").gameObject.SetActive(true);
                StoreEntityTipsUI.RecoveryTipEntity(tipUI,0.2f);
                tipUI = null;
                // Success means the defence held: the defender is freed and the attacker is
                // knocked down, with the two clerks' data passed in swapped order.
                ed.SetParameter("res",ResultType.Success);
                defClerk.ClerkFree();
                clerkEty.BeKnockedDown(FairFormulaUtility.Get被打晕倒时间(defClerk.clerkDA,clerkEty.clerkDA));
            }
            ed.Send();
            ed.CleanUp();
        }
    }
}
