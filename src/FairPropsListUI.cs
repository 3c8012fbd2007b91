/*
 * Popup that lists the player's fair props so one can be picked, either just to browse or for a
 * given store box. ShowFairPropsListUI opens the popup through UIManager and then SetDate fills
 * the rows. Instance is only assigned in InitUI, so the UI must already exist when the static
 * helpers run. With no box, every prop is listed and the confirm button is hidden. With a box,
 * only props not on sale are listed, each marked with the combo it would form at that box, and
 * confirm is shown. Showing sends PAUSE_GAME and hiding sends PLAY_GAME. Callers subscribe to the
 * static OnConfirm and OnHide, and a confirm listener reads the choice through
 * GetSelectFairPropsInfoData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class FairPropsListUI : BaseCustomUI
{
    /// <summary>
    /// Assigned in InitUI rather than created lazily; the static helpers use it directly.
    /// </summary>
    private static FairPropsListUI Instance;

    /// <summary>
    /// Created lazily, so listeners can subscribe before the popup has ever been shown.
    /// </summary>
    private static EventDispatcher<EventData> onHideDispatcher;
	public static EventDispatcher<EventData> OnHide
	{
		get
		{
			if (onHideDispatcher == null)
			{
                onHideDispatcher = new EventDispatcher<EventData>();
			}
			return onHideDispatcher;
		}
	}

    private static EventDispatcher<EventData> onConfirmDispatcher;
    public static EventDispatcher<EventData> OnConfirm
    {
        get
        {
            if (onConfirmDispatcher == null)
            {
                onConfirmDispatcher = new EventDispatcher<EventData>();
            }
            return onConfirmDispatcher;
        }
    }

    public const string UIName = "FairPropsListUI";

    public static void ShowFairPropsListUI(FairStoreBoxEntityData _fsbDA = null)
    {
        UIManager.GetInstance().ShowUI(UIName, UITools.PopLayer);
        // SetDate must run after ShowUI: it uses supplierUI and opBarUI, and ShowUI is what
        // creates them.
        Instance.SetDate(_fsbDA);
    }

    public static FairPropsInfoData GetSelectFairPropsInfoData()
    {
        // Returns null when nothing is selected, for example when every prop was filtered out.
        if (Instance.selectItem != null)
        {
            return Instance.selectItem.fpiDA;
        }
        return null;
    }

    private Button btn_confirm;
    private Transform supplierCon;
    private CommonSupplierInfoConUI supplierUI;
    private Transform itemCon;

    /// <summary>
    /// Maps option-bar button text to its handler. The key is the localized label, so it is rebuilt
    /// in RenderUIText.
    /// </summary>
    private Dictionary<string, System.Action> opBarHandleDic;
    private CommonOptionBarUI opBarUI;

    private Text txt_title;
    private Text txt_1;
    private Text txt_2;
    private Text txt_3;

    private List<FairPropsListItemUI> itemList;
    private FairPropsListItemUI selectItem;

    private FairStoreBoxEntityData fsbEtyDA;

    /// <summary>
    /// Localized label of the combo button. SetSelectItem uses it to find that option-bar button
    /// and enable or disable it.
    /// </summary>
    private string btnText;

    public FairPropsListUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        Transform panel = transfrom.Find("panel");
        txt_title = panel.Find("txt_title").GetComponent<Text>();
        txt_1 = panel.Find("title").Find("txt_1").GetComponent<Text>();
        txt_2 = panel.Find("title").Find("txt_2").GetComponent<Text>();
        txt_3 = panel.Find("title").Find("txt_3").GetComponent<Text>();
        supplierCon = panel.Find("CommonSupplierInfoConUI");
        itemCon = panel.Find("itemCon");
        btn_confirm = panel.Find("btn_confirm").GetComponent<Button>();
        itemList = new List<FairPropsListItemUI>();
        opBarHandleDic = new Dictionary<string, System.Action>();
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["16_12"];
        txt_1.text = configMgr.gameTextDic["c_24"];
        txt_2.text = configMgr.gameTextDic["c_28"];
        txt_3.text = configMgr.gameTextDic["c_27"];
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_23"];
        btnText = configMgr.gameTextDic["b_11"];
        // Cleared before Add, since Dictionary.Add throws on a duplicate key if RenderUIText runs
        // more than once.
        opBarHandleDic.Clear();
        opBarHandleDic.Add(btnText, OnBtnComboClickHandle);
    }

    public override void ShowUI()
    {
        base.ShowUI();

        // AddListener removes the handler first, so calling it on every show does not stack
        // duplicate confirm handlers.
        AddListener();
        // The supplier and option-bar widgets are created on show and handed back in HideUI. The
        // null checks stop a second ShowUI from creating extra copies.
        if (supplierUI == null)
        {
            supplierUI = CommonSupplierInfoConUI.GetNewEntity();
            supplierUI.SetParent(supplierCon);
        }

        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            // Made the last sibling so the option bar draws above the panel, then placed at the
            // origin with unit scale.
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetButtonHandle(opBarHandleDic);
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }

        // Pauses the game with this UI as the parameter; HideUI sends the matching PLAY_GAME.
        EventData sendEvent = new EventData("PAUSE_GAME");
        sendEvent.SetParameter("ui", this);
        sendEvent.Send();
        sendEvent.CleanUp();
    }


    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();

        if (supplierUI != null)
        {
            UITools.RecoveryUIEntity(supplierUI);
            supplierUI = null;
        }

        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        EventData sendEvent = new EventData("PLAY_GAME");
        sendEvent.SetParameter("ui", this);
        sendEvent.Send();
        sendEvent.CleanUp();

        // Confirm listeners are dropped without being fired, while hide listeners are fired once
        // and then dropped. Callers therefore have to subscribe again for each showing.
        if (onConfirmDispatcher != null)
        {
            onConfirmDispatcher.RemoveAllListener();
        }

        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    protected override void AddListener()
    {
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    #region Handle
    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();

        UIManager.GetInstance().HideUI(UIName);
    }

    /// <summary>
    /// Gathers every combo from the fair manager whose id list contains the selected prop and opens
    /// the combo dictionary with them. Does nothing when no row is selected.
    /// </summary>
    private void OnBtnComboClickHandle()
    {
        UITools.PlayBtnClickSFX();

        if (selectItem != null)
        {
            int pID = selectItem.fpiDA.id;

            List<PropsComboVO> comboList = new List<PropsComboVO>();

            foreach (PropsComboVO pcVO in BaseSingle<FairManager>.GetInstance().propsComboList)
            {
                if (pcVO.comboIDList.Contains(pID))
                {
                    comboList.Add(pcVO);
                }
            }

            PropsComboDicUI.ShowPropsComboDicUI(pID, comboList);
        }
    }


    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();

        // Reads the field rather than the OnConfirm property, so no dispatcher is created when
        // nobody has subscribed.
        if (onConfirmDispatcher != null)
        {
            onConfirmDispatcher.Dispatcher(null);
        }
    }

    #endregion

    #region Function
    /// <summary>
    /// Filtering is on whenever a box is given. Rows are reused by index through GetItem, the first
    /// listed row becomes the selection, and spare rows past the last one used are hidden. For
    /// example, 5 props with 2 on sale and a box given show 3 rows, select row 0, and hide any rows
    /// from index 3 on.
    /// </summary>
    private void SetDate(FairStoreBoxEntityData _fsbEtyDA)
    {
        fsbEtyDA = _fsbEtyDA;
        bool isFilter = (fsbEtyDA != null);

        supplierUI.SetData(BaseSingle<GameManager>.GetInstance().GameFair.Supplier);

        List<FairPropsInfoData> fpList = BaseSingle<FairManager>.GetInstance().GetMyFairStoreData().propsList;

        int itemIndex = 0;
        FairPropsListItemUI item;
        // Clearing the selection first deselects the old row, and it disables the combo button if
        // no prop ends up listed.
        SetSelectItem(null);
        foreach (FairPropsInfoData propsInfoDA in fpList)
        {
            // With no box, every prop passes; with a box, props already on sale are skipped.
            if (!isFilter || !propsInfoDA.IsOnSell)
            {
                item = GetItem(itemIndex);
                item.ShowUI();
                item.SetData(propsInfoDA);

                if (itemIndex == 0)
                {
                    SetSelectItem(item);
                }

                itemIndex++;
                if (isFilter)
                {
                    // Combo badges appear only when placing into a box. Otherwise the badge is
                    // reset to hidden, because a reused row may still show one from before.
                    PropsComboVO pcVO = CheckHasCombo(propsInfoDA.id);
                    item.SetCombo(pcVO);
                }
                else
                {
                    item.SetCombo(null);
                }
            }
        }

        // Hiding these rows also clears their fpiDA, so clicks on them are ignored.
        for (int i = itemIndex; i < itemList.Count; i++)
        {
            itemList[i].HideUI();
        }

        if (isFilter)
        {
            btn_confirm.gameObject.SetActive(true);
        }
        else
        {
            btn_confirm.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the existing row at index, or creates one, parents it and wires its click. SetDate
    /// raises the index one step at a time, so index is never more than itemList.Count and the new
    /// row lands at that index.
    /// </summary>
    private FairPropsListItemUI GetItem(int index)
    {
        FairPropsListItemUI item;
        if (index < itemList.Count)
        {
            item = itemList[index];
        }
        else
        {
            item = FairPropsListItemUI.GetNewEntity();
            item.SetParent(itemCon);
            itemList.Add(item);
            AddItemListener(item);
        }

        return item;
    }

    private void AddItemListener(FairPropsListItemUI item)
    {
        // Attached once, when the row is created, and kept for the row's whole life. The closure
        // captures the row itself, and the fpiDA check skips rows that are hidden.
        item.btn.onClick.AddListener(
            delegate
            {
                if (item.fpiDA != null)
                {
                    SetSelectItem(item);
                }
            }
        );
    }

    /// <summary>
    /// Selecting the row that is already selected does nothing. Passing null clears the selection
    /// and disables the combo button. This uses opBarUI, so it only works after ShowUI.
    /// </summary>
    private void SetSelectItem(FairPropsListItemUI item)
    {
        if (selectItem == item)
        {
            return;
        }

        if (selectItem != null)
        {
            selectItem.SetSelect(false);
        }

        selectItem = item;

        if (selectItem != null)
        {
            selectItem.SetSelect(true);
            opBarUI.SetButtonActive(btnText, true);
        }
        else
        {
            opBarUI.SetButtonActive(btnText, false);
        }
    }


    /// <summary>
    /// Finds the combo that would form if pID were placed in fsbEtyDA, so fsbEtyDA must be
    /// non-null; SetDate only calls this when filtering. The target box counts as holding pID. From
    /// each start box it grows a run of 2 and then 3 consecutive filled boxes. Each run that
    /// contains pID is sorted, joined with "," and looked up among the combos returned for the
    /// run's first prop. It returns the first match, or null.
    /// </summary>
    private PropsComboVO CheckHasCombo(int pID)
    {
        FairStoreEntityData enityDA = BaseSingle<FairManager>.GetInstance().GetMyFairStoreData();
        PropsComboManager pcManager = BaseSingle<PropsComboManager>.GetInstance();

        List<FairStoreBoxEntityData> boxList = enityDA.boxList;
        Dictionary<string, PropsComboVO> dic;
        FairStoreBoxEntityData boxDA;


        List<int> pIDList = new List<int>();

        int boxPID;
        // The scan starts two boxes before the target, the furthest back a 3-box run can begin and
        // still cover it. For example, boxIndex 5 starts at 3, and boxIndex 1 is clamped to 0.
        for (int i = Mathf.Max(0, fsbEtyDA.boxIndex - 2); i < boxList.Count; i++)
        {
            // pIDList is reset for each start box and grows as the inner loop extends the run.
            pIDList.Clear();
            boxDA = boxList[i];
            if (boxDA == fsbEtyDA)
            {
                boxPID = pID;
            }
            else
            {
                boxPID = boxDA.propsID;
            }
            if (boxPID != -1)
            {
                pIDList.Add(boxPID);
                dic = pcManager.GetPropsComboDicWithPID(boxPID);
                // n = 1 tries the pair and n = 2 extends it to a triple. For example, with boxes
                // [7, target, 9] and pID 4, starting at 7 tries sorted [4, 7] and then [4, 7, 9]
                // in the combos of 7.
                for (int n = 1; n <= 2; n++)
                {
                    if (i + n >= boxList.Count)
                    {
                        break;
                    }
                    boxDA = boxList[i + n];
                    if (boxDA == fsbEtyDA)
                    {
                        boxPID = pID;
                    }
                    else
                    {
                        // An empty box other than the target ends the run, so a run never spans an
                        // empty box.
                        if (boxDA.propsID == -1)
                        {
                            break;
                        }
                        boxPID = boxDA.propsID;
                    }
                    pIDList.Add(boxPID);
                    if (pIDList.IndexOf(pID) != -1)
                    {
                        // Sorting puts the key in the same order whichever box in the run holds
                        // pID.
                        pIDList.Sort();
                        string key = BaseVO.ListToString(pIDList, ",");
                        PropsComboVO pcVO;
                        if (dic.TryGetValue(key, out pcVO))
                        {
                            return pcVO;
                        }
                    }

                }
            }
        }

        return null;
    }

    #endregion


}
