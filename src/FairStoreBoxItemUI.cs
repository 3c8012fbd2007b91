/*
 * Drives one crate slot in a fair store lane: it shows the crate, its product icon, the opening
 * progress bar and the overlay icons for the highlighted or selected state. SetData binds a
 * FairStoreBoxEntityData, sets that data's itemUI to this view and re-renders whenever the data
 * raises OnPropsChange. The broadcast events FAIR_OBJECT_SHOW_ACTIVE and FAIR_OBJECT_HIDE_ACTIVE
 * switch the highlight and the fix, fist and name overlays. Clicking the crate broadcasts
 * FAIR_OBJECT_CLICK only for crates that pass the store-specific checks. Store 0 is treated
 * differently throughout, and the fix and destruction queues are always read from store 0's data.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 条目UI
/// </summary>
public class FairStoreBoxItemUI : BaseUI
{
    /// <summary>
    /// 货箱
    /// </summary>
    public Button img_case;
    /// <summary>
    /// 是否解锁提示图标
    /// </summary>
    private Image img_combo;

    /// <summary>
    /// Child "ani_Blink" of img_combo; RefreshComboLock shows it only when the combo level is above
    /// 1.
    /// </summary>
    private GameObject comboBlinkObj;
    /// <summary>
    /// 品牌logo
    /// </summary>
    private Image img_bg;
    /// <summary>
    /// 大小等级图标
    /// </summary>
    private Image img_icon;
    /// <summary>
    /// 包装盒
    /// </summary>
    public GameObject box;
    /// <summary>
    /// 维修图标
    /// </summary>
    private Image img_fix;
    /// <summary>
    /// 拳头图标
    /// </summary>
    private Image img_fist;
    /// <summary>
    /// 货箱选中状态
    /// </summary>
    private GameObject select;
    /// <summary>
    /// 货箱启用状态
    /// </summary>
    private GameObject active;
    /// <summary>
    /// 物品气泡提示
    /// </summary>
    private PopProcessUI popUI;
    /// <summary>
    /// 物品名字提示
    /// </summary>
    private TalkUI propsName;
    /// <summary>
    /// 商店数量对话
    /// </summary>
    private Text txt_num;
    /// <summary>
    /// 连接数据
    /// </summary>
    public FairStoreBoxEntityData boxEtyDA;
    /// <summary>
    /// Progress bar created per item in InitUI; OpenBox shows and fills it while a crate is being
    /// opened.
    /// </summary>
    private SliderUI sldUI;
    #region 构造/帧循环/皮肤渲染
    /// <summary>
    /// Instantiates a fresh copy of the prefab from Resources; FairStoreLaneUI uses this one for
    /// store 0 and GetNewEntity2 for all other stores.
    /// </summary>
    public static FairStoreBoxItemUI GetNewEntity()
	{
        return new FairStoreBoxItemUI((GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/FairBoxItemUI_own")));
	}

    public static FairStoreBoxItemUI GetNewEntity2()
    {
        return new FairStoreBoxItemUI((GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/FairBoxItemUI_other")));
    }

    public FairStoreBoxItemUI(GameObject _assets) : base(_assets)
	{}

	/// <summary>
	/// 初始化UI
	/// </summary>
	protected override void InitUI()
	{
		base.InitUI();
		img_icon = GetComponentByChild<Image>("img_icon");
        img_bg = GetComponentByChild<Image>("img_bg");

        // transform.Find returns null for a missing child, so ".gameObject" throws; box, select,
        // active, PopProcessUI and select/point must exist in the prefab. img_fix and img_fist are
        // null-checked wherever they are used.
        box = transfrom.Find("box").gameObject;
        img_fix = GetComponentByChild<Image>("img_fix");
        img_fist = GetComponentByChild<Image>("img_fist");
        img_case = GetComponentByChild<Button>("img_case");

        img_combo = GetComponentByChild<Image>("img_combo");
        comboBlinkObj = img_combo.transform.Find("ani_Blink").gameObject;
        txt_num = GetComponentByChild<Text>("txt_num");
        select = transfrom.Find("select").gameObject;
		active = transfrom.Find("active").gameObject;
        popUI = new PopProcessUI(transfrom.Find("PopProcessUI").gameObject);
        propsName = new TalkUI(select.transform.Find("point").gameObject);

        // Overlays start hidden and are only switched on by the active/select events or by the
        // Refresh methods.
        img_combo.gameObject.SetActive(false);
        select.SetActive(false);
        active.SetActive(false);
        txt_num.gameObject.SetActive(false);
        //计数提示
        sldUI = SliderUI.GetNewEntity();
        // The bar becomes a child of this item, so its scale and anchoredPosition (0, 30) are
        // relative to the crate.
        sldUI.SetParent(transfrom);
        sldUI.transfrom.localScale = new Vector3(0.6f,0.8f,1);
        sldUI.transfrom.anchoredPosition = new Vector2(0, 30);
        sldUI.HideUI();
    }

	#endregion

	#region 显示隐藏处理
	public override void ShowUI()
	{
		base.ShowUI();
        // Click and broadcast listeners exist only while the item is shown.
        AddListener();
    }

	public override void HideUI()
	{
        base.HideUI();
        RemoveListener();
        // Drops the data subscription and the binding, so a hidden item no longer re-renders on
        // OnPropsChange; SetData must run again before reuse.
        if (boxEtyDA != null) { boxEtyDA.OnPropsChange.RemoveListener(OnPropsChangeHandle); }
        boxEtyDA = null;
        sldUI.HideUI();
    }
    #endregion

    #region 事件监听处理

    /// <summary>
    /// 添加事件监听
    /// </summary>
    protected override void AddListener()
	{
		// Removing first keeps one registration per handler even if ShowUI runs twice in a row.
		RemoveListener();
        img_case.onClick.AddListener(OnBtnClickHandle);
        eventMgr.AddListener("FAIR_OBJECT_SHOW_ACTIVE", OnFairObjectShowActiveHandle);
        eventMgr.AddListener("FAIR_OBJECT_HIDE_ACTIVE", OnFairObjectHideActiveHandle);
    }

    /// <summary>
    /// 删除事件监听
    /// </summary>
    protected override void RemoveListener()
	{
        img_case.onClick.RemoveListener(OnBtnClickHandle);
        eventMgr.RemoveListener("FAIR_OBJECT_SHOW_ACTIVE", OnFairObjectShowActiveHandle);
        eventMgr.RemoveListener("FAIR_OBJECT_HIDE_ACTIVE", OnFairObjectHideActiveHandle);
    }

	/// <summary>
	/// Store 0 crates are clickable whenever isInComplete is true; other stores also require
	/// isDestroy to be false. The click is broadcast with this item as the "UI" parameter.
	/// </summary>
	private void OnBtnClickHandle()
	{
        UITools.PlayBtnClickSFX();
        bool isOption = false;
        if (boxEtyDA.storeIndex == 0)
        {
            if (boxEtyDA.isInComplete == true)
            {
                isOption = true;
            }
        }
        else
        {
            if (boxEtyDA.isInComplete == true && boxEtyDA.isDestroy == false)
            {
                isOption = true;
            }
        }
        if (isOption)
        {
            EventData e = new EventData("FAIR_OBJECT_CLICK");
            e.SetParameter("UI", this);
            e.Send();
            // The event object is cleaned up right after Send, so receivers must read "UI" during
            // the call.
            e.CleanUp();
        }
    }

    private void OnFairObjectShowActiveHandle(EventData e)
    {

        // Highlight is switched on first, and individual branches below switch it back off for
        // crates that cannot be acted on.
        active.SetActive(true);
        // Always store 0's data, whose waitToDestructionBoxList is checked below for crates of
        // other stores.
        FairStoreEntityData myMgrData = BaseSingle<FairManager>.GetInstance().GetFairStoreData(0);
        if (boxEtyDA.storeIndex == 0)
        {
            if (boxEtyDA.isInComplete == false)
            {
                // An incomplete crate in store 0 gets the fix icon instead of the highlight.
                if (img_fix != null)
                {
                    img_fix.gameObject.SetActive(true);
                }
                active.SetActive(false);
            }
            else
            {
                if (boxEtyDA.HasProps())
                {
                    // A complete store 0 crate holding a product shows the heat bubble, the
                    // product name and the count text, which is left empty here.
                    popUI.ShowUI();
                    int levelHeat = boxEtyDA.Heat;
                    popUI.SetPop(levelHeat);
                    propsName.SetTalkString(boxEtyDA.fpiDA.pVO.name, 30, 10);
                    txt_num.gameObject.SetActive(true);
                    txt_num.text = "";
                }
                else
                {
                    // With no product, the name bubble shows the text configured under key
                    // "11_28".
                    propsName.SetTalkString(BaseSingle<ConfigManager>.GetInstance().gameTextDic["11_28"], 30, 10);
                }
            }
        }
        else
        {
            propsName.SetTalkString(BaseSingle<ConfigManager>.GetInstance().gameTextDic["11_29"], 30, 10);
            if (boxEtyDA.isInComplete == false)
            {
                active.SetActive(false);
            }
            else
            {
                // A complete crate in another store loses its highlight and shows the fist icon if
                // it is queued in store 0's destruction list or already destroyed.
                if (myMgrData.waitToDestructionBoxList.IndexOf(boxEtyDA) != -1 || boxEtyDA.isDestroy == true)
                {
                    if (img_fist != null)
                    {
                        img_fist.gameObject.SetActive(true);
                    }
                    active.SetActive(false);
                }
            }
        }
    }

	/// <summary>
	/// Undoes every overlay the show handler can switch on; the progress bar is not touched here.
	/// </summary>
	private void OnFairObjectHideActiveHandle(EventData e)
	{

        if (img_fist != null)
        {
            img_fist.gameObject.SetActive(false);
        }
        if (img_fix != null)
        {
            img_fix.gameObject.SetActive(false);
        }
        active.SetActive(false);
		select.SetActive(false);
        popUI.HideUI();
        txt_num.gameObject.SetActive(false);
	}


    #endregion 

    #region 数据处理
    /// <summary>
    /// Rebinding to a different data object unsubscribes from the old one first, so only the
    /// current data can trigger RenderView.
    /// </summary>
    public void SetData(FairStoreBoxEntityData _fsbEtyDA)
    {
        if (boxEtyDA != null && boxEtyDA != _fsbEtyDA)
        {
            boxEtyDA.OnPropsChange.RemoveListener(OnPropsChangeHandle);
        }
        boxEtyDA = _fsbEtyDA;
        // Back-reference from the data to this view.
        boxEtyDA.itemUI = this;
        boxEtyDA.OnPropsChange.AddListener(OnPropsChangeHandle);
        RenderView();
    }

    private void OnPropsChangeHandle(EventData e)
    {
        RenderView();
    }

    /// <summary>
    /// Rebuilds the crate from scratch: InitItem hides every part, then only the parts matching the
    /// data are switched back on. An empty crate (propsID -1) stays blank.
    /// </summary>
    public void RenderView()
    {
        InitItem();
        FairStoreEntityData myMgrData = BaseSingle<FairManager>.GetInstance().GetFairStoreData(boxEtyDA.storeIndex);
        if (boxEtyDA.isInComplete == false)
        {
            // An incomplete crate is drawn tilted 25 degrees about z; FixBox and InitItem reset
            // the rotation to zero.
            img_case.transform.localEulerAngles = new Vector3(0, 0, 25);
        }
        else
        {
            if (boxEtyDA.propsID != -1)
            {
                // Product info is looked up in the crate's own store data, by storeIndex.
                PropsVO VO = myMgrData.GetFairPropsInfoData(boxEtyDA.propsID).pVO;
                img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + VO.icon);

                img_icon.SetNativeSize(); 

                // The background reuses the product sprite, so both images share one size after
                // SetNativeSize.
                img_bg.sprite = img_icon.sprite;
                img_bg.SetNativeSize();

                // While the product is still in its box, only the box is visible; otherwise the
                // icon and background are visible.
                if (boxEtyDA.IsInBox)
                {
                    box.SetActive(true);
                    img_icon.gameObject.SetActive(false);
                    img_bg.gameObject.SetActive(false);
                }
                else
                {
                    img_icon.gameObject.SetActive(true);
                    img_bg.gameObject.SetActive(true);
                    box.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// 刷新破坏图标
    /// </summary>
    public void RefreshFistIocn()
    {
        // Only crates of stores other than 0 can show the fist, and only while they are in store
        // 0's waitToDestructionBoxList; store 0 crates always hide it.
        if (boxEtyDA.storeIndex != 0)
        {
            FairStoreEntityData myMgrData = BaseSingle<FairManager>.GetInstance().GetFairStoreData(0);
            if (myMgrData.waitToDestructionBoxList.IndexOf(boxEtyDA) != -1)
            {
                if (img_fist != null)
                {
                    img_fist.gameObject.SetActive(true);
                }
            }
            else
            {
                if (img_fist != null) { img_fist.gameObject.SetActive(false); }
            }
        }
        else
        {
            if (img_fist != null) { img_fist.gameObject.SetActive(false); }
        }
    }
    /// <summary>
    /// 刷新摆上商品的维修图标
    /// </summary>
    public void RefreshFixIocn()
    {
        // Only store 0 crates can show the fix icon: when queued in waitToFixBoxList or when isFix
        // is set.
        if (boxEtyDA.storeIndex == 0)
        {
            FairStoreEntityData myMgrData = BaseSingle<FairManager>.GetInstance().GetFairStoreData(0);
            if (myMgrData.waitToFixBoxList.IndexOf(boxEtyDA) != -1 || boxEtyDA.isFix == true)
            {
                if (img_fix != null)
                {
                    img_fix.gameObject.SetActive(true);
                }
            }
            else
            {
                if (img_fix != null) { img_fix.gameObject.SetActive(false); }
            }
        }
        else
        {
            if (img_fix != null) { img_fix.gameObject.SetActive(false); }
        }
    }
    /// <summary>
    /// 检测是否展示商品
    /// </summary>
    /// <param name="t">Time Delta</param>
    /// <returns></returns>
    public bool OpenBox(float t)
    {
        // The data's OpenBox(t) reports when opening is done; until then this method only updates
        // the progress bar, so it is meant to be called repeatedly.
        if (boxEtyDA.OpenBox(t))
        {
            sldUI.HideUI();
            FairStoreEntityData myMgrData = BaseSingle<FairManager>.GetInstance().GetFairStoreData(boxEtyDA.storeIndex);
            img_icon.gameObject.SetActive(true);
            img_bg.gameObject.SetActive(true);
            box.SetActive(false);
            if (myMgrData.storeIndex == 0)
            {
                
                // Store 0 gets a completion tip placed at the item's centre and handed straight to
                // RecoveryTipEntity with 1.
                RectTransform completeTip = StoreEntityTipsUI.GetCompleteTipEntity();
                completeTip.SetParent(transfrom);
                completeTip.anchoredPosition = Vector2.zero;
                completeTip.localScale = Vector3.one;
                StoreEntityTipsUI.RecoveryTipEntity(completeTip, 1);
            }
            BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_done");
            return true;
        }
        else
        {
            // The bar is shown once, on the first unfinished call.
            if (sldUI.isShow == false)
            {
                sldUI.ShowUI();
            }
            float alltime = ClerkFormulaUtility.StoreOpenBoxTime();
            // Fill is (alltime - shelfTime) / alltime; with alltime 10 and shelfTime 4 the bar
            // reads 0.6.
            sldUI.SetProgress((alltime - boxEtyDA.fpiDA.shelfTime) / alltime);
        }
        return false;
    }

    /// <summary>
    /// 维修完毕
    /// </summary>
    public void FixBox()
	{
        // Marks the crate repaired and complete and straightens it, but leaves the icons as they
        // are; a RenderView is needed to redraw the product.
        boxEtyDA.isFix = false;
        boxEtyDA.isInComplete = true;
        img_case.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// 初始化item视图
    /// </summary>
    public void InitItem()
    {
        // Resets everything RenderView and the active handlers may enable; img_combo and txt_num
        // are left alone.
        img_icon.gameObject.SetActive(false);
        img_bg.gameObject.SetActive(false);
        box.SetActive(false);
        if (img_fist != null)
        {
            img_fist.gameObject.SetActive(false);
        }
        if (img_fix != null)
        {
            img_fix.gameObject.SetActive(false);
        }
        
        active.SetActive(false);
        select.SetActive(false);
        popUI.HideUI();
        sldUI.HideUI();
        img_case.transform.localEulerAngles = Vector3.zero;
    }
    #endregion

    #region 其他处理
    /// <summary>
    /// 设置店长物品选项选中状态
    /// </summary>
    /// <param name="boo"></param>
    public void SetFairObjectSelect(bool boo)
	{
		// Selected and highlighted are mutually exclusive.
		select.SetActive(boo);
		active.SetActive(!boo);
	} 
    #endregion

    #region 数据销毁处理
    public override void CleanUp()
    {
        // popUI is nulled after cleanup, so the item cannot be shown again.
        popUI.CleanUp();
        popUI = null;
        RemoveListener();
        boxEtyDA = null;
        base.CleanUp();
    }
    #endregion

    /// <summary>
    /// 刷新解锁图标
    /// </summary>
    public void RefreshComboLock()
    {
            // Hidden first, so any path below that does not qualify leaves the combo icon off.
            img_combo.gameObject.SetActive(false);
            if (boxEtyDA != null)
            {
                if (boxEtyDA.propsID != -1)
                {
                FairStoreEntityData myMgrData = BaseSingle<FairManager>.GetInstance().GetFairStoreData(boxEtyDA.storeIndex);
                // Pairs this crate with the next crate by index in the same store, so the last
                // crate never shows a combo; boxIndex must match the crate's position in boxList.
                if (boxEtyDA.boxIndex < myMgrData.boxList.Count-1)
                {
                    FairStoreBoxEntityData boxEty = myMgrData.boxList[boxEtyDA.boxIndex + 1];
                    if (boxEty.IsActivity)
                    {
                        // Integer average of the two combo levels, truncated: levels 1 and 2 give
                        // 1 (icon "combo1", no blink), 2 and 3 give 2 (blinking), 0 and 1 give 0
                        // (hidden).
                        int circuitLevel = (boxEtyDA.PropsComboLV + boxEty.PropsComboLV) / 2;
                        if (circuitLevel>0)
                        {
                            img_combo.gameObject.SetActive(true);
                            img_combo.sprite = Resources.Load<Sprite>("Image/Icon/combo" + circuitLevel);
                            if (circuitLevel > 1)
                            {
                                comboBlinkObj.SetActive(true);
                            }
                            else
                            {
                                comboBlinkObj.SetActive(false);
                            }
                        }
                    }
                }
                }
            }
    }
}
