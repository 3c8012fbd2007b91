/*
 * Holds the selection and paging state for a list drawn on a shared panel. ShowList resets the
 * panel, wires its buttons and lets InitData fill the pages. Page changes go through SetCurrPage,
 * which reuses the panel's item objects and always selects the first item of the page. The confirm
 * button is interactable only while an item is selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用单选列表: 驱动一个共用的列表面板 listUI (CommonMultiListContainer), 按数据逐条显示条目 T,
/// 分页, 点击条目选中, 确认时派发 OnSelect, 关闭时派发 OnHide。
/// 子类: InitList 指定面板与每页数量, InitData 填 dataList 与 totalPage 后 SetCurrPage,
/// RenderItem 显示条目, RenderUIText 设定 listTitle/listDesc/listTips。
/// OnSelect 和 OnHide 的监听在 HideList 时清空, 调用方每次打开列表重新添加。
/// </summary>
public class CommonBaseListUI<T> where T : CommonBaseListItemUI
{
    protected EventManager eventMgr;
    protected ConfigManager configMgr;
    protected GameManager gameMgr;

    /// <summary>共用的列表面板</summary>
    protected CommonMultiListContainer listUI;
    protected List<BaseVO> dataList;
    /// <summary>每页条目数</summary>
    protected int pageCount = 6;
    /// <summary>当前页, 从 1 开始</summary>
    protected int currPage;
    protected int totalPage;
    /// <summary>
    /// One of the panel's pooled item objects, so after a page change the same object can hold
    /// other data.
    /// </summary>
    protected T selectItem;

    protected string listTitle = "";
    protected string listDesc = "";
    protected string listTips = "";

    protected bool isShow;

    protected EventDispatcher<EventData> onSelectDispatcher;
    /// <summary>确认选中时派发, GetSelectItem 取选中的条目</summary>
    public EventDispatcher<EventData> OnSelect
    {
        get
        {
            if (onSelectDispatcher == null)
            {
                onSelectDispatcher = new EventDispatcher<EventData>();
            }
            return onSelectDispatcher;
        }
    }

    protected EventDispatcher<EventData> onHideDispatcher;
    /// <summary>列表关闭时派发</summary>
    public EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    public CommonBaseListUI()
    {
        eventMgr = BaseSingle<EventManager>.GetInstance();
        configMgr = BaseSingle<ConfigManager>.GetInstance();
        gameMgr = BaseSingle<GameManager>.GetInstance();
        dataList = new List<BaseVO>();
        // Called from the constructor, so an override runs before the subclass's own constructor
        // body and can rely only on field initializers and the managers set above.
        InitList();
    }

    /// <summary>
    /// 构造时调用一次: 子类在这里指定 listUI 和 pageCount
    /// </summary>
    protected virtual void InitList()
    {
        pageCount = 6;
    }

    #region 显示/隐藏
    public virtual void ShowList()
    {
        isShow = true;
        // listUI must already have been set by InitList, because every listUI call here needs it.
        listUI.ShowUI();
        // Items of a previous list's class are parked here even if the data turns out empty, so
        // they never show beside this list.
        listUI.ChangeItemUI(typeof(T));
        // 面板是共用的, 每次打开恢复默认的确认按钮
        listUI.btn_confirm.gameObject.SetActive(true);
        listUI.btn_confirm.interactable = false;
        listUI.SetButtonStyle(CommonListBittonStyle.green);
        SetInfoBtnactive(false);
        selectItem = null;

        // RenderUIText runs before SetData, so the texts a subclass sets are the ones pushed to
        // the panel.
        RenderUIText();
        listUI.SetData(listTitle, listDesc, listTips);

        // Listeners go on before InitData, so the first page and its selection appear with the
        // buttons already wired.
        AddListener();
        InitData();
    }

    public virtual void HideList()
    {
        isShow = false;
        RemoveListener();
        listUI.HideUI();
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
        }
        // 调用方每次打开时都会添加监听, 关闭时清掉
        if (onSelectDispatcher != null)
        {
            onSelectDispatcher.RemoveAllListener();
        }
        if (onHideDispatcher != null)
        {
            onHideDispatcher.RemoveAllListener();
        }
    }

    /// <summary>
    /// 默认的文字: 确认按钮; 子类在 base 之后设定标题、描述、提示
    /// </summary>
    protected virtual void RenderUIText()
    {
        listUI.SetButtonText(configMgr.gameTextDic["b_1"]);
    }

    /// <summary>
    /// 默认: dataList 已填好时按它分页, 显示第一页
    /// </summary>
    protected virtual void InitData()
    {
        // Example: 13 entries at 6 per page give ceil(2.17) = 3 pages; 0 entries give 0 pages, and
        // page 1 then shows no items.
        totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
        SetCurrPage(1);
    }
    #endregion

    #region 事件
    protected virtual void AddListener()
    {
        // 先移除, 重复打开不会叠加
        RemoveListener();
        listUI.btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
        listUI.btn_info.onClick.AddListener(OnBtnInfoClickHandle);
        listUI.btn_close.onClick.AddListener(OnBtnCloseClickHandle);
        listUI.pageUI.btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        listUI.pageUI.btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
    }

    protected virtual void RemoveListener()
    {
        listUI.btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
        listUI.btn_info.onClick.RemoveListener(OnBtnInfoClickHandle);
        listUI.btn_close.onClick.RemoveListener(OnBtnCloseClickHandle);
        listUI.pageUI.btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        listUI.pageUI.btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
    }

    /// <summary>
    /// 确认: 有选中条目时派发 OnSelect
    /// </summary>
    protected virtual void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Without a selection the click does nothing; SetSelectItem also keeps the button
        // non-interactable in that case.
        if (selectItem != null && onSelectDispatcher != null)
        {
            onSelectDispatcher.Dispatcher(null);
        }
    }

    private void OnBtnInfoClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (selectItem != null)
        {
            OnSelectItemInfoClick();
        }
    }

    /// <summary>
    /// 详情按钮, 子类打开选中条目的详情; 默认没有详情, 收起按钮
    /// </summary>
    protected virtual void OnSelectItemInfoClick()
    {
        SetInfoBtnactive(false);
    }

    protected virtual void OnBtnCloseClickHandle()
    {
        UITools.PlayBtnClickSFX();
        HideList();
    }

    private void OnBtnPrePageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (currPage > 1)
        {
            SetCurrPage(currPage - 1);
        }
    }

    private void OnBtnNextPageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (currPage < totalPage)
        {
            SetCurrPage(currPage + 1);
        }
    }

    private void AddItemClickListener(T item)
    {
        // 条目复用, 先清掉上一次的
        item.OnClick.RemoveAllListener();
        item.OnClick.AddListener((EventData e) =>
        {
            if (selectItem != item)
            {
                SetSelectItem(item);
            }
        });
    }
    #endregion

    #region 分页与选中
    /// <summary>
    /// 显示第 p 页(从 1 开始): 第 p 页的数据逐条 RenderItem, 多余条目隐藏, 然后选中本页第一个。
    /// 例: 每页 6 个, 第 3 页从第 12 条数据开始。
    /// </summary>
    protected virtual void SetCurrPage(int p)
    {
        currPage = p;
        // Max guards a page below 1. Example: pageCount 6 and page 3 with 14 entries start at
        // index 12, render entries 12 and 13 into items 0 and 1, leave count at 2, and
        // HideItemFrom(2) hides the rest.
        int startIndex = Mathf.Max((currPage - 1) * pageCount, 0);
        int count = 0;
        T item;
        for (int i = 0; i < pageCount; i++)
        {
            if (i + startIndex >= dataList.Count)
            {
                break;
            }
            item = listUI.GetItemEntity<T>(i);
            item.ShowUI();
            // The reused item may still show a selection from the previous page, so it is cleared
            // before rendering.
            item.SetSelect(false);
            RenderItem(item, dataList[i + startIndex]);
            AddItemClickListener(item);
            count++;
        }
        listUI.HideItemFrom(count);
        listUI.SetPage(currPage, totalPage);

        // Clears selectItem, so an empty page leaves nothing selected and the confirm button
        // disabled.
        SetSelectItem(null);
        if (count > 0)
        {
            SetSelectItem(listUI.GetItemEntity<T>(0));
        }
    }

    protected virtual void RenderItem(T item, BaseVO data)
    {
        item.SetData(data);
    }

    /// <summary>
    /// 选中条目(null 为取消); 确认按钮只在有选中时可点, 子类可在 base 之后再改
    /// </summary>
    protected virtual void SetSelectItem(T item)
    {
        // The previous item is deselected before the new one is marked, so at most one item shows
        // as selected.
        if (selectItem != null)
        {
            selectItem.SetSelect(false);
        }
        selectItem = item;
        if (selectItem != null)
        {
            selectItem.SetSelect(true);
        }
        listUI.btn_confirm.interactable = selectItem != null;
    }

    public T GetSelectItem()
    {
        return selectItem;
    }

    protected void SetInfoBtnactive(bool boo)
    {
        listUI.SetInfoBtnActive(boo);
    }

    /// <summary>
    /// 设定描述文字(可在 ShowList 之前设定)
    /// </summary>
    public void SetListDesc(string desc)
    {
        listDesc = desc;
        // Before ShowList the text is only stored; ShowList later passes listDesc to the panel
        // through SetData.
        if (isShow)
        {
            listUI.SetDesc(desc);
        }
    }
    #endregion
}
