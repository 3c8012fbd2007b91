/*
 * Office panel for the manager job given to the base class, offering an advertise button and a
 * target-visitor button. ShowUI wires the click listeners and then calls RenderPanel, which makes
 * advertise usable only while a manager of this type is assigned, and OnMgrChange re-renders when
 * that changes. Advertising opens the region map popup unless a visitor search is already running,
 * in which case a conversation names the busy region instead. The same running-search check
 * replaces the base manager-setting action with a conversation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;


public class StoreOfficePRUI : StoreOfficeBaseUI
{
    public const string UIName = "StoreOfficePRUI";

    private Text txt_department;
    private Button btn_advertise;
    private Button btn_targetVisitor;

    public StoreOfficePRUI(GameObject _assets) : base(_assets, ClerkJobType.首席公关官) { }

    #region 容器控件相关

    protected override void InitUI()
    {
        base.InitUI();
        txt_department = transfrom.Find("txt_department").GetComponent<Text>();
        RectTransform btnCon = GetComponentByChild<RectTransform>("btnCon");
        btn_advertise = UIUtility.GetComponentByChild<Button>(btnCon, "btn_advertise");
        btn_targetVisitor = UIUtility.GetComponentByChild<Button>(btnCon, "btn_targetVisitor");
        // panelName is set after base.InitUI, so the base sees the default value during its own
        // setup.
        panelName = UIName;
    }


    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_department.text = configMgr.gameTextDic["23_39"];
        btn_advertise.transform.Find("txt_title").GetComponent<Text>().text = configMgr.gameTextDic["23_40"];
        btn_targetVisitor.transform.Find("txt_title").GetComponent<Text>().text = configMgr.gameTextDic["23_41"];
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
        base.AddListener();
        btn_advertise.onClick.AddListener(OnBtnAdvClickHandle);
        btn_targetVisitor.onClick.AddListener(OnBtnTargetVisitorClickHandle);
    }

    protected override void RemoveListener()
    {
        base.RemoveListener();
        btn_advertise.onClick.RemoveListener(OnBtnAdvClickHandle);
        btn_targetVisitor.onClick.RemoveListener(OnBtnTargetVisitorClickHandle);
    }

    #endregion
    private void OnBtnTargetVisitorClickHandle()
    {
        UITools.PlayBtnClickSFX();

        // Only visitors that are no longer new and are already obtained are listed, and the info
        // popup opens on the first one with the whole list for browsing.
        List<StoreVisitorInfoData> sviList = GetSviList();
        if (sviList.Count > 0)
        {
            VisitorInfoUI.ShowVisitorInfoUI(sviList[0], GetSviList());
        }
        else
        {
            // With no such visitors, a conversation is shown instead of an empty info popup.
            ConversationUI.ShowConversationUI(null, 195, null);
        }
    }

    /// <summary>
    /// Builds a fresh list on each call by filtering the game manager's visitor dictionary, in its
    /// enumeration order.
    /// </summary>
    List<StoreVisitorInfoData> GetSviList()
    {
        Dictionary<int, StoreVisitorInfoData> dic = BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic();
        List<StoreVisitorInfoData> list = new List<StoreVisitorInfoData>();
        foreach (StoreVisitorInfoData sviDA in dic.Values)
        {
            if (!sviDA.IsNew && sviDA.IsGet)
            {
                list.Add(sviDA);
            }
        }
        return list;
    }

    private void OnBtnAdvClickHandle()
    {
        UITools.PlayBtnClickSFX();

        ClerkData mgrDA;
        // Without a manager of this type nothing happens, and RenderPanel already makes the button
        // non-interactable in that case.
        if (BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(mgrType, out mgrDA))
        {
            StoreOfficeAdvData advDA;
            // Only one search may run at a time: while one is running, a conversation naming its
            // region replaces the region map.
            if (BaseSingle<OfficeAdvExecuteManager>.GetInstance().HasFindingNewVisitor(out advDA))
            {
                Dictionary<string, string> paramDic = new Dictionary<string, string>();
                paramDic["[regionName]"] = advDA.GetRegionName();
                ConversationUI.ShowConversationUI(null, 189, paramDic);
            }
            else
            {
                BaseSingle<UIManager>.GetInstance().ShowUI("StoreOfficePRRegionMapUI", UITools.PopLayer);
            }
        }
    }

    #region 界面渲染
    /// <summary>
    /// 显示界面
    /// </summary>
    private void RenderPanel()
    {
        // Switches the advertise button between its normal look and a no-manager look with an
        // explanation text, matching whether a manager of this type exists.
        ClerkData mgrDA;
        if (BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(mgrType, out mgrDA))
        {
            btn_advertise.transform.Find("state_nomal").gameObject.SetActive(true);
            btn_advertise.transform.Find("state_noManager").gameObject.SetActive(false);
            btn_advertise.transform.Find("txt_desc").GetComponent<Text>().text = "";
            btn_advertise.interactable = true;
        }
        else
        {
            btn_advertise.transform.Find("state_nomal").gameObject.SetActive(false);
            btn_advertise.transform.Find("state_noManager").gameObject.SetActive(true);
            btn_advertise.transform.Find("txt_desc").GetComponent<Text>().text = configMgr.gameTextDic["23_11"];
            btn_advertise.interactable = false;
        }
    }

    /// <summary>
    /// While a search is running, changing the manager is replaced by a conversation that uses the
    /// current manager's name. Otherwise the base handling runs.
    /// </summary>
    protected override void OnBtnSetClickHadle()
    {
        StoreOfficeAdvData advDA;
        if (BaseSingle<OfficeAdvExecuteManager>.GetInstance().HasFindingNewVisitor(out advDA))
        {
            ClerkData mgrDA;
            BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(mgrType, out mgrDA);
            Dictionary<string, string> paramDic = new Dictionary<string, string>();
            paramDic["[managerName]"] = mgrDA.name;
            ConversationUI.ShowConversationUI(null, 161, paramDic);
        }
        else
        { 
            base.OnBtnSetClickHadle();
        }
    }

    /// <summary>
    /// 经理发生改变时 更新ui显示
    /// </summary>
    protected override void OnMgrChange()
    {
        // The base updates its own manager display first, then the advertise button is refreshed
        // for the new manager.
        base.OnMgrChange();
        RenderPanel();
    }

    #endregion
}
