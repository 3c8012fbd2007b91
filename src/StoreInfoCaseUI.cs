/*
 * Case section of the store info panel: summary texts above an embedded StoreInfoCaseListUI.
 * InitUI finds the text fields under Case/itemCon and builds the list from the "List" child.
 * ShowUI shows the list and then recounts the summary from GameManager every time.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoCaseUI : BaseCustomUI {
    public static StoreInfoCaseUI GetNewEntity() {
        StoreInfoCaseUI ui = UITools.GetUIEntity<StoreInfoCaseUI>("StoreInfoCaseUI");
        return ui;
    }

    private Text caseInfo, modCaseInfo, maintainCostInfo, txt_cost;
    private StoreInfoCaseListUI listUI;

    public StoreInfoCaseUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI() {
        base.InitUI();
        RectTransform itemCon = GetComponentByChild<RectTransform>("Case");
        itemCon = UIUtility.GetComponentByChild<RectTransform>(itemCon, "itemCon");
        caseInfo = itemCon.Find("caseInfo").Find("txt_content").GetComponent<Text>();
        modCaseInfo = itemCon.Find("modCaseInfo").Find("txt_content").GetComponent<Text>();
        maintainCostInfo = itemCon.Find("maintainCostInfo").Find("txt").GetComponent<Text>();
        txt_cost = itemCon.Find("maintainCostInfo").Find("txt_cost").GetComponent<Text>();
        listUI = new StoreInfoCaseListUI(transfrom.Find("List").gameObject);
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
        // caseCount covers case types with stock in storage; caseModCount covers placed cases that
        // carry mods.
        int caseCount = 0, caseModCount = 0;
        foreach (var dic in gameMgr.GetStoreCaseInfoDic().Values) {
            if (dic.storeCount > 0) {
                caseCount++;
            }
        }
        foreach (var floor in gameMgr.GetStoreFloorEtyList()) {
            // A tile counts only when it holds a case and has at least one entry in modList.
            foreach (var insideTile in floor.caseEtyList) {
                if (insideTile.HasCase() && insideTile.modList.Count > 0) {
                    caseModCount++;
                }
            }
        }
        caseInfo.text = configMgr.gameTextDic["22_45"].Replace("[count]", caseCount.ToString());
        modCaseInfo.text = configMgr.gameTextDic["22_46"].Replace("[count]", caseModCount.ToString());
        // The cost line shows today's case rent from the income data.
        txt_cost.text = configMgr.gameTextDic["22_47"].Replace("[value]", gameMgr.GetTodayIncomeData().CaseRent.ToString());
        maintainCostInfo.text = configMgr.gameTextDic["22_86"];
    }
}
