/*
 * Runs the fair preparation screen, where the player fills up to three clerk slots and confirms
 * the selection. Each slot is a FairPrepareItemUI. Clicking an empty slot opens
 * FairPrepareClerkListUI, and the picked clerk goes into the first free slot; cancelling a slot
 * shifts the remaining clerks forward. After every change the confirm button state and
 * FairManager.attendClerkList are rebuilt from the slots in order. Confirm fires OnSelectComplete
 * only when at least one clerk is attending.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FairPrepareUI : BaseCustomUI
{
    public const string UIName = "FairPrepareUI";

    private Button btn_confirm;
    private Text txt_desc;
    private Text txt_title;
    private Text txt_1;
    private Text txt_2;
    private Text txt_3;
    private Text txt_4;
    private Text txt_5;

    /// <summary>
    /// Created lazily by the OnSelectComplete getter, so confirm dispatches nothing until some code
    /// has read that property.
    /// </summary>
    private static EventDispatcher<EventData> onSelectCompleteDispatcher;
    public static EventDispatcher<EventData> OnSelectComplete
    {
        get
        {
            if (onSelectCompleteDispatcher == null) { onSelectCompleteDispatcher = new EventDispatcher<EventData>(); }
            return onSelectCompleteDispatcher;
        }
    }

    private List<FairPrepareItemUI> clerkList;

    public FairPrepareUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.Find("txt_title").GetComponent<Text>();
        Transform bg = panel.Find("bg");

        Transform tipInfoTrans = bg.Find("tipInfo");
        txt_1 = tipInfoTrans.Find("txt_1").GetComponent<Text>();
        txt_2 = tipInfoTrans.Find("txt_2").GetComponent<Text>();

        txt_3 = bg.Find("NpcHeadItemUI").Find("txt_3").GetComponent<Text>();
        txt_4 = bg.Find("txt_4").GetComponent<Text>();

        btn_confirm = UIUtility.GetComponentByChild<Button>(panel, "btn_confirm");
        txt_desc = panel.Find("descCon").Find("txt_desc").GetComponent<Text>();
        Transform clerkTB = panel.Find("clerklist");

        txt_5 = clerkTB.Find("txt_5").GetComponent<Text>();
        clerkList = new List<FairPrepareItemUI>();
        // Slots are the children clerk1 to clerk3, and each gets its click handlers here once
        // rather than on every show.
        for (int i = 1; i <= 3; i++)
        {
            FairPrepareItemUI item = new FairPrepareItemUI(clerkTB.Find("clerk" + i).gameObject);
            clerkList.Add(item);
            AddClerkItemListener(item);
        }
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        txt_title.text = configMgr.gameTextDic["11_20"];
        txt_1.text = configMgr.gameTextDic["11_21"];
        txt_2.text = configMgr.gameTextDic["11_22"];
        txt_3.text = configMgr.gameTextDic["11_23"];
        txt_4.text = configMgr.gameTextDic["11_24"];
        txt_5.text = configMgr.gameTextDic["11_25"];
        txt_desc.text = configMgr.gameTextDic["11_26"];
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
    }

    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();
        InitClerkItem();
    }

    public override void HideUI()
    {
        base.HideUI();

        // Hiding each slot also returns its pooled head widget, so the next ShowUI creates fresh
        // ones.
        RemoveListener();

        //隐藏职员列表
        foreach (FairPrepareItemUI fpiUI in clerkList)
        {
            fpiUI.HideUI();
        }
    }

    protected override void AddListener()
    {
        // Removing first keeps repeated ShowUI calls from attaching the handler more than once.
        RemoveListener();

        btn_confirm.onClick.AddListener(OnBtnCorpClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnCorpClickHandle);
    }

    private void OnBtnCorpClickHandle()
    {
        UITools.PlayBtnClickSFX();

        // RefreshAttendClerkList keeps the manager's list in step with the slots, so a count above
        // zero means at least one slot is filled.
        if (BaseSingle<FairManager>.GetInstance().attendClerkList.Count > 0)
        {
            if (onSelectCompleteDispatcher != null) { onSelectCompleteDispatcher.Dispatcher(null); }
        }
    }

    private void InitClerkItem()
    {
        //三个职员信息
        foreach (FairPrepareItemUI fpiUI in clerkList)
        {
            // ShowUI must come before InitItem, since InitItem hides the head widget that ShowUI
            // creates.
            fpiUI.ShowUI();
            fpiUI.InitItem();
        }

        // With every slot empty, confirm starts disabled and the description is tinted red as a
        // prompt; RefreshAttendClerkList turns it white once a clerk is added.
        btn_confirm.interactable = false;
        txt_desc.color = Color.red;
    }

    private void AddClerkItemListener(FairPrepareItemUI item)
    {
        item.btn.onClick.AddListener(() => {
            UITools.PlayBtnClickSFX();
            // Only an empty slot opens the picker; the ids of clerks already seated in any slot
            // are collected and passed to the list.
            if (item.clerkDA == null)
            {
                List<int> list = new List<int>();
                foreach (FairPrepareItemUI fpiUI in clerkList)
                {
                    if (fpiUI.clerkDA != null)
                    {
                        list.Add(fpiUI.clerkDA.id);
                    }
                }

                FairPrepareClerkListUI.Instance.ShowList(list);
                FairPrepareClerkListUI.Instance.OnSelect.AddListener((EventData e2) => {
                    ClerkData da2 = (FairPrepareClerkListUI.Instance.GetSelectItem() as ClerkBaseListItemUI).clerkDA;

                    // The chosen clerk goes into the first empty slot, which is the clicked one
                    // only when no earlier slot is free; e.g. with slots [A, empty, empty],
                    // clicking slot 3 still fills slot 2.
                    foreach (FairPrepareItemUI fpiUI in clerkList)
                    {
                        if (fpiUI.clerkDA == null)
                        {
                            fpiUI.SetData(da2);
                            break;
                        }
                    }

                    RefreshBtnCorpState();
                    RefreshAttendClerkList();

                    FairPrepareClerkListUI.Instance.HideList();
                });
            }
            
        });

        item.btn_cancel.onClick.AddListener(() => {
            UITools.PlayBtnClickSFX();
            item.InitItem();

            // Compacts the remaining clerks to the front in their old order: with [A, B, C] and B
            // cancelled, the slots become [A, C, empty].
            List<ClerkData> exitDa = new List<ClerkData>();
            foreach (FairPrepareItemUI fpiUI in clerkList)
            {
                if (fpiUI.clerkDA != null)
                    exitDa.Add(fpiUI.clerkDA);
            }

            for (int i = 0; i < clerkList.Count; i++)
            {
                if (i < exitDa.Count) clerkList[i].SetData(exitDa[i]);
                else clerkList[i].InitItem();    
            }

            RefreshBtnCorpState();
            RefreshAttendClerkList();
        });
    }

    /// <summary>
    /// Confirm is enabled as soon as any slot holds a clerk, and disabled when all three are empty.
    /// </summary>
    private void RefreshBtnCorpState()
    {
        foreach (FairPrepareItemUI fpiUI in clerkList)
        {
            if (fpiUI.clerkDA != null)
            {
                btn_confirm.interactable = true;
                return;
            }
        }

        btn_confirm.interactable = false;
    }

    private void RefreshAttendClerkList()
    {
        FairManager fMgr = BaseSingle<FairManager>.GetInstance();

        // The manager's own list is cleared and refilled in place rather than replaced, so any
        // code holding that list sees the new contents.
        List<ClerkData> list = fMgr.attendClerkList;
        list.Clear();
        foreach (FairPrepareItemUI fpiUI in clerkList)
        {
            if (fpiUI.clerkDA != null)
            {
                list.Add(fpiUI.clerkDA);
            }
        }

        if (list.Count > 0)
        {
            txt_desc.color = Color.white;
        }
        else
        {
            txt_desc.color = Color.red;
        }
    }
}
