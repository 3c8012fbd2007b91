/*
 * Lets the player tick four numbered audience toggles, saves each one in PlayerPrefs, and filters
 * store props by them. The toggle names "1" to "4" are also the PlayerPrefs key suffixes. ShowUI
 * loads the saved states, and HideUI saves them and rebuilds signList. MatchCondition reads only
 * signList, so filtering follows the choice made at the last hide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
 * 大众调研
 * */
public class PropsFilterVisitorUI : BaseUI {

    public Text txt_3;
    public Toggle tog_all;
    private List<Toggle> list;
    private List<int> signList;

    public PropsFilterVisitorUI(GameObject _assets) : base(_assets) {

    }

    protected override void InitUI() {
        base.InitUI();
        txt_3 = GetComponentByChild<Text>("txt_3");
        tog_all = GetComponentByChild<Toggle>("tog_all");
        list = new List<Toggle>();
        signList = new List<int>();
        Toggle t;
        for (int i=1;i<= 4; i++) {
            t = transfrom.Find("itemCon").Find(i.ToString()).GetComponent<Toggle>();
            list.Add(t);
        }
        tog_all.onValueChanged.AddListener(OnTogAllChangeHandle);
    }

    public override void ShowUI() {
        base.ShowUI();
        // Resetting tog_all can fire OnTogAllChangeHandle and clear every toggle, so RenderPanel
        // runs afterwards to restore the saved states.
        tog_all.isOn = false;
        RenderPanel();
    }

    public override void HideUI() {
        base.HideUI();
        signList.Clear();
        int i;
        foreach (Toggle t in list) {
            i = int.Parse(t.name);
            SetPFVT(i, t.isOn);
            if (t.isOn) {
                signList.Add(i);
            }
        }
    }

    private void RenderPanel() {
        foreach (Toggle t in list) {
            t.isOn = GetPFVT(int.Parse(t.name));
        }
    }

    private void OnTogAllChangeHandle(bool boo) {
        foreach (Toggle t in list) {
            t.isOn = boo;
        }
    }

    private bool GetPFVT(int type) {
        if (PlayerPrefs.HasKey("PF_vt" + type)) {
            return PlayerPrefs.GetInt("PF_vt" + type) == 1;
        } else {
            // A type that was never saved counts as selected.
            return true;
        }
    }

    private void SetPFVT(int type, bool boo) {
        if (boo) {
            PlayerPrefs.SetInt("PF_vt" + type, 1);
        } else {
            PlayerPrefs.SetInt("PF_vt" + type, 0);
        }
    }

    public bool MatchCondition(StorePropsInfoData spiDA) {
        // All four ticked means no filtering. With none ticked, or before the first HideUI,
        // Contains fails and nothing matches.
        if (signList.Count >= 4) {
            return true;
        } else {
            return signList.Contains(spiDA.pVO.topAudienceType);
        }
    }

}
