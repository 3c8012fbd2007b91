/*
 * Wraps one questionnaire entry for a store visitor. SetData stores the StoreVisitorInfoData and
 * fills the portrait, name, region and type info, description, and a mode label chosen by
 * purchaseLv. Clicking start fires onStartPlay with null data, so listeners read the chosen entry
 * from sviDA. HideUI clears sviDA and detaches the click handler, and ShowUI reattaches it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 反馈界面-问卷-Item.
/// </summary>
public class FeedbackQuestItemUI : BaseUI {
    //listener
    #region 自定义事件
    private EventDispatcher<EventData> onStartPlayDispatcher;
    #endregion

    //ui
    private Image img_visitor;//头像
    private Button btn_start; //开始按钮
    private Text txt_name;    //title
    private Text txt_info;  //属性
    private Text txt_desc;    //描述
    private Text txt_mode;    //模式

    /// <summary>
    /// Set by SetData and cleared by HideUI; subscribers to onStartPlay read it to learn which
    /// visitor was picked.
    /// </summary>
    public StoreVisitorInfoData sviDA;
    /// <summary>
    /// 获取对象.
    /// </summary>
    /// <returns></returns>
    public static FeedbackQuestItemUI GetNewEntity() {
        return new FeedbackQuestItemUI(Object.Instantiate(Resources.Load<GameObject>("UI/FeedbackQuestItemUI")));
    }

    /// <summary>
    /// The dispatcher is created on first access, so a click on an item that nobody subscribed to
    /// dispatches nothing.
    /// </summary>
    public EventDispatcher<EventData> onStartPlay {
        get {
            if(onStartPlayDispatcher == null) {
                onStartPlayDispatcher = new EventDispatcher<EventData>();
            }
            return onStartPlayDispatcher;
        }
    }
    public FeedbackQuestItemUI(GameObject _assets) : base(_assets) {
    }

    protected override void InitUI() {
        base.InitUI();
        // The portrait sits under the item child, while the mode text is found inside the start
        // button and the info text inside the name text.
        img_visitor = transfrom.Find("item").Find("img_visitor").GetComponent<Image>();
        btn_start = GetComponentByChild<Button>("btn_start");
        txt_mode = btn_start.transform.Find("txt_mode").GetComponent<Text>();
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_info = txt_name.transform.Find("txt_info").GetComponent<Text>();
        txt_desc = GetComponentByChild<Text>("txt_desc");
    }

    public override void ShowUI() {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI() {
        base.HideUI();
        RemoveListener();
        sviDA = null;
    }

    protected override void AddListener() {
        // Remove then add, so repeated shows keep exactly one handler per click.
        RemoveListener();
        btn_start.onClick.AddListener(OnBtnStartClickHandle);
    }

    protected override void RemoveListener() {
        btn_start.onClick.RemoveListener(OnBtnStartClickHandle);
    }

    private void OnBtnStartClickHandle() {
        if(onStartPlayDispatcher != null) {
            onStartPlayDispatcher.Dispatcher(null);
        }
    }
    public void SetData(StoreVisitorInfoData _sviDA) {
        sviDA = _sviDA;
        img_visitor.sprite = Resources.Load<Sprite>("Image/Npc/" + sviDA.vVO.icon);
        img_visitor.SetNativeSize();
        txt_name.text = sviDA.vVO.ColorName;
        txt_info.text = sviDA.vVO.RegionName + " " + sviDA.vVO.VisitorTypeName;
        txt_desc.text = sviDA.vVO.lvMaxText;
        // Runs after the name text is set, so the preferred width measures the new name; the
        // height is kept.
        Vector2 vec = txt_name.rectTransform.sizeDelta;
        vec.x = txt_name.preferredWidth;
        txt_name.rectTransform.sizeDelta = vec;
        // purchaseLv 1 and 2 have their own labels; any other value uses the third.
        if (sviDA.vVO.purchaseLv == 1) {
            txt_mode.text = ConfigManager.GetInstance().gameTextDic["c_98"];
        }else if(sviDA.vVO.purchaseLv == 2) {
            txt_mode.text = ConfigManager.GetInstance().gameTextDic["c_99"];
        }else {
            txt_mode.text = ConfigManager.GetInstance().gameTextDic["c_100"];
        }
    }
}
