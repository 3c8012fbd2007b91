/*
 * Shows one scratch card in a list with its name, description, icon and price, and reports clicks
 * on its buy button through OnClick without acting on them itself. SetData stores the card and
 * renders it. RefreshState then colours the price and enables or disables the button depending on
 * whether the player holds enough 铜钱 for the cost.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 【刮刮卡物品UI】：刮刮卡列表中的单个可购买条目。
/// </summary>
public class ScratchCardItemUI : BaseCustomUI
{
    // 界面组件：
    private Button btn_get;                        // 购买。
    private Text txt_price;                        // 花费。
    private Text txt_info;                        // 简介。
    private Text txt_name;                        // 标题。
    private Image img_icon;                        // 图片。

    // 数据：
    public ScratchCardVO scVO;

    // 构造函数：
    public static ScratchCardItemUI GetNewEntity()
    {
        return UITools.GetUIEntity<ScratchCardItemUI>("ScratchCardItemUI");
    }
    /// <summary>
    /// Owners subscribe here to handle the purchase; the event is dispatched with null data.
    /// </summary>
    public EventDispatcher<EventData> OnClick = new EventDispatcher<EventData>();
    public ScratchCardItemUI(GameObject _assets) : base(_assets)
    {
    }

    // 初始化UI脚本：
    protected override void InitUI()
    {
        base.InitUI();

        // UI组件：
        btn_get = GetComponentByChild<Button>("btn_get");
        txt_price = GetComponentByChild<Text>("txt_price");
        txt_info = GetComponentByChild<Text>("txt_info");
        txt_name = GetComponentByChild<Text>("txt_name");
        img_icon = GetComponentByChild<Image>("img_icon");
    }
    // 渲染UIText：
    protected override void RenderUIText()
    {
        btn_get.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["29_7"];
    }

    // 显示UI脚本：
    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();
    }

    // 隐藏UI脚本：
    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();
    }

    // 添加事件监听：
    protected override void AddListener()
    {
        // Removing first keeps repeated ShowUI calls from adding the handler twice.
        RemoveListener();

        btn_get.onClick.AddListener(OnBtnGetClickHandle);
    }
    // 移除事件监听：
    protected override void RemoveListener()
    {
        btn_get.onClick.RemoveListener(OnBtnGetClickHandle);
    }

    // 产品点击处理：
    private void OnBtnGetClickHandle()
    {
        OnClick.Dispatcher(null);
    }

    // 设置数据：
    public void SetData(ScratchCardVO vo)
    {
        scVO = vo;

        txt_info.text = vo.info;
        txt_name.text = vo.name;
        // Icons are loaded by name from the Image/ScratchCard resource folder.
        img_icon.sprite = Resources.Load<Sprite>("Image/ScratchCard/" + vo.icon);

        RefreshState();
    }
    // 刷新状态：
    public void RefreshState()
    {
        // Needs SetData to have run first, since it reads scVO. When HasStoreCurrency reports that
        // the cost cannot be met, the price turns red and the button is disabled.
        if (GameManager.GetInstance().HasStoreCurrency(StoreCurrencyType.铜钱, scVO.cost))
        {
            txt_price.text = "<color=#ffffff>" + scVO.cost + "</color>";
            btn_get.interactable = true;
        }
        else
        {
            txt_price.text = "<color=#ff0000>" + scVO.cost + "</color>";
            btn_get.interactable = false;
        }
    }
}
