/*
 * Shop panel for one case supplier, listing its cases in pages of six reused BuyCaseItemUI tiles,
 * with a buy button for the selected one. ShowBuyCaseUI shows the panel through UIManager and then
 * calls SetData on the static Instance set in InitUI, so InitUI must have run by then. SetData
 * builds the case list from the supplier's sellCaseDic, SetCurrPage fills the tiles and selects
 * the first, and SetSelectItem updates the price, the buy button and the shared PanelTipsCaseUI.
 * Buying spends currency, adds the case to the store, lowers limited stock, and queues a tip that
 * hides the panel until it is confirmed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
public class BuyCaseUI : BaseStreetUI {
    private static BuyCaseUI Instance;
    public const string UIName = "BuyCaseUI";

    private Button btn_nextPage, btn_prePage;
    private RectTransform itemCon;
    private Button btn_buy;
    private Text txt_title, txt_price;

    private RectTransform PanelTipsCon;

    private List<BuyCaseItemUI> itemList;
    private List<CaseVO> dataList;
    private int totalPage;
    private int currPage;
    /// <summary>
    /// Tiles per page; InitUI creates this many tiles once and every page reuses them.
    /// </summary>
    private int pageCount = 6;
    private BuyCaseItemUI selectItem;
    /// <summary>
    /// Supplier state for the open panel; HideUI clears it, and the buy flow checks it to tell
    /// whether the panel was closed in the meantime.
    /// </summary>
    private CaseSupplierData caseSuppDA;

    public static void ShowBuyCaseUI(CaseSupplierVO data) {
        BaseSingle<UIManager>.GetInstance().ShowUI(BuyCaseUI.UIName, UITools.PopLayer);
        Instance.SetData(data);
    }

    public BuyCaseUI(GameObject _assets) : base(_assets) {

    }

    protected override void InitUI() {
        base.InitUI();
        PanelTipsCon = GetComponentByChild<RectTransform>("PanelTipsCon");
        RectTransform _t = GetComponentByChild<RectTransform>("panel");
        btn_nextPage = UIUtility.GetComponentByChild<Button>(_t, "btn_nextPage");
        btn_prePage = UIUtility.GetComponentByChild<Button>(_t, "btn_prePage");
        itemCon = UIUtility.GetComponentByChild<RectTransform>(_t, "itemCon");
        btn_buy = UIUtility.GetComponentByChild<Button>(_t, "btn_buy");
        img_arrow = UIUtility.GetComponentByChild<RectTransform>(_t, "img_arrow");
        txt_title = UIUtility.GetComponentByChild<Text>(_t, "txt_title");
        txt_price = UIUtility.GetComponentByChild<Text>(btn_buy.transform, "txt_price");

        itemList = new List<BuyCaseItemUI>();
        BuyCaseItemUI item;
        for (int i = 0; i < pageCount; i++) {
            item = BuyCaseItemUI.GetNewEntity();
            item.SetParent(itemCon);
            itemList.Add(item);
            AddItemClickListener(item);
        }
        dataList = new List<CaseVO>();
        Instance = this;
    }

    protected override void RenderUIText() {
        base.RenderUIText();
        btn_buy.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_55"];
    }

    public override void ShowUI() {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI() {
        base.HideUI();
        RemoveListener();
        SetPanelTipsActive(false);
        caseSuppDA = null;
    }

    protected override void AddListener() {
        RemoveListener();
        btn_buy.onClick.AddListener(OnBtnBuyClickHandle);
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
    }

    protected override void RemoveListener() {
        btn_buy.onClick.RemoveListener(OnBtnBuyClickHandle);
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }

    private void OnBtnBuyClickHandle() {
        UITools.PlayBtnClickSFX();
        if (selectItem != null) {
            BuyCaseItemUI item = selectItem;
            int priceValue = selectItem.caseVO.BuyPrice;
            // A count of 0 blocks the purchase, a positive count is limited stock that drops by
            // one, and a negative count is never decreased.
            int caseCount = caseSuppDA.GetSellCaseCount(selectItem.caseVO.id);
            if (BaseSingle<GameManager>.GetInstance().HasStoreCurrency(StoreCurrencyType.金钱, priceValue) && caseCount != 0) {
                StoreCaseInfoData sciDA = BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoData(selectItem.caseVO.id);
                BaseSingle<GameManager>.GetInstance().CostStoreCurrency(StoreCurrencyType.金钱, priceValue);
                BaseSingle<MyStoreManager>.GetInstance().AddStoreCase(selectItem.caseVO.id, 1);
                if (caseCount > 0) {
                    caseSuppDA.SubSellCaseCount(selectItem.caseVO.id, 1);
                }
                // Refreshes the tile with its new count. SetCurrPage then resets the selection to
                // the first tile, so the bought tile is selected again right after.
                item.SetData(selectItem.caseVO, caseSuppDA.GetSellCaseCount(selectItem.caseVO.id));
                SetCurrPage(currPage);
                SetSelectItem(item);

                // The first buffered function shows the new-case tip on the main thread and calls
                // fun only after OnConfirm fires.
                new GameFunctionBufferEventData() {
                    buffFun = (Action fun) => {
                        GameRunner.AddMainThreadRunner(() => {
                            ShowTipEffUI.ShowNewCase(sciDA.caseVO, 1);
                            ShowTipEffUI.OnConfirm.AddListener((e) => {
                                ShowTipEffUI.OnConfirm.RemoveAllListener();
                                fun();
                            });
                        });
                    },
                    buffName = "BuyCaseUI line:37"
                }.Send();

                // The panel is hidden while the tip is up. The second buffered function shows it
                // again only if caseSuppDA is still set, meaning HideUI has not run, and then
                // calls fun.
                gameObject.SetActive(false);

                new GameFunctionBufferEventData() {
                    buffFun = (Action fun) => {
                        if (caseSuppDA != null) {
                            gameObject.SetActive(true);
                        }
                        fun();
                    },
                    buffName = "BuyCaseUI line:120"
                }.Send();

                if (sciDA.id == BaseSingle<NoviceManager>.GetInstance().guideBuyCaseId) {
                    eventMgr.Send("BUY_GUIDE_CASE");
                }
            }
        }
    }

    private void OnBtnPrePageClickHandle() {
        UITools.PlayBtnClickSFX();
        // Pages run from 1 to totalPage, and these bounds checks keep page clicks inside that
        // range.
        if (currPage > 1) {
            SetCurrPage(currPage - 1);
        }
    }

    private void OnBtnNextPageClickHandle() {
        UITools.PlayBtnClickSFX();
        if (currPage < totalPage) {
            SetCurrPage(currPage + 1);
        }
    }

    public void SetData(CaseSupplierVO data) {
        caseSuppDA = BaseSingle<GameManager>.GetInstance().GetCaseSupplier(data.id);
        dataList.Clear();
        ConfigManager configMgr = BaseSingle<ConfigManager>.GetInstance();
        // Case ids are the dictionary's string keys parsed as ints, listed in the dictionary's
        // enumeration order.
        foreach (string key in caseSuppDA.sellCaseDic.Keys) {
            dataList.Add(configMgr.GetCaseVO(int.Parse(key)));
        }
        // The page count rounds up: 13 cases give ceil(13/6) = 3 pages. An empty supplier gives 0
        // pages, and SetCurrPage(1) then hides every tile and both page buttons.
        totalPage = Mathf.CeilToInt(dataList.Count / (float)pageCount);
        SetCurrPage(1);
    }

    private void SetCurrPage(int p) {
        currPage = p;
        // Page p shows indices (p-1)*6 onward: on page 3 of 13 cases, tile 0 shows index 12 and
        // tiles 1 to 5 are hidden.
        int startIndex = (currPage - 1) * pageCount;
        CaseVO caseVO;
        for (int i = 0; i < pageCount; i++) {
            if (dataList.Count > i + startIndex) {
                caseVO = dataList[i + startIndex];
                itemList[i].ShowUI();
                itemList[i].SetData(caseVO, caseSuppDA.GetSellCaseCount(caseVO.id));
                if (caseSuppDA.newCaseList.Contains(caseVO.id)) {
                    itemList[i].SetNew(true);
                    // Removing the id from newCaseList means the new marker appears only the first
                    // time that case is rendered.
                    caseSuppDA.newCaseList.Remove(caseVO.id);
                } else {
                    itemList[i].SetNew(false);
                }
            } else {
                itemList[i].HideUI();
            }
        }
        if (totalPage > 1) {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);
            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;
            if (currPage <= 1) {
                btn_prePage.interactable = false;
            }
            if (currPage >= totalPage) {
                btn_nextPage.interactable = false;
            }
            txt_title.text = configMgr.gameTextDic["25_25"] + "(" + currPage + "/" + totalPage + ")";
        } else {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
            txt_title.text = configMgr.gameTextDic["25_25"];
        }
        // Clearing the selection first stops the next call from returning early when the first
        // tile was already selected, so the price and buy state are recomputed.
        SetSelectItem(null);
        if (dataList.Count > 0) {
            SetSelectItem(itemList[0]);
        }
    }

    private void SetSelectItem(BuyCaseItemUI item) {
        // With no supplier data, or a tile that has no case (hidden tiles have caseVO null),
        // nothing is selected.
        if (caseSuppDA == null) {
            item = null;
        }
        if (item != null && item.caseVO == null) {
            item = null;
        }
        if (selectItem == item) {
            return;
        }
        if (selectItem != null) {
            selectItem.SetSelect(false);
        }
        selectItem = item;
        if (selectItem != null) {
            selectItem.SetSelect(true);
            int priceValue = selectItem.caseVO.BuyPrice;
            txt_price.text = "" + priceValue;
            // Buying is enabled only when the price is affordable and the remaining count is not
            // 0.
            if (BaseSingle<GameManager>.GetInstance().HasStoreCurrency(StoreCurrencyType.金钱, priceValue) && caseSuppDA.GetSellCaseCount(selectItem.caseVO.id) != 0) {
                btn_buy.interactable = true;
                txt_price.color = Color.white;
            } else {
                btn_buy.interactable = false;
                txt_price.color = Color.red;
            }
            SetPanelTipsActive(true);
        } else {
            SetPanelTipsActive(false);
        }
    }

    private void AddItemClickListener(BuyCaseItemUI ui) {
        ui.OnClick.AddListener(e => {
            SetSelectItem(ui);
        });
    }

    protected void SetPanelTipsActive(bool boo) {
        // A single shared tips panel. The first time, it is moved under PanelTipsCon and centered;
        // it then shows the selected case's store info, so selectItem must be set whenever boo is
        // true.
        PanelTipsCaseUI tips = PanelTipsCaseUI.Instance;
        if (boo) {
            tips.ShowUI();
            if (tips.parent != PanelTipsCon) {
                tips.SetParent(PanelTipsCon);
                tips.transfrom.anchoredPosition = Vector2.zero;
            }
            tips.SetData(BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoData(selectItem.caseVO.id));
        } else {
            tips.HideUI();
        }
    }
}
