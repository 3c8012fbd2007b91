/*
 * Lets the player pay money to summon a candidate for interview. The price is read once in InitUI.
 * RenderPanel enables the confirm button only when the player can afford it and has a free clerk
 * slot. Each confirm deducts the price and increments a persisted recommendRelation counter. Once
 * that counter reaches 100, a fixed scene NPC conversation replaces the normal flow; otherwise a
 * separate UI plays, and its completion opens InterviewUI with a randomly created clerk.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 推荐界面 花费金钱叫出一个员工面试
/// </summary>
public class RecommendUI : BaseStreetUI
{
    static RecommendUI Instance;
    public const string UIName="RecommendUI";

    Text txt_title;
    Text txt_1;
    Text txt_2;
    Text txt_3;
    CommonSupplierRelation2UI relationUI;
    TalkUI talkUI;
    Text txt_monoey;
    Button btn_confirm;

    int cost;


    public static void ShowRecommendUI()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
    }

    public RecommendUI(GameObject _assets) :base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        Transform panel = transfrom.Find("panel");
        txt_monoey = panel.Find("txt_monoey").GetComponent<Text>();
        btn_confirm = panel.Find("btn_confirm").GetComponent<Button>();
        img_arrow = panel.Find("img_arrow") as RectTransform;
        relationUI = CommonSupplierRelation2UI.GetNewEntity();
        relationUI.SetParent(panel.Find("CommonSupplierRelation2UI"));
        relationUI.transfrom.anchoredPosition = Vector2.zero;
        relationUI.transfrom.localScale = Vector3.one;
        // cost is read only here, so every later render and purchase uses this value.
        cost = BaseSingle<ConfigManager>.GetInstance().configDic["recommendCost"];
        talkUI = new TalkUI(panel.Find("TalkUI").gameObject);
        txt_title = panel.Find("txt_title").GetComponent<Text>();
        txt_1 = panel.Find("CommonSupplierInfoConUI").Find("txt_1").GetComponent<Text>();
        txt_2 = panel.Find("CommonSupplierInfoConUI").Find("txt_2").GetComponent<Text>();
        txt_3 = txt_monoey.transform.Find("txt_3").GetComponent<Text>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["25_30"];
        txt_1.text = configMgr.gameTextDic["25_31"];
        txt_2.text = configMgr.gameTextDic["25_32"];
        txt_3.text= configMgr.gameTextDic["25_34"];
        talkUI.SetTalkString(configMgr.gameTextDic["25_33"]);
        (btn_confirm.transform.Find("Text").GetComponent<Text>()).text = configMgr.gameTextDic["b_51"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        
        AddListener();
        RenderPanel();
    }

    public override void HideUI()
    {
        base.HideUI();
        
        RemoveListener();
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

    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        CallClerk();
    }

    private void RenderPanel()
    {
        // The money check sets the button state first, and the slot check below can then disable
        // it, so both conditions must hold.
        if(BaseSingle<GameManager>.GetInstance().HasStoreCurrency(StoreCurrencyType.金钱,cost))
        {
            txt_monoey.text = "<color=#ffffff>500</color>";
            btn_confirm.interactable = true;
        }
        else
        {
            txt_monoey.text = "<color=#ff0000>500</color>";
            btn_confirm.interactable = false;
        }
        if (BaseSingle<GameManager>.GetInstance().MaxClerkCount <= BaseSingle<GameManager>.GetInstance().GetClerkDic().Count)
        {
            btn_confirm.interactable = false;
        }
        // The relation widget shows the same counter that CallClerk increments.
        int temp = BaseSingle<GameManager>.GetInstance().GetGamePrefs("recommendRelation");
        relationUI.SetData(temp);
    }

    //花费金钱 叫出一个员工面试
    private void CallClerk()
    {
        // Money is taken before any outcome, and this UI is hidden before the follow-up begins.
        BaseSingle<GameManager>.GetInstance().CostStoreCurrency(StoreCurrencyType.金钱,cost);
        int value = BaseSingle<GameManager>.GetInstance().GetGamePrefs("recommendRelation");
        value++;
        BaseSingle<GameManager>.GetInstance().AddGamePrefs("recommendRelation", value);
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        // Trace: a stored 99 becomes 100 and takes this branch, and because the test is >= 100,
        // every later call does too. When the talk completes, listeners are cleared, the NPC is
        // removed from the street and the scene, and TryAddSpClerk(17) is attempted.
        if(value>=100)
        {
            SceneNpcVO sceneNpcVO = BaseSingle<ConfigManager>.GetInstance().GetSceneNpcVO(2);
            ConversationUI.ShowConversationUI(sceneNpcVO, 137);
            ConversationUI.OnTalkComplete.AddListener((EventData e) => {
                ConversationUI.OnTalkComplete.RemoveAllListener();
                EventData eda = new EventData();
                eda.SetParameter("npcDA", sceneNpcVO);
                eda.eventName = "REMOVE_STREET_NPC";
                eda.Send();
                //移除这个NPC
                BaseSingle<SceneManager>.GetInstance().RemoveSceneNpc(2);
                BaseSingle<ClerkManager>.GetInstance().TryAddSpClerk(17);
            });
        }
        else
        {
            ShowdDagedaUI.ShowShowdDagedaUI();
            ShowdDagedaUI.OnComplete.AddListener((EventData e) => {
                
                // The interview opens only when a clerk is created, and its dialog arrow is then
                // placed using this UI's posIndex.
                if(ClerkFormulaUtility.TryCreateRandomGangsterClerkData(out ClerkData cDa))
                {
                    InterviewUI.ShowInterviewUI(cDa);
                    (BaseSingle<UIManager>.GetInstance().GetUIByName(InterviewUI.UIName) as BaseStreetUI).SetDialogArrow(posIndex);
                }
            });
        }
    }
}
