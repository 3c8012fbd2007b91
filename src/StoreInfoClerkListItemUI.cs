/*
 * One clerk row showing job name, salary, and embedded health and experience widgets. The widgets
 * are created in InitUI and parented to placeholder children. They are shown and hidden together
 * with the row, so pooled rows hidden by the list also hide their widgets. SetData fills
 * everything from clerkDA.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoClerkListItemUI : ClerkBaseListItemUI {

    private CommonClerkHpUI hpUI;
    private CommonClerkExpUI expUI;
    private Text txt_label;
    private Text txt_salary;
    public StoreInfoClerkListItemUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI() {
        base.InitUI();
        txt_label = GetComponentByChild<Text>("txt_label");
        txt_salary = GetComponentByChild<Text>("txt_salary");
        hpUI = CommonClerkHpUI.GetNewEntity();
        // Each widget is placed under a placeholder child with the same name as the widget type.
        hpUI.SetParent(transfrom.Find("CommonClerkHpUI"));
        expUI = CommonClerkExpUI.GetNewEntity();
        expUI.SetParent(transfrom.Find("CommonClerkExpUI"));
        // The highlight starts hidden until the list selects this row.
        img_select.SetActive(false);
    }

    protected override void RenderUIText() {
        base.RenderUIText();
        Transform trans = txt_salary.transform.Find("txt");
        trans.GetComponent<Text>().text = configMgr.gameTextDic["c_31"];
    }

    public override void ShowUI() {
        base.ShowUI();
        expUI.ShowUI();
        hpUI.ShowUI();
    }

    public override void HideUI() {
        base.HideUI();
        expUI.HideUI();
        hpUI.HideUI();
    }

    public override void SetData(BaseVO data) {
        base.SetData(data);
        txt_label.text = clerkDA.JobName;
        // Concatenating with "" turns the salary number into text.
        txt_salary.text = "" + clerkDA.Salary;
        hpUI.SetState(clerkDA);
        expUI.SetData(clerkDA);
    }
}
