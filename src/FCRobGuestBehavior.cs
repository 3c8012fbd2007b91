/*
 * Runs one clerk's job of taking guests from another store. It takes the next queued store, claims
 * it with isRobGuest, walks to x 0 on layer 2 of that store and shouts while a timer runs. When
 * the timer ends unopposed, or the clerk wins a counterattack fight, heat moves from the target
 * store to the clerk's store and pop tips appear over both shops. FAIR_DEFENSE_ROBGUEST announces
 * the attack, and FAIR_COUNTERATTACK_ROBGUEST, heard only after arrival, can switch the job into
 * Buttle. ExitBehavior drops the claim, tip, sound and listener.
 */
using UnityEngine;
using System.Collections.Generic;

public class FCRobGuestBehavior : BaseFairClerkBehavior {
    /// <summary>
    /// The targeted store. It is null when the claim failed on entry, so ExitBehavior leaves that
    /// store's isRobGuest flag alone.
    /// </summary>
    FairStoreEntityData robGuestStore;
    RectTransform tipUI;
    /// <summary>
    /// Holds only the looping fight sound; the shout is a one-shot and is never stored.
    /// </summary>
    AudioSource sfx;

    float robGuestTime;
    float processTime;

    FairClerkEntity defClerk;

    public FCRobGuestBehavior(){
        type = FairClerkBehaviorType.robGuest;
    }

    override public void EnterBehavior(FairClerkEntity _clerkEty){
        base.EnterBehavior(_clerkEty);

        List<FairStoreEntityData> steList = clerkEty.storeEty.data.waitToRobGuestList;
        // Takes and removes the queue's head; an empty list throws on the index.
        robGuestStore = steList[0];
        steList.Remove(robGuestStore);

        // A store already being robbed is skipped. The field is cleared before ClerkFree so the
        // other clerk's isRobGuest claim stays in place.
        if(!robGuestStore.isRobGuest){ 
            robGuestStore.isRobGuest = true; 
            // The job takes place on layer 2. A clerk anywhere else goes backstage first, and the
            // callback moves it onto layer 2 of the target store.
            if(clerkEty.storeIndex != robGuestStore.storeIndex || clerkEty.layerIndex != 2){
                MoveToBackstage(MoveToStoreLayerCallBack);
            }else{
                fun = MoveToStore;
            }
        }else{
            robGuestStore = null;
            ClerkFree();
        }
    }

    override public void ExitBehavior(){
        if(robGuestStore != null){
            robGuestStore.isRobGuest = false;
            robGuestStore = null;
        }
        if(tipUI != null){
            StoreEntityTipsUI.RecoveryTipEntity(tipUI);
            tipUI = null;
        }
        if(sfx != null){
            Object.Destroy(sfx.gameObject);
            sfx = null;
        }
        defClerk = null;
        BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_COUNTERATTACK_ROBGUEST",OnCounterattackStoreHandle);
        base.ExitBehavior();
    }

    void MoveToStoreLayerCallBack(){
        clerkEty.ChangeLayer(robGuestStore.storeIndex,2);
        fun = MoveToStore;
    }

    void MoveToStore(){
        MoveToPos(0,MoveToStoreCallBack);
    }

    void MoveToStoreCallBack(){
        tipUI = StoreEntityTipsUI.GetTipEntity("TipsShout");
        tipUI.SetParent(clerkEty.transform);
        tipUI.anchoredPosition = new Vector2(0,100);
        // The tip is placed 100 units above the clerk, then moved to the tips layer keeping its
        // world position, with its scale reset to one.
        tipUI.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
        tipUI.localScale = Vector3.one;

        robGuestTime = FairFormulaUtility.FairRobGuest(clerkEty.clerkDA);
        processTime = robGuestTime;
        fun = WaitToDone;

        EventData ed = new EventData("FAIR_DEFENSE_ROBGUEST");
        ed.SetParameter("fsDA",robGuestStore);
        ed.Send();
        ed.CleanUp();

        // When the target is store index 0, text 28_3 is posted with the attacking store's Name in
        // place of [name].
        if(robGuestStore.storeIndex == 0){
            FairStoreEntityData ownerFsDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(clerkEty.storeEty.data.storeIndex);
            EventData tip = new EventData("ADD_FAIR_TIPS");
            string tipContent = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_3"].Replace("[name]",ownerFsDA.Name);
            tip.SetParameter("tips",tipContent);
            tip.Send();
            tip.CleanUp();
        }

        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_shouting");

        BaseSingle<EventManager>.GetInstance().AddListener("FAIR_COUNTERATTACK_ROBGUEST",OnCounterattackStoreHandle);
    }
    
