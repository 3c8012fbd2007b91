/*
 * Acts as the root of the fair screen: it builds four lanes from the children lane1 to lane4,
 * creates the store and visitor managers bound to itself and keeps fixed position tables keyed by
 * small integers. It forwards the fair lifecycle (InitFairData, CleanFairData, StartFair,
 * StopFair) to both managers and every lane, and forwards Update to the two managers. Its
 * background button broadcasts FAIR_OBJECT_CLICK with the whole screen as "UI".
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FairStoreUI : BaseUI
{
    /// <summary>
    /// 动态UI层
    /// </summary>
    public RectTransform streetLayer;
    /// <summary>
    /// 动态UI提示层
    /// </summary>
    public RectTransform tipsLayer;

    /// <summary>
    /// 按钮
    /// </summary>
    private Button btn;
    /// <summary>
    /// 所有车道
    /// </summary>
    public List<FairStoreLaneUI> laneList;


    /// <summary>
    /// 所有店员展架保存货箱的Y位置
    /// </summary>
    public Dictionary<int, float> clerkShelfPosYDic;
    /// <summary>
    /// 所有顾客展架保存货箱的Y位置
    /// </summary>
    public Dictionary<int, float> visitorShelfPosYDic;
    /// <summary>
    /// 所有收银台上的货箱位置
    /// </summary>
    public Dictionary<int, float> counterPosXDic;
    /// <summary>
    /// 所有物品在货箱里面的坐标x
    /// </summary>
    public Dictionary<int, float> casePropsPosXDic;
    /// <summary>
    /// 所有收款确认对话框的坐标x
    /// </summary>
    public Dictionary<int, float> paymentPosXDic;
    /// <summary>
    /// 所有传单高亮提示的坐标x
    /// </summary>
    public Dictionary<int, float> sendLeafletsPosXDic;

    /// <summary>
    /// 店长管理层
    /// </summary>
    public FairStoreMgr storeMgr;

    /// <summary>
    /// 顾客管理层
    /// </summary> 
    public FairVisitorMgr visitorMgr;

    public FairStoreUI(GameObject _assets) : base(_assets)
    {}

    #region InitUI
    /// <summary>
    /// 初始化UI
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        streetLayer = GetComponentByChild<RectTransform>("streetLayer");
        tipsLayer = GetComponentByChild<RectTransform>("tipsLayer");
        btn = GetComponentByChild<Button>("btn");

        laneList = new List<FairStoreLaneUI>();
        // Runs for i = 1 to 4, so the prefab must contain lane1 to lane4 or Find returns null and
        // ".gameObject" throws.
        for (int i = 1; i < 5; i++)
        {
            FairStoreLaneUI laneUI = new FairStoreLaneUI(transfrom.Find("lane" + i).gameObject);
            laneUI.ShowUI();
            laneList.Add(laneUI);
        }

        // laneList is already filled when the managers are constructed with this instance.
        storeMgr = new FairStoreMgr(this);
        visitorMgr = new FairVisitorMgr(this);

        // Each table has fixed keys, 0 to 3 here and 0 to 5 for casePropsPosXDic; reading any
        // other key through the indexer throws KeyNotFoundException.
        clerkShelfPosYDic = new Dictionary<int, float>();
        clerkShelfPosYDic[0] = 268;
        clerkShelfPosYDic[1] = -132;
        clerkShelfPosYDic[2] = -62;
        clerkShelfPosYDic[3] = -56;

        visitorShelfPosYDic = new Dictionary<int, float>();
        visitorShelfPosYDic[0] = 247;
        visitorShelfPosYDic[1] = -154;
        visitorShelfPosYDic[2] = -81;
        visitorShelfPosYDic[3] = -76;

		// Counter, payment and leaflet tables alternate between two x values, one for even keys
		// and one for odd keys.
		counterPosXDic = new Dictionary<int, float>();
		counterPosXDic[0] = -205;
		counterPosXDic[1] = 234;
		counterPosXDic[2] = -205;
		counterPosXDic[3] = 234;

        casePropsPosXDic = new Dictionary<int, float>();
        casePropsPosXDic[0] = -6;
        casePropsPosXDic[1] = 110;
        casePropsPosXDic[2] = 250;
        casePropsPosXDic[3] = -330;
        casePropsPosXDic[4] = -194;
        casePropsPosXDic[5] = -70;

		paymentPosXDic = new Dictionary<int, float>();
        paymentPosXDic[0] = -189f;
        paymentPosXDic[1] = 199f;
        paymentPosXDic[2] = -189f;
        paymentPosXDic[3] = 199f;
        sendLeafletsPosXDic = new Dictionary<int, float>();
        sendLeafletsPosXDic[0] = -150f;
        sendLeafletsPosXDic[1] = 145f;
        sendLeafletsPosXDic[2] = -150f;
        sendLeafletsPosXDic[3] = 145f;
    }
    #endregion

    #region  显示隐藏处理
    public override void ShowUI()
    {
        base.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
    } 
    #endregion

    #region 事件监听处理
    /// <summary>
    /// 添加事件监听
    /// </summary>
    protected override void AddListener()
    {
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);
    }

    /// <summary>
    /// 删除事件监听
    /// </summary>
    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
    }

    /// <summary>
    /// 背景按钮按钮点击处理
    /// </summary>
    private void OnBtnClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Unlike the lane and crate clicks, this one carries the screen itself as "UI".
        EventData e = new EventData("FAIR_OBJECT_CLICK");
        e.SetParameter("UI", this);
        e.Send();
        e.CleanUp();
    } 
    #endregion


    /// <summary>
    /// 初始化店铺数据
    /// </summary>
    public void InitFairData()
    {
        storeMgr.InitFairData();
        visitorMgr.InitFairData();

        foreach (FairStoreLaneUI v in laneList)
        {
            v.InitFairData();
        }
    }

    public void CleanFairData()
    {

        storeMgr.CleanFairData();
        visitorMgr.CleanFairData();
        foreach (FairStoreLaneUI v in laneList)
        {
            v.CleanFairData();
        }
    }

    public void StartFair()
    {
        // Managers start before the lanes, and the background button is only wired once everything
        // else has started.
        storeMgr.StartFair();
        visitorMgr.StartFair();
        foreach (FairStoreLaneUI v in laneList)
        {
            v.StartFair();
        }
        AddListener();
    }

    public void StopFair()
    {
        storeMgr.StopFair();
        visitorMgr.StopFair();
        foreach (FairStoreLaneUI v in laneList)
        {
            v.StopFair();
        }
        RemoveListener();
    }

    /// <summary>
    /// 刷新帧
    /// </summary>
    public void Update()
    {
        // Store manager first, then visitor manager, each call.
        storeMgr.Update();
        visitorMgr.Update();
    }

    /// <summary>
    /// 隐藏场景
    /// </summary>
    public void HideEntity()
    {
        // Hides the visitor layers of every lane plus the street and tips layers; ShowEntity
        // restores exactly the same set.
        foreach (FairStoreLaneUI v in laneList)
        {
            v.HideEntity();
        }
        streetLayer.gameObject.SetActive(false);
        tipsLayer.gameObject.SetActive(false);
    }
    /// <summary>
    /// 启用场景
    /// </summary>
    public void ShowEntity()
    {
        foreach (FairStoreLaneUI v in laneList)
        {
            v.ShowEntity();
        }
        streetLayer.gameObject.SetActive(true);
        tipsLayer.gameObject.SetActive(true);
    }
}
