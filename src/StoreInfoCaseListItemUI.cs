/*
 * Renders one stored display case row: its name, remaining and stored counts, maintenance cost in
 * red, and four blueprint slot markers. InitUI caches the text fields and the slot1 to slot4
 * transforms. SetData calls the base SetData and then reads every value through sciDA.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StoreInfoCaseListItemUI : CaseBaseListItemUI {

    private Text txt_remain, txt_name, txt_maintainCost;
    private List<Transform> slotList;

    public StoreInfoCaseListItemUI(GameObject _assets) : base(_assets) {
    }

    protected override void InitUI() {
        base.InitUI();
        RectTransform info = GetComponentByChild<RectTransform>("info");
        txt_remain = UIUtility.GetComponentByChild<Text>(info, "txt_remain");
        txt_name = UIUtility.GetComponentByChild<Text>(info, "txt_name");
        txt_maintainCost= UIUtility.GetComponentByChild<Text>(info, "txt_maintainCost");
        RectTransform slotCon = GetComponentByChild<RectTransform>("slotCon");
        slotList = new List<Transform>();
        // Slots are children named slot1 to slot4, so slotList index 0 is slot1.
        for (int i = 1; i <= 4; i++) {
            slotList.Add(slotCon.Find("slot" + i));
        }
        // The highlight starts hidden and is driven only by SetSelect.
        img_select.SetActive(false);
    }

    protected override void RenderUIText() {
        base.RenderUIText();
        Transform trans = txt_maintainCost.transform.Find("txt");
        trans.GetComponent<Text>().text = configMgr.gameTextDic["c_43"];
    }

    public override void SetData(BaseVO data) {
        base.SetData(data);
        txt_name.text = sciDA.caseVO.ColorName;
        // The template takes [count1] for the remaining count and [count2] for the stored count.
        string txt = configMgr.gameTextDic["22_48"].Replace("[count1]", sciDA.RemainCount.ToString());
        txt = txt.Replace("[count2]", sciDA.storeCount.ToString());
        txt_remain.text = txt;
        txt_maintainCost.text = "<color=#ff0000>" + sciDA.caseVO.maintain + "</color>";

        int slot = sciDA.caseVO.blueprintSlot;
        Image img;
        GameObject empty;
        for (int i = 0; i < slotList.Count; i++) {
            img = slotList[i].GetComponent<Image>();
            empty = slotList[i].Find("empty").gameObject;
            // Example: blueprintSlot 2 makes the first two slots gray with their "empty" marker
            // shown and the last two black with the marker hidden.
            if (i < slot) {
                img.color = Color.gray;
                empty.SetActive(true);
            } else {
                img.color = Color.black;
                empty.SetActive(false);
            }
        }
    }

    /// <summary>
    /// This does not call the base method, so selection shows only through img_select.
    /// </summary>
    public override void SetSelect(bool boo) {
        img_select.SetActive(boo);
    }
}
