/*
 * Fills the visitor detail panel of the entity info window with the visitor's portrait, name,
 * region, type, purchasing power and feedback progress. It also adds a shopping summary and a
 * comment on the store. SetData moves the OnStateUpdate and OnCleanUp subscriptions from any
 * earlier visitor to the new one. State updates redraw the summary through RenderContent, and
 * cleanup of the visitor hides the host window, whose HideUI hides this panel when it is current
 * and so drops the subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreVisitorEntityInfoUI : BaseUI {
    StoreEntityInfoUI hostUI;
    public StoreVisitorEntityInfoUI(GameObject _assets,StoreEntityInfoUI _hostUI) : base(_assets)
    {
        hostUI = _hostUI;
    }

    //客人图标，客人fleeling条，名字，地域，客人类型
    RawImage img_icon;
    Text txt_name;
    Text txt_region;
    Text txt_type;
    Image img_progress;

    //购买力，当前正在做的事(已买的物品清单 已经在买的物品 正在等卖家处理的物品){暂时：正在买什么}，购买后对小店评价
    Text txt_purchase;

    Text txt_content;
    Text txt_feedback;

    protected override void InitUI()
    {
        base.InitUI();
        img_icon = transfrom.Find("item").Find("img_icon").GetComponent<RawImage>();
        img_progress = transfrom.Find("SliderUI").Find("img_progress").GetComponent<Image>();
        txt_name = transfrom.Find("txt_name").GetComponent<Text>();
        txt_region = transfrom.Find("txt_region").GetComponent<Text>();
        txt_type = transfrom.Find("txt_type").GetComponent<Text>();
        txt_purchase = transfrom.Find("txt_purchase").GetComponent<Text>();
        txt_content = transfrom.Find("txt_content").GetComponent<Text>();
        txt_feedback = transfrom.Find("txt_feedback").GetComponent<Text>();
    }

    public override void HideUI()
    {
        base.HideUI();
        // Unsubscribing here keeps a hidden panel from redrawing or closing the host for a visitor
        // it no longer shows.
        if(svEtyDA != null)
        {
            svEtyDA.OnStateUpdate.RemoveListener(OnStateUpdateHandle);
            svEtyDA.OnCleanUp.RemoveListener(OnCleanUpHandle);
            svEtyDA = null;
        }
    }

    StoreVisitorEntityData svEtyDA;
    public void SetData(StoreVisitorEntityData _svEtyDA)
    {
        // Dropping the previous visitor's handlers first stops a reused panel from reacting to the
        // old visitor's events.
        if (svEtyDA != null)
        {
            svEtyDA.OnStateUpdate.RemoveListener(OnStateUpdateHandle);
            svEtyDA.OnCleanUp.RemoveListener(OnCleanUpHandle);
        }
        svEtyDA = _svEtyDA;
        svEtyDA.OnStateUpdate.AddListener(OnStateUpdateHandle);
        svEtyDA.OnCleanUp.AddListener(OnCleanUpHandle);

        //顾客数据
        VisitorVO vVO = svEtyDA.sviDA.vVO;
        img_icon.texture = Resources.Load<Texture>("Image/Npc/" + vVO.icon);
        img_icon.SetNativeSize();

        txt_name.text = vVO.ColorName;
        txt_region.text = "<color=#00ff00>" + vVO.RegionName + "</color>";
        txt_type.text = "<color=#00ff00>" + vVO.VisitorTypeName + "</color>";
        txt_purchase.text = svEtyDA.purchase + "";

        // At max level the bar is full. Otherwise the fill is Feedback divided by LevelUpFeedacck,
        // so 30 of 120 gives 0.25. The float casts avoid integer division, which would give 0.
        if (svEtyDA.sviDA.IsMaxLevel)
        {
            img_progress.fillAmount = 1;
        }
        else
        {
            //当前进度
            img_progress.fillAmount = ((float)svEtyDA.sviDA.Feedback) / ((float)svEtyDA.sviDA.LevelUpFeedacck);
        }
        RenderContent();
    }

    private void OnStateUpdateHandle(EventData e)
    {
        RenderContent();
    }

    private void OnCleanUpHandle(EventData e)
    {
        hostUI.HideUI();
    }

    /// <summary>
    /// The summary holds at most six lines under the header. The item being bought now counts as
    /// one, then come bought items not in failDic, then out-of-stock items, and writing stops once
    /// the count reaches six.
    /// </summary>
    private void RenderContent()
    {
        ConfigManager cfg = ConfigManager.GetInstance();
        string feedbackContent = "";
        int shoppingCount = 0;
        int targetPID;
        if (svEtyDA.TryGetExecuteData<int>("targetPID", out targetPID))
        {
            // When targetPID is present, wantCount is read without a Try, so the two values are
            // expected to be stored together.
            feedbackContent += "<color=#00ff00>正在购买 " + cfg.GetPropsVO(targetPID).ColorName + " X" + svEtyDA.GetExecuteData<int>("wantCount") + "</color>\n";
            shoppingCount = 1;
        }

        feedbackContent += "<color=#ffcc00>购买清单</color>";
        var shoppingList = svEtyDA.shoppingDic;
        var failList = svEtyDA.failDic;
        var targetList = svEtyDA.targetList;
        foreach(int pID in shoppingList.Keys)
        {
            if(shoppingCount >= 6)
            {
                break;
            }
            // A product found in both dictionaries is skipped here and listed only as out of stock
            // in the next loop.
            if(failList.ContainsKey(pID) == false)
            {
                feedbackContent += "\n<color=#00ff00>" + cfg.GetPropsVO(pID).ColorName + " X" + shoppingList[pID] + "  已购</color>";
                shoppingCount++;
            }
        }

        foreach (int pID in failList.Keys)
        {
            if (shoppingCount >= 6)
            {
                break;
            }
            // Out-of-stock entries use the product's plain name inside a grey line.
            feedbackContent += "\n<color=#aaaaaa>" + cfg.GetPropsVO(pID).name + " X" + failList[pID] + "  缺货</color>";
            shoppingCount++;
        }
        txt_content.text = feedbackContent;

        //处理对小店的评价
        string str = "";
        // A feedback string already stored on the visitor is shown as is. Failing that, fewer than
        // two items across shoppingDic and targetList, such as one bought and none targeted, gives
        // the hint asking for more kinds of goods.
        if(svEtyDA.TryGetExecuteData<string>("feedbackStr",out str) == false)
        {
            if(shoppingList.Count + targetList.Count < 2)
            {
                str = "东西太少了，进多点商品种类吧";
            }
        }
        txt_feedback.text = str;
    }
}