    void WaitToDone(){
        processTime -= Time.deltaTime;
        if(processTime <= 0f){
            StoreEntityTipsUI.RecoveryTipEntity(tipUI);
            tipUI = null;

            // Two pops are shown for 3 seconds each: the DOWN one over the target's shop and the
            // UP one over the attacker's shop.
            RectTransform fairPop = StoreEntityTipsUI.GetTipEntity("TipsFairPopDOWN");
            fairPop.SetParent(robGuestStore.assets.transfrom.Find("shop"));
            fairPop.anchoredPosition = Vector2.zero;
            fairPop.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
            fairPop.localScale = Vector3.one;
            StoreEntityTipsUI.RecoveryTipEntity(fairPop,3f);

            RectTransform losePop = StoreEntityTipsUI.GetTipEntity("TipsFairPopUP");
            losePop.SetParent(clerkEty.storeEty.data.assets.transfrom.Find("shop"));
            losePop.anchoredPosition = Vector2.zero;
            losePop.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
            losePop.localScale = Vector3.one;
            StoreEntityTipsUI.RecoveryTipEntity(losePop,3f);

            EventData ed = new EventData("FAIR_DEFENSE_ROBGUEST_RESULT");
            ed.SetParameter("fsDA",robGuestStore);
            ed.SetParameter("res",ResultType.Fail);
            ed.Send();
            ed.CleanUp();
            // The 28_1 tip is posted only when the attacker belongs to store index 0.
            if(clerkEty.storeEty.data.storeIndex == 0){
                EventData tip = new EventData("ADD_FAIR_TIPS");
                tip.SetParameter("tips",BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_1"]);
                tip.Send();
                tip.CleanUp();
            }

            // Heat moves from target to attacker, so the two stores keep their combined total;
            // with a _value of 5, heats of 100 and 80 become 105 and 75.
            int _value = FairFormulaUtility.FairRobGuestHeat(clerkEty.clerkDA);

            clerkEty.storeEty.data.storeHeat += _value;
            robGuestStore.storeHeat -= _value;

            // At most one sound plays: popUp if the attacker is store 0, otherwise popDown if the
            // target is. None plays when neither store has index 0.
            if(clerkEty.storeEty.data.storeIndex == 0){
                BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_popUp");
            }else if(robGuestStore.storeIndex == 0){
                BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_popDown");
            }

            ClerkFree();
        }
    }

    void OnCounterattackStoreHandle(EventData e){
        // Matches by store reference, so counterattacks on other stores are ignored.
        if(e.GetParameter<FairStoreEntityData>("fsDA") == robGuestStore){
            defClerk = e.GetParameter<FairClerkEntity>("defClerk");
            fun = Buttle;
            // Only the shout tip is torn down here, because no looping sound is held while
            // shouting.
            StoreEntityTipsUI.RecoveryTipEntity(tipUI);
            tipUI = null;

            processTime = 3f;
            tipUI = StoreEntityTipsUI.GetTipEntity("TipsFight2");
            tipUI.Find("obj").gameObject.SetActive(true);
            tipUI.Find("win_right").gameObject.SetActive(false);
            tipUI.Find("win_left").gameObject.SetActive(false);
            tipUI.SetParent(clerkEty.transform.parent);
            // The fight tip sits 30 units right of and 50 above the clerk; for example, a clerk at
            // (200, 0) gives (230, 50).
            Vector2 pos = clerkEty.transform.anchoredPosition;
            pos.x += 30;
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

            EventData ed = new EventData("FAIR_DEFENSE_ROBGUEST_RESULT");
            ed.SetParameter("fsDA",robGuestStore);
            // FairBattle returns the winner's data. A match with this clerk's data means the
            // attacker won, and it gets the same heat transfer and pops as an unopposed finish.
            if(FairFormulaUtility.FairBattle(clerkEty.clerkDA,defClerk.clerkDA) == clerkEty.clerkDA){
                tipUI.Find("win_right").gameObject.SetActive(true);
                StoreEntityTipsUI.RecoveryTipEntity(tipUI,0.2f);
                tipUI = null;

                RectTransform losePop = StoreEntityTipsUI.GetTipEntity("TipsFairPopUP");
                losePop.SetParent(clerkEty.storeEty.data.assets.transfrom.Find("shop"));
                losePop.anchoredPosition = Vector2.zero;
                losePop.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
                StoreEntityTipsUI.RecoveryTipEntity(losePop,3f);

                RectTransform fairPop = StoreEntityTipsUI.GetTipEntity("TipsFairPopDOWN");
                fairPop.SetParent(robGuestStore.assets.transfrom.Find("shop"));
                fairPop.anchoredPosition = Vector2.zero;
                fairPop.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
                StoreEntityTipsUI.RecoveryTipEntity(fairPop,3f);

                int _value = FairFormulaUtility.FairRobGuestHeat(clerkEty.clerkDA);
                clerkEty.storeEty.data.storeHeat += _value;
                robGuestStore.storeHeat -= _value;

                if(clerkEty.storeEty.data.storeIndex == 0){
                    BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_popUp");
                }else if(robGuestStore.storeIndex == 0){
                    BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_popDown");
                }

                ed.SetParameter("res",ResultType.Fail);
                if(clerkEty.storeEty.data.storeIndex == 0){
                    EventData tip = new EventData("ADD_FAIR_TIPS");
                    tip.SetParameter("tips",BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_1"]);
                    tip.Send();
                    tip.CleanUp();
                }

                // The beaten defender is knocked down for Get被打晕倒时间 of the winner and the loser,
                // passed in that order.
                defClerk.BeKnockedDown(FairFormulaUtility.Get被打晕倒时间(clerkEty.clerkDA,defClerk.clerkDA));
                ClerkFree();
            }else{
                tipUI.Find("win_left").gameObject.SetActive(true);
                StoreEntityTipsUI.RecoveryTipEntity(tipUI,0.2f);
                tipUI = null;
                // Success means the defence held: the defender is freed and the attacker is
                // knocked down, with the arguments swapped.
                ed.SetParameter("res",ResultType.Success);
                defClerk.ClerkFree();
                clerkEty.BeKnockedDown(FairFormulaUtility.Get被打晕倒时间(defClerk.clerkDA,clerkEty.clerkDA));
            }
            // ed already holds robGuestStore, so the result keeps the store even if the field has
            // been cleared by then.
            ed.Send();
            ed.CleanUp();
        }
    }
}
