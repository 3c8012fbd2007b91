/*
 * Owns a fair's four store entities and drives them every frame. InitFairData rebuilds them from
 * FairManager's store data and binds each to a UI lane. StartFair starts every store and chains
 * their Update with a rank refresh into one delegate that Update calls; StopFair and CleanFairData
 * drop that delegate.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FairStoreMgr
{
	List<FairStoreEntity> storeList;
	FairManager fairMgr;
	public FairStoreUI storeUI;
	System.Action updateFun;
	float refreshInterval = 0;
	public FairStoreMgr(FairStoreUI _storeUI)
	{
		storeUI = _storeUI;
		storeList = new List<FairStoreEntity>();
		fairMgr = BaseSingle<FairManager>.GetInstance();
	}

	public void InitFairData()
	{
		CleanStoreEty();

		CreateStoreEty();
	}

	public void CleanFairData()
	{
		CleanStoreEty();
		updateFun = null;
	}

	public void StartFair()
	{
		foreach(var ety in storeList)
		{
			ety.StartFair();
			updateFun += ety.Update;
		}
		updateFun += RefreshRank;
		BaseSingle<EventManager>.GetInstance().AddListener("FAIR_OVER", OnFairOverHandle);

	}

	public void StopFair()
	{
		foreach(var ety in storeList)
		{
			ety.StopFair();
		}
		updateFun = null;
		BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_OVER", OnFairOverHandle);
	}

	void OnFairOverHandle(EventData e)
	{
		foreach(var ety in storeList)
		{
			ety.data.waitToPaymentVisitorList.Clear();
		}
	}

	public void Update()
	{
		if(updateFun != null)
		{
			updateFun();
		}
	}

	/// <summary>
	/// Refreshes at most once per second. The first call runs at once because the interval starts
	/// at 0.
	/// </summary>
	void RefreshRank()
	{
		refreshInterval -= Time.deltaTime;
		if(refreshInterval <= 0f)
		{
			refreshInterval = 1f;
			fairMgr.RefreshStoreRank();
		}

	}

	void CreateStoreEty()
	{
		var storeData = fairMgr.storeList;
		// Expects at least four stores and four lanes.
		for(int i = 0; i < 4;i++)
		{
			storeUI.laneList[i].SetData(storeData[i]);

			FairStoreEntity storeEty = new FairStoreEntity(storeData[i], this);
			storeList.Add(storeEty);
		}
	}

	void CleanStoreEty()
	{
		foreach(var ety in storeList)
		{
			ety.CleanUp();
		}
		storeList.Clear();
	}

	public float GetStoreBoxPos(int _storeIndex, int _boxIndex)
	{
		// Odd stores read entries 3 further on; for example, store 1 with box 0 reads key 3.
		if(_storeIndex % 2 == 1)
		{
			_boxIndex += 3;
		}

		return storeUI.casePropsPosXDic[_boxIndex];
	}
}
