/*
 * Panel for raising a supplier's free-mode relation level by paying copper coins, listing the
 * props each level unlocks. ShowSupplierUI opens the panel and passes the supplier to SetData,
 * which looks up the supplier's data and calls RenderPanel. The order button spends the cost and
 * hides the panel while a level-up popup plays. When the popup completes, it raises the level,
 * marks the new level's props as signed and stocked, then shows and redraws the panel. supplierDA
 * is cleared on hide, so SetData must run before any render or click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SupplierFreeUI : BaseStreetUI
{
    private static SupplierFreeUI Instance;

    public const string UIName = "SupplierFreeUI";


    /// <summary>
    /// Relies on Instance having been assigned in InitUI before SetData is called on it.
    /// </summary>
    public static void ShowSupplierUI(SupplierVO data)
    {
        uiMng.ShowUI(UIName, UITools.PopLayer);
        Instance.SetData(data);
    }

    private CommonSupplierInfoConUI supplierInfoUI;

    private Button btn_order;
    private Text txt_price;

    private RectTransform itemCon;
    private List<SupplierFreeItemUI> itemList;

    private SupplierData supplierDA;
    /// <summary>
    /// 初始化UI组件及相关事件
    /// </summary>
	public SupplierFreeUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        supplierInfoUI = CommonSupplierInfoConUI.GetNewEntity();
        supplierInfoUI.SetParent(panel.Find("supplierCon"));
        supplierInfoUI.transfrom.anchoredPosition = Vector3.zero;


        btn_order = UIUtility.GetComponentByChild<Button>(panel, "btn_order");
        txt_price = UIUtility.GetComponentByChild<Text>(panel, "txt_price");
        img_arrow = UIUtility.GetComponentByChild<RectTransform>(panel, "img_arrow");

        itemCon = panel.Find("itemCon").Find("scrView").Find("itemCon") as RectTransform;
        itemList = new List<SupplierFreeItemUI>();

        Instance = this;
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
        supplierDA = null;
    }

    protected override void AddListener()
    {
        RemoveListener();

        btn_order.onClick.AddListener(OnBtnOrderClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_order.onClick.RemoveListener(OnBtnOrderClickHandle);
    }

    private void OnBtnOrderClickHandle()
    {
        GameManager gameMgr = GameManager.GetInstance();
        // The cost paid is the one for the current level rLV, the same value RenderPanel shows;
        // the button is disabled when that cost can't be afforded or the max level is reached.
        int rLV = supplierDA.GetFreeRelationLV();

        if (gameMgr.HasStoreCurrency(StoreCurrencyType.铜钱, gameMgr.FreeModeSupplierCost(rLV)))
        {
            gameMgr.CostStoreCurrency(StoreCurrencyType.铜钱, gameMgr.FreeModeSupplierCost(rLV));

            UITools.PlayBtnClickSFX();

            gameObject.SetActive(false);
            ShowRelationLVUPUI.ShowShowRelationLVUPUI(rLV, rLV + 1, supplierDA.sVO);
            ShowRelationLVUPUI.OnComplete.AddListener((EventData eda) =>
            {
                // Clearing all listeners keeps this a one-shot handler, so a later popup does not
                // run this level-up again.
                ShowRelationLVUPUI.OnComplete.RemoveAllListener();

                supplierDA.SetFreeRelationLV(rLV + 1);
                //  点亮物品
                List<int> list = supplierDA.GetFreeSupplierProps(rLV + 1);
                foreach (int id in list)
                {
                    StorePropsInfoData pVO = gameMgr.GetStorePropsInfoData(id);
                    pVO.IsSign = true;

                    // A props with no stock gets 5, and purchaseCount is raised to at least
                    // storeCount: storeCount 0 and purchaseCount 2 become 5 and 5.
                    if (pVO.storeCount == 0)
                    {
                        pVO.storeCount = 5;
                    }

                    if(pVO.purchaseCount < pVO.storeCount)
                    {
                        pVO.purchaseCount = pVO.storeCount;
                    }

                    GlobalDataManager.GetInstance().AddPropsIllustrations(list);
                }
                gameObject.SetActive(true);
          
                RenderPanel();

            });

        }
    }

    public void SetData(SupplierVO data)
    {
        supplierDA = GameManager.GetInstance().GetSupplier(data.id);

        RenderPanel();
    }

    private void RenderPanel()
    {
        GameManager gameMgr = GameManager.GetInstance();

        supplierInfoUI.SetData(supplierDA.id);

        int currRelationLV = supplierDA.GetFreeRelationLV();

        // Builds one row per level from 1 to FreeModeSupplierMaxLV, reusing pooled rows by
        // zero-based index. A row is lit once the current level has reached it, so at level 2 rows
        // 1 and 2 are lit.
        for(int i = 1; i <= gameMgr.FreeModeSupplierMaxLV; i++)
        {
            SupplierFreeItemUI item = GetItem(i - 1);

            item.ShowUI();

            item.SetData(i,supplierDA.GetFreeSupplierProps(i), currRelationLV >= i);
        }

        // Rebuilds the layout now so the rows added or changed above are placed in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(itemCon);

        if (currRelationLV < gameMgr.FreeModeSupplierMaxLV)
        {
            if (gameMgr.HasStoreCurrency(StoreCurrencyType.铜钱, gameMgr.FreeModeSupplierCost(currRelationLV)))
            {
                btn_order.interactable = true;
                txt_price.text = gameMgr.FreeModeSupplierCost(currRelationLV) + "";
            }
            else
            {
                btn_order.interactable = false;
                txt_price.text = "<color=#ff0000>" + gameMgr.FreeModeSupplierCost(currRelationLV) + "</color>";
            }
        }
        else
        {
            btn_order.interactable = false;
            txt_price.text = "--";
        }
    }

    /// <summary>
    /// Indexes are requested in order from 0, so when index equals the list's count a new entity is
    /// created, parented to itemCon and appended; the list is never shrunk here.
    /// </summary>
    private SupplierFreeItemUI GetItem(int index)
    {
        SupplierFreeItemUI item;

        if(index >= itemList.Count)
        {
            item = SupplierFreeItemUI.GetNewEntity();
            item.SetParent(itemCon);
            itemList.Add(item);
        }
        else
        {
            item = itemList[index];
        }

        return item;
    }
}
