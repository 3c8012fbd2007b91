/*
 * Owns the clerk entities of a store front and their per-frame updates. InitStoreData creates one
 * entity per ClerkData. StartStore subscribes to roster events and chains every entity's Update,
 * plus the dispatcher's, into updateFun, which Update then invokes. OpenStore rebuilds the shared
 * work lists in MyStoreManager from the floor and front-case data before handing over to
 * StoreClerkExecuteMgr; CloseStore, StartFair and StopFair forward to it as well. StopStore
 * unsubscribes and drops the whole chain, and CleanStoreData cleans up the entities.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class StoreClerkMgr
{
    /// <summary>
    /// Full roster, including busy clerks; StoreClerkExecuteMgr copies it when it builds its idle
    /// list.
    /// </summary>
    public List<StoreClerkEntity> clerkList;
    public StoreFrontUI storeUI;
    public StoreClerkExecuteMgr executeMgr;
    /// <summary>
    /// Multicast chain of entity and dispatcher updates, built in StartStore and cleared in
    /// StopStore.
    /// </summary>
    private Action updateFun;
    public StoreClerkMgr(StoreFrontUI _storeUI)
    {
        storeUI = _storeUI;
        clerkList = new List<StoreClerkEntity>();
        executeMgr = new StoreClerkExecuteMgr(this);
    }

    private void OnFireClerkHandle(EventData e)
    {
        ClerkData clerkDA = e.GetParameter<ClerkData>("clerkDA");
        for (int i = 0; i < clerkList.Count; i++)
        {
            StoreClerkEntity ety = clerkList[i];
            if (ety.clerkDA == clerkDA)
            {
                // Set before ClerkFire so later isFire checks skip this clerk; the search stops at
                // the first match.
                ety.isFire = true;
                executeMgr.ClerkFire(ety);
                return;
            }
        }
    }

    private void OnDeadClerkHandle(EventData e)
    {
        ClerkData clerkDA = e.GetParameter<ClerkData>("clerkDA");
        for (int i = 0; i < clerkList.Count; i++)
        {
            StoreClerkEntity ety = clerkList[i];
            if (ety.clerkDA == clerkDA)
            {
                RecoveryClerk(ety);
                return;
            }
        }
    }

    private void OnUpgradeClerkHandle(EventData e)
    {
        ClerkData clerkDA = e.GetParameter<ClerkData>("clerkDA");
        foreach (StoreClerkEntity ety in clerkList)
        {
            if (ety.clerkDA == clerkDA)
            {
                // Only movement speed is recomputed on upgrade.
                ety.moveSpeed = ClerkFormulaUtility.StoreClerkMoveSpeed(clerkDA);
            }
        }
    }

    private void OnGetNewClerkHandle(EventData e)
    {
        ClerkData clerkDA = e.GetParameter<ClerkData>("clerkDA");
        // A hired clerk enters on the street layer at x = -440 with the newGay behavior and joins
        // the update chain at once, since this handler is only subscribed after StartStore.
        StoreClerkEntity ety = new StoreClerkEntity(clerkDA, this);
        ety.moveSpeed = ClerkFormulaUtility.StoreClerkMoveSpeed(clerkDA);
        clerkList.Add(ety);
        ety.SetCurrPosition(new Vector2(-440f, 0));
        SetClerkLayer(ety, -1, 6);
        ety.ChangeBehavior(StoreClerkBehaviorType.newGay);
        ety.RefreshSkin();
        updateFun += ety.Update;
    }

    private void OnRefreshClickSkinHandle(EventData e)
    {
        foreach (StoreClerkEntity ety in clerkList)
        {
            ety.RefreshSkin();
        }
    }

    public void InitStoreData()
    {
        CreateClerk();
    }

    public void CleanStoreData()
    {
        CleanAllClerk();
        executeMgr.CleanStoreData();
    }

    public void StartStore()
    {
        BaseSingle<EventManager>.GetInstance().AddListener("GET_NEW_CLERK", OnGetNewClerkHandle);
        BaseSingle<EventManager>.GetInstance().AddListener("UPGRADE_CLERK", OnUpgradeClerkHandle);
        BaseSingle<EventManager>.GetInstance().AddListener("FIRE_CLERK", OnFireClerkHandle);
        BaseSingle<EventManager>.GetInstance().AddListener("REFRESH_CLEK_SKIN", OnRefreshClickSkinHandle);
        BaseSingle<EventManager>.GetInstance().AddListener("DEAD_CLERK", OnDeadClerkHandle);
        foreach (StoreClerkEntity ety in clerkList)
        {
            // Each existing entity is chained once here; clerks hired later are chained by
            // OnGetNewClerkHandle.
            updateFun += ety.Update;
        }
        // Added last, so the dispatcher runs after the entities within the same frame.
        updateFun += executeMgr.Update;
    }

    public void StopStore()
    {
        BaseSingle<EventManager>.GetInstance().RemoveListener("GET_NEW_CLERK", OnGetNewClerkHandle);
        BaseSingle<EventManager>.GetInstance().RemoveListener("UPGRADE_CLERK", OnUpgradeClerkHandle);
        BaseSingle<EventManager>.GetInstance().RemoveListener("FIRE_CLERK", OnFireClerkHandle);
        BaseSingle<EventManager>.GetInstance().RemoveListener("REFRESH_CLEK_SKIN", OnRefreshClickSkinHandle);
        BaseSingle<EventManager>.GetInstance().RemoveListener("DEAD_CLERK", OnDeadClerkHandle);
        // Clearing the chain stops every entity and the dispatcher at once.
        updateFun = null;
    }

    public void OpenStore()
    {
        MyStoreManager storeMgr = BaseSingle<MyStoreManager>.GetInstance();
        GameManager gameMgr = BaseSingle<GameManager>.GetInstance();

        // Work lists are rebuilt from scratch so jobs from an earlier session do not linger.
        storeMgr.emptyCaseBoxList.Clear();
        storeMgr.buildingCaseList.Clear();
        storeMgr.buildingFrontCaseList.Clear();
        foreach (StoreFloorEntityData floorDA in gameMgr.GetStoreFloorEtyList())
        {
            foreach (StoreInsideCaseEntityData caseDA in floorDA.caseEtyList)
            {
                if (caseDA.HasCase())
                {
                    if (caseDA.IsBuilding)
                    {
                        storeMgr.buildingCaseList.Add(caseDA.itemUI);
                    }
                    else if (caseDA.IsShelf)
                    {
                        foreach (StoreCaseBoxEntityData caseBoxDA in (caseDA.function as SCBaseShelfFunctionData).boxList)
                        {
                            if (caseBoxDA.HasProps())
                            {
                                // A box needs a clerk when its props are in a box, or when its
                                // shelf is not an autoShelf and it has stock.
                                if (caseBoxDA.IsInBox)
                                {
                                    storeMgr.emptyCaseBoxList.Add(caseBoxDA.itemUI);
                                }
                                else if (caseBoxDA.shelfFDA.SCType != StoreCaseFunctionType.autoShelf && caseBoxDA.HasStock())
                                {
                                    storeMgr.emptyCaseBoxList.Add(caseBoxDA.itemUI);
                                }
                            }
                        }
                    }
                }
            }
        }
        foreach (StoreFrontCaseEntityData frontCaseDA in gameMgr.GetStoreFrontCaseEtyList())
        {
            if (frontCaseDA.HasCase() && frontCaseDA.IsBuilding)
            {
                storeMgr.buildingFrontCaseList.Add(frontCaseDA.itemUI);
            }
        }
        // The handler ignores its event argument, so null simply refreshes every skin.
        OnRefreshClickSkinHandle(null);
        // Called last because the dispatcher reads these lists on its first pass.
        executeMgr.OpenStore();
    }

    public void CloseStore()
    {
        executeMgr.CloseStore();
    }

    public void StartFair()
    {
        executeMgr.CheckGotoFairExecuteBehavior();
    }

    public void StopFair()
    {
        executeMgr.CheckBacktoFairExecuteBehavior();
    }

    public void Update()
    {
        if (updateFun != null)
        {
            updateFun();
        }
    }

    private void CreateClerk()
    {
        GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
        // Copies the dictionary values into a list before iterating.
        List<ClerkData> tempList = new List<ClerkData>(gameMgr.GetClerkDic().Values);
        StoreClerkEntity ety;
        foreach (ClerkData clerkDA in tempList)
        {
            ety = new StoreClerkEntity(clerkDA, this);
            ety.moveSpeed = ClerkFormulaUtility.StoreClerkMoveSpeed(clerkDA);
            clerkList.Add(ety);
            // Starts at x = 440; SetClerkLayer then sets y to -40 for the counter layer.
            ety.SetCurrPosition(new Vector2(440f, 0));
            SetClerkLayer(ety, -1, 0);
            ety.RefreshSkin();
        }
    }

    public void RecoveryClerk(StoreClerkEntity clerkEty)
    {
        // Detaches the clerk from the update chain and from the floor position callback before
        // cleanup.
        updateFun -= clerkEty.Update;
        clerkList.Remove(clerkEty);
        storeUI.RemoveEntityUpdateFun(clerkEty.floorIndex, clerkEty.ConfirmPositionToAssets);
        clerkEty.CleanUp();
    }

    private void CleanAllClerk()
    {
        foreach (StoreClerkEntity ety in clerkList)
        {
            ety.CleanUp();
        }
        clerkList.Clear();
    }

    public void CleanUp()
    {
        storeUI = null;
    }

    public void SetClerkLayer(StoreClerkEntity clerkEty,int floor, int layer)
    {
        Vector2 pos = clerkEty.GetCurrPosition();
        // Unregisters under the old floorIndex before reparenting; floorIndex changes only
        // afterwards, so the add below registers under the new floor.
        storeUI.RemoveEntityUpdateFun(clerkEty.floorIndex, clerkEty.ConfirmPositionToAssets);
        if (layer == 0)
        {
            clerkEty.SetParent(storeUI.clerkCounterLayer);
            pos.y = -40f;
        }
        else if (layer == 6)
        {
            clerkEty.SetParent(storeUI.streetLayer);
            pos.y = 0f;
        }
        else
        {
            // Any other layer is looked up by floor and layer, so both must exist in
            // floorLayerDic.
            clerkEty.SetParent(storeUI.floorLayerDic[floor][layer]);
            pos.y = -40f;
        }
        clerkEty.SetCurrPosition(pos);
        clerkEty.layerIndex = layer;
        clerkEty.floorIndex = floor;
        storeUI.AddEntityUpdateFun(clerkEty.floorIndex, clerkEty.ConfirmPositionToAssets);
    }
}
