/*
 * A pooled UI cell for one box slot on a store case shelf. GetNewEntity reuses a parked instance
 * or instantiates the prefab, and RecoveryEntity hides the cell and parks it under the pool layer.
 * After SetCaseEtyDA picks the case skin, SetData binds a box data object, subscribes to its
 * props-change event and redraws through RenderView, which shows either a closed box or the
 * product icon with a fill bar. OpenBox, ShelvesProps and SubProps change stock through the data
 * objects and the store manager, then refresh the fill and gray state. Global show/hide-active
 * events and the select methods toggle highlight overlays, and the combo methods show a combo icon
 * when this box and the next box in the case both carry combo levels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreCaseBoxItemUI : BaseUI
{
    /// <summary>
    /// Shared by all instances. Cells are taken from the front and added at the end, so a cell sits
    /// here only between RecoveryEntity and the next GetNewEntity.
    /// </summary>
    private static List<StoreCaseBoxItemUI> poolItemList = new List<StoreCaseBoxItemUI>();
    private Image img_skin;
    private Image img_icon;
    private Button btn;
    private Text txt_num;
    private Image sld_count;
    private GameObject tips;
    //箱子遮罩
    public GameObject box;
    //组合_商品显示
    private Image img_combo;
    private GameObject comboBlinkObj;
    private GameObject comboAniObj;
    private Dictionary<string, GameObject> comboAniTipDic;
    private Animator comboAnimator;

    private GameObject select;
    private GameObject active;
    private GameObject selectEmpty;
    private GameObject activeEmpty;
    private PopProcessUI popUI;
    private TalkUI propsName;
    public StoreCaseBoxEntityData scbEtyDA;
    public StoreInsideCaseEntityData caseEtyDA;
    private StorePropsInfoData spiDA;
    //箱子
    private SliderUI sldUI;
    /// <summary>
    /// A reused cell keeps the state HideUI left it in, with no data bound. The caller must call
    /// SetCaseEtyDA and SetData, and ShowUI to attach listeners, before the cell is usable.
    /// </summary>
    public static StoreCaseBoxItemUI GetNewEntity()
    {
        StoreCaseBoxItemUI _entity;

        if (poolItemList.Count > 0)
        {
            _entity = poolItemList[0];
            poolItemList.RemoveAt(0);
        }
        else
        {
            _entity = new StoreCaseBoxItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/StoreCaseBoxItemUI")));
        }

        return _entity;
    }


    /// <summary>
    /// HideUI runs first so listeners and data bindings are released before the cell is parked in
    /// the pool.
    /// </summary>
    public static void RecoveryEntity(StoreCaseBoxItemUI item)
    {
        item.HideUI();
        item.SetParent(UITools.PoolLayer);

        poolItemList.Add(item);
    }



    public StoreCaseBoxItemUI(GameObject _assets) : base(_assets)
    {

    }

    /// <summary>
    /// Children are looked up by fixed prefab names. If a child is missing, Find returns null and
    /// the following .gameObject access throws.
    /// </summary>
    override protected void InitUI()
    {
        base.InitUI();

        img_skin = GetComponentByChild<Image>("img_skin");
        tips = transfrom.Find("tips").gameObject;
        img_icon = GetComponentByChild<Image>("img_icon");
        box = transfrom.Find("box").gameObject;
        btn = gameObject.GetComponent<Button>();
        txt_num = GetComponentByChild<Text>("txt_num");
        txt_num.gameObject.SetActive(false);
        sld_count = UIUtility.GetComponentByChild<Image>(GetComponentByChild<RectTransform>("sld"), "sld");
        //组合buff
        img_combo = GetComponentByChild<Image>("img_combo");
        comboBlinkObj = img_combo.transform.Find("ani_Blink").gameObject;
        var comboAniObjRect = UIUtility.GetComponentByChild<RectTransform>(img_combo.transform, "aniObj");
        comboAniObj = comboAniObjRect.gameObject;

        // Only children whose name contains "icon" are stored, keyed by name.
        // ShowPropsComboAniTips indexes this with "icon_profit", "icon_heat", "icon_support" and
        // "icon_pop", so any of those missing from the prefab throws KeyNotFoundException there.
        comboAniTipDic = new Dictionary<string, GameObject>();
        Transform child;
        for (int i = 0; i < comboAniObjRect.childCount; i++)
        {
            child = comboAniObjRect.GetChild(i);
            if (child.name.Contains("icon"))
            {
                comboAniTipDic.Add(child.name, child.gameObject);
            }
        }
        select = transfrom.Find("select").gameObject;
        active = transfrom.Find("active").gameObject;
        selectEmpty = transfrom.Find("selectEmpty").gameObject;
        activeEmpty = transfrom.Find("activeEmpty").gameObject;
        popUI = new PopProcessUI(transfrom.Find("PopProcessUI").gameObject);
        propsName = new TalkUI(select.transform.Find("point").gameObject);
        comboAnimator = gameObject.GetComponent<Animator>();

        comboAniObj.SetActive(false);

        // The box-opening progress bar is a separate pooled SliderUI owned by this cell. It is
        // scaled and offset above the slot and stays hidden until OpenBox reports an unopened box.
        sldUI = SliderUI.GetNewEntity();
        sldUI.SetParent(transfrom);
        sldUI.transfrom.localScale = new Vector3(0.6f, 0.8f, 1);
        sldUI.transfrom.anchoredPosition = new Vector2(0f, 30f);
        sldUI.HideUI();
    }

    override public void ShowUI()
    {
        base.ShowUI();

        AddListener();
    }

    /// <summary>
    /// Besides hiding, unhooks the props-change handler and nulls the data references, so any
    /// method that reads scbEtyDA or spiDA before the next SetData throws.
    /// </summary>
    override public void HideUI()
    {
        base.HideUI();

        RemoveListener();
        
        if (scbEtyDA != null)
        {
            scbEtyDA.OnPropsChange.RemoveListener(OnPropsChangeHandle);
            scbEtyDA = null;
        }

        caseEtyDA = null;
        spiDA = null;
        sldUI.HideUI();
        
        //仓库界面的
        select.SetActive(false);
        active.SetActive(false);
        activeEmpty.SetActive(false);
    }

    override protected void AddListener()
    {
        // Removing first means a repeated ShowUI does not register the same handlers twice.
        RemoveListener();

        btn.onClick.AddListener(OnBtnClickHandle);
        eventMgr.AddListener("STORE_OBJECT_SHOW_ACTIVE", OnStoreObjectShowActiveHandle);
        eventMgr.AddListener("STORE_OBJECT_HIDE_ACTIVE", OnStoreObjectHideActiveHandle);
    }

    override protected void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
        eventMgr.RemoveListener("STORE_OBJECT_SHOW_ACTIVE", OnStoreObjectShowActiveHandle);
        eventMgr.RemoveListener("STORE_OBJECT_HIDE_ACTIVE", OnStoreObjectHideActiveHandle);
    }

    /// <summary>
    /// Sends the cell itself as the "UI" parameter of STORE_OBJECT_CLICK; the listener of that
    /// event decides what the click does.
    /// </summary>
    private void OnBtnClickHandle()
    {
        UITools.PlayBtnClickSFX();
        EventData _e = new EventData("STORE_OBJECT_CLICK");
        _e.SetParameter("UI", this);
        _e.Send();
        _e.CleanUp();
    }

    /// <summary>
    /// Every shown cell receives this global event at once. The count text reads spiDA, which
    /// RenderView assigns only when the box has props.
    /// </summary>
    private void OnStoreObjectShowActiveHandle(EventData e)
    {
        ShowPropsComboAniTips();
        if (scbEtyDA.IsActivity)
        {
            popUI.ShowUI();
            popUI.SetPop(scbEtyDA.Heat);
            txt_num.gameObject.SetActive(true);
            txt_num.text = spiDA.caseCount + "";
        }

        // The overlay is chosen by whether a product is set, independent of the IsActivity check
        // above.
        if (!scbEtyDA.HasProps())
        {
            activeEmpty.SetActive(true);
        }
        else
        {
            active.SetActive(true);
        }
    }

    private void OnStoreObjectHideActiveHandle(EventData e)
    {
        active.SetActive(false);
        select.SetActive(false);
        activeEmpty.SetActive(false);
        selectEmpty.SetActive(false);

        // SetStoreObjectSelect may have moved these overlays under the front UI; they are
        // reparented back with world position kept so they follow this cell again.
        select.transform.SetParent(transfrom, true);
        selectEmpty.transform.SetParent(transfrom, true);

        popUI.HideUI();
        txt_num.gameObject.SetActive(false);

        comboAniObj.SetActive(false);
    }

    public void SetCaseEtyDA(StoreInsideCaseEntityData _caseEtyDA)
    {
        caseEtyDA = _caseEtyDA;

        // SetNativeSize resizes the image to the loaded sprite.
        img_skin.sprite = Resources.Load<Sprite>("Image/CaseBox/" + caseEtyDA.sciDA.caseVO.boxAssets);
        img_skin.SetNativeSize();
    }

    public void SetData(StoreCaseBoxEntityData _scbEtyDA)
    {
        if(scbEtyDA != null && scbEtyDA != _scbEtyDA)
        {
            scbEtyDA.OnPropsChange.RemoveListener(OnPropsChangeHandle);
        }

        scbEtyDA = _scbEtyDA;
        // The back-reference lets data-side code reach this cell; SubProps uses it to remove the
        // cell from emptyCaseBoxList.
        scbEtyDA.itemUI = this;
        scbEtyDA.OnPropsChange.AddListener(OnPropsChangeHandle);
        RenderView();
    }

    private void OnPropsChangeHandle(EventData e)
    {
        RenderView();
    }

    /// <summary>
    /// InitItem hides everything first, so an empty box ends with only its skin visible. A boxed
    /// product shows the closed-box overlay with no icon or fill bar; an unboxed one shows its icon
    /// and fill bar. The name bubble is set in both cases.
    /// </summary>
    private void RenderView()
    {
        InitItem();

        if (scbEtyDA.HasProps())
        {
            //商品信息
            spiDA = scbEtyDA.spiDA;

            if (scbEtyDA.IsInBox)
            {
                box.SetActive(true);
                img_icon.enabled = false;
                tips.SetActive(false);
                sld_count.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                PropsVO _pVO = spiDA.pVO;
                box.SetActive(false);
                img_icon.enabled = true;
                img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + _pVO.icon);
                img_icon.SetNativeSize();

                sld_count.transform.parent.gameObject.SetActive(true);


                RefreshPropsCount();
            }

            propsName.SetTalkString(spiDA.pVO.name, 20, 10);
        }

    }

    /// <summary>
    /// t is passed to scbEtyDA.OpenBox. On true the cell switches to icon view, plays a sound, may
    /// post a new-product tip, sends STORE_CASE_PROPS_SETUP and returns true. On false it shows or
    /// updates the progress bar and returns false.
    /// </summary>
    public bool OpenBox(float t)
    {
        if (scbEtyDA.OpenBox(t))
        {
            box.SetActive(false);
            sldUI.HideUI();

            //商品信息
            PropsVO _pVO = spiDA.pVO;
            img_icon.enabled = true;
            img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + _pVO.icon);
            img_icon.SetNativeSize();

            sld_count.transform.parent.gameObject.SetActive(true);

            RefreshPropsCount();
            //---------声音
            BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_done");
            //---------引导----------
            if (spiDA.IsNew)
            {
                // The flag is cleared before the tip is sent, so the tip appears once per product.
                // The text is entry "22_18" with "[name]" replaced by the colored product name.
                spiDA.IsNew = false;

                EventData _e = new EventData("ADD_STORE_TIPS");
                string _text = BaseSingle<ConfigManager>.GetInstance().gameTextDic["22_18"];
                _text = _text.Replace("[name]", spiDA.pVO.ColorName);
                _e.SetParameter("tips", _text);
                _e.Send();
                _e.CleanUp();
            }

            eventMgr.Send("STORE_CASE_PROPS_SETUP");

            //如果组合物品正在展示
            if(caseEtyDA.floorIndex == BaseSingle<MyStoreManager>.GetInstance().CurrFloorIndex)
            {
                caseEtyDA.itemUI.ShowPropsComboEffTip(scbEtyDA.propsID);
            }

            return true;
        }
        else
        {
            if (!sldUI.isShow)
            {
                sldUI.ShowUI();
            }

            float _toTime = ClerkFormulaUtility.StoreOpenBoxTime();
            // Progress is (total - shelfTime) / total. For example, a total of 10 with shelfTime 4
            // gives 0.6, so the bar fills as shelfTime drops toward zero.
            sldUI.SetProgress((_toTime - scbEtyDA.spiDA.shelfTime) / _toTime);

            return false;
        }
    }

    //上架商品
    public void ShelvesProps(int count)
    {
        // Runs only for an active, bound box. The request is clipped to store stock: asking for 5
        // with storeCount 3 shelves 3.
        if (scbEtyDA != null && scbEtyDA.IsActivity)
        {
            count = Mathf.Min(count, spiDA.storeCount);
            BaseSingle<MyStoreManager>.GetInstance().OnShelvesStoreProps(scbEtyDA.propsID, count);
            RefreshPropsCount();
        }
    }

    public void SubProps(int i)
    {
        if (scbEtyDA != null && scbEtyDA.IsActivity)
        {
            // Removes up to i from both counts. With caseCount 2 and i = 5, both caseCount and
            // storeCount drop by 2.
            int _toNum = Mathf.Min(spiDA.caseCount, i);
            spiDA.caseCount -= _toNum;
            spiDA.storeCount -= _toNum;

            if (caseEtyDA.GetCaseFunctionType() == StoreCaseFunctionType.autoShelf)
            {
                // On an autoShelf case the shelf refills at once when there is more stock than is
                // shelved. With capacity 10, storeCount 25 and caseCount 0, caseCount becomes 10.
                if(spiDA.storeCount > spiDA.caseCount)
                {
                    spiDA.caseCount = Mathf.Min(scbEtyDA.GetCapacity(), spiDA.storeCount);
                }
            }
            else
            {
                //如果该商品还有库存HasStock()，但卖的是箱子里的 或者 被职员抓去一个箱子里还要货
                //那么目前就要去补货
                if (scbEtyDA.HasStock()
                    && !scbEtyDA.isClerkCatch
                    && !BaseSingle<MyStoreManager>.GetInstance().emptyCaseBoxList.Contains(this))
                {
                    BaseSingle<MyStoreManager>.GetInstance().emptyCaseBoxList.Add(this);
                    eventMgr.Send("STORE_CASE_PROPS_CHANGE");
                }
            }

            RefreshPropsCount();

            // When both counts reach zero a sold-out sound plays. If GameSetting1 is on, removal
            // is queued on the main-thread runner, so it happens after this call and not inside
            // it. The removal takes the product off the shelf, clears the box, drops the cell from
            // the empty list and recomputes combo effects for this floor and case.
            if (spiDA.caseCount <= 0 && spiDA.storeCount <= 0)
            {
                BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_soldOut");
                if (BaseSingle<GameSettingManager>.GetInstance().GameSetting1)
                {
                    GameRunner.AddMainThreadRunner(() =>
                    {
                        scbEtyDA.spiDA.OffShelves();
                        scbEtyDA.UnSetProps();

                        BaseSingle<MyStoreManager>.GetInstance().emptyCaseBoxList.Remove(scbEtyDA.itemUI);
                        BaseSingle<MyStoreManager>.GetInstance().RefreshPropsToPropsComboEffect(scbEtyDA.floorIndex, scbEtyDA.caseIndex);
                    });
                }
            }
        }
    }

    private void RefreshPropsCount()
    {
        // The float cast avoids integer division, so 3 of capacity 10 gives 0.3.
        sld_count.fillAmount = (float)spiDA.caseCount / scbEtyDA.GetCapacity();
        tips.SetActive(false);
        // An empty shelf grays the icon with the DefaultGray material. The warning tip and the
        // novice conversation appear only when store stock is also empty.
        if (spiDA.caseCount <= 0)
        {
            if (spiDA.storeCount <= 0)
            {
                tips.SetActive(true);
                BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv188();
            }

            img_icon.material = Resources.Load<Material>("Shader/DefaultGray");
        }
        else
        {
            img_icon.material = null;
        }
    }

    /// <summary>
    /// Resets the per-item visuals to hidden. The select and active overlays are left alone; the
    /// event handlers and select methods manage them.
    /// </summary>
    public void InitItem()
    {
        img_icon.enabled = false;
        tips.SetActive(false);
        sld_count.transform.parent.gameObject.SetActive(false);
        box.SetActive(false);
        img_combo.gameObject.SetActive(false);

        popUI.HideUI();
        txt_num.gameObject.SetActive(false);
        sldUI.HideUI();
    }

    /// <summary>
    /// When true, shows the selection overlay, hides the active overlay, and moves the selection
    /// overlay under the front UI with world position kept. When false, the overlay goes back under
    /// this cell. Empty boxes use the Empty pair of overlays instead.
    /// </summary>
    public void SetStoreObjectSelect(bool boo)
    {
        //仓库功能可以展示的货柜方块较多，因为电脑左键点击交互效果不是很好
        //所以仓库要把选中的方块置顶，方便右键交互
        //既然要反悔的话，只能竟量减少在活动组中的物体数 
        if (!scbEtyDA.HasProps())
        {
            activeEmpty.SetActive(!boo);
            selectEmpty.SetActive(boo);
            if (boo)
            {
                selectEmpty.transform.SetParent(BaseSingle<MyStoreManager>.GetInstance().storeUI.frontUI.transfrom, true);
            }
            else
            {
                selectEmpty.transform.SetParent(transfrom, true);
            }
        }
        else
        {
            select.SetActive(boo);
            active.SetActive(!boo);
            if (boo){
                select.transform.SetParent(BaseSingle<MyStoreManager>.GetInstance().storeUI.frontUI.transfrom, true);
            }
            else
            {
                select.transform.SetParent(transfrom, true);
            }
        }
    }

    //特指当商品售完后 需要明确的展示出来
    public void RefreshStoreObjectSelect()
    {
        // Both selection overlays are hidden and brought back under this cell. The active overlay
        // is then chosen by whether the box still has a product, so a sold-out box switches to the
        // empty style.
        selectEmpty.SetActive(false);
        selectEmpty.transform.SetParent(transfrom, true);
        select.SetActive(false);
        select.transform.SetParent(transfrom, true);

        if (scbEtyDA.HasProps())
        {
            activeEmpty.SetActive(false);
            active.SetActive(true);
        }
        else
        {
            activeEmpty.SetActive(true);
            active.SetActive(false);
        }
    }

    /// <summary>
    /// The icon appears only when this box and the next box in the case are both active. Its level
    /// is the floor of their average: 3 and 2 give 2, which loads combo2 and turns on the blink. 1
    /// and 1 give 1 with no blink, and 1 and 0 give 0, which leaves the icon hidden. The last box
    /// in the list never shows one.
    /// </summary>
    public void RefreshComboLock()
    {
        img_combo.gameObject.SetActive(false);
        if (scbEtyDA.IsActivity)
        {
            if (scbEtyDA.PropsComboLV > 0)
            {
                var scFnData = caseEtyDA.function as SCBaseShelfFunctionData;
                //为避免数组越位，最后一个柜子跳过去前面的判断
                if (scbEtyDA.boxIndex < scFnData.boxList.Count - 1)
                {
                    var nextBox = scFnData.boxList[scbEtyDA.boxIndex + 1];
                    if (nextBox.IsActivity)
                    {
                        //前后两个柜子上商品等级分别加起来，除以2，向下取整
                        int _comboLv = (scbEtyDA.PropsComboLV + nextBox.PropsComboLV) / 2;
                        if (_comboLv > 0)
                        {
                            img_combo.gameObject.SetActive(true);
                            img_combo.sprite = Resources.Load<Sprite>("Image/Icon/combo" + _comboLv);

                            //和服装等级有关，特效 闪烁
                            if(_comboLv > 1)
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

    /// <summary>
    /// Runs only while RefreshComboLock has left the combo icon visible, which requires a next box
    /// at boxIndex + 1, so the index below stays in range. All tip icons are hidden first. Then one
    /// icon is shown for each combo in the case's propsComboList whose ID list contains both boxes'
    /// product IDs.
    /// </summary>
    private void ShowPropsComboAniTips()
    {
        if (img_combo.gameObject.activeSelf)
        {
            comboAniObj.SetActive(true);

            foreach(var obj in comboAniTipDic.Values)
            {
                obj.SetActive(false);
            }

            List<PropsComboVO> propsComboArrList = caseEtyDA.propsComboList;
            var scFnData = caseEtyDA.function as SCBaseShelfFunctionData;

            StoreCaseBoxEntityData otherBox = scFnData.boxList[scbEtyDA.boxIndex + 1];

            foreach (PropsComboVO _combo in propsComboArrList)
            {
                //如果当前两个箱子中，有对应的组合关系的话
                if (_combo.comboIDList.Contains(scbEtyDA.propsID) && _combo.comboIDList.Contains(otherBox.propsID))
                {
                    BaseEffectData _effD = _combo.effect;
                    switch (_effD.type)
                    {
                        case StoreEffectType.商品组合_商品售价变化:
                            comboAniTipDic["icon_profit"].SetActive(true);
                            break;
                        case StoreEffectType.商品组合_商品热度变化:
                            comboAniTipDic["icon_heat"].SetActive(true);
                            break;
                        case StoreEffectType.商品组合_商品喜爱度变化:
                            comboAniTipDic["icon_support"].SetActive(true);

                            PropsComboEffectValueData_304 _eft = _effD.effectValue as PropsComboEffectValueData_304;
                            // The support icon's sprite is chosen by the effect's visitorAudType.
                            comboAniTipDic["icon_support"].GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Icon/comboAni/combo_support" + _eft.visitorAudType);

                            break;
                        case StoreEffectType.商品组合_商品人气变化:
                            comboAniTipDic["icon_pop"].SetActive(true);
                            break;
                    }
                }
            }
        }
    }

    public void ShowPropsComboStrTips(BaseEffectData effect)
    {
        // The tip is parented here first so it starts at the cell's center at unit scale. It is
        // then moved to the store layer with world position kept, so it draws above the shelves.
        // It is handed to RecoveryTipEntity with 0.5f before the cell's Animator plays
        // "ani_comboDone".
        RectTransform _uiEty = StoreEntityTipsUI.GetEffectTipAnimaEntity(effect.GetComboEffectTip());
        _uiEty.SetParent(transfrom);
        _uiEty.anchoredPosition = Vector2.zero;
        _uiEty.localScale = Vector3.one;
        _uiEty.SetParent(BaseSingle<MyStoreManager>.GetInstance().storeUI.frontUI.storeLayer, true);

        StoreEntityTipsUI.RecoveryTipEntity(_uiEty, 0.5f);

        comboAnimator.Play("ani_comboDone");
    }


    /// <summary>
    /// Final teardown: popUI, sldUI and comboAniTipDic become null, so HideUI, ShowUI paths and
    /// pooling would throw afterwards. The cell must not be reused.
    /// </summary>
    public override void CleanUp()
    {
        spiDA = null;
        caseEtyDA = null;

        if(scbEtyDA != null)
        {
            scbEtyDA.OnPropsChange.RemoveListener(OnPropsChangeHandle);
            scbEtyDA = null;
        }

        popUI.CleanUp();
        popUI = null;

        comboAniTipDic.Clear();
        comboAniTipDic = null;

        sldUI.CleanUp();
        sldUI = null;

        RemoveListener();

        base.CleanUp();
    }
}
