/*
 * Clerk section of the store info panel: summary texts above an embedded StoreInfoClerkListUI.
 * InitUI finds the text fields under Clerk/itemCon and builds the list from the "List" child.
 * ShowUI shows the list and then recomputes the summary from GameManager: the clerk count, the
 * remaining hiring room, and today's salary cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoClerkUI : BaseCustomUI {
    public static StoreInfoClerkUI GetNewEntity() {
        StoreInfoClerkUI ui = UITools.GetUIEntity<StoreInfoClerkUI>("StoreInfoClerkUI");
        return ui;
    }

    private Text clerkCount, clerkCountRemain, clerkSalaryCost, txt_salaryCost;
    private StoreInfoClerkListUI listUI;

    public StoreInfoClerkUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI() {
        base.InitUI();
        RectTransform itemCon = GetComponentByChild<RectTransform>("Clerk");
        itemCon = UIUtility.GetComponentByChild<RectTransform>(itemCon, "itemCon");
        clerkCount = itemCon.Find("clerkCount").Find("txt_content").GetComponent<Text>();
        clerkCountRemain = itemCon.Find("clerkCountRemain").Find("txt_content").GetComponent<Text>();
        clerkSalaryCost = itemCon.Find("clerkSalaryCost").Find("txt_content").GetComponent<Text>();
        txt_salaryCost = itemCon.Find("clerkSalaryCost").Find("txt_salaryCost").GetComponent<Text>();
        listUI = new StoreInfoClerkListUI(transfrom.Find("List").gameObject);
    }

    public override void ShowUI() {
        base.ShowUI();
        listUI.ShowUI();
        RenderPanel();
    }

    public override void HideUI() {
        base.HideUI();
        listUI.HideUI();
    }

    private void RenderPanel() {
        GameManager gameMgr = GameManager.GetInstance();
        int count = gameMgr.GetClerkDic().Count;
        clerkCount.text = configMgr.gameTextDic["22_49"].Replace("[count]", count.ToString());
        // The count is reused as the remaining room: MaxClerkCount minus clerks already hired.
        count = gameMgr.MaxClerkCount - count;
        // Example: a maximum of 10 with 7 clerks shows 3; 0 or less switches to the fixed text
        // with no number.
        if (count > 0) {
            clerkCountRemain.text = configMgr.gameTextDic["22_50"].Replace("[count]", count.ToString());
        } else {
            clerkCountRemain.text = configMgr.gameTextDic["22_51"];
        }
        clerkSalaryCost.text = configMgr.gameTextDic["22_99"];
        // The cost line shows today's clerk salary from the income data, using the same template
        // key as the case panel.
        txt_salaryCost.text = configMgr.gameTextDic["22_47"].Replace("[value]", gameMgr.GetTodayIncomeData().ClerkSalary.ToString());
    }
}
