/*
 * Adds tabs and an option bar to the single-choice list. Each tab key owns a data list in dataDic,
 * and switching tabs points dataList at that list before showing page 1. The option bar is reused
 * across showings and re-parented under the shared panel each time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用多页签列表: 在单选列表上加页签。每个页签(listType)一份数据 GetList(type),
/// SetListType 切换页签并显示第一页; 底部选项条 opBarUI 的按钮由子类在 RenderUIText 里
/// 加到 opBarHandleDic(按钮文字 -> 点击处理)。
/// </summary>
public class CommonMultiListUI<T> : CommonBaseListUI<T> where T : CommonBaseListItemUI
{
    /// <summary>页签 -> 数据</summary>
    protected Dictionary<int, List<BaseVO>> dataDic = new Dictionary<int, List<BaseVO>>();
    /// <summary>当前页签</summary>
    protected int listType;
    /// <summary>选项条按钮: 文字 -> 点击处理; RenderUIText 时重建</summary>
    protected Dictionary<string, Action> opBarHandleDic = new Dictionary<string, Action>();
    /// <summary>
    /// Created on the first ShowList and kept afterwards; HideList only hides it.
    /// </summary>
    protected CommonOptionBarUI opBarUI;

    protected override void InitList()
    {
        base.InitList();
        listType = 1;
    }

    public override void ShowList()
    {
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
        }
        else
        {
            opBarUI.ShowUI();
        }
        opBarUI.SetParent(listUI.transfrom);
        opBarUI.transfrom.localScale = Vector3.one;

        base.ShowList();

        // Set after base.ShowList, because RenderUIText inside it rebuilds opBarHandleDic.
        opBarUI.SetButtonHandle(opBarHandleDic);
        opBarUI.SetBackHandle(OnOpBarBackHandle);
    }

    public override void HideList()
    {
        if (opBarUI != null)
        {
            opBarUI.HideUI();
        }
        base.HideList();
    }

    /// <summary>
    /// 清空选项条按钮, 子类在 base 之后添加
    /// </summary>
    protected override void RenderUIText()
    {
        // Cleared before base, so the entries a subclass adds after calling base are the only
        // ones.
        opBarHandleDic.Clear();
        base.RenderUIText();
    }

    private void OnOpBarBackHandle()
    {
        OnBtnCloseClickHandle();
    }

    #region 页签
    /// <summary>
    /// 页签 type 的数据, 没有时建一个空的
    /// </summary>
    protected List<BaseVO> GetList(int type)
    {
        List<BaseVO> list;
        // An unknown key gets an empty list stored in dataDic, so a later fill of GetList(type) is
        // seen by that tab.
        if (!dataDic.TryGetValue(type, out list))
        {
            list = new List<BaseVO>();
            dataDic.Add(type, list);
        }
        return list;
    }

    public CommonMultiListContainer GetMultiListUI()
    {
        return listUI;
    }

    /// <summary>
    /// 按 tabDic(页签 -> 文字)的顺序显示页签, 页签对象名为页签值
    /// </summary>
    protected virtual void InitListTab(Dictionary<int, string> tabDic)
    {
        listUI.HideTab();
        int index = 0;
        Button tabBtn;
        foreach (int key in tabDic.Keys)
        {
            tabBtn = listUI.GetTab(index);
            tabBtn.gameObject.SetActive(true);
            // The key becomes the object name because SelectTab matches tabs by name.
            tabBtn.name = key.ToString();
            Transform txt = tabBtn.transform.Find("Text");
            if (txt != null)
            {
                txt.GetComponent<Text>().text = tabDic[key];
            }
            AddTabBtnClickListener(tabBtn, key);
            index++;
        }
        // Highlights the tab of the current listType, which InitList starts at 1; no data is
        // reloaded here.
        listUI.SelectTab(listType.ToString());
    }

    protected void AddTabBtnClickListener(Button btn, int type)
    {
        // Tabs are reused between lists, so earlier handlers are removed first.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            UITools.PlayBtnClickSFX();
            SetListType(type);
        });
    }

    /// <summary>
    /// 切换到页签 index, 显示它的第一页
    /// </summary>
    protected virtual void SetListType(int index)
    {
        listType = index;
        // dataList now refers to the tab's own list, not a copy.
        dataList = GetList(index);
        // Recomputed here because SetCurrPage uses totalPage and InitData is not called on a tab
        // switch.
        totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
        listUI.SelectTab(index.ToString());
        SetCurrPage(1);
    }

    /// <summary>
    /// 第 index 个页签的新提示
    /// </summary>
    protected void SetTabNewTip(int index, bool boo)
    {
        listUI.SetTabNewTip(index, boo);
    }
    #endregion
}
