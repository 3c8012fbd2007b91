using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 供应商签约界面 (story mode): a supplier not yet in cooperation is signed first for its signCost
/// in 铜钱; after that each of its goods whose relation level has been reached can be signed for
/// the good's SignCost in 铜钱, which makes it sellable. Goods already signed are left out; goods
/// above the current relation level are shown locked. Free mode uses SupplierFreeUI instead.
/// </summary>
public class SupplierUI : BaseStreetUI
{
    private static SupplierUI Instance;

    public const string UIName = "SupplierUI";

    /// <summary>
    /// Instance is set in InitUI, so the screen is built by ShowUI before SetData runs.
    /// </summary>
    public static void ShowSupplierUI(SupplierVO data)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetData(data);
    }

    private CommonSupplierInfoConUI supplierInfoUI;

    //签约供应商
    private GameObject corpCon;
    private Text txt_corpDesc;
    private Button btn_corp;
    private Text txt_corpPrice;

    //签约商品
    private GameObject propsCon;
    private RectTransform itemCon;
    private Text txt_name;
    private Text txt_price;
    private Button btn_sign;
    private Text txt_tips;

    private List<SupplierItemUI> itemList;
    private SupplierItemUI selectItem;

    private SupplierData supplierDA;

    public SupplierUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        supplierInfoUI = CommonSupplierInfoConUI.GetNewEntity();
        supplierInfoUI.SetParent(panel.Find("supplierCon"));
        supplierInfoUI.transfrom.anchoredPosition = Vector3.zero;
        img_arrow = UIUtility.GetComponentByChild<RectTransform>(panel, "img_arrow");

        RectTransform con = UIUtility.GetComponentByChild<RectTransform>(panel, "corpCon");
        corpCon = con.gameObject;
        txt_corpDesc = UIUtility.GetComponentByChild<Text>(con, "txt_desc");
        btn_corp = UIUtility.GetComponentByChild<Button>(con, "btn_corp");
        txt_corpPrice = UIUtility.GetComponentByChild<Text>(con, "txt_price");

        con = UIUtility.GetComponentByChild<RectTransform>(panel, "propsCon");
        propsCon = con.gameObject;
        itemCon = con.Find("scrView").Find("itemCon") as RectTransform;
        txt_name = UIUtility.GetComponentByChild<Text>(con, "txt_name");
        txt_price = UIUtility.GetComponentByChild<Text>(con, "txt_price");
        btn_sign = UIUtility.GetComponentByChild<Button>(con, "btn_sign");
        txt_tips = UIUtility.GetComponentByChild<Text>(con, "txt_tips");

        itemList = new List<SupplierItemUI>();

        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        btn_corp.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_57"];
        btn_sign.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_57"];
        txt_tips.text = configMgr.gameTextDic["25_39"];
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
        RecoveryItems(0);
        selectItem = null;
        // Cleared on hide so a later click cannot act on a supplier from an earlier opening.
        supplierDA = null;
    }

    protected override void AddListener()
    {
        RemoveListener();
        btn_corp.onClick.AddListener(OnBtnCorpClickHandle);
        btn_sign.onClick.AddListener(OnBtnSignClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_corp.onClick.RemoveListener(OnBtnCorpClickHandle);
        btn_sign.onClick.RemoveListener(OnBtnSignClickHandle);
    }

    public void SetData(SupplierVO data)
    {
        supplierDA = GameManager.GetInstance().GetSupplier(data.id);
        selectItem = null;
        RenderPanel();
    }

    //签约供应商
    private void OnBtnCorpClickHandle()
    {
        GameManager gameMgr = GameManager.GetInstance();
        SupplierVO sVO = supplierDA.sVO;
        if (supplierDA.IsCorp || !gameMgr.HasStoreCurrency(StoreCurrencyType.铜钱, sVO.signCost))
        {
            return;
        }
        UITools.PlayBtnClickSFX();

        // The contract takes effect at once; the pop-ups after it only show it.
        gameMgr.CostStoreCurrency(StoreCurrencyType.铜钱, sVO.signCost);
        supplierDA.IsCorp = true;
        eventMgr.Send("CORP_NEW_SUPPLIER");
        eventMgr.Send("REFRESH_MARKET_TIPS");

        // This panel is hidden while the signing pop-ups play and shown again after them.
        gameObject.SetActive(false);
        ShowSignProcessingUI.ShowSignSupplier(sVO);
        ShowSignProcessingUI.OnComplete.AddListener((EventData e) =>
        {
            SignSupplierDoneUI.ShowSignSupplierDoneUI(sVO);
            SignSupplierDoneUI.OnConfirm.AddListener((EventData e2) =>
            {
                SignSupplierDoneUI.OnConfirm.RemoveAllListener();
                ReturnToPanel();
            });
        });
    }

    //签约商品
    private void OnBtnSignClickHandle()
    {
        if (selectItem == null || !selectItem.isOpen)
        {
            return;
        }
        GameManager gameMgr = GameManager.GetInstance();
        PropsVO pVO = selectItem.pVO;
        StorePropsInfoData spiDA = gameMgr.GetStorePropsInfoData(pVO.id);
        int cost = spiDA.SignCost;
        if (spiDA.IsSign || !gameMgr.HasStoreCurrency(StoreCurrencyType.铜钱, cost))
        {
            return;
        }
        UITools.PlayBtnClickSFX();

        // Signed with no stock; the next morning's purchase list orders it.
        gameMgr.CostStoreCurrency(StoreCurrencyType.铜钱, cost);
        BaseSingle<MyStoreManager>.GetInstance().AddNewSignProps(pVO.id, 0);
        supplierDA.NewList.Remove(pVO.id);
        eventMgr.Send("REFRESH_MARKET_TIPS");

        gameObject.SetActive(false);
        ShowSignProcessingUI.ShowSignProps(pVO);
        ShowSignProcessingUI.OnComplete.AddListener((EventData e) =>
        {
            ShowTipEffUI.ShowNewProps(spiDA);
            ShowTipEffUI.OnConfirm.AddListener((EventData e2) =>
            {
                // Cleared first so this runs once, the tip pop-up being shared.
                ShowTipEffUI.OnConfirm.RemoveAllListener();
                eventMgr.Send("SIGN_NEW_PROPS");
                ReturnToPanel();
            });
        });
    }

    /// <summary>
    /// Shows the panel again after the pop-ups, unless it was closed meanwhile.
    /// </summary>
    private void ReturnToPanel()
    {
        if (isShow && supplierDA != null)
        {
            gameObject.SetActive(true);
            RenderPanel();
        }
    }

    private void RenderPanel()
    {
        GameManager gameMgr = GameManager.GetInstance();
        supplierInfoUI.SetData(supplierDA.id);

        if (!supplierDA.IsCorp)
        {
            corpCon.SetActive(true);
            propsCon.SetActive(false);
            RecoveryItems(0);
            selectItem = null;

            int cost = supplierDA.sVO.signCost;
            txt_corpDesc.text = supplierDA.sVO.desc;
            if (gameMgr.HasStoreCurrency(StoreCurrencyType.铜钱, cost))
            {
                btn_corp.interactable = true;
                txt_corpPrice.text = cost + "";
            }
            else
            {
                btn_corp.interactable = false;
                txt_corpPrice.text = "<color=#ff0000>" + cost + "</color>";
            }
            return;
        }

        corpCon.SetActive(false);
        propsCon.SetActive(true);
        RenderPropsList();
    }

    /// <summary>
    /// Goods not yet signed: those within the relation level first (signable), then the locked
    /// ones by the level they need. Relation levels count from 0, as PropsVO.relation does.
    /// </summary>
    private void RenderPropsList()
    {
        GameManager gameMgr = GameManager.GetInstance();
        int relationLV = supplierDA.GetStoryRelationLV() - 1;

        List<PropsVO> openList = new List<PropsVO>();
        List<PropsVO> lockList = new List<PropsVO>();
        List<PropsVO> allList = ConfigManager.GetInstance().GetPropsWithSupplier(supplierDA.id);
        if (allList != null)
        {
            foreach (PropsVO pVO in allList)
            {
                if (gameMgr.GetStorePropsInfoData(pVO.id).IsSign)
                {
                    continue;
                }
                if (relationLV >= pVO.relation)
                {
                    openList.Add(pVO);
                }
                else
                {
                    lockList.Add(pVO);
                }
            }
        }
        lockList.Sort((x, y) => x.relation != y.relation ? x.relation.CompareTo(y.relation) : x.id.CompareTo(y.id));

        PropsVO preSelect = selectItem != null ? selectItem.pVO : null;
        selectItem = null;

        int index = 0;
        foreach (PropsVO pVO in openList)
        {
            SupplierItemUI item = GetItem(index++);
            item.SetData(pVO, true);
            item.SetNew(supplierDA.NewList.Contains(pVO.id));
            item.SetSelect(false);
            if (pVO == preSelect)
            {
                selectItem = item;
            }
        }
        foreach (PropsVO pVO in lockList)
        {
            SupplierItemUI item = GetItem(index++);
            item.SetData(pVO, false);
            item.SetNew(false);
            item.SetSelect(false);
        }
        RecoveryItems(index);
        LayoutRebuilder.ForceRebuildLayoutImmediate(itemCon);

        // The previous choice stays selected while still signable, otherwise the first one is.
        if (selectItem == null && openList.Count > 0)
        {
            selectItem = itemList[0];
        }
        txt_tips.gameObject.SetActive(openList.Count == 0);
        SetSelectItem(selectItem);
    }

    private void SetSelectItem(SupplierItemUI item)
    {
        if (selectItem != null)
        {
            selectItem.SetSelect(false);
        }
        selectItem = item;

        if (selectItem != null && selectItem.isOpen)
        {
            selectItem.SetSelect(true);
            StorePropsInfoData spiDA = GameManager.GetInstance().GetStorePropsInfoData(selectItem.pVO.id);
            txt_name.text = selectItem.pVO.ColorName;
            if (GameManager.GetInstance().HasStoreCurrency(StoreCurrencyType.铜钱, spiDA.SignCost))
            {
                btn_sign.interactable = true;
                txt_price.text = spiDA.SignCost + "";
            }
            else
            {
                btn_sign.interactable = false;
                txt_price.text = "<color=#ff0000>" + spiDA.SignCost + "</color>";
            }
        }
        else
        {
            txt_name.text = "";
            txt_price.text = "--";
            btn_sign.interactable = false;
        }
    }

    /// <summary>
    /// Reuses the slots already made; a new slot gets its click listener once, when it is taken
    /// from the pool, and loses it in RecoveryItems.
    /// </summary>
    private SupplierItemUI GetItem(int index)
    {
        SupplierItemUI item;
        if (index < itemList.Count)
        {
            item = itemList[index];
        }
        else
        {
            item = SupplierItemUI.GetNewEntity();
            item.SetParent(itemCon);
            item.transfrom.localScale = Vector3.one;
            itemList.Add(item);
            item.OnClick.AddListener((EventData e) =>
            {
                // Locked goods can be looked at but not chosen.
                if (item.isOpen && item != selectItem)
                {
                    UITools.PlayBtnClickSFX();
                    SetSelectItem(item);
                }
            });
        }
        return item;
    }

    /// <summary>
    /// Hands the slots from index on back to the pool.
    /// </summary>
    private void RecoveryItems(int index)
    {
        for (int i = itemList.Count - 1; i >= index; i--)
        {
            SupplierItemUI item = itemList[i];
            item.SetSelect(false);
            item.SetNew(false);
            item.OnClick.RemoveAllListener();
            UITools.RecoveryUIEntity(item);
            itemList.RemoveAt(i);
        }
    }
}
