/*
 * Shows a panel listing the items of the current guide, each with its completion state.
 * RenderPanel reads CurrGuideData from GameManager, fills a reusable list of GuideItemUI rows,
 * sizes the panel to fit them, and hides the whole UI when there is no guide. The panel renders
 * again on UPDATE_GUIDE_VIEW, moves when travel starts or ends, and turns its GameObject off while
 * the share UI is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class GuideUI : BaseCustomUI
{
    public const string UIName = "GuideUI";

    RectTransform panel;
    RectTransform itemCon;
    Animator animator;

    Text txt_title;
    Text txt_done;

    /// <summary>
    /// Row pool kept across renders; rows are only ever added, and extra rows are hidden, never
    /// removed.
    /// </summary>
    List<GuideItemUI> itemList;

    public GuideUI(GameObject _assets) : base(_assets)
    {
    }

    #region 初始化处理
    protected override void InitUI()
    {
        base.InitUI();

        panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.Find("txt_title").GetComponent<Text>();
        txt_done = panel.Find("txt_done").GetComponent<Text>();
        itemCon = UIUtility.GetComponentByChild<RectTransform>(panel, "itemCon");
        animator = panel.GetComponent<Animator>();
        itemList = new List<GuideItemUI>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["15_1"];
        txt_done.text = configMgr.gameTextDic["c_23"];
    }
    #endregion

    #region 事件处理
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        RenderPanel();
        ResetPos();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener()
    {
        eventMgr.AddListener("UPDATE_GUIDE_VIEW", OnUpdateGuideViewHanlde);
        eventMgr.AddListener("START_TRAVEL", OnResetPosHandle);
        eventMgr.AddListener("OVER_TRAVEL", OnResetPosHandle);
        eventMgr.AddListener("SHOW_SHARE_UI", OnShowShareUIHandle);
        eventMgr.AddListener("HIDE_SHARE_UI", OnHideShareUIHandle);
    }

    protected override void RemoveListener()
    {
        eventMgr.RemoveListener("UPDATE_GUIDE_VIEW", OnUpdateGuideViewHanlde);
        eventMgr.RemoveListener("START_TRAVEL", OnResetPosHandle);
        eventMgr.RemoveListener("OVER_TRAVEL", OnResetPosHandle);
        eventMgr.RemoveListener("SHOW_SHARE_UI", OnShowShareUIHandle);
        eventMgr.RemoveListener("HIDE_SHARE_UI", OnHideShareUIHandle);
    }

    void OnShowShareUIHandle(EventData e)
    {
        gameObject.SetActive(false);
    }

    void OnHideShareUIHandle(EventData e)
    {
        gameObject.SetActive(true);
    }

    void OnUpdateGuideViewHanlde(EventData e)
    {
        RenderPanel();
    }

    void RenderPanel()
    {
        // 当前引导数据
        GuideData gd = BaseSingle<GameManager>.GetInstance().CurrGuideData;

        // 如果没有事件引导
        if (gd == null)
        {
            // Hides the UI through UIManager instead of only returning, and leaves the rows from
            // the last render untouched.
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
            return;
        }

        // 渲染界面
        int index = 0;
        float maxWidth = 0;
        GuideItemUI giUI;
        
        var content = gd.gVO.content;
        // Rows follow the enumeration order of content's keys; the row at position index is reused
        // if it exists, otherwise a new one is created and placed under itemCon.
        foreach (var key in content.Keys)
        {
            if (index >= itemList.Count)
            {
                giUI = GuideItemUI.GetNewEntity();
                giUI.SetParent(itemCon);
                itemList.Add(giUI);
            }
            else
            {
                giUI = itemList[index];
            }

            giUI.ShowUI();
            giUI.SetContent(content[key]);
            giUI.SetComplete(gd.IsGuideItemComplete(key));

            // The panel width follows the widest row, measured after that row's content is set.
            if(giUI.GetWidth() > maxWidth)
            {
                maxWidth = giUI.GetWidth();
            }

            index++;
        }

        var v = panel.sizeDelta;
        v.x = maxWidth;
        // Height is 24 per item plus 50, so three items give 122; it uses content.Count, the same
        // number of rows just filled.
        v.y = content.Count * 24 + 50;
        panel.sizeDelta = v;

        // Rows past this render's count stay in the pool but hidden; going from five items to
        // three hides rows 3 and 4.
        if(itemList.Count > index)
        {
            for(int i = index; i < itemList.Count; i++)
            {
                itemList[i].HideUI();
            }
        }
    }

    void OnResetPosHandle(EventData e)
    {
        ResetPos();
    }

    /// <summary>
    /// Moves this UI down 20 and reduces its size delta by 40 vertically when there is travel data
    /// with StayDay at zero or below; otherwise both go back to zero, so repeated calls never add
    /// up.
    /// </summary>
    void ResetPos()
    {
        var vec = Vector2.zero;
        var vec1 = Vector4.zero;

        var travelData = BaseSingle<GameManager>.GetInstance().GameStation.travelDA;
        if (travelData != null && travelData.StayDay <= 0)
        {
            vec.y = -20;
            vec1.y = -40;
        }

        transfrom.anchoredPosition = vec;
        // Assigning a Vector4 to sizeDelta keeps only its x and y.
        transfrom.sizeDelta = vec1;
    }
    #endregion

    /// <summary>
    /// Plays the named state on the panel's Animator, not on the root object.
    /// </summary>
    public void SetAnimation(string str)
    {
        animator.Play(str);
    }
}
