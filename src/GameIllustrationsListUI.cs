/*
 * Pages a list of BaseVO entries through pooled item entities, five per page. Callers pick the
 * entry class with ChangeItemUI and then pass the data to SetData. SetCurrPage reuses or creates
 * entities through GetItemEntity, renders each one through the item's SetData and hides the
 * leftovers. Entities are cached per item Type in itemDic, so switching types parks the old ones
 * in the pool layer instead of destroying them. ShowUI and HideUI attach and detach the page
 * button handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameIllustrationsListUI : BaseCustomUI
{
    private RectTransform itemCon;
    private Button btn_nextPage;
    private Button btn_prePage;
    private Text txt_page;
    private Image img_progress;
    private Text txt_progress;

    /// <summary>
    /// Entities per item Type; each list only grows, and its entities are reused across pages and
    /// type switches.
    /// </summary>
    protected Dictionary<Type, List<GameIllustrationsListItemUI>> itemDic;
    protected List<GameIllustrationsListItemUI> currItemList;
    protected Type currItemType;
    protected List<BaseVO> dataList;
    protected GameIllustrationsListItemUI selectItem;

    private Text txt_1;

    protected int totalPage;
    protected int currPage;
    /// <summary>
    /// Entries per page, and also the number of entity slots SetCurrPage fills.
    /// </summary>
    protected int pageCount = 5;

    public GameIllustrationsListUI(GameObject _assets) : base(_assets)
    {

    }
    protected override void InitUI()
    {
        base.InitUI();
        itemCon = transfrom.Find("itemCon") as RectTransform;
        txt_1 = transfrom.Find("collectProgress").Find("txt_1").GetComponent<Text>();
        img_progress = transfrom.Find("collectProgress").Find("img_progress").GetComponent<Image>();
        txt_progress = transfrom.Find("collectProgress").Find("txt_progress").GetComponent<Text>();

        Transform pageCon = transfrom.Find("pageCon");
        txt_page = pageCon.Find("txt_page").GetComponent<Text>();
        btn_prePage = pageCon.Find("btn_prePage").GetComponent<Button>();
        btn_nextPage = pageCon.Find("btn_nextPage").GetComponent<Button>();

        itemDic = new Dictionary<Type, List<GameIllustrationsListItemUI>>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["14_2"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        // With the data dropped, SetData must be called again after the next ShowUI before any
        // paging.
        dataList = null;
    }

    protected override void AddListener()
    {
        // Removing the handlers first keeps a repeated ShowUI from registering each handler twice.
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }

    private void OnBtnPrePageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // The bounds are checked here as well, although SetCurrPage also disables the button at
        // each end.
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

    /// <summary>
    /// Requires a non-null list and a prior ChangeItemUI, since rendering uses currItemList and
    /// currItemType. totalPage is the ceiling of count / pageCount: 12 entries give 3 pages, and an
    /// empty list gives 0 pages, so the label reads "(1/0)".
    /// </summary>
    public void SetData(List<BaseVO> list)
    {
        dataList = list;
        totalPage = Mathf.CeilToInt((float)dataList.Count / pageCount);
        SetCurrPage(1);
    }

    public void SetCollectProgress(int curr, int total)
    {
        // total must be positive for a meaningful fraction; for example, 7 of 20 gives a fill of
        // 0.35 and the text "35%".
        img_progress.fillAmount = (float)curr / total;
        txt_progress.text = Mathf.RoundToInt(img_progress.fillAmount * 100f) + "%";
    }

    private void SetCurrPage(int p)
    {
        currPage = p;
        // Page 3 starts at index 10; with 12 entries, entries 10 and 11 go into entities 0 and 1,
        // and the loop then stops.
        int startIndex = Mathf.Max((currPage - 1) * pageCount, 0);

        int shown = 0;
        for (int i = 0; i < pageCount; i++)
        {
            if (i + startIndex >= dataList.Count)
            {
                break;
            }
            BaseVO data = dataList[i + startIndex];
            GameIllustrationsListItemUI item = GetItemEntity(i);
            item.ShowUI();
            RenderItem(item, data);
            shown++;
        }

        // Hides entities beyond those just filled, such as the three left over after a full
        // previous page.
        for (int i = shown; i < GetItemCount(); i++)
        {
            GetItemEntity(i).HideUI();
        }

        // Single-page and empty lists hide both page buttons; otherwise each button is disabled at
        // its end of the range.
        if (totalPage > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);
            btn_prePage.interactable = currPage > 1;
            btn_nextPage.interactable = currPage < totalPage;
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }

        txt_page.text = "(" + currPage + "/" + totalPage + ")";
    }

    private void RenderItem(GameIllustrationsListItemUI item, BaseVO data)
    {
        item.SetData(data);
    }

    public void ChangeItemUI(Type t)
    {
        // The same type keeps the current entities as they are.
        if (currItemType == t)
        {
            return;
        }
        currItemType = t;

        // The previous type's entities are hidden and moved to the pool layer, but they stay in
        // itemDic for reuse.
        if (currItemList != null)
        {
            foreach (GameIllustrationsListItemUI item in currItemList)
            {
                item.HideUI();
                item.SetParent(UITools.PoolLayer);
            }
        }

        if (!itemDic.TryGetValue(t, out currItemList))
        {
            currItemList = new List<GameIllustrationsListItemUI>();
            itemDic.Add(t, currItemList);
        }
    }

    public int GetItemCount()
    {
        return currItemList.Count;
    }

    public GameIllustrationsListItemUI GetItemEntity(int index)
    {
        GameIllustrationsListItemUI item;
        // SetCurrPage asks for indices in order from 0, so a new entity lands at the requested
        // index. The prefab is loaded from UI/ plus the item class name, and the class is built
        // through its GameObject constructor.
        if (index >= currItemList.Count)
        {
            GameObject assets = GameObject.Instantiate(Resources.Load<GameObject>("UI/" + currItemType.Name));
            item = Activator.CreateInstance(currItemType, new object[] { assets }) as GameIllustrationsListItemUI;
            currItemList.Add(item);
        }
        else
        {
            item = currItemList[index];
        }

        // ChangeItemUI may have moved this entity to the pool layer, so it is reparented under
        // itemCon.
        if (item.parent != itemCon)
        {
            item.SetParent(itemCon);
        }
        return item;
    }
}
