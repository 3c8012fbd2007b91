/*
 * Shared list panel: it holds the texts, buttons, page controls and tabs that the list logic
 * drives, and keeps a pool of item views for each item class. ChangeItemUI parks the items of the
 * previous class on UITools.PoolLayer and brings back the saved items of the requested class.
 * GetItemEntity grows that pool on demand, so one panel can serve lists with different item
 * classes without recreating objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用列表面板: 标题/描述/提示文字, 条目容器(按条目类型分池复用), 翻页, 确认/详情/关闭按钮,
/// 详情小窗挂点 PanelTipsCon, 以及左侧的分页签。
/// 面板是单例(CommonSignNormalSizeListUI 等), 由 CommonBaseListUI / CommonMultiListUI 驱动。
/// </summary>
public class CommonMultiListContainer : BaseCustomUI
{
    private Text txt_title;
    private Text txt_desc;
    private Text txt_tips;
    private RectTransform itemCon;
    private RectTransform tabCon;

    public CommonPageUI pageUI;
    public Button btn_confirm;
    public Button btn_info;
    public Button btn_close;
    /// <summary>详情小窗(PanelTips*UI)的挂点</summary>
    public RectTransform PanelTipsCon;

    private List<Button> tabList;
    /// <summary>
    /// Item pools keyed by item class; entries are only ever added, so pooled items live as long as
    /// the panel.
    /// </summary>
    private Dictionary<Type, List<CommonBaseListItemUI>> itemDic;
    /// <summary>
    /// Always the list stored in itemDic for currItemType, so items appended to it stay in the
    /// pool.
    /// </summary>
    private List<CommonBaseListItemUI> currItemList;
    private Type currItemType;

    public CommonMultiListContainer(GameObject _assets) : base(_assets)
    {
    }

    /// <summary>
    /// 单例面板的创建: 预制体 UI/[name], 放在弹出层, 创建后先隐藏。
    /// </summary>
    protected static GameObject LoadAssets(string name)
    {
        // Loads prefab UI/[name] from Resources and instantiates it; placing and hiding the result
        // are left to the caller.
        return GameObject.Instantiate(Resources.Load<GameObject>("UI/" + name));
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_title = GetComponentByChild<Text>("txt_title");
        txt_desc = GetComponentByChild<Text>("txt_desc");
        txt_tips = GetComponentByChild<Text>("txt_tips");
        itemCon = GetComponentByChild<RectTransform>("itemCon");
        PanelTipsCon = GetComponentByChild<RectTransform>("PanelTipsCon");

        RectTransform bottom = GetComponentByChild<RectTransform>("bottomCon");
        btn_confirm = UIUtility.GetComponentByChild<Button>(bottom, "btn_confirm");
        btn_info = UIUtility.GetComponentByChild<Button>(bottom, "btn_info");
        btn_close = GetComponentByChild<Button>("btn_close");
        // pageCon is found with Transform.Find on the panel's transform, so it must be a direct
        // child.
        pageUI = new CommonPageUI(transfrom.Find("pageCon").gameObject);

        // "tab" 是第一个页签, 也是复制其他页签的模板
        tabCon = GetComponentByChild<RectTransform>("tabCon");
        tabList = new List<Button>();
        // The template stays at index 0 of tabList, so GetTab(0) returns it and later tabs are
        // copies of it.
        tabList.Add(tabCon.Find("tab").GetComponent<Button>());

        itemDic = new Dictionary<Type, List<CommonBaseListItemUI>>();
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // 共用面板, 显示时放到同层最上面
        transfrom.SetAsLastSibling();
    }

    #region 文字与按钮
    public void SetData(string title, string desc, string tips)
    {
        txt_title.text = title;
        SetDesc(desc);
        txt_tips.text = tips;
    }

    public void SetDesc(string desc)
    {
        txt_desc.text = desc;
    }

    public void SetButtonText(string str)
    {
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = str;
    }

    public void SetButtonStyle(CommonListBittonStyle style)
    {
        // 按钮底图按样式名取: Image/Button/btn_green, Image/Button/btn_orange
        btn_confirm.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Button/btn_" + style.ToString());
    }

    public void SetInfoBtnActive(bool boo)
    {
        btn_info.gameObject.SetActive(boo);
    }

    /// <summary>
    /// 页码显示; 只有一页(或没有)时隐藏翻页按钮。
    /// </summary>
    public void SetPage(int currPage, int totalPage)
    {
        // Example: currPage 1 with totalPage 0 shows "1/1"; on page 3 of 3 the next button stays
        // visible but is not interactable.
        pageUI.txt_page.text = currPage + "/" + Mathf.Max(totalPage, 1);
        if (totalPage > 1)
        {
            pageUI.btn_prePage.gameObject.SetActive(true);
            pageUI.btn_nextPage.gameObject.SetActive(true);
            pageUI.btn_prePage.interactable = currPage > 1;
            pageUI.btn_nextPage.interactable = currPage < totalPage;
        }
        else
        {
            pageUI.btn_prePage.gameObject.SetActive(false);
            pageUI.btn_nextPage.gameObject.SetActive(false);
        }
    }
    #endregion

    #region 条目
    /// <summary>
    /// 切换条目类型: 其他类型的条目隐藏并移到对象池层, 再切回来时复用。
    /// </summary>
    public void ChangeItemUI(Type t)
    {
        if (currItemType == t)
        {
            return;
        }
        if (currItemList != null)
        {
            // Items of the old class are hidden and moved under the pool layer, so they stop
            // rendering in itemCon but keep their state for reuse.
            foreach (CommonBaseListItemUI item in currItemList)
            {
                item.HideUI();
                item.SetParent(UITools.PoolLayer);
            }
        }
        currItemType = t;
        if (!itemDic.TryGetValue(t, out currItemList))
        {
            currItemList = new List<CommonBaseListItemUI>();
            itemDic.Add(t, currItemList);
        }
        foreach (CommonBaseListItemUI item in currItemList)
        {
            // These items come back hidden, since they were hidden when parked; callers show the
            // ones they use.
            item.SetParent(itemCon);
        }
    }

    /// <summary>
    /// 取第 index 个条目, 不够时用预制体 UI/[类型名] 创建; T 需要一个以 GameObject 为参数的构造。
    /// </summary>
    public T GetItemEntity<T>(int index) where T : CommonBaseListItemUI
    {
        ChangeItemUI(typeof(T));
        // Items are created one by one up to index, so asking for index 5 on an empty pool creates
        // six items, all hidden.
        while (currItemList.Count <= index)
        {
            Type cls = typeof(T);
            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("UI/" + cls.Name));
            // The prefab name is the item class name, and the class must have a public constructor
            // taking one GameObject, or CreateInstance throws.
            T newItem = Activator.CreateInstance(cls, new object[] { obj }) as T;
            newItem.SetParent(itemCon);
            newItem.transfrom.localScale = Vector3.one;
            newItem.HideUI();
            currItemList.Add(newItem);
        }
        return currItemList[index] as T;
    }

    /// <summary>
    /// 隐藏第 index 个以后(含)的条目
    /// </summary>
    public void HideItemFrom(int index)
    {
        if (currItemList == null)
        {
            return;
        }
        // An index at or past Count hides nothing; HideItemFrom(0) hides every item of the current
        // class.
        for (int i = index; i < currItemList.Count; i++)
        {
            currItemList[i].HideUI();
        }
    }
    #endregion

    #region 页签
    /// <summary>
    /// 第 index 个页签, 不够时复制模板
    /// </summary>
    public Button GetTab(int index)
    {
        while (tabList.Count <= index)
        {
            // Each new tab is a clone of the template placed under tabCon; callers then set its
            // name, text and listener.
            Button tab = GameObject.Instantiate(tabList[0], tabCon);
            tab.transform.localScale = Vector3.one;
            tabList.Add(tab);
        }
        return tabList[index];
    }

    /// <summary>
    /// 隐藏全部页签(及其新提示), 清掉点击事件
    /// </summary>
    public void HideTab()
    {
        foreach (Button tab in tabList)
        {
            // Listeners are dropped and interactable is restored, so a reused tab carries nothing
            // over from the previous list.
            tab.onClick.RemoveAllListeners();
            tab.interactable = true;
            SetTabNewTip(tab, false);
            tab.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 选中名字为 name 的页签(当前页签不可再点)
    /// </summary>
    public void SelectTab(string name)
    {
        foreach (Button tab in tabList)
        {
            // Tabs are matched by GameObject name, which InitListTab sets to the tab's key; the
            // matching tab becomes non-interactable.
            tab.interactable = tab.name != name;
        }
    }

    public void SetTabNewTip(int index, bool boo)
    {
        SetTabNewTip(GetTab(index), boo);
    }

    private void SetTabNewTip(Button tab, bool boo)
    {
        Transform tip = tab.transform.Find("img_new");
        if (tip != null)
        {
            tip.gameObject.SetActive(boo);
        }
    }
    #endregion
}
