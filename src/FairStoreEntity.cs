/*
 * Represents one store in a fair: its data, clerks, checkout counter and execute manager, plus a
 * deploy manager for every store but index 0. StartFair places each clerk on its own store's
 * counter layer and hooks the clerk updates, then the execute manager, into behaviorFun, so each
 * frame clerks run before the manager. SetClerkLayer moves a clerk between a store's shelf,
 * counter and front layers. ChangeBehavior swaps pooled store behaviors the same way clerks swap
 * theirs. StopFair unhooks everything; CleanUp also releases the clerks and the counter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FairStoreEntity
{
    public FairStoreEntityData data;
    public FairStoreMgr mgr;
    public FairStoreDeployMgr deployMgr;
    public FairStoreExecuteMgr executeMgr;
    public List<FairClerkEntity> clerkList;
    public FairStoreCounterEntity counterEty;
    private BaseFairStoreBehavior currBehavior;
    private Action behaviorFun;
    public FairStoreEntity(FairStoreEntityData _data,FairStoreMgr _mgr)
    {
        data = _data;
        mgr = _mgr;
        clerkList = new List<FairClerkEntity>();
        CreateClerk();
        counterEty = new FairStoreCounterEntity(this);
        // Store 0 never gets a deploy manager, so it never plans attacks; StartFair and StopFair
        // check for null.
        if(data.storeIndex != 0)
        {
            deployMgr = new FairStoreDeployMgr(this);
        }      
        executeMgr = new FairStoreExecuteMgr(this);
    }
    /// <summary>
    /// 创建店员
    /// </summary>
    private void CreateClerk()
    {
        // Any existing clerks are cleaned up first, and each new clerk takes its move speed from
        // its own data.
        CleanClerk();
        FairClerkEntity _clerk;
        ClerkData _da;
        for(int i = 0; i < data.clerkList.Count; ++i)
        {
            _da = data.clerkList[i];
            _clerk = new FairClerkEntity(_da, this);
            _clerk.moveSpeed = ClerkFormulaUtility.StoreClerkMoveSpeed(_da);
            clerkList.Add(_clerk);
        }
    }
    public void SetClerkLayer(FairClerkEntity clerkEty, int storeIndex, int layerIndex)
    {
        FairStoreLaneUI ui = BaseSingle<FairManager>.GetInstance().GetFairStoreData(storeIndex).assets;
        Vector2 pos = clerkEty.transform.anchoredPosition;
        pos.y = 0;
        int rota = -1;
        // Odd store indices mirror x: layer 0 puts the clerk at -440 for odd stores and 440 for
        // even ones, and layer 1 at 440 for odd and -440 for even.
        if(storeIndex % 2 == 1)
        {
            rota = 1;
        }
        if (layerIndex == 0)
        {
            clerkEty.SetParent(ui.clerkShelflayer);
            // Shelf y comes from the store UI. The counter layer keeps y at 0, and any other layer
            // uses y 50 and keeps the current x.
            pos.y = mgr.storeUI.clerkShelfPosYDic[storeIndex];
            pos.x = -440 * rota;
        }
        else if (layerIndex == 1)
        {
            clerkEty.SetParent(ui.counterlayer);
            pos.x = 440 * rota;
        }
        else
        {
            clerkEty.SetParent(ui.clerkFrontlayer);
            pos.y = 50;
        }
        clerkEty.transform.anchoredPosition = pos;
        // The clerk's indices are updated only after the move; FCShelvesBehavior reads them to
        // decide whether it must relayer.
        clerkEty.storeIndex = storeIndex;
        clerkEty.layerIndex = layerIndex;
    }

    /// <summary>
    /// 改变行为状态
    /// </summary>
    public void ChangeBehavior(FairStoreBehaviorType type)
    {
        if (currBehavior != null)
        {
            if (currBehavior.type == type)
            {
                return;
            }
            behaviorFun -= currBehavior.Update;
            currBehavior.ExitBehavior();
            BaseFairStoreBehavior.RecoveryBehavior(currBehavior);
        }
        currBehavior = BaseFairStoreBehavior.GetBehavior(type);
        behaviorFun += currBehavior.Update;
        currBehavior.EnterBehavior(this);
    }
    public void StartFair()
    {
        foreach(FairClerkEntity item in clerkList)
        {
            behaviorFun += item.Update;
            SetClerkLayer(item, data.storeIndex, 1);
        }
        executeMgr.StartFair();

        if(deployMgr != null)
        {
            deployMgr.StartFair();
        }
        behaviorFun += executeMgr.Update;
    }
    public void StopFair()
    {
        if (currBehavior != null)
        {
            currBehavior.ExitBehavior();
            BaseFairStoreBehavior.RecoveryBehavior(currBehavior);
            currBehavior = null;
        }

        if (deployMgr != null)
        {
            deployMgr.StopFair();
        }
        executeMgr.StopFair();
        // Clearing behaviorFun also drops every clerk and execute-manager update hooked in
        // StartFair.
        behaviorFun = null;
    }
    public void Update()
    {
        if(behaviorFun != null)
        {
            behaviorFun();
        }
    }
    private void CleanClerk()
    {
        foreach(var item in clerkList)
        {
            item.CleanUp();
        }
        clerkList.Clear();
    }
    public void CleanUp()
    {
        CleanClerk();
        if(currBehavior != null)
        {
            currBehavior.ExitBehavior();
            BaseFairStoreBehavior.RecoveryBehavior(currBehavior);
            currBehavior = null;
        }
        data = null;
        mgr = null;
        behaviorFun = null;
        deployMgr = null;
        executeMgr = null;
        clerkList = null;
        counterEty.CleanUp();
        counterEty = null;
    }
}
