/*
 * Builds a bar of labelled action buttons from a label-to-action map, plus an optional back button
 * and a tip line. Buttons are cloned from the template btn under btnCon and pooled by position in
 * btnList, so later calls reuse earlier clones and hide the surplus. btnDic maps each current
 * label to its button, so callers can hide or disable a button by its label. HideUI clears the
 * tip, every listener, every pooled button and the label map, so SetButtonHandle must be called
 * again after it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 通用的选项按钮
/// </summary>
public class CommonOptionBarUI : BaseUI
{
    #region 实例对象，初始化
    public static CommonOptionBarUI GetNewEntity() {
        return UITools.GetUIEntity<CommonOptionBarUI>("CommonOptionBarUI");
    }

    public CommonOptionBarUI(GameObject _assets) : base(_assets) { }
    #endregion

    private Text txt_tip;//提示文字
    private Button btn_back;
    private Transform btnCon;
    /// <summary>
    /// Template only: it is cloned but never added to btnList or given a handler here.
    /// </summary>
    private Button btn;
    private List<Button> btnList ;
    private Dictionary<string, Button> btnDic ;

    protected override void InitUI() {
        base.InitUI();
        txt_tip = GetComponentByChild<Text>("txt_tip");
        btn_back = GetComponentByChild<Button>("btn_back");
        btnCon = transfrom.Find("btnCon");
        btn = btnCon.Find("btn").GetComponent<Button>();
        btnList = new List<Button>();
        btnDic = new Dictionary<string, Button>();
        
    }

    public override void ShowUI() {
        base.ShowUI();
    }

    public override void HideUI() {
        base.HideUI();
        txt_tip.text = "";
        btn_back.onClick.RemoveAllListeners();
        foreach (var item in btnList) {
            item.onClick.RemoveAllListeners();
            item.gameObject.SetActive(false);
        }
        btnDic.Clear();
    }

    /// <summary>
    /// 设置按钮
    /// </summary>
    public void SetButtonHandle(Dictionary<string,System.Action> handleDic) {
        btnDic.Clear();
        int index = 0;
        // Buttons follow the dictionary's enumeration order. Each label becomes both the button
        // text and its key in btnDic, and labels are unique because they come from dictionary
        // keys.
        foreach (var item in handleDic.Keys){
            var fun = handleDic[item];
            Button tbtn = GetBtn(index);
            tbtn.gameObject.SetActive(true);
            tbtn.interactable = true;
            tbtn.transform.Find("Text").GetComponent<Text>().text = item;
            btnDic.Add(item, tbtn);
            AddBtnClickListener(tbtn, fun);
            index++;
        }

        // With 4 pooled buttons and a 2-entry map, buttons 2 and 3 are hidden and renamed to an
        // empty string.
        for (int i = index; i < btnList.Count; i++) {
            btnList[i].name = "";
            btnList[i].gameObject.SetActive(false);
        }
    }

    private void AddBtnClickListener(Button btn, System.Action fun) {
        // Clearing first stops a reused pooled button from also running the action it had in an
        // earlier layout.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => {
            fun();
        });
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public void SetBackHandle(System.Action backHandle = null) {
        // A null handler hides the back button rather than leaving an old handler on a visible
        // button.
        if (backHandle != null) {
            btn_back.gameObject.SetActive(true);
            btn_back.onClick.RemoveAllListeners();
            btn_back.onClick.AddListener(() =>
            {
                backHandle();
            });
        }
        else {
            btn_back.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置按钮是否启用
    /// </summary>
    public void SetButtonActive(string name, bool act) {
        // Unknown labels are ignored, and that includes every label once HideUI has cleared the
        // map.
        if (btnDic.ContainsKey(name)) {
            btnDic[name].gameObject.SetActive(act);
        }
    }

    /// <summary>
    /// 设置按钮是否可点击
    /// </summary>
    public void SetButtonInteractable(string name, bool act) {
        if (btnDic.ContainsKey(name)) {
            btnDic[name].interactable = act;
        }
    }

    /// <summary>
    /// 设置提示文本
    /// </summary>
    public void SetTip(string tip) {
        txt_tip.text = tip;
    }

    private Button GetBtn(int index) {
        Button tbtn;
        // Indices are requested in ascending order from 0, so a miss is always exactly the next
        // slot and the clone is appended at that index.
        if (index >= btnList.Count) {
            tbtn = GameObject.Instantiate(btn, btnCon);
            btnList.Add(tbtn);
        }
        else {
            tbtn = btnList[index];
        }
        return tbtn;
    }
}
