/*
 * Runs the popup where the player builds a combo from two or three props plus one combo effect, or
 * views and removes an existing combo. ShowPropsSaleModComboUI opens the view through UIManager
 * and then calls SetData on the static Instance, which InitUI assigns, so the view must be
 * initialised by UIManager.ShowUI before SetData runs. Clicking a slot opens
 * PropsSaleModComboSelectListUI, and the pick is written into diyList or diyEff. RenderPanel then
 * redraws the slots and decides whether confirm is allowed. Results leave through three static
 * dispatchers for confirm, remove and hide, and PropsSaleModComboItemUI draws each slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 商品组合界面
/// </summary>
public class PropsSaleModComboUI : BaseCustomUI {

    public const string UIName = "PropsSaleModComboUI";

    /// <summary>
    /// Set in InitUI, so it refers to the most recently initialised view.
    /// </summary>
    private static PropsSaleModComboUI Instance;

    /// <summary>
    /// Passing null starts a new combo. Passing an existing combo shows it with a remove button and
    /// without slot click listeners.
    /// </summary>
    public static void ShowPropsSaleModComboUI(PropsComboVO pcVO = null) {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetData(pcVO);
    }

    /// <summary>
    /// Fired with null data on every HideUI and emptied right after, so each subscription lasts for
    /// a single hide.
    /// </summary>
    private static EventDispatcher<EventData> onHideDispatcher;
    public static EventDispatcher<EventData> OnHide {
        get {
            if (onHideDispatcher == null) {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    /// <summary>
    /// Carries the newly built PropsComboVO under the parameter key "pcVO".
    /// </summary>
    private static EventDispatcher<EventData> onComfirnComboDispatcher;
    public static EventDispatcher<EventData> OnComfirnCombo {
        get {
            if (onComfirnComboDispatcher == null) {
                onComfirnComboDispatcher = new EventDispatcher<EventData>();
            }
            return onComfirnComboDispatcher;
        }
    }

    /// <summary>
    /// Dispatched with null data when remove is pressed. Unlike OnHide, its listeners are not
    /// cleared on hide.
    /// </summary>
    private static EventDispatcher<EventData> onCancelPropsComboDispatcher;
    public static EventDispatcher<EventData> OnCancelPropsCombo {
        get {
            if (onCancelPropsComboDispatcher == null) {
                onCancelPropsComboDispatcher = new EventDispatcher<EventData>();
            }
            return onCancelPropsComboDispatcher;
        }
    }

    public PropsSaleModComboUI(GameObject _assets) : base(_assets) {

    }

    private RectTransform panel;
    private Button btn_confirm;
    private Button btn_remove;
    private Text txt_price;
    private Text txt_mgr;
    private List<PropsSaleModComboItemUI> itemList;
    private PropsSaleModComboItemUI effectItem;
    private GameObject priceInvalid;
    private GameObject lockObj;

    private Text txt_title;
    private Text txt_1;
    private Text txt_2;
    private Text txt_3;

    private CommonOptionBarUI  opBarUI;

    private ClerkData mgrCDA;
    private PropsComboVO pcVO;
    /// <summary>
    /// Holds three prop-id slots for a new combo, where -1 means empty and slot 2 is the optional
    /// third prop. For an existing combo it holds that combo's ids, which may be only two.
    /// </summary>
    private List<int> diyList;
    /// <summary>
    /// diyEff is the chosen effect entry and carries the cost. comboEff is only the effect drawn in
    /// the effect slot, taken from diyEff or from the existing combo.
    /// </summary>
    private PropsComboEffectVO diyEff;
    private BaseEffectData comboEff;
    private string panelText1;
    private string panelText2;

    protected override void InitUI() {
        base.InitUI();
        Transform tf = transfrom.Find("panel");
        txt_title = tf.Find("txt_title").GetComponent<Text>();
        panel = tf as RectTransform;
        txt_mgr = tf.Find("managerCon").Find("txt_content").GetComponent<Text>();
        btn_confirm = tf.Find("btn_confirm").GetComponent<Button>();
        btn_remove = tf.Find("btn_remove").GetComponent<Button>();
        tf = tf.Find("infoCon");
        txt_1 = tf.Find("txt_1").GetComponent<Text>();
        txt_price = tf.Find("txt_price").GetComponent<Text>();
        txt_3 = txt_price.transform.Find("txt_3").GetComponent<Text>();
        priceInvalid = tf.Find("priceInvalid").gameObject;
        lockObj = tf.Find("lock").gameObject;
        txt_2 = lockObj.transform.Find("txt_2").GetComponent<Text>();
        itemList = new List<PropsSaleModComboItemUI>();
        // Slot views get indices 0 to 2, matching positions in diyList. The effect slot uses -1,
        // which the click and cancel handlers test for.
        for (int i=1;i<=3; i++) {
            itemList.Add(new PropsSaleModComboItemUI(tf.Find("item" + i).gameObject, i - 1));
        }
        effectItem = new PropsSaleModComboItemUI(tf.Find("effect").gameObject, -1);

        diyList = new List<int>();

        Instance = this;
    }

    protected override void RenderUIText() {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["19_3"];
        txt_1.text = configMgr.gameTextDic["19_4"];
        txt_2.text = configMgr.gameTextDic["19_5"];
        txt_3.text = configMgr.gameTextDic["c_39"];
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
        btn_remove.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_32"];
        // Cached because ShowUI uses them as the fallback manager text and the option bar tip.
        panelText1 = configMgr.gameTextDic["c_1"];
        panelText2 = configMgr.gameTextDic["19_6"];
    }

    public override void ShowUI() {
        base.ShowUI();
        AddListener();
        BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席市场官, out mgrCDA);
        // The manager skill text is shown normally only when its effect's officeType is
        // ClerkJobType.首席市场官, and is greyed otherwise. With no such manager, or no skill, the
        // generic text is shown.
        if (mgrCDA != null && mgrCDA.HasMgrSkill()) {
            ManagerSkillVO msVO = BaseSingle<ConfigManager>.GetInstance().GetManagerSkillVO(mgrCDA.mgrSkill);
            if ((msVO.effect.effectValue as ManagerEffectValueData).officeType == ClerkJobType.首席市场官) {
                txt_mgr.text = msVO.desc;
            } else {
                txt_mgr.text = "<color=#aaaaaa>"+ msVO.desc + "</color>";
            }

        } else {
            txt_mgr.text = panelText1;
        }
        // Created once per showing. HideUI hands it back to UITools and nulls the field, so the
        // next ShowUI builds a fresh bar.
        if (opBarUI == null) {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetTip(panelText2);
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }
    }

    public override void HideUI() {
        base.HideUI();
        RemoveListener();
        RemoveItemListener();
        if (onHideDispatcher != null) {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
        if (opBarUI != null) {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }
    }

    protected override void AddListener() {
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
        btn_remove.onClick.AddListener(OnBtnRemoveClikcHandle);
    }

    protected override void RemoveListener() {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
        btn_remove.onClick.RemoveListener(OnBtnRemoveClikcHandle);
    }

    private void AddItemListener() {
        RemoveItemListener();
        foreach (PropsSaleModComboItemUI item in itemList) {
            AddItemClickListener(item);
        }
        AddItemClickListener(effectItem);
    }

    /// <summary>
    /// The slot handlers are lambdas that are not stored anywhere, so RemoveAllListeners is how
    /// they are detached.
    /// </summary>
    protected void RemoveItemListener() {
        foreach (PropsSaleModComboItemUI item in itemList) {
            item.btn_cancel.onClick.RemoveAllListeners();
            item.btn.onClick.RemoveAllListeners();
        }
        effectItem.btn_cancel.onClick.RemoveAllListeners();
        effectItem.btn.onClick.RemoveAllListeners();
    }

    private void AddItemClickListener(PropsSaleModComboItemUI item) {
        item.btn.onClick.AddListener(() => {
            UITools.PlayBtnClickSFX();

            // The effect slot opens the list with 2. On select, it stores the chosen
            // PropsComboEffectVO and its effect, redraws, and closes the list.
            if (item.index == -1) {
                PropsSaleModComboSelectListUI.Instance.ShowList(diyList, 2);
                PropsSaleModComboSelectListUI.Instance.OnSelect.AddListener((e) => {
                    diyEff = (PropsSaleModComboSelectListUI.Instance.GetSelectItem() as PropsSaleModComboSelectItemUI).vo as PropsComboEffectVO;
                    comboEff = diyEff.effect;
                    RenderPanel();
                    PropsSaleModComboSelectListUI.Instance.HideList();
                });
            } else {
                // A prop slot opens the list with 3 when it is the third slot or the third slot is
                // already filled, and with 1 otherwise. For example, clicking slot 1 with diyList
                // [4,-1,-1] uses 1, while [4,-1,7] uses 3. The chosen id replaces the clicked slot
                // in place.
                if (item.index == 2 || diyList[2] != -1) {
                    List<int> preList = new List<int>(diyList);
                    preList.RemoveAt(item.index);
                    preList.Remove(-1);
                    PropsSaleModComboSelectListUI.Instance.ShowList(diyList, 3);
                    PropsSaleModComboSelectListUI.Instance.OnSelect.AddListener((e) => {
                        int id = (PropsSaleModComboSelectListUI.Instance.GetSelectItem() as PropsSaleModComboSelectItemUI).vo.id;
                        diyList.RemoveAt(item.index);
                        diyList.Insert(item.index, id);
                        RenderPanel();
                        PropsSaleModComboSelectListUI.Instance.HideList();
                    });
                } else {
                    List<int> preList = new List<int>(diyList);
                    preList.RemoveAt(item.index);
                    PropsSaleModComboSelectListUI.Instance.ShowList(diyList, 1);
                    PropsSaleModComboSelectListUI.Instance.OnSelect.AddListener((e) => {
                        int id = (PropsSaleModComboSelectListUI.Instance.GetSelectItem() as PropsSaleModComboSelectItemUI).vo.id;
                        diyList.RemoveAt(item.index);
                        diyList.Insert(item.index, id);
                        RenderPanel();
                        PropsSaleModComboSelectListUI.Instance.HideList();
                    });
                }
            }
            // Each click adds another OnHide listener, which reactivates this view's GameObject
            // when the list closes.
            PropsSaleModComboSelectListUI.Instance.OnHide.AddListener((e2) => {
                gameObject.SetActive(true);
            });
        });
        item.btn_cancel.onClick.AddListener(() => {
            UITools.PlayBtnClickSFX();
            if (item.index == -1) {
                diyEff = null;
                comboEff = null;
            } else {
                // Cancelling the third slot empties all three slots, while the other slots reset
                // only themselves to -1.
                if (item.index == 2) {
                    diyList.Clear();
                    diyList.Add(-1);
                    diyList.Add(-1);
                    diyList.Add(-1);
                } else {
                    diyList.RemoveAt(item.index);
                    diyList.Insert(item.index, -1);
                }
            }

            RenderPanel();
        });
    }
    private void OnBtnBackClickHandle() {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    /// <summary>
    /// 确认
    /// </summary>
    private void OnBtnConfirmClickHandle() {
        UITools.PlayBtnClickSFX();
        // With no OnComfirnCombo subscriber, confirm charges nothing, builds no combo, and only
        // closes the view.
        if (onComfirnComboDispatcher != null) {
            // The cost is charged unless this pref is set. RenderPanel enables confirm with that
            // pref even when currency is short.
            if (!BaseSingle<GameManager>.GetInstance().HasGamePrefs(StoreEffectType.发展路线_自定义商品组合时不需要消耗铜钱.ToString())) {
                BaseSingle<GameManager>.GetInstance().CostStoreCurrency(this.diyEff.cost);
            }
            // Empty slots are dropped and the ids are sorted, so the same props give the same
            // comboFlag in any slot order. For example, diyList [9,-1,3] gives comboIDList [3,9],
            // and comboFlag is built from it with "," as the separator.
            pcVO = new PropsComboVO();
            pcVO.comboIDList = new List<int>();
            foreach (int t in diyList) {
                if (t != -1) {
                    pcVO.comboIDList.Add(t);
                }
            }
            pcVO.comboIDList.Sort();
            pcVO.comboFlag = BaseVO.ListToString(pcVO.comboIDList, ",");
            pcVO.effect = diyEff.effect.Clone();
            EventData ev = new EventData();
            ev.SetParameter("pcVO", pcVO);
            // The done screen opens before listeners receive the event, and the view closes last.
            ShowModComboDoneUI.ShowShowModComboDoneUI(mgrCDA, pcVO);
            onComfirnComboDispatcher.Dispatcher(ev);
        }
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    /// <summary>
    /// 移除组合
    /// </summary>
    private void OnBtnRemoveClikcHandle() {
        UITools.PlayBtnClickSFX();
        if (onCancelPropsComboDispatcher != null) {
            onCancelPropsComboDispatcher.Dispatcher(null);

        }
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }



    private void SetData(PropsComboVO _pcVO) {
        pcVO = _pcVO;
        Vector2 size = panel.sizeDelta;
        // New combo: confirm replaces remove, all three slots reset to -1, the effect is cleared,
        // and slot listeners are attached. The third slot appears only when the
        // StoreEffectType.发展路线_解锁三商品自定义组合 pref is set; otherwise lockObj covers it. The panel is
        // 860 high.
        if (pcVO == null) {
            btn_remove.gameObject.SetActive(false);
            btn_confirm.gameObject.SetActive(true);
            txt_price.gameObject.SetActive(true);
            diyList.Clear();
            diyList.Add(-1);
            diyList.Add(-1);
            diyList.Add(-1);
            comboEff = null;
            diyEff = null;
            if (BaseSingle<GameManager>.GetInstance().HasGamePrefs(StoreEffectType.发展路线_自定义商品组合时不需要消耗铜钱.ToString())) {
                priceInvalid.SetActive(true);
            } else {
                priceInvalid.SetActive(false);
            }
            if (BaseSingle<GameManager>.GetInstance().HasGamePrefs(StoreEffectType.发展路线_解锁三商品自定义组合.ToString())) {
                lockObj.SetActive(false);
                itemList[2].ShowUI();
            } else {
                lockObj.SetActive(true);
                itemList[2].HideUI();
            }
            AddItemListener();
            size.y = 860;
        } else {
            // Existing combo: only remove is offered and no slot listeners are added. When the
            // combo has two props, the third slot is hidden and the panel shrinks to 700.
            btn_remove.gameObject.SetActive(true);
            btn_confirm.gameObject.SetActive(false);
            priceInvalid.SetActive(false);
            txt_price.gameObject.SetActive(false);
            lockObj.SetActive(false);
            diyList.Clear();
            diyList.AddRange(pcVO.comboIDList);
            comboEff = pcVO.effect;
            if (diyList.Count == 2) {
                itemList[2].HideUI();
                size.y = 700;
            } else {
                itemList[2].ShowUI();
                size.y = 860;
            }
        }
        panel.sizeDelta = size;
        RenderPanel();
    }

    private void RenderPanel() {
        // Confirm needs a chosen effect, and it also needs enough store currency unless the cost
        // pref is set. An unaffordable cost is shown in red.
        if (diyEff == null) {
            btn_confirm.interactable = false;
            txt_price.text = "--";
        } else {
            if (BaseSingle<GameManager>.GetInstance().HasGamePrefs(StoreEffectType.发展路线_自定义商品组合时不需要消耗铜钱.ToString())) {
                btn_confirm.interactable = true;
                txt_price.text = diyEff.cost.value + "";
            } else if (BaseSingle<GameManager>.GetInstance().HasStoreCurrency(diyEff.cost)) {
                btn_confirm.interactable = true;
                txt_price.text = diyEff.cost.value + "";
            } else {
                btn_confirm.interactable = false;
                txt_price.text = "<color=#ff0000>"+ diyEff.cost.value + "</color>";
            }
        }

        // An empty first or second slot blocks confirm, but an empty third slot is allowed. Only
        // diyList.Count slots are drawn, so a two-prop combo leaves the third slot view as it was.
        for (int j = 0; j < diyList.Count; j++) {
            if (diyList[j] == -1) {
                itemList[j].SetData(null);
                if (j != 2) {
                    btn_confirm.interactable = false;
                }
            } else {
                itemList[j].SetData(BaseSingle<ConfigManager>.GetInstance().GetPropsVO(diyList[j]));
            }
        }
        effectItem.SetData(comboEff);
    }

}

/// <summary>
/// Draws one slot of the combo panel: index 0 to 2 for props and -1 for the effect. An empty slot
/// shows a placeholder and a clickable button. A filled slot shows an icon and name, and only its
/// cancel button is active.
/// </summary>
public class PropsSaleModComboItemUI : BaseCustomUI {

    private Image img;
    private GameObject bg;
    private Image img_icon;
    public Button btn_cancel;
    private Text txt_name;
    public Button btn;
    public int index;

    public PropsSaleModComboItemUI(GameObject _assets, int _index) : base(_assets) {
        index = _index;
    }

    protected override void InitUI() {
        base.InitUI();
        img = gameObject.GetComponent<Image>();
        bg = transfrom.Find("bg").gameObject;
        img_icon = transfrom.Find("img_icon").GetComponent<Image>();
        btn_cancel = transfrom.Find("btn_cancel").GetComponent<Button>();
        txt_name = transfrom.Find("txt_name").GetComponent<Text>();
        btn = gameObject.GetComponent<Button>();
    }

    public void SetData(BaseVO vo) {
        if (vo == null) {
            img_icon.gameObject.SetActive(false);
            bg.SetActive(true);
            btn_cancel.gameObject.SetActive(false);
            btn.interactable = true;
            if (index == -1) {
                txt_name.text = configMgr.gameTextDic["19_7"];
            } else {
                txt_name.text = configMgr.gameTextDic["19_8"];
            }
            // The third slot is drawn at 0.3 alpha while empty and set back to full alpha when
            // filled.
            if (index == 2) {
                Color c = img.color;
                c.a = 0.3f;
                img.color = c;
            }
        } else {
            btn_cancel.gameObject.SetActive(true);
            bg.SetActive(false);
            img_icon.gameObject.SetActive(true);
            btn.interactable = false;
            if (vo is PropsVO) {
                PropsVO pVO = vo as PropsVO;
                txt_name.text = pVO.ColorName ?? "";
                img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + pVO.icon);
                img_icon.SetNativeSize();
            } else{
                BaseEffectData bed = vo as BaseEffectData;
                img_icon.sprite = Resources.Load<Sprite>("Image/Icon/comboAni/" + bed.GetComboEffectIcon());
                txt_name.text = "<color=#FFED00FF>"+ bed.GetComboEffectString() + "</color>";
            }

            if (index == 2) {
                Color c = img.color;
                c.a = 1;
                img.color = c;
            }

        }
    }

}
