/*
 * Popup that lists props to choose from, marks the chosen one with a shared selection frame, and
 * shows either its info or its combos in the description area. ShowSupplierUI opens the popup and
 * fills it; the first item is selected at once, and clicks on other items move the selection. The
 * info and combo buttons switch between mode 1 and mode 2, and each switch or selection re-renders
 * only the active view. The confirm button appears after a 1.5 second delay and dispatches
 * OnSelect, whose listeners read the choice through GetSelectProps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SupplierSelectPropsUI : BaseUI {
    private static SupplierSelectPropsUI Instance;

    public const string UIName = "SupplierSelectPropsUI";
    private static EventDispatcher<EventData> onSelectDispatcher;
    public static void ShowSupplierUI(List<PropsVO> list)
    {
        uiMng.ShowUI(UIName, UITools.PopLayer);
        Instance.SetData(list);
    }

    /// <summary>
    /// Valid only while the popup is filled, since HideUI sets selectItem back to null.
    /// </summary>
    public static PropsVO GetSelectProps()
    {
        return Instance.selectItem.pVO;
    }
    /// <summary>
    /// Created on first read and never reset here, as a static; OnBtnConfirmClickHandle dispatches
    /// to it only if it exists.
    /// </summary>
    public static EventDispatcher<EventData> OnSelect
    {
        get
        {
            if (onSelectDispatcher == null)
            {
                onSelectDispatcher = new EventDispatcher<EventData>();
            }
            return onSelectDispatcher;
        }

    }

    private Transform propsCon;
    private Button btn_confirm;

    private Text txt_name;

    private ShowTipEffectPropsInfoUI propsInfoUI;
    private ShowTipEffectPropsComboUI propsComboUI;

    private Button btn_info;
    private Button btn_combo;

    private List<PropsItemUI> itemList;
    private RectTransform CommonSelect;

    private PropsItemUI selectItem;

    private int currMode; //1为常规模式  2为连锁模式
    /// <summary>
    /// 初始化UI组件及相关事件
    /// </summary>
	public SupplierSelectPropsUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        propsCon = transfrom.Find("item").Find("propsCon");

        txt_name = transfrom.Find("name").Find("txt_name").GetComponent<Text>();

        btn_confirm = transfrom.Find("btn_confirm").GetComponent<Button>();


        Transform trans = transfrom.Find("txt_desc");

        propsInfoUI = new ShowTipEffectPropsInfoUI(trans.Find("propsInfo").gameObject);
        propsComboUI = new ShowTipEffectPropsComboUI(trans.Find("comboCon").gameObject);

        btn_info = trans.Find("btn_info").GetComponent<Button>();
        btn_combo = trans.Find("btn_combo").GetComponent<Button>();

        // A single selection frame is created for the popup and re-parented onto whichever item is
        // selected. HideUI moves it back under the pool layer before the items are recovered.
        CommonSelect = GameObject.Instantiate<RectTransform>(Resources.Load<RectTransform>("UI/CommonSelect"));
        CommonSelect.SetParent(UITools.PoolLayer);
        CommonSelect.sizeDelta = new Vector2(150, 150);

        itemList = new List<PropsItemUI>();

        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        // SetMode runs before ShowSupplierUI fills the list, so its RenderPanel finds selectItem
        // null and draws nothing; the selection made in SetData then renders the view.
        SetMode(1);

        btn_confirm.gameObject.SetActive(false);
        // Uses real time, so the 1.5 second delay runs even when the game's time scale is zero.
        GameRunner.CurrMainRunner.StartCoroutine(ShowBtn());

    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        CommonSelect.SetParent(UITools.PoolLayer);

        // Returns every item entity to the pool and empties the list, so the next SetData starts
        // from no items.
        foreach (PropsItemUI pItem in itemList)
        {
            UITools.RecoveryUIEntity(pItem);
        }

        itemList.Clear();

        selectItem = null;
    }

    IEnumerator ShowBtn()
    {
        yield return new WaitForSecondsRealtime(1.5f);
        btn_confirm.gameObject.SetActive(true);
    }

    protected override void AddListener()
    {
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
        btn_combo.onClick.AddListener(OnBtnComboClickHandle);
        btn_info.onClick.AddListener(OnBtnInfoClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
        btn_combo.onClick.RemoveListener(OnBtnComboClickHandle);
        btn_info.onClick.RemoveListener(OnBtnInfoClickHandle);
    }

    private void OnBtnComboClickHandle()
    {
        UITools.PlayBtnClickSFX();
        SetMode(2);
    }

    private void OnBtnInfoClickHandle()
    {
        UITools.PlayBtnClickSFX();
        SetMode(1);
    }

    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();

        if(onSelectDispatcher != null)
        {
            onSelectDispatcher.Dispatcher(null);
        }
    }

    private void SetData(List<PropsVO> list)
    {
        PropsItemUI pItem;
        foreach (PropsVO pVO in list)
        {
            pItem = PropsItemUI.GetNewEntity();
            pItem.SetParent(propsCon);
            pItem.transfrom.localScale = Vector3.one;

            pItem.SetData(pVO);
            itemList.Add(pItem);

            AddItemListener(pItem);

        }

        // Selects the first entry, so the list needs at least one item or this throws.
        SetSelectItem(itemList[0]);
    }

    private void AddItemListener(PropsItemUI item)
    {
        item.OnClick.AddListener((EventData e) =>
        {
            if(selectItem != item)
            {
                SetSelectItem(item);
            }
           
        });
    }

    private void SetSelectItem(PropsItemUI item)
    {
       
        // Moving the frame under the item and resetting its scale and position centres it over the
        // new selection.
        CommonSelect.SetParent(item.transfrom);
        CommonSelect.localScale = Vector3.one;
        CommonSelect.anchoredPosition = Vector3.zero;

        txt_name.text = item.pVO.ColorName;
        selectItem = item;

        RenderPanel();
    }

    private void SetMode(int i)
    {
        currMode = i;

        if (currMode == 1)
        {
            propsInfoUI.ShowUI();
            propsComboUI.HideUI();

            btn_info.gameObject.SetActive(false);
            btn_combo.gameObject.SetActive(true);
        }
        else
        {
            propsInfoUI.HideUI();
            propsComboUI.ShowUI();

            btn_info.gameObject.SetActive(true);
            btn_combo.gameObject.SetActive(false);
        }


        RenderPanel();
    }

    /// <summary>
    /// Mode 1 passes the whole props data to the info view; mode 2 passes only its id to the combo
    /// view, which filters combos by it.
    /// </summary>
    private void RenderPanel()
    {
        if(selectItem != null)
        {
            if(currMode == 1)
            {
                propsInfoUI.SetData(selectItem.pVO);
            }
            else
            {
                propsComboUI.SetData(selectItem.pVO.id);
            }
        }
    }
}
