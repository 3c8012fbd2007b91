/*
 * Shows the current loan offer taken from GameManager.CurrLoanData. It displays the lending NPC's
 * head, their talk line, the loan description and the repayment amount. ShowUI fetches a pooled
 * NPC head once, attaches listeners and renders, and HideUI returns the head to the pool. The
 * public confirm button is enabled only while the store holds enough money for the amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryLoanInfoUI : BaseCustomUI
{

    private Transform npcCon;
    private NpcHeadItemUI npcUI;
    private TalkUI talkUI;
    private Text txt_1;
    private Text txt_2;
    private Text txt_loan;
    private Text txt_monoey;


    public Button btn_confirm;

    public StoryLoanInfoUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        btn_confirm = ((Transform)transfrom).Find("btn_confirm").GetComponent<Button>();
        npcCon = ((Transform)transfrom).Find("NpcHeadItemUI");
        talkUI = new TalkUI(((Transform)transfrom).Find("TalkUI").gameObject);
        txt_loan = ((Transform)transfrom).Find("txt_loan").GetComponent<Text>();
        txt_monoey = ((Transform)transfrom).Find("txt_monoey").GetComponent<Text>();
        txt_1 = ((Transform)transfrom).Find("title").Find("txt_1").GetComponent<Text>();
        // txt_2 is found under the money text, not under the panel root.
        txt_2 = txt_monoey.transform.Find("txt_2").GetComponent<Text>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["25_12"];
        txt_2.text = configMgr.gameTextDic["25_11"];
        // The button caption is read from its child named "Text".
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_51"];
    }

    public override void ShowUI()
    {
        base.ShowUI();

        if (npcUI == null)
        {
            npcUI = NpcHeadItemUI.GetNewEntity();
            npcUI.SetParent(npcCon);
            npcUI.transfrom.localScale = Vector3.one;
            npcUI.transfrom.anchoredPosition = Vector3.zero;
        }

        AddListener();
        RenderPanel();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        if (npcUI != null)
        {
            UITools.RecoveryUIEntity(npcUI);
            npcUI = null;
        }
    }

    private void RenderPanel()
    {
        LoanData loanData = BaseSingle<GameManager>.GetInstance().CurrLoanData;
        // The NPC shown is looked up by the loan config's npc id.
        SceneNpcVO npc = BaseSingle<ConfigManager>.GetInstance().GetSceneNpcVO(loanData.lVO.npcID);
        npcUI.SetData(npc);

        talkUI.SetTalkString(loanData.lVO.talkStr);
        txt_loan.text = loanData.lVO.desc;
        // Appending an empty string turns the amount into text.
        txt_monoey.text = loanData.reLoan+"";


        // Affordability is checked only when the panel renders on ShowUI. For example, an amount
        // of 500 with 300 money disables confirm until the panel is shown again.
        if (BaseSingle<GameManager>.GetInstance().HasStoreCurrency(StoreCurrencyType.金钱, loanData.reLoan))
        {
            btn_confirm.interactable = true;
        }
        else
        {
            btn_confirm.interactable = false;
        }

            
    }

}
