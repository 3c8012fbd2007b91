/*
 * Holds one finance card slot button that switches between an open empty look, two disabled empty
 * looks, and a filled look showing one card's data. The owning panel reads type and fcVO when the
 * slot is clicked. Every empty mode sets fcVO to null, so a null fcVO means the slot holds no
 * card.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficeFinanceCardItemUI : BaseCustomUI
{
    private EventDispatcher<EventData> onClickDispatcher;
    public EventDispatcher<EventData> onClick
    {
        // The dispatcher and its button hook are created on first access only, so reading onClick
        // many times adds a single button listener. Each press dispatches null data.
        get
        {
            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
                btn.onClick.AddListener(() => { onClickDispatcher.Dispatcher(null); });
            }
            return onClickDispatcher;
        }
    }

    private Button btn;
    private GameObject img_frame1;
    private GameObject img_frame2;
    private GameObject img_plus;
    private GameObject img_forbid;
    private GameObject img_bar;
    private Text txt_title;
    private Text txt_desc;
    private Text txt_effect;
    private Image img_icon;

    /// <summary>
    /// This is fixed at construction. It picks the empty-slot title and is handed to the card list
    /// when the slot is clicked.
    /// </summary>
    public FinanceCardType type;        //卡片类型     
    public FinanceCardVO fcVO;          //卡片数据对象

    public StoreOfficeFinanceCardItemUI(GameObject _assets, FinanceCardType _type) :base(_assets)
    {
        type = _type;
    }

    protected override void InitUI()
    {
        base.InitUI();
        btn = gameObject.GetComponent<Button>();
        img_frame1 = transfrom.Find("img_frame1").gameObject;
        img_frame2 = transfrom.Find("img_frame2").gameObject;
        img_plus = transfrom.Find("img_plus").gameObject;
        img_forbid = transfrom.Find("img_forbid").gameObject;
        img_bar = transfrom.Find("img_bar").gameObject;
        txt_desc = img_bar.transform.Find("txt_desc").GetComponent<Text>();
        txt_title = GetComponentByChild<Text>("txt_title");
        img_icon = GetComponentByChild<Image>("img_icon");
        txt_effect = GetComponentByChild<Text>("txt_effect");
    }

    /// <summary>
    /// 空状态 显示加号可配置
    /// </summary>
    public void SetCreateMode()
    {
        btn.interactable = true;
        fcVO = null;
        img_frame1.SetActive(true);
        img_frame2.SetActive(false);
        img_bar.SetActive(true);
        txt_desc.text = configMgr.gameTextDic["23_21"];
        img_plus.SetActive(true);
        img_forbid.SetActive(false);
        img_icon.gameObject.SetActive(false);

        // Any type other than 开源卡 and 节流卡 gets the activity-card title.
        if (type == FinanceCardType.开源卡)
        {
            txt_title.text = configMgr.gameTextDic["23_53"];
        }
        else if (type == FinanceCardType.节流卡)
        {
            txt_title.text = configMgr.gameTextDic["23_54"];
        }
        else
        {
            txt_title.text = configMgr.gameTextDic["23_59"];    //活动卡
        }
        txt_effect.text = "";
    }

    /// <summary>
    /// 空状态 显示禁止无法使用卡槽
    /// </summary>
    public void SetNoAbilityMode()
    {
        // This uses the same layout as SetNoManagerMode and differs only in the description key.
        // Both disable the button and show the forbid icon over frame2.
        btn.interactable = false;
        fcVO = null;
        img_frame1.SetActive(false);
        img_frame2.SetActive(true);
        img_bar.SetActive(true);
        txt_desc.text = configMgr.gameTextDic["23_20"];
        img_plus.SetActive(false);
        img_forbid.SetActive(true);
        img_icon.gameObject.SetActive(false);

        if (type == FinanceCardType.开源卡)
        {
            txt_title.text = configMgr.gameTextDic["23_53"];
        }
        else if (type == FinanceCardType.节流卡)
        {
            txt_title.text = configMgr.gameTextDic["23_54"];
        }
        else
        {
            txt_title.text = configMgr.gameTextDic["23_59"];    //活动卡
        }

        txt_effect.text = "";
    }

    /// <summary>
    /// 空状态 显示无副经理无法操作
    /// </summary>
    public void SetNoManagerMode()
    {
        btn.interactable = false;
        fcVO = null;
        img_frame1.SetActive(false);
        img_frame2.SetActive(true);
        img_bar.SetActive(true);
        txt_desc.text = configMgr.gameTextDic["23_11"];
        img_plus.SetActive(false);
        img_forbid.SetActive(true);
        img_icon.gameObject.SetActive(false);

        if (type == FinanceCardType.开源卡)
        {
            txt_title.text = configMgr.gameTextDic["23_53"];
        }
        else if (type == FinanceCardType.节流卡)
        {
            txt_title.text = configMgr.gameTextDic["23_54"];
        }
        else
        {
            txt_title.text = configMgr.gameTextDic["23_59"];    //活动卡
        }
        
        txt_effect.text = "";
    }

    /// <summary>
    /// 设置当前显示的卡牌数据
    /// </summary>
    /// <param name="_fcVO"></param>
    public void SetFinanceCardData(FinanceCardVO _fcVO)
    {
        // The card must be non-null, because its name, desc and icon are read directly. The
        // description bar is hidden while a card is shown.
        btn.interactable = true;
        fcVO = _fcVO;
        img_frame1.SetActive(true);
        img_frame2.SetActive(false);
        img_bar.SetActive(false);
        img_plus.SetActive(false);
        img_forbid.SetActive(false);
        img_icon.gameObject.SetActive(true);

        txt_title.text = fcVO.name;
        txt_effect.text = fcVO.desc;
        // The sprite is loaded from the FinanceCard icon folder in Resources, using the card's
        // icon field as the file name.
        img_icon.sprite = Resources.Load<Sprite>("Image/ProductIcon/FinanceCard/" + fcVO.icon);
    }
}
