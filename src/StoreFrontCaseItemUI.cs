/*
 * Shows one front-desk case slot: its sprite or build box, name label, build progress bar, and the
 * select and active highlights, all driven by the StoreFrontCaseEntityData bound in SetData.
 * Binding is two-way: the item listens to the data's OnCaseChange and stores itself in the data's
 * itemUI, which other items use to reach this item's transform when they draw effect tips.
 * Highlights react to the global STORE_OBJECT_SHOW_ACTIVE and STORE_OBJECT_HIDE_ACTIVE events and
 * to SetStoreObjectSelect, and a click is forwarded as STORE_OBJECT_CLICK. HideUI and CleanUp undo
 * the binding.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class StoreFrontCaseItemUI : BaseUI
{
    // 按钮
    private Button btn;
    private Image img_assets;
    private GameObject select;
    private GameObject active;
    private GameObject selectEmpty;
    private GameObject activeEmpty;
    // 建造中
    private GameObject buildBox;
    /// <summary>
    /// Built on the "point" child of the select highlight, so the label moves and hides together
    /// with that highlight.
    /// </summary>
    private TalkUI caseName;
    // 进度条
    private SliderUI sldUI;

    // store 数据
    public StoreFrontCaseEntityData sfcEtyDA;
    // 效果标示
    private List<GameObject> caseEffectTip;

    /* static */

    // 实例对象
    public static StoreFrontCaseItemUI GetNewEntity()
    {
        // Each call loads the "UI/StoreFrontCaseItemUI" prefab from Resources and wraps a new
        // instance of it.
        return new StoreFrontCaseItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/StoreFrontCaseItemUI")));
    }

    public StoreFrontCaseItemUI(GameObject _assets) : base(_assets)
    {
    }

    /* override */

    protected override void InitUI()
    {
        base.InitUI();

        // 按钮
        btn = GetComponentByChild<Button>("btn");
        img_assets  = GetComponentByChild<Image>("img_assets");
        select = transfrom.Find("select").gameObject;
        active = transfrom.Find("active").gameObject;
        selectEmpty = transfrom.Find("selectEmpty").gameObject;
        activeEmpty = transfrom.Find("activeEmpty").gameObject;
        buildBox = transfrom.Find("buildBox").gameObject;


        caseName = new TalkUI(select.transform.Find("point").gameObject);
        // Each item gets its own bar, placed at (-10, 75) under the item and kept hidden until
        // BuildingCase finds the build unfinished.
        sldUI = SliderUI.GetNewEntity();
        sldUI.SetParent(transfrom);
        sldUI.transfrom.anchoredPosition = new Vector2(-10, 75);
        sldUI.HideUI();

        InitComboEffect();
    }

    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();
        // Undoes both halves of SetData, so the data no longer points at this item and later
        // OnCaseChange events no longer rerender it.
        if (sfcEtyDA != null)
        {
            sfcEtyDA.itemUI = null;
            sfcEtyDA.OnCaseChange.RemoveListener(OnCaseChangeHandle);
            sfcEtyDA = null;
        }
        sldUI.HideUI();
    }

    protected override void AddListener()
    {
        // Removing first keeps a repeated ShowUI from registering each handler twice.
        RemoveListener();

        btn.onClick.AddListener(OnBtnClickHandle);

        // 事件
        eventMgr.AddListener("STORE_OBJECT_SHOW_ACTIVE", OnStoreObjectShowActiveHandle);
        eventMgr.AddListener("STORE_OBJECT_HIDE_ACTIVE", OnStoreObjectHideActiveHandle);
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);


        // 事件
        eventMgr.RemoveListener("STORE_OBJECT_SHOW_ACTIVE", OnStoreObjectShowActiveHandle);
        eventMgr.RemoveListener("STORE_OBJECT_HIDE_ACTIVE", OnStoreObjectHideActiveHandle);
    }

    /* private */

    private void OnBtnClickHandle()
    {

        // Clicks count only once the game pref NoviceManager.guideOpenFrontCase or "passGuide"
        // exists; before that even the click sound is skipped.
        if(BaseSingle<GameManager>.GetInstance().HasGamePrefs(NoviceManager.guideOpenFrontCase) || BaseSingle<GameManager>.GetInstance().HasGamePrefs("passGuide"))
        {
            UITools.PlayBtnClickSFX();
            // The event carries this item under the key "UI", so the receiver can tell which slot
            // was clicked.
            EventData data0 = new EventData("STORE_OBJECT_CLICK");
            data0.SetParameter("UI", this);
            data0.Send();
            data0.CleanUp();
        }
    }

    private void OnStoreObjectShowActiveHandle(EventData e)
    {
        if (BaseSingle<GameManager>.GetInstance().HasGamePrefs(NoviceManager.guideOpenFrontCase) || BaseSingle<GameManager>.GetInstance().HasGamePrefs("passGuide"))
        {
            // Uses the same pref check as the click. sfcEtyDA is dereferenced without a check, so
            // SetData must run before this event reaches a shown item.
            if (!sfcEtyDA.HasCase())
                activeEmpty.SetActive(true);
            else
                active.SetActive(true);
        }
        
    }

    private void OnStoreObjectHideActiveHandle(EventData e)
    {
        active.SetActive(false);
        select.SetActive(false);
        activeEmpty.SetActive(false);
        selectEmpty.SetActive(false);
        // SetStoreObjectSelect may have moved the highlights under the front UI, so they are put
        // back under this item, keeping their world position.
        select.transform.SetParent(transfrom, true);
        selectEmpty.transform.SetParent(transfrom, true);
        HideCaseEffectTip();
    }

    /***********************************************************************
     * 
     * item 信息
     * 
     **********************************************************************/
     
    public void SetData(StoreFrontCaseEntityData _sfcEtyDA)
    {
        // A different previous entity stops being listened to before the new one is bound.
        if (sfcEtyDA != null && sfcEtyDA != _sfcEtyDA)
            sfcEtyDA.OnCaseChange.RemoveListener(OnCaseChangeHandle);

        sfcEtyDA = _sfcEtyDA;
        sfcEtyDA.OnCaseChange.AddListener(OnCaseChangeHandle);
        // Other items' CreateCaseEffectTip reads this back reference to find this item's "place"
        // child.
        sfcEtyDA.itemUI = this;
        RenderView();
    }

    private void OnCaseChangeHandle(EventData e)
    {
        RenderView();
    }

    private void RenderView()
    {
        // There are three states. With no case, both the sprite and the build box are hidden. A
        // case under construction shows only buildBox. A finished case loads its sprite from
        // "Image/CaseBuilding/" plus the case's assets name and sizes the image to it.
        if (sfcEtyDA.HasCase())
        {
            if (sfcEtyDA.IsBuilding)
            {
                img_assets.gameObject.SetActive(false);
                buildBox.SetActive(true);
            }
            else
            {
                img_assets.gameObject.SetActive(true);
                img_assets.sprite = Resources.Load<Sprite>("Image/CaseBuilding/" + sfcEtyDA.sciDA.caseVO.assets);
                img_assets.SetNativeSize();
                buildBox.SetActive(false);
            }
            caseName.SetTalkString(sfcEtyDA.sciDA.caseVO.name, 20, 10);
        }
        else
        {
            img_assets.gameObject.SetActive(false);
            buildBox.SetActive(false);
        }
        // Every render hides the bar; BuildingCase shows it again on its next call while the build
        // is unfinished.
        sldUI.HideUI();
    }

    /// <summary>
    /// An empty slot uses selectEmpty and activeEmpty, a filled one uses select and active.
    /// Selecting hides active, draws effect tips and reparents the highlight under the store front
    /// UI's transform, keeping world position. Deselecting reverses each step.
    /// </summary>
    public void SetStoreObjectSelect(bool boo)
    {
        if (!sfcEtyDA.HasCase())
        {
            selectEmpty.SetActive(boo);
            activeEmpty.SetActive(!boo);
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
        else
        {
            select.SetActive(boo);
            active.SetActive(!boo);
            if (boo)
            {
                ShowCaseEffectTip();
                select.transform.SetParent(BaseSingle<MyStoreManager>.GetInstance().storeUI.frontUI.transfrom, true);
            }
            else
            {
                HideCaseEffectTip();
                select.transform.SetParent(transfrom, true);
            }
        }
    }

    /// <summary>
    /// Resets to the unselected state whatever came before. Both select highlights are hidden and
    /// returned under this item, the tips are destroyed, and then the active highlight matching
    /// HasCase is shown.
    /// </summary>
    public void RefreshStoreObjectSelect()
    {
        selectEmpty.SetActive(false);
        selectEmpty.transform.SetParent(transfrom, true);
        select.SetActive(false);
        select.transform.SetParent(transfrom, true);
        HideCaseEffectTip();
        if (!sfcEtyDA.HasCase())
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

    // 宿主效果
    private void InitComboEffect()
    {
        // InitUI calls this so the list exists before any tip is shown or hidden.
        caseEffectTip = new List<GameObject>();
    }

    private void ShowCaseEffectTip()
    {
        // Only a filled slot with a range effect draws tips, one per entity in the effect's
        // caseEffLinkCaseEtyList.
        if (sfcEtyDA == null) return;
        if (!sfcEtyDA.HasCase()) return;

        var range = sfcEtyDA.rangeEffect;
        if (range != null)
        {
            foreach (StoreFrontCaseEntityData caseDA in range.caseEffLinkCaseEtyList)
            {
                CreateCaseEffectTip(caseDA,range);
            }
        }
    }

    /// <summary>
    /// Walks the same list, but the tips are animated and handed to RecoveryTipEntity, so they
    /// never enter caseEffectTip.
    /// </summary>
    private void ShowBuildingCompleteCaseEffectTip()
    {
        var range = sfcEtyDA.rangeEffect;
        if (range != null)
        {
            foreach (StoreFrontCaseEntityData caseDA in range.caseEffLinkCaseEtyList)
            {
                CreateBuildingCompleteCaseEffectTip(caseDA, range);
            }
        }
    }

    private void CreateCaseEffectTip(StoreFrontCaseEntityData _caseEtyDA, CaseRangeEffectData effect)
    {
        if (_caseEtyDA == null) return;

        // The linked entity must be bound to an item, since its itemUI transform is searched for
        // "place". The clone sits beside the original and is recorded before the IsActivity check,
        // so an inactive linked case still gets the marker.
        RectTransform place = _caseEtyDA.itemUI.transfrom.Find("place") as RectTransform;
        place = GameObject.Instantiate<RectTransform>(place, place.parent);
        place.gameObject.SetActive(true);
        caseEffectTip.Add(place.gameObject);

        if(_caseEtyDA.IsActivity==false) return;

        string txt = effect.GetCaseEffectTip();

        switch(effect.type)
        {
            // Both listed effect types draw the same text sprite, and only on counters. Any other
            // type gets the marker alone.
            case StoreEffectType.设施_前台设施_收银设施有几率获得额外收入:
                // 收银机效果
                if (_caseEtyDA.IsCounter)
                {
                    // 显示文字
                    RectTransform sprtTF = StoreEntityTipsUI.GetEffectTipSpriteEntity(txt);
                    // The tip is positioned at (-15, 30) in the linked item's space, then moved
                    // under the marker clone with its world position kept. Destroying the marker
                    // therefore destroys the tip too.
                    sprtTF.SetParent(_caseEtyDA.itemUI.transfrom);
                    sprtTF.anchoredPosition = new Vector2(-15, 30);
                    sprtTF.localScale = Vector3.one;
                    sprtTF.SetParent(place, true);
                }
                break;
            case StoreEffectType.设施_前台设施_收银设施有几率获得好评:
                // 收银机效果
                if (_caseEtyDA.IsCounter)
                {
                    // 显示文字
                    RectTransform sprtTF = StoreEntityTipsUI.GetEffectTipSpriteEntity(txt);
                    sprtTF.SetParent(_caseEtyDA.itemUI.transfrom);
                    sprtTF.anchoredPosition = new Vector2(-15, 30);
                    sprtTF.localScale = Vector3.one;
                    sprtTF.SetParent(place, true);
                }
                break;

            
            default:
                break;
        }
    }

    private void CreateBuildingCompleteCaseEffectTip(StoreFrontCaseEntityData _caseEtyDA, CaseRangeEffectData effect)
    {
        if (_caseEtyDA == null) return;

        if (_caseEtyDA.IsActivity == false) return;

        string txt = effect.GetCaseEffectTip();

        StoreEffectType efType = effect.type;
        switch (efType)
        {

            // Only this effect type gets an animated tip here. The tip goes to RecoveryTipEntity
            // with 0.5 instead of being tracked.
            case StoreEffectType.设施_前台设施_收银设施有几率获得额外收入:
                // 收银机效果
                if (_caseEtyDA.IsCounter)
                {
                    // 显示文字
                    RectTransform sprtTF = StoreEntityTipsUI.GetEffectTipAnimaEntity(txt);
                    sprtTF.SetParent(_caseEtyDA.itemUI.transfrom);
                    sprtTF.anchoredPosition = new Vector2(-15, 30);
                    sprtTF.localScale = Vector3.one;
                    // 回收
                    StoreEntityTipsUI.RecoveryTipEntity(sprtTF,0.5f);
                }
                break;
        }
    }


    private void HideCaseEffectTip()
    {
        foreach (var item in caseEffectTip)
        {
            // Destroying each clone also removes any text sprite parented under it.
            Object.Destroy(item);
        }
        caseEffectTip.Clear();
    }

    // 进入时判断建造：建造完成返回true
    public bool BuildingCase(float t)
    {
        // A true result from the data's BuildingCase takes the completion branch. It rerenders,
        // plays "sfx_done", shows a completion tip at (0, 50) handed to RecoveryTipEntity with 1,
        // draws temporary effect tips and returns before the progress update.
        if(sfcEtyDA.BuildingCase(t))
        {
            sldUI.HideUI();
            RenderView();
            BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_done");

            // 建造完成

            RectTransform tipRTF = StoreEntityTipsUI.GetCompleteTipEntity();
            tipRTF.SetParent(transfrom);
            tipRTF.anchoredPosition = new Vector2(0, 50);
            tipRTF.localScale = Vector3.one;

            // 效果
            StoreEntityTipsUI.RecoveryTipEntity(tipRTF,1);

            // 临时显示宿主效果
            ShowBuildingCompleteCaseEffectTip();
            return true;
        }
        else if (!sldUI.isShow) sldUI.ShowUI();

        // Progress is the fraction of building time already spent. With maxTime 60 and buildTime
        // 45, the bar shows (60 - 45) / 60 = 0.25.
        var maxTime = ClerkFormulaUtility.StoreCaseBuildingTime();
        sldUI.SetProgress((maxTime - sfcEtyDA.buildTime) / maxTime);

        return false;
    }

    public override void CleanUp()
    {
        // Unbinds the data as HideUI does and cleans up the progress bar before the base cleanup.
        RemoveListener();

        sldUI.CleanUp();
        sldUI = null;

        if (sfcEtyDA != null)
        {
            sfcEtyDA.itemUI = null;
            sfcEtyDA.OnCaseChange.RemoveListener(OnCaseChangeHandle);
            sfcEtyDA = null;
        }

        caseEffectTip.Clear();
        caseEffectTip = null;

        base.CleanUp();
    }
}
