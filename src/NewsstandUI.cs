/*
 * Lists current news entries from the game manager as rows in a scrolling container, and shows a
 * tip text when there are none. Rows are created on demand and kept in itemList, so later openings
 * reuse them and hide any extras. The confirm button hides the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NewsstandUI : BaseCustomUI
{
    public new const string UIName = "NewsstandUI";
    //button
    private Button btn_confirm;

    private Transform itemCon;
    private Text txt_tip;
    private Text txt_title;
    private Text txt_1;
    private List<NewsstandItemUI> itemList;

    public NewsstandUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_title = transfrom.Find("panel").Find("txt_title").GetComponent<Text>();
        txt_1 = transfrom.Find("panel").Find("img").Find("txt_1").GetComponent<Text>();
        btn_confirm = transfrom.Find("panel").Find("btn_confirm").GetComponent<Button>();
        // Attached during setup rather than on each show, so reopening the panel does not add it
        // again.
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
        itemCon = transfrom.Find("panel").Find("newsCon").Find("scrView").Find("itemCon");
        txt_tip = transfrom.Find("panel").Find("newsCon").Find("txt_tip").GetComponent<Text>();

        itemList = new List<NewsstandItemUI>();
    }

    protected override void RenderUIText()
    {
        txt_title.text = configMgr.gameTextDic["30_1"];
        txt_1.text = configMgr.gameTextDic["30_2"];
        txt_tip.text = configMgr.gameTextDic["30_3"];
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_13"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // Rows are refreshed on every show, so the list reflects the news at that moment.
        RenderNewsItem();
    }

    private void OnBtnConfirmClickHandle()
    {
        UIManager.GetInstance().HideUI(UIName);
    }

    private void RenderNewsItem()
    {
        int i = 0;
        List<NewsData> nList = GameManager.GetInstance().GetNewsList();
        foreach (var item in nList)
        {
            NewsstandItemUI ui = GetItem(i);
            ui.ShowUI();
            ui.SteData(item);
            i++;
        }

        // Hides pooled rows left from a longer earlier list; with 5 rows kept and 3 news items,
        // rows 3 and 4 are hidden.
        for (int j = i; j < itemList.Count; j++)
        {
            itemList[j].HideUI();
        }
        if (nList.Count > 0)
        {
            txt_tip.gameObject.SetActive(false);
        }
        else
        {
            txt_tip.gameObject.SetActive(true);
        }
    }

    private NewsstandItemUI GetItem(int i)
    {
        NewsstandItemUI ui;
        // Indexes arrive in order 0, 1, 2 and so on, so the pool grows one new row at a time, each
        // parented to the container.
        if (i >= itemList.Count)
        {
            ui = UITools.GetUIEntity<NewsstandItemUI>("NewsstandItemUI");
            ui.SetParent(itemCon);
            itemList.Add(ui);
        }
        else
        {
            ui = itemList[i];
        }

        return ui;
    }
}
