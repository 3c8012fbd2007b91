/*
 * Runs the per-region advertising searches for new visitors, whose state lives in
 * GameManager.StoreOffice.regionAdvList. InitAdvData appends one entry per configured region. The
 * daily check resolves at most one entry marked IsFinding and queues a success or failure popup.
 */
using System.Collections.Generic;
using UnityEngine;
public class OfficeAdvExecuteManager : BaseSingle<OfficeAdvExecuteManager>
{
	private GameManager gameMgr;

	public OfficeAdvExecuteManager ( ) : base ( )
	{
		this.gameMgr = BaseSingle<GameManager>.GetInstance ( );
	}

	public void InitAdvData ( )
	{
	    foreach (RegionVO regionVo in BaseSingle<ConfigManager>.GetInstance().regionDic.Values)
        {
            var dataVO = new StoreOfficeAdvData();
            dataVO.RegionId = regionVo.id;
            this.GetAdvDataList().Add(dataVO);
        }
	}

	public List<StoreOfficeAdvData> GetAdvDataList ( )
	{
		return this.gameMgr.StoreOffice.regionAdvList;
	}

	/// <summary>
	/// Returns the first entry with IsFinding set; any later one waits for another day.
	/// </summary>
	public bool HasFindingNewVisitor (out StoreOfficeAdvData advDA)
	{
		advDA = null;
	    foreach (var dataVO in this.GetAdvDataList())
	    {
	        if (dataVO.IsFinding)
	        {
	            advDA = dataVO;
	            return true;
	        }
	    }
		return false;
	}

	public StoreOfficeAdvData GetStoreOfficeAdvData (int regionID)
	{
	    foreach (var dataVO in this.GetAdvDataList())
	    {
	        if (dataVO.RegionId == regionID)
	        {
	            return dataVO;
	        }
	    }
		return null;
	}

	public void CheckAdvVisitorInNewDay ( )
	{
	    StoreOfficeAdvData advDa = null;
		if (!this.HasFindingNewVisitor(out advDa))
			return;

		// The flag is cleared before the clerk check. Without a clerk in that job, the search ends
		// with no visitor and no popup.
		advDa.IsFinding = false;
		int visitorID = -1;
		ClerkData mgrDA;
		if (!BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席公关官, out mgrDA))
			return;
		// Int Random.Range gives 0 to 99 and the test is inclusive, so SearchRate 30 succeeds for
		// 31 of the 100 values.
		if (UnityEngine.Random.Range(0, 100) <= advDa.SearchRate)
			visitorID = advDa.FindNewVisitor();
		// A visitorID of -1 means no visitor was found, either from a failed roll or from
		// FindNewVisitor.
		if (visitorID != -1)
		{
			BaseSingle<VisitorManager>.GetInstance().AddNewVisitor(visitorID);
			new GameFunctionBufferEventData
			{
				buffName = "OfficeAdvExecuteManager line:159",
				buffFun = fun => {
					ShowFindVisitorSuccessUI.ShowShowFindVisitorSuccessUI();
					ShowFindVisitorSuccessUI.OnComplete.AddListener(e => {
						ShowFindVisitorSuccessUI.OnComplete.RemoveAllListener();
						fun();
					});
				}
			}.Send();
			new GameFunctionBufferEventData
			{
				buffName = "OfficeAdvExecuteManager line:159",
				buffFun = fun => {
					ShowTipEffUI.ShowNewVisitor(BaseSingle<ConfigManager>.GetInstance().GetVisitorVO(visitorID));
					ShowTipEffUI.OnConfirm.AddListener(e => {
						ShowTipEffUI.OnConfirm.RemoveAllListener();
						fun();
					});
				}
			}.Send();
		}
		else
		{
			new GameFunctionBufferEventData
			{
				buffName = "OfficeAdvExecuteManager line:159",
				buffFun = fun => {
					ShowFindVisitorFailUI.ShowShowFindVisitorFailUI();
					ShowFindVisitorFailUI.OnComplete.AddListener(e => {
						ShowFindVisitorFailUI.OnComplete.RemoveAllListener();
						fun();
					});
				}
			}.Send();
		}
	}
}
