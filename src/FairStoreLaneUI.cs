/*
 * Shows one store lane of the fair: its name, sales count, heat bar, its row of crate items and
 * the layers that other code places characters and shelves into. SetData binds a
 * FairStoreEntityData, sets the data's assets to this lane, subscribes to its combo, sales and
 * heat events and rebuilds one FairStoreBoxItemUI per crate. InitFairData hides the crate row and
 * counters, and StartFair reveals them and starts listening for clicks and the broadcast highlight
 * events. Store 0's lane ignores clicks and highlights, and promo checks always read store 0's
 * waitToRobGuestList.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 店长主界面上每个部门的UI
/// </summary>
public class FairStoreLaneUI : BaseUI
{
    /// <summary>
    /// 顾客背架层
    /// </summary>
    public RectTransform visitorShelflayer;
    /// <summary>
    /// 店长背架层
    /// </summary>
    public RectTransform clerkShelflayer;
    /// <summary>
    /// 收银台层
    /// </summary>
    public RectTransform counterlayer;
    /// <summary>
    /// 顾客前架层
    /// </summary>
    public RectTransform visitorFrontlayer;
    /// <summary>
    /// 店员前架层
    /// </summary>
    public RectTransform clerkFrontlayer;
    /// <summary>
    /// 货箱面板
    /// </summary>
    private RectTransform itemCon;
    /// <summary>
    /// 名称
    /// </summary>
    private Text txt_name;
    /// <summary>
    /// 销售数量
    /// </summary>
    private Text txt_sale;
    /// <summary>
    /// 人气进度
    /// </summary>
    private Image img_heat;
    private GameObject select;
    private GameObject active;
    private Button btn;
    /// <summary>
    /// 抢客标志
    /// </summary>
    private Image img_promo;
    /// <summary>
    /// Crate views in the same order as fsEtyDA.boxList; rebuilt by RenderBoxItem.
    /// </summary>
    private List<FairStoreBoxItemUI> boxList;


    /// <summary>
    /// 连接数据
    /// </summary>
    public FairStoreEntityData fsEtyDA;

    public FairStoreLaneUI(GameObject _assets) : base(_assets)
    { }

    #region InitUI
    /// <summary>
    /// 初始化UI
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        visitorShelflayer = GetComponentByChild<RectTransform>("visitorShelflayer");
        clerkShelflayer = GetComponentByChild<RectTransform>("clerkShelflayer");
        counterlayer = GetComponentByChild<RectTransform>("counterlayer");
        visitorFrontlayer = GetComponentByChild<RectTransform>("visitorFrontlayer");
        clerkFrontlayer = GetComponentByChild<RectTransform>("clerkFrontlayer");
        itemCon = GetComponentByChild<RectTransform>("itemCon");
        btn = GetComponentByChild<Button>("shop");
        img_promo = GetComponentByChild<Image>("img_promo");
        img_promo.gameObject.SetActive(false);
        Transform frameTran = transfrom.Find("img_frame");
        txt_name = frameTran.Find("txt_name").GetComponent<Text>();
        txt_sale = frameTran.Find("txt_sale").GetComponent<Text>();
        img_heat = frameTran.Find("heatUI").Find("progress").GetComponent<Image>();

        Transform statusTran = transfrom.Find("shopStatus");
        select = statusTran.Find("select").gameObject;
        active = statusTran.Find("active").gameObject;
        boxList = new List<FairStoreBoxItemUI>();
    }
    #endregion

    #region  显示隐藏处理
    /// <summary>
    /// Showing or hiding does not touch listeners; they are added by StartFair and removed by
    /// StopFair.
    /// </summary>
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
        eventMgr.AddListener("FAIR_OBJECT_SHOW_ACTIVE", OnFairObjectShowActiveHandle);
        eventMgr.AddListener("FAIR_OBJECT_HIDE_ACTIVE", OnFairObjectHideActiveHandle);
    }

    /// <summary>
    /// 删除事件监听
    /// </summary>
    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
        eventMgr.RemoveListener("FAIR_OBJECT_SHOW_ACTIVE", OnFairObjectShowActiveHandle);
        eventMgr.RemoveListener("FAIR_OBJECT_HIDE_ACTIVE", OnFairObjectHideActiveHandle);
    }
    #endregion

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitFairData()
    {
        // Crate row, sales frame and heat frame stay hidden until StartFair.
        itemCon.gameObject.SetActive(false);
        txt_sale.transform.parent.gameObject.SetActive(false);
        img_heat.transform.parent.gameObject.SetActive(false);
    }

    public void CleanFairData()
    {
        // Unsubscribes from the bound data and drops it; the crate items in boxList are left in
        // place.
        if (fsEtyDA != null)
        {
            fsEtyDA.OnPropsComboChange.RemoveListener(OnPropsComboChangeHandle);
            fsEtyDA.OnSellCountChange.RemoveListener(OnSellCountChangeHandle);
            fsEtyDA.OnStoreHeatChange.RemoveListener(OnStoreHeatChangeHandle);
            fsEtyDA = null;
        }
    }

    public void StartFair()
    {
        itemCon.gameObject.SetActive(true);
        txt_sale.transform.parent.gameObject.SetActive(true);
        img_heat.transform.parent.gameObject.SetActive(true);
        AddListener();
    }

    public void StopFair()
    {
        RemoveListener();
    }

    private void OnBtnClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Clicks on store 0's lane are ignored; other lanes broadcast FAIR_OBJECT_CLICK with this
        // lane as "UI".
        if (fsEtyDA.storeIndex != 0)
        {
            EventData e = new EventData("FAIR_OBJECT_CLICK");
            e.SetParameter("UI", this);
            e.Send();
            e.CleanUp();
        }
    }

    private void OnFairObjectShowActiveHandle(EventData e)
    {
        // Only lanes of stores other than 0 react to the highlight broadcast.
        if (fsEtyDA.storeIndex != 0)
        {
            active.SetActive(true);
            FairStoreEntityData myMgrData = BaseSingle<FairManager>.GetInstance().GetFairStoreData(0);
            // The promo icon shows when this store is queued in store 0's waitToRobGuestList or is
            // already marked isRobGuest.
            if (myMgrData.waitToRobGuestList.IndexOf(fsEtyDA) != -1 
                || (fsEtyDA.storeIndex != 0 && fsEtyDA.isRobGuest ))
            {
                img_promo.gameObject.SetActive(true);
            }
        }
    }

    private void OnFairObjectHideActiveHandle(EventData e)
    {
        active.SetActive(false);
        select.SetActive(false);
        img_promo.gameObject.SetActive(false);
    }

    public void SetFairObjectSelect(bool boo)
    {
        select.SetActive(boo);
        active.SetActive(!boo);
    }


    public void SetData(FairStoreEntityData _fsEtyDA)
    {
        // Switching to a different data object unsubscribes the old one first, so only the current
        // store drives the refresh handlers.
        if (fsEtyDA != null && fsEtyDA != _fsEtyDA)
        {
            fsEtyDA.OnPropsComboChange.RemoveListener(OnPropsComboChangeHandle);
            fsEtyDA.OnSellCountChange.RemoveListener(OnSellCountChangeHandle);
            fsEtyDA.OnStoreHeatChange.RemoveListener(OnStoreHeatChangeHandle);
        }
        fsEtyDA = _fsEtyDA;
        fsEtyDA.assets = this;
        txt_name.text = fsEtyDA.oppVO.name;
        fsEtyDA.OnPropsComboChange.AddListener(OnPropsComboChangeHandle);
        fsEtyDA.OnSellCountChange.AddListener(OnSellCountChangeHandle);
        fsEtyDA.OnStoreHeatChange.AddListener(OnStoreHeatChangeHandle);
        // The heat bar, sales text and crate row are all drawn immediately instead of waiting for
        // the first change event.
        RefreshHeat();
        RefreshSellCount();
        RenderBoxItem();

    }

    private void OnPropsComboChangeHandle(EventData e)
    {
        // A combo change can affect any adjacent pair of crates, so every crate view re-checks its
        // combo icon.
        foreach (FairStoreBoxItemUI v in boxList)
        {
            v.RefreshComboLock();
        }
    }

    private void OnStoreHeatChangeHandle(EventData e)
    {
        RefreshHeat();
    }


    private void OnSellCountChangeHandle(EventData e)
    {
        RefreshSellCount();
    }

    /// <summary>
    /// 刷新门店人气
    /// </summary>
    public void RefreshHeat()
    {
        // Fraction of the maximum; storeHeat 30 with popMax 120 fills a quarter of the bar. Both
        // are cast to float so the division does not truncate to 0.
        img_heat.fillAmount = (float)fsEtyDA.storeHeat / (float)fsEtyDA.popMax;
    }

    /// <summary>
    /// 刷新店铺成功销售数量
    /// </summary>
    public void RefreshSellCount()
    {
        // Text from config key "11_30" followed by the count.
        txt_sale.text = BaseSingle<ConfigManager>.GetInstance().gameTextDic["11_30"] + fsEtyDA.sellCount;
    }

    /// <summary>
    /// 渲染货箱
    /// </summary>
    private void RenderBoxItem()
    {
        // Old crate views are cleaned up before new ones are made, so rebinding never stacks
        // duplicates.
        CleanBoxItem();
        FairStoreBoxItemUI _boxUI;
        bool isTrue = fsEtyDA.storeIndex == 0;
        List<FairStoreBoxEntityData> boxListDA = fsEtyDA.boxList;
        for (int i = 0; i < boxListDA.Count; i++)
        {
            if (isTrue == true)
            {
                _boxUI = FairStoreBoxItemUI.GetNewEntity();
            }
            else
            {
                _boxUI = FairStoreBoxItemUI.GetNewEntity2();
            }
            // ShowUI runs before SetData so the item's listeners are registered before it is
            // bound.
            _boxUI.ShowUI();
            _boxUI.SetData(boxListDA[i]);
            // worldPositionStays is false, so each item keeps its local layout under itemCon.
            _boxUI.transfrom.SetParent(itemCon, false);
            boxList.Add(_boxUI);
        }
    }


    public void RefreshPromoIocn()
    {
        FairStoreEntityData myMgrData = BaseSingle<FairManager>.GetInstance().GetFairStoreData(0);
        // Same condition as the highlight handler, but this also switches the icon off when
        // neither holds.
        if (myMgrData.waitToRobGuestList.IndexOf(fsEtyDA) != -1 
            || (fsEtyDA.storeIndex != 0 && fsEtyDA.isRobGuest))
        {
            img_promo.gameObject.SetActive(true);
        }
        else
        {
            img_promo.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 清理货箱
    /// </summary>
    private void CleanBoxItem()
    {
        // CleanUp on each item destroys its popUI, so these views cannot be reused after Clear.
        foreach (FairStoreBoxItemUI v in boxList)
        {
            v.CleanUp();
        }
        boxList.Clear();
    }
    /// <summary>
    /// 隐藏场景
    /// </summary>
    public void HideEntity()
    {
        // Only the visitor layers are toggled; the clerk and counter layers stay visible.
        visitorShelflayer.gameObject.SetActive(false);
        visitorFrontlayer.gameObject.SetActive(false);
    }
    /// <summary>
    /// 启用场景
    /// </summary>
    public void ShowEntity()
    {
        visitorShelflayer.gameObject.SetActive(true);
        visitorFrontlayer.gameObject.SetActive(true);
    }
}
