/*
 * Shows one store case slot on a floor and keeps that view in step with the slot's case record.
 * SetData binds a floor record and a case record, subscribes to the case's change events and calls
 * RenderView. RenderView picks the sprite for the guide-locked, floor-building, case-building,
 * built or empty state, and fills pooled box views when the case is a shelf. Store-wide events
 * turn the active and select highlights on and off. Selecting the slot lifts its highlight to the
 * front layer and clones "place" markers onto linked cases to show range effects. BuildingCase is
 * called each tick until the build finishes, then rerenders and raises tips; HideUI and CleanUp
 * undo the bindings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using System;
using System.Collections.Generic;


public class StoreCaseItemUI : BaseUI
{
    private RectTransform itemCon;
    private Button btn;
    private Image img_assets;
    private GameObject select;      //选中显示
    private GameObject active;      //没选中显示
    /// <summary>
    /// Empty-slot counterparts of select and active; SetStoreObjectSelect and
    /// RefreshStoreObjectSelect choose between the two pairs by HasCase.
    /// </summary>
    private GameObject selectEmpty;      //选中显示
    private GameObject activeEmpty;
    /// <summary>
    /// Label built on select's "point" child, so the case name is only visible while select is;
    /// RenderView sets its text only when the slot has a case.
    /// </summary>
    private TalkUI caseName;

    /// <summary>
    /// Both animation objects are found by child name in InitUI and start inactive; RenderView
    /// switches ani_using off on every render and InitItem switches ani_building off.
    /// </summary>
    public GameObject ani_building;
    public GameObject ani_using;

    /// <summary>
    /// Box views of the current shelf, filled by index in RenderBoxItem and handed back to the pool
    /// by CleanBoxItem at the start of every render.
    /// </summary>
    public List<StoreCaseBoxItemUI> boxItemList;
    /// <summary>
    /// Case record bound by SetData; while bound, its itemUI points back at this view, which
    /// CreateCaseEffectTip on other slots uses to reach this view's "place" child.
    /// </summary>
    public StoreInsideCaseEntityData sicEtyDA;
    private StoreFloorEntityData sfEtyDA;
    /// <summary>
    /// Build progress bar, hidden until BuildingCase reports an unfinished build and hidden again
    /// by RenderView.
    /// </summary>
    private SliderUI sldUI;

    /// <summary>
    /// Queue of combo definitions that contain a given props id, filled by ShowPropsComboEffTip and
    /// drained by the runner handler.
    /// </summary>
    private List<PropsComboVO> prospComboList;
    /// <summary>
    /// Cloned "place" markers made while this slot is selected; HideCaseEffectTip destroys them.
    /// </summary>
    private List<GameObject> caseEffectTip; //效果提示
    private GameRunner propsComboEffectTipRunner;

    /// <summary>
    /// Loads and instantiates the prefab from Resources on every call and wraps it in a new view;
    /// nothing here reuses an earlier instance.
    /// </summary>
    public static StoreCaseItemUI GetNewEntity()
    {
        GameObject ass = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StoreCaseItemUI"));
        return new StoreCaseItemUI(ass);
    }
    public StoreCaseItemUI(GameObject _assets) : base(_assets)
    {

    }

    /// <summary>
    /// Children are looked up by name, so the prefab must contain propsCon, select, active,
    /// selectEmpty, activeEmpty, anibuilding, ani_using and select/point; Transform.Find returns
    /// null for a missing child and the following .gameObject then throws.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        itemCon = GetComponentByChild<RectTransform>("propsCon");
        btn = gameObject.GetComponent<Button>();
        img_assets = GetComponentByChild<Image>("img_assets");
        boxItemList = new List<StoreCaseBoxItemUI>();
        select = transfrom.Find("select").gameObject;
        active = transfrom.Find("active").gameObject;
        selectEmpty = transfrom.Find("selectEmpty").gameObject;
        activeEmpty = transfrom.Find("activeEmpty").gameObject;
        ani_building = transfrom.Find("anibuilding").gameObject;
        ani_using = transfrom.Find("ani_using").gameObject;

        caseName = new TalkUI(select.transform.Find("point").gameObject);
        // The slider sits 50 units above the slot's pivot and stays hidden until a build is in
        // progress.
        sldUI = SliderUI.GetNewEntity();
        sldUI.SetParent(transfrom);
        sldUI.transfrom.anchoredPosition = new Vector2(0, 50);
        sldUI.HideUI();

        this.ani_using.SetActive(false);
        this.ani_building.SetActive(false);

        // Must run during init, because HideCaseEffectTip, ShowPropsComboEffTip and CleanUp use
        // the lists and runner it creates.
        InitComboEffect();
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // Store events and the button are only listened to while the view is shown.
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        // Unbinding here stops a hidden view from rerendering on case changes and from being found
        // through itemUI. SetData must be called again before the next ShowUI, since the event
        // handlers read sicEtyDA and sfEtyDA without a null check.
        RemoveListener();

        if (sicEtyDA != null)
        {
            sicEtyDA.itemUI = null;
            sicEtyDA.OnPropsComboChange.RemoveListener(OnPropsComboChangeHandle);
            sicEtyDA.OnCaseChange.RemoveListener(OnCaseChangeHandle);
            sicEtyDA = null;
        }
        sfEtyDA = null;
        sldUI.HideUI();
    }

    protected override void AddListener()
    {
        // Removing first keeps repeated ShowUI calls from registering each handler more than once.
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);
        eventMgr.AddListener("STORE_OBJECT_SHOW_ACTIVE", OnStoreObjectShowActiveHandle);
        eventMgr.AddListener("STORE_OBJECT_HIDE_ACTIVE", OnStoreObjectHideActiveHandle);
        eventMgr.AddListener("REFRESH_STORE_CASE_VIEW", this.OnRefreshCaseViewHandle);
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
        eventMgr.RemoveListener("STORE_OBJECT_SHOW_ACTIVE", OnStoreObjectShowActiveHandle);
        eventMgr.RemoveListener("STORE_OBJECT_HIDE_ACTIVE", OnStoreObjectHideActiveHandle);
        eventMgr.RemoveListener("REFRESH_STORE_CASE_VIEW", this.OnRefreshCaseViewHandle);
    }

    /// <summary>
    /// Only slots without a case react. The sprite name is compared before and after rerendering;
    /// when it held "guideLock" and has changed, the slot has just been unlocked. For example,
    /// caseIndex 3 loads ani_emptyCaseUnlock1, which is destroyed after 0.45 s. IndexOf is
    /// case-sensitive, so the "guidelock-active" sprite set on long press does not match.
    /// </summary>
    private void OnRefreshCaseViewHandle(EventData e)
    {
        if (sicEtyDA.HasCase() == false)
        {
            string old = this.img_assets.sprite.name;
            this.RenderView();
            if (old.IndexOf("guideLock")!=-1 && img_assets.sprite.name!=old)
            {
                //播放特效解锁
                var unlockAni = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/ani_emptyCaseUnlock" + sicEtyDA.caseIndex % 2),
                    this.transfrom);
                GameObject.Destroy(unlockAni, 0.45f);
                BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_break");
            }
        }
    }

    /// <summary>
    /// Broadcasts the click with this view as the "UI" parameter; selection itself is handled by
    /// whoever listens for STORE_OBJECT_CLICK.
    /// </summary>
    private void OnBtnClickHandle()
    {
        UITools.PlayBtnClickSFX();
        EventData evt = new EventData("STORE_OBJECT_CLICK");
        evt.SetParameter("UI", this);
        evt.Send();
        evt.CleanUp();
    }

    private void OnStoreObjectShowActiveHandle(EventData e)
    {
        // The highlight needs the bound floor record to be idle and the guide to be open. If the
        // guide is open but the floor is building, nothing changes; if the guide is closed, the
        // pressed lock sprite is shown instead.
        if (sfEtyDA.IsBuilding == false && IsGuideOpen)
        {
            if (sicEtyDA.HasCase())
            {
                active.SetActive(true);
            }
            else
            {
                activeEmpty.SetActive(true);
            }
        }
        else
        {
            if (IsGuideOpen == false)
            { //未开启 显示未开启形象的长按效果
                img_assets.sprite = Resources.Load<Sprite>("Image/CaseBuilding/guidelock-active" + sicEtyDA.caseIndex % 2);
            }
        }
    }

    private void OnStoreObjectHideActiveHandle(EventData e)
    {
        active.SetActive(false);
        select.SetActive(false);
        activeEmpty.SetActive(false);
        selectEmpty.SetActive(false);
        // Select objects may have been moved onto the front layer by SetStoreObjectSelect; they
        // are put back under this view, keeping their world position, before any later reselect.
        select.transform.SetParent(transfrom, true);
        selectEmpty.transform.SetParent(transfrom, true);
        HideCaseEffectTip();
        if (IsGuideOpen == false)
        { //未开启 显示未开启形象
            // Restores the plain lock sprite that replaced the pressed one from the show-active
            // handler, picked by caseIndex parity.
            img_assets.sprite = Resources.Load<Sprite>("Image/CaseBuilding/guideLock" + sicEtyDA.caseIndex % 2);
        }
    }

    //初始化道具UI
    public void InitItem()
    {
        // Resets only the visuals; bindings, boxes and tips are left untouched.
        img_assets.sprite = Resources.Load<Sprite>("Image/CaseBuilding/lock");
        ani_building.SetActive(false);
    }

    //设置当前工作容器的数据信息
    public void SetData(StoreFloorEntityData _sfEtyDA, StoreInsideCaseEntityData _sicEtyDA)
    {
        // When a different record is bound, the old one is unsubscribed first so its changes no
        // longer rerender this view. Rebinding the same record skips that removal.
        if (sicEtyDA != null && sicEtyDA != _sicEtyDA)
        {
            sicEtyDA.OnPropsComboChange.RemoveListener(OnPropsComboChangeHandle);
            sicEtyDA.OnCaseChange.RemoveListener(OnCaseChangeHandle);
        }

        sfEtyDA = _sfEtyDA;
        sicEtyDA = _sicEtyDA;
        sicEtyDA.OnPropsComboChange.AddListener(OnPropsComboChangeHandle);
        sicEtyDA.OnCaseChange.AddListener(OnCaseChangeHandle);
        // Set before RenderView so that other slots can find this view through the record as soon
        // as it is drawn.
        sicEtyDA.itemUI = this;

        RenderView();
    }

    private void OnCaseChangeHandle(EventData e)
    {
        RenderView();
    }

    private void OnPropsComboChangeHandle(EventData e)
    {
        // A combo change only updates lock marks on the existing boxes; it does not rebuild them.
        RefreshCasePropsComboLock();
    }

    //渲染界面
    private void RenderView()
    {
        // Boxes and tip clones from the last render are released first, so a slot that stopped
        // being a shelf shows no stale items.
        CleanBoxItem();
        HideCaseEffectTip();
        //判断有没有解锁
        if (IsGuideOpen == false)
        {
            //未开启 显示未开启形象
            img_assets.sprite = Resources.Load<Sprite>("Image/CaseBuilding/guideLock" + sicEtyDA.caseIndex % 2);
        }
        else if (IsFloorBuilding)
        {
            // A building floor shows every slot with the same guide-lock art, whatever its own
            // case state.
            img_assets.sprite = Resources.Load<Sprite>("Image/CaseBuilding/guideLock" + sicEtyDA.caseIndex % 2);
        }
        else
        {
            if (sicEtyDA.HasCase())
            {
                //建设中
                if (sicEtyDA.IsBuilding == true)
                {
                    img_assets.sprite = Resources.Load<Sprite>("Image/CaseBuilding/building");
                }
                else
                {
                    //容器状态显示
                    var vo = sicEtyDA.sciDA.caseVO;
                    // The built case's art is named by its case definition's assets field under
                    // Image/CaseBuilding.
                    img_assets.sprite = Resources.Load<Sprite>("Image/CaseBuilding/" + vo.assets);

                    //显示容器盒子
                    if (sicEtyDA.IsShelf == true)
                    {
                        RenderBoxItem();
                    }
                }
                // Runs for both building and built cases, so the name is ready whenever select is
                // shown.
                caseName.SetTalkString(sicEtyDA.sciDA.caseVO.name, 20, 10);
            }
            else
            {
                //锁定状态显示
                img_assets.sprite = Resources.Load<Sprite>("Image/CaseBuilding/lock");
            }
        }
        // The sprites differ in size, so the image is resized to the new sprite after every
        // choice.
        img_assets.SetNativeSize();
        ani_using.SetActive(false);
        sldUI.HideUI();
    }

    private void RefreshCasePropsComboLock()
    {
        // Each box refreshes its own combo lock state.
        foreach (StoreCaseBoxItemUI item in boxItemList)
        {
            item.RefreshComboLock();
        }
    }

    //渲染盒子容器
    private void RenderBoxItem()
    {
        StoreCaseBoxItemUI item;
        // The cast relies on IsShelf, checked by the caller, meaning the function is a shelf
        // function; otherwise fData is null and the loop throws.
        SCBaseShelfFunctionData fData = sicEtyDA.function as SCBaseShelfFunctionData;
        for (int i = 0; i < fData.boxList.Count; i++)
        {
            // Existing views are reused by index and new ones are appended when the shelf has more
            // boxes. For example, with 4 boxes and 2 views, indices 0–1 are reused and 2–3 are
            // created. RenderView empties the list first, so on that path every view is new.
            if ((i + 1) > boxItemList.Count)
            {
                item = StoreCaseBoxItemUI.GetNewEntity();
                item.SetParent(itemCon);
                boxItemList.Add(item);
            }
            else
            {
                item = boxItemList[i];
            }
            item.ShowUI();
            // The case record is handed over before the box data, in that order, for every box.
            item.SetCaseEtyDA(sicEtyDA);
            item.SetData(fData.boxList[i]);
        }
    }

    //清理盒子物品
    private void CleanBoxItem()
    {
        foreach (StoreCaseBoxItemUI item in boxItemList)
        {
            // The view is taken out of the manager's empty-box list before recycling, so the
            // manager does not keep a reference to a pooled view.
            BaseSingle<MyStoreManager>.GetInstance().emptyCaseBoxList.Remove(item);
            StoreCaseBoxItemUI.RecoveryEntity(item);
        }
        boxItemList.Clear();
    }

    //设置容器内道具选中效果
    public void SetStoreObjectSelect(bool boo)
    {
        // Selection is ignored while the slot is guide-locked or its floor is building.
        if (IsActivice)
        {
            if (this.sicEtyDA.HasCase())
            {
                active.SetActive(!boo);
                select.SetActive(boo);

                if (boo)
                {
                    ShowCaseEffectTip();
                    // The select object is moved onto the store's front layer, keeping its world
                    // position, so it draws above neighbouring slots without moving on screen.
                    // Deselecting moves it back under this view.
                    select.transform.SetParent(BaseSingle<MyStoreManager>.GetInstance().storeUI.frontUI.transfrom, true);
                }
                else
                {
                    HideCaseEffectTip();
                    select.transform.SetParent(transfrom, true);
                }
            }
            else
            {
                activeEmpty.SetActive(!boo);
                selectEmpty.SetActive(boo);

                if (boo)
                {
                    ShowCaseEffectTip();
                    selectEmpty.transform.SetParent(BaseSingle<MyStoreManager>.GetInstance().storeUI.frontUI.transfrom, true);
                }
                else
                {
                    HideCaseEffectTip();
                    selectEmpty.transform.SetParent(transfrom, true);
                }
            }
        }
    }

    /// <summary>
    /// Forces the unselected state without checking IsActivice: both select objects are hidden and
    /// reparented home, tips are destroyed, and the active highlight matching HasCase is shown.
    /// </summary>
    public void RefreshStoreObjectSelect()
    {
        selectEmpty.SetActive(false);
        selectEmpty.transform.SetParent(transfrom, true);
        select.SetActive(false);
        select.transform.SetParent(transfrom, true);
        HideCaseEffectTip();

        if (this.sicEtyDA.HasCase() == false)
        {
            activeEmpty.SetActive(true);
            active.SetActive(false);
        }
        else
        {
            activeEmpty.SetActive(false);
            active.SetActive(true);
        }
    }

    #region 选中容器提示组合效果
    private void InitComboEffect()
    {
        prospComboList = new List<PropsComboVO>();
        caseEffectTip = new List<GameObject>();
        // The runner calls PropsComboEffectTipRunnerHandle between Start and Stop.
        propsComboEffectTipRunner = new GameRunner(PropsComboEffectTipRunnerHandle, 0, 1);
    }

    /// <summary>
    /// Empties the queue and stops the runner, dropping any combos not yet shown.
    /// </summary>
    private void CleanUpComboEffect()
    {
        prospComboList.Clear();
        propsComboEffectTipRunner.Stop();
    }

    /// <summary>
    /// Queues every combo of the bound case whose id list contains pID. Calling it again before the
    /// runner drains the queue queues the same combos again.
    /// </summary>
    public void ShowPropsComboEffTip(int pID)
    {
        foreach (PropsComboVO vo in this.sicEtyDA.propsComboList)
        {
            if (vo.comboIDList.Contains(pID))
            {
                prospComboList.Add(vo);
            }
        }
        if (prospComboList.Count > 0)
        {
            propsComboEffectTipRunner.Start();
        }
    }

    //显示组合bufftip
    private void PropsComboEffectTipRunnerHandle(float t)
    {
        // Each tick pops combos until one is complete, meaning each id in its list is matched by a
        // distinct active box. For example, [5,5,7] needs two active boxes holding 5 and one
        // holding 7, because each match removes one occurrence from tempComboID. Incomplete combos
        // are discarded.
        while (prospComboList.Count > 0)
        {
            PropsComboVO vo = prospComboList[0];
            prospComboList.RemoveAt(0);
            List<StoreCaseBoxItemUI> tempList = new List<StoreCaseBoxItemUI>();
            List<int> tempComboID = new List<int>(vo.comboIDList);
            foreach (StoreCaseBoxItemUI item in this.boxItemList)
            {
                if (item.scbEtyDA != null &&  item.scbEtyDA.IsActivity && tempComboID.Contains(item.scbEtyDA.propsID))
                {
                    tempComboID.Remove(item.scbEtyDA.propsID);
                    tempList.Add(item);
                }
            }
            if (tempComboID.Count <= 0)
            {
                foreach (var v in tempList)
                {
                    v.ShowPropsComboStrTips(vo.effect);
                }
                // Only one complete combo is shown per tick; the rest wait for later ticks, and
                // the runner stops once the queue is empty.
                return;
            }
        }
        propsComboEffectTipRunner.Stop();
    }
    #endregion

    #region //场景范围效果
    //显示容器影响的范围效果
    private void ShowCaseEffectTip()
    {
        if (sicEtyDA == null)
        { //空容器不显示范围影响的效果
            return;
        }
        if (this.sicEtyDA.HasCase() == false)
        { //为拥有容器，不显示
            return;
        }
        // Without a range effect nothing is shown. Otherwise each linked case gets a marker clone
        // and, where the effect type applies, tips.
        CaseRangeEffectData rangeEfData = sicEtyDA.rangeEffect;
        if (rangeEfData != null)
        {
            foreach (StoreInsideCaseEntityData caseItemData in rangeEfData.caseEffLinkCaseEtyList)
            { //范围影响的容器
                CreateCaseEffectTip(caseItemData, rangeEfData);
            }
        }
    }

    private void ShowBuildingCompleteCaseEffectTip()
    {
        // The completion animation plays only when the finished case is on the floor currently
        // shown.
        if (this.sicEtyDA.floorIndex == BaseSingle<MyStoreManager>.GetInstance().CurrFloorIndex)
        {   //当前层容器完成
            CaseRangeEffectData rangeEfData = sicEtyDA.rangeEffect;
            if (rangeEfData != null)
            {
                foreach (StoreInsideCaseEntityData caseItemData in rangeEfData.caseEffLinkCaseEtyList)
                { //范围影响的容器
                    CreateBuildingCompleteCaseEffectTip(caseItemData, rangeEfData);
                }
            }
        }
    }

    private void CreateCaseEffectTip(StoreInsideCaseEntityData _caseEtyDA, CaseRangeEffectData effect)
    {
        if (_caseEtyDA == null)
        {
            return;
        }
        // The target case must be bound to a view, because itemUI is dereferenced. The clone is
        // made next to the target's own "place" child and tracked in caseEffectTip so
        // HideCaseEffectTip can destroy it.
        RectTransform place = _caseEtyDA.itemUI.transfrom.Find("place") as RectTransform;
        place = GameObject.Instantiate(place, place.parent);
        place.gameObject.SetActive(true);
        caseEffectTip.Add(place.gameObject);

        // Inactive cases still get the marker clone but no tips.
        if (!_caseEtyDA.IsActivity)
        {   //未激活状态 不显示
            return;
        }
        //显示tip
        var tipStr = effect.GetCaseEffectTip();
        // Shelf product effects put one tip on every box of a target shelf. The max-stock effect
        // needs the target to hold that effect on itself. Visitor effects tip visit cases. Types
        // not listed show no tip.
        switch (effect.type)
        {
            case StoreEffectType.设施_设施个体_购物时增加评价:
            case StoreEffectType.设施_设施个体_货架上的商品热度变化:
            case StoreEffectType.设施_设施个体_货架上的商品售价变化:
            case StoreEffectType.设施_设施个体_货架上的商品人气变化:
            case StoreEffectType.设施_设施个体_货架上的商品组合效果变化:
            case StoreEffectType.设施_设施个体_货架容量变化:
            case StoreEffectType.设施_设施个体_货架上的商品售价案顾客喜爱度变化:
            case StoreEffectType.设施_设施个体_货架上的商品售价案顾客喜爱度比例变化:
                {
                    if (_caseEtyDA.IsShelf)
                    {   //货架
                        SCBaseShelfFunctionData fData = _caseEtyDA.function as SCBaseShelfFunctionData;
                        foreach (StoreCaseBoxEntityData item in fData.boxList)
                        {
                            // Each tip is placed at the box's origin at unit scale, then
                            // reparented to the marker clone keeping world position, so it stays
                            // over the box and goes away with the clone.
                            var tipEty = StoreEntityTipsUI.GetEffectTipSpriteEntity(tipStr);
                            tipEty.SetParent(item.itemUI.transfrom);
                            tipEty.anchoredPosition = Vector2.zero;
                            tipEty.localScale = Vector3.one;
                            tipEty.SetParent(place, true);
                        }
                    }
                }
                break;
            case StoreEffectType.设施_设施个体_最大库存变化:
                {
                    if (_caseEtyDA.HaseSelfEffect(StoreEffectType.设施_设施个体_最大库存变化))
                    {   //针对自己的support
                        var tipEty = StoreEntityTipsUI.GetEffectTipSpriteEntity(tipStr);
                        tipEty.SetParent(_caseEtyDA.itemUI.transfrom);
                        tipEty.anchoredPosition = Vector2.zero;
                        tipEty.localScale = Vector3.one;
                        tipEty.SetParent(place, true);
                    }
                }
                break;
            case StoreEffectType.设施_设施个体_设施或货架上的商品喜爱度变化:
                {
                    if (_caseEtyDA.IsShelf)
                    {   //货架
                        SCBaseShelfFunctionData fData = _caseEtyDA.function as SCBaseShelfFunctionData;
                        foreach (StoreCaseBoxEntityData item in fData.boxList)
                        {
                            var tipEty = StoreEntityTipsUI.GetEffectTipSpriteEntity(tipStr);
                            tipEty.SetParent(item.itemUI.transfrom);
                            tipEty.anchoredPosition = Vector2.zero;
                            tipEty.localScale = Vector3.one;
                            tipEty.SetParent(place, true);
                        }
                    }
                    else if (_caseEtyDA.IsVisitCase)
                    {
                        var tipEty = StoreEntityTipsUI.GetEffectTipSpriteEntity(tipStr);
                        tipEty.SetParent(_caseEtyDA.itemUI.transfrom);
                        tipEty.anchoredPosition = Vector2.zero;
                        tipEty.localScale = Vector3.one;
                        tipEty.SetParent(place, true);
                    }
                }
                break;
            case StoreEffectType.设施_设施个体_增强设施对顾客的效果:
                {
                    // Shown only when the visit case's top audience type equals the visitor type
                    // in the effect's value data.
                    if (_caseEtyDA.IsVisitCase && _caseEtyDA.TopAudienceType == (effect.effectValue as CaseEffectValueData_27).visitorType)
                    {
                        var tipEty = StoreEntityTipsUI.GetEffectTipSpriteEntity(tipStr);
                        tipEty.SetParent(_caseEtyDA.itemUI.transfrom);
                        tipEty.anchoredPosition = Vector2.zero;
                        tipEty.localScale = Vector3.one;
                        tipEty.SetParent(place, true);
                    }
                }
                break;
            case StoreEffectType.设施_设施个体_设施使用空间变化:
                if (_caseEtyDA.IsVisitCase)
                {
                    var tipEty = StoreEntityTipsUI.GetEffectTipSpriteEntity(tipStr);
                    tipEty.SetParent(_caseEtyDA.itemUI.transfrom);
                    tipEty.anchoredPosition = Vector2.zero;
                    tipEty.localScale = Vector3.one;
                    tipEty.SetParent(place, true);
                }
                break;
        }

    }

    /// <summary>
    /// Same target selection as CreateCaseEffectTip, but with animated tips that are recycled after
    /// 0.5 s instead of being kept, and no marker clone. It covers fewer effect types; any other
    /// type plays nothing.
    /// </summary>
    private void CreateBuildingCompleteCaseEffectTip(StoreInsideCaseEntityData _caseEtyDA, CaseRangeEffectData effect)
    {
        if (_caseEtyDA == null)
        {
            return;
        }
        if (!_caseEtyDA.IsActivity)
        {   //未激活状态 不显示 
            return;
        }
        //显示tip
        var tipStr = effect.GetCaseEffectTip();
        switch (effect.type)
        {
            case StoreEffectType.设施_设施个体_购物时增加评价:
            case StoreEffectType.设施_设施个体_货架上的商品热度变化:
            case StoreEffectType.设施_设施个体_货架上的商品售价变化:
            case StoreEffectType.设施_设施个体_货架上的商品人气变化:
            case StoreEffectType.设施_设施个体_货架上的商品组合效果变化:
            case StoreEffectType.设施_设施个体_货架容量变化:
                {
                    if (_caseEtyDA.IsShelf)
                    {   //货架
                        SCBaseShelfFunctionData fData = _caseEtyDA.function as SCBaseShelfFunctionData;
                        foreach (StoreCaseBoxEntityData item in fData.boxList)
                        {
                            var tipEty = StoreEntityTipsUI.GetEffectTipAnimaEntity(tipStr);
                            tipEty.SetParent(item.itemUI.transfrom);
                            tipEty.anchoredPosition = Vector2.zero;
                            tipEty.localScale = Vector3.one;
                            StoreEntityTipsUI.RecoveryTipEntity(tipEty, 0.5f);
                        }
                    }
                }
                break;
            case StoreEffectType.设施_设施个体_最大库存变化:
                {
                    if (_caseEtyDA.HaseSelfEffect(StoreEffectType.设施_设施个体_最大库存变化))
                    {   //针对自己的support
                        var tipEty = StoreEntityTipsUI.GetEffectTipAnimaEntity(tipStr);
                        tipEty.SetParent(_caseEtyDA.itemUI.transfrom);
                        tipEty.anchoredPosition = Vector2.zero;
                        tipEty.localScale = Vector3.one;
                        StoreEntityTipsUI.RecoveryTipEntity(tipEty, 0.5f);
                    }
                }
                break;
            case StoreEffectType.设施_设施个体_设施或货架上的商品喜爱度变化:
                if (_caseEtyDA.IsShelf)
                {   //货架
                    SCBaseShelfFunctionData fData = _caseEtyDA.function as SCBaseShelfFunctionData;
                    foreach (StoreCaseBoxEntityData item in fData.boxList)
                    {
                        var tipEty = StoreEntityTipsUI.GetEffectTipAnimaEntity(tipStr);
                        tipEty.SetParent(item.itemUI.transfrom);
                        tipEty.anchoredPosition = Vector2.zero;
                        tipEty.localScale = Vector3.one;
                        StoreEntityTipsUI.RecoveryTipEntity(tipEty, 0.5f);
                    }
                }
                else if (_caseEtyDA.IsVisitCase)
                {
                    var tipEty = StoreEntityTipsUI.GetEffectTipAnimaEntity(tipStr);
                    tipEty.SetParent(_caseEtyDA.itemUI.transfrom);
                    tipEty.anchoredPosition = Vector2.zero;
                    tipEty.localScale = Vector3.one;
                    StoreEntityTipsUI.RecoveryTipEntity(tipEty, 0.5f);
                }
                break;
        }
    }

    private void HideCaseEffectTip()
    {
        // Destroy takes effect at the end of the frame; the list is cleared right away so the next
        // show starts empty.
        foreach (GameObject item in caseEffectTip)
        {
            GameObject.Destroy(item);
        }
        caseEffectTip.Clear();
    }

    #endregion

    /// <summary>
    /// Called every tick with a time step. Returns true on the tick the case record reports the
    /// build done, after rerendering, announcing it and playing the completion effects; otherwise
    /// updates the bar and returns false.
    /// </summary>
    public bool BuildingCase(float t)
    {
        if (sicEtyDA.BuildingCase(t) == true)
        {
            sldUI.HideUI();
            RenderView();
            BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_done");

            if (sicEtyDA.sciDA.id == 6)
            {
                if (BaseSingle<NoviceManager>.GetInstance().ShowNoviceConvSP(6))
                {
                    BaseSingle<NoviceManager>.GetInstance().AddHelpTips(104);
                    BaseSingle<NoviceManager>.GetInstance().AddHelpTips(105);
                    BaseSingle<OfficeManager>.GetInstance().OpenStoreOffice(GameFunctionType.设计部);
                }
            }
            else if (sicEtyDA.sciDA.id == 6)
            {
                BaseSingle<NoviceManager>.GetInstance().ShowNoviceConvSP(8);
            }
            else if (sicEtyDA.sciDA.id == 102)
            {
                BaseSingle<NoviceManager>.GetInstance().ShowNoviceConvSP(7);
            }
            CaseVO vo = sicEtyDA.sciDA.caseVO;
            EventData elteT = new EventData("ADD_STORE_TIPS");
            // The text template's [index] is replaced by the 1-based floor number and [name] by
            // the case's coloured name; floorIndex 0 gives "1".
            string str = BaseSingle<ConfigManager>.GetInstance().gameTextDic["22_24"].Replace("[index]", (sicEtyDA.floorIndex + 1).ToString());
            str = str.Replace("[name]", vo.ColorName);
            elteT.SetParameter("tips", str);
            elteT.Send();
            elteT.CleanUp();

            // Sends a guide event when the finished case is the one the guide asked to build.
            if (sicEtyDA.sciDA.id == BaseSingle<NoviceManager>.GetInstance().guideBuildCaseId)
            {
                eventMgr.Send("SETUP_GUIDE_CASE");
            }

            // The completion tip floats 50 units above the slot and is recycled after 1 s.
            if (sfEtyDA.floorIndex == BaseSingle<MyStoreManager>.GetInstance().CurrFloorIndex)
            {
                //特效提醒
                var tipAni = StoreEntityTipsUI.GetCompleteTipEntity();
                tipAni.SetParent(transfrom);
                tipAni.anchoredPosition = new Vector2(0, 50);
                tipAni.localScale = Vector3.one;
                StoreEntityTipsUI.RecoveryTipEntity(tipAni, 1f);
                ShowBuildingCompleteCaseEffectTip();
            }

            return true;
        }
        else
        {
            if (sldUI.isShow == false)
            {
                sldUI.ShowUI();
            }
            var allTime = ClerkFormulaUtility.StoreCaseBuildingTime();
            // Progress is (allTime − buildTime) / allTime; with allTime 60 and buildTime 45 the
            // bar shows 0.25.
            sldUI.SetProgress((allTime - sicEtyDA.buildTime) / allTime);
        }
        return false;
    }

    /// <summary>
    /// True only when the guide has opened this slot and the case's floor is not building; gates
    /// selection.
    /// </summary>
    public bool IsActivice
    {
        get
        {
            return IsGuideOpen && !IsFloorBuilding;
        }
    }

    /// <summary>
    /// When the guide's stored open-box count exists, slots whose caseIndex is at or above it are
    /// locked. With a stored 3, indices 0–2 are open and 3 and up are locked; with no stored value,
    /// every slot is open.
    /// </summary>
    public bool IsGuideOpen
    {
        get
        {
            //判断有没有解锁
            int temp;
            if (BaseSingle<GameManager>.GetInstance().TryGetGamePrefs(NoviceManager.guideOpenBoxCount, out temp))
            {   //开始新手引导时保存的开放容器数量-1 
                if (temp <= this.sicEtyDA.caseIndex)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Looks up the floor by the case record's floorIndex through the store manager, not through
    /// the bound sfEtyDA.
    /// </summary>
    public bool IsFloorBuilding
    {
        get
        {
            return BaseSingle<MyStoreManager>.GetInstance().GetStoreFloorEtyData(sicEtyDA.floorIndex).IsBuilding;
        }
    }

    /// <summary>
    /// Box views get CleanUp rather than going back to the pool, the slider is released, and the
    /// lists and runner are nulled, so the instance cannot be shown again. Clones still in
    /// caseEffectTip are only dropped from the list.
    /// </summary>
    public override void CleanUp()
    {
        foreach (StoreCaseBoxItemUI item in boxItemList)
        {
            item.CleanUp();
        }
        boxItemList.Clear();
        boxItemList = null;

        if (sicEtyDA != null)
        {
            sicEtyDA.itemUI = null;
            sicEtyDA.OnPropsComboChange.RemoveListener(OnPropsComboChangeHandle);
            sicEtyDA.OnCaseChange.RemoveListener(OnCaseChangeHandle);
            sicEtyDA = null;
        }
        sfEtyDA = null;
        sldUI.CleanUp();
        sldUI = null;
        RemoveListener();

        prospComboList.Clear();
        prospComboList = null;
        caseEffectTip.Clear();
        caseEffectTip = null;
        propsComboEffectTipRunner.CleanUp();
        propsComboEffectTipRunner = null;
        base.CleanUp();
    }
}
