/*
 * Shows the finance office with two source-card slots, two cost-card slots and one activity slot.
 * Slots are filled from the cards OfficeFinanceExecuteManager reports in use and opened up to
 * counts derived from the current manager clerk. When changes are allowed, clicking a slot opens
 * the shared card list. Picking a card plays a manager conversation, drops the slot's old card,
 * and shows a completion popup; the new card is recorded and the panel re-rendered only after that
 * popup. Changing the manager clears every in-use card and re-renders.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StoreOfficeFinanceUI : StoreOfficeBaseUI
{
    public const string UIName = "StoreOfficeFinanceUI";

    /**会计师名称**/
    private Text txt_department;
    private Text txt_1;
    private Text txt_2;

    /**会计师执行纸条状态对象**/
    private GameObject off;
    private GameObject on;

    /// <summary>
    /// Each list holds two slots, built in InitUI from btn_SourceCard1/2 and btn_CostCard1/2.
    /// </summary>
    private List<StoreOfficeFinanceCardItemUI> sourceCardList;
    private List<StoreOfficeFinanceCardItemUI> costCardList;
    private StoreOfficeFinanceCardItemUI activityCard;

    public StoreOfficeFinanceUI(GameObject _assets) : base(_assets, ClerkJobType.首席会计师)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_department = transfrom.Find("txt_department").GetComponent<Text>();
        txt_1 = transfrom.Find("title1").Find("txt_1").GetComponent<Text>();
        txt_2 = transfrom.Find("title2").Find("txt_2").GetComponent<Text>();

        RectTransform noteCon = GetComponentByChild<RectTransform>("noteCon");
        off = noteCon.Find("off").gameObject;
        on = noteCon.Find("on").gameObject;

        sourceCardList = new List<StoreOfficeFinanceCardItemUI>();
        costCardList = new List<StoreOfficeFinanceCardItemUI>();

        RectTransform itemCon = GetComponentByChild<RectTransform>("itemCon");
        // The child names are 1-based, so i runs from 1 to 2 to match them.
        for (int i = 1; i <= 2; i++)
        {
            StoreOfficeFinanceCardItemUI ui = new StoreOfficeFinanceCardItemUI(itemCon.Find("btn_SourceCard" + i).gameObject, FinanceCardType.开源卡);
            sourceCardList.Add(ui);
            AddItemClickListener(ui);
            ui = new StoreOfficeFinanceCardItemUI(itemCon.Find("btn_CostCard" + i).gameObject, FinanceCardType.节流卡);
            costCardList.Add(ui);
            AddItemClickListener(ui);
        }
        activityCard = new StoreOfficeFinanceCardItemUI(itemCon.Find("btn_ActivityCard").gameObject, FinanceCardType.活动卡);
        AddItemClickListener(activityCard);

        panelName = UIName;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_department.text = configMgr.gameTextDic["23_13"];
        txt_1.text = configMgr.gameTextDic["23_14"];
        txt_2.text = configMgr.gameTextDic["23_15"];

        off.transform.Find("txt_content").GetComponent<Text>().text = configMgr.gameTextDic["23_16"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        RenderPanel();
        BaseSingle<OfficeManager>.GetInstance().CheckGetNewGuideFinanceCard();
    }

    public override void HideUI()
    {
        base.HideUI();
    }

    private void RenderPanel()
    {
        ClerkData cda;
        BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(mgrType, out cda);
        // The result must contain both 开源卡 and 节流卡, because the Dictionary indexer below throws
        // KeyNotFoundException on a missing key.
        Dictionary<FinanceCardType, int> cardCountDic = ClerkFormulaUtility.Get会计师卡牌插槽数量(cda);

        List<int> sourceCardIdList = BaseSingle<OfficeFinanceExecuteManager>.GetInstance().GetUseingSourceFCList();
        int sourceCount = cardCountDic[FinanceCardType.开源卡];
        // Slots fill in order: cards in use first, then open empty slots up to the unlocked count,
        // then forbidden slots. For example, one card in use with sourceCount 1 puts the card in
        // slot 0 and the forbid look in slot 1. No cards with sourceCount 2 leaves both slots
        // open.
        for (int i = 0; i < sourceCardList.Count; i++)
        {
            if (i < sourceCardIdList.Count)
            {
                sourceCardList[i].SetFinanceCardData(BaseSingle<ConfigManager>.GetInstance().GetFinanceCardVO(sourceCardIdList[i]));
            }
            else if (i < sourceCount)
            {
                sourceCardList[i].SetCreateMode();
            }
            else
            {
                sourceCardList[i].SetNoAbilityMode();
            }
        }

        List<int> costCardIdList = BaseSingle<OfficeFinanceExecuteManager>.GetInstance().GetUseingCostFCList();
        int costCount = cardCountDic[FinanceCardType.节流卡];
        for (int i = 0; i < costCardList.Count; i++)
        {
            if (i < costCardIdList.Count)
            {
                costCardList[i].SetFinanceCardData(BaseSingle<ConfigManager>.GetInstance().GetFinanceCardVO(costCardIdList[i]));
            }
            else if (i < costCount)
            {
                costCardList[i].SetCreateMode();
            }
            else
            {
                costCardList[i].SetNoAbilityMode();
            }
        }

        List<int> activityCardIdList = BaseSingle<OfficeFinanceExecuteManager>.GetInstance().GetUseingActivityFCList();
        // The activity slot never takes the forbid look, and only its first in-use id is shown.
        if (activityCardIdList.Count > 0)
        {
            activityCard.SetFinanceCardData(BaseSingle<ConfigManager>.GetInstance().GetFinanceCardVO(activityCardIdList[0]));
        }
        else
        {
            activityCard.SetCreateMode();
        }

        if (BaseSingle<OfficeFinanceExecuteManager>.GetInstance().CanChangeFinanceCard())
        {
            //可替换状态
            off.SetActive(false);
            on.SetActive(true);
            // The [count] placeholder is replaced by the number of changes still allowed.
            string contentText = configMgr.gameTextDic["23_17"].Replace("[count]", BaseSingle<OfficeFinanceExecuteManager>.GetInstance().GetChangeFinanceCardCount().ToString());
            on.transform.Find("txt_content").GetComponent<Text>().text = contentText;
        }
        else
        {
            //非可替换状态
            off.SetActive(true);
            on.SetActive(false);
            string contentText = configMgr.gameTextDic["23_18"].Replace("[count]", BaseSingle<GameManager>.GetInstance().DefaultChangeFinanceCardCount.ToString());
            on.transform.Find("txt_content").GetComponent<Text>().text = contentText;
        }
    }

    /// <summary>
    /// 给卡牌格子监听点击事件
    /// </summary>
    /// <param name="ui"></param>
    private void AddItemClickListener(StoreOfficeFinanceCardItemUI ui)
    {
        ui.onClick.AddListener((e) =>
        {
            if (BaseSingle<OfficeFinanceExecuteManager>.GetInstance().CanChangeFinanceCard())
            {
                // The list opens for this slot's card type and current card, which is null for an
                // empty slot.
                StoreOfficeFinanceCardListUI.Instance.ShowList(ui.type, ui.fcVO);
                StoreOfficeFinanceCardListUI.Instance.OnSelect.AddListener(e1 =>
                {
                    StoreOfficeFinanceCardListUI.Instance.HideList();
                    FinanceCardVO fcVO = (StoreOfficeFinanceCardListUI.Instance.GetSelectItem() as StoreOfficeFinanceCardListItemUI).fcVO;

                    ClerkData mgrCDA;
                    BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(mgrType, out mgrCDA);
                    //经理对话
                    ConversationUI.ShowConversationUI(mgrCDA, 166);
                    ConversationUI.OnHide.AddListener(e3 =>
                    {
                        // The old card is released as soon as the conversation closes, before the
                        // new one is confirmed.
                        if (ui.fcVO != null)
                        {
                            //移除正在用的卡牌ID
                            BaseSingle<OfficeFinanceExecuteManager>.GetInstance().RemoveUseFinanceCard(ui.fcVO);

                        }

                        // When the picked card equals the slot's current one, it was just removed
                        // above and is not added back. RenderPanel then draws the slots from the
                        // remaining in-use list.
                        if (ui.fcVO != fcVO)
                        {
                            //替换卡牌后 显示飘窗
                            ShowFinanceCardDoneUI.ShowShowFinanceCardDoneUI(mgrCDA, fcVO);
                            ShowFinanceCardDoneUI.OnComplete.AddListener(e4 =>
                            {
                                //添加正在用的卡牌ID
                                BaseSingle<OfficeFinanceExecuteManager>.GetInstance().AddUseFinanceCard(fcVO);
                                RenderPanel();
                            });
                        }
                        else
                        {
                            RenderPanel();
                        }

                    });
                });
            }
            else
            {
                // Without change rights, a conversation with no clerk is shown and the list does
                // not open.
                ConversationUI.ShowConversationUI(null, 165);
            }
        });
    }

    protected override void OnMgrChange()
    {
        base.OnMgrChange();
        // Clearing the in-use cards first makes the redraw show the new manager's slot counts with
        // no cards placed.
        BaseSingle<OfficeFinanceExecuteManager>.GetInstance().RemoveAllUseFinanceCard();
        RenderPanel();
    }
}
