/*
 * Shows, three per page, every props combo whose ID list contains a given props ID, with previous
 * and next buttons to page through them. SetData filters the manager's combos and resets to page
 * 1. SetCurrPage fills or hides the three item slots and sets the paging buttons, and the click
 * handlers only step the page within 1..totalPage. Listeners are added on ShowUI and removed on
 * HideUI, and AddListener removes them first, so repeated shows never attach a handler twice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowTipEffectPropsComboUI : BaseUI
{
    private Button btn_nextPage;
    private Button btn_prePage;
    private List<PropsComboDicItemUI> itemList;

    private List<PropsComboVO> comboList;

    private int hostPropsID;

    private int currPage;
    private int totalPage;
    public ShowTipEffectPropsComboUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        btn_nextPage = transfrom.Find("btn_nextPage").GetComponent<Button>();
        btn_prePage = transfrom.Find("btn_prePage").GetComponent<Button>();

        Transform trans = transfrom.Find("itemCom");

        itemList = new List<PropsComboDicItemUI>();

        // Expects exactly three children named PropsComboDicItemUI1 to PropsComboDicItemUI3 under
        // itemCom; the page size used everywhere is itemList.Count.
        for(int i = 1; i <= 3; i++)
        {
            itemList.Add(new PropsComboDicItemUI(trans.Find("PropsComboDicItemUI" + i).gameObject));
        }
        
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
    }

    protected override void AddListener()
    {
        RemoveListener();

        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }

    /// <summary>
    /// 下一页
    /// </summary>
    private void OnBtnNextPageClickHandle()
    {
        if (currPage < totalPage)
        {
            SetCurrPage(currPage + 1);
        }

    }
    /// <summary>
    /// 上一页
    /// </summary>
    private void OnBtnPrePageClickHandle()
    {
        if (currPage > 1)
        {
            SetCurrPage(currPage - 1);
        }
    }

    public void SetData(int pID)
    {
        hostPropsID = pID;

        comboList = new List<PropsComboVO>(PropsComboManager.GetInstance().propsComboDic.Values);

        // Walks backwards so RemoveAt does not shift items that are still to be checked; a combo
        // survives only if pID appears in its comboIDList.
        for(int i = comboList.Count - 1; i >= 0; i-- )
        {
            if(comboList[i].comboIDList.IndexOf(pID) == -1)
            {
                comboList.RemoveAt(i);
            }
        }

        // Float division rounds partial pages up: 7 combos over 3 slots gives ceil(2.33) = 3
        // pages. No combos gives 0 pages, which hides both paging buttons.
        totalPage = Mathf.CeilToInt((float)comboList.Count / itemList.Count);

        SetCurrPage(1);
    }

    private void SetCurrPage(int p)
    {
        currPage = p;

        // Pages are 1-based, so page 3 starts at index 6; with 7 combos, slot 0 shows comboList[6]
        // and slots 1 and 2 are hidden.
        int index = (currPage - 1) * itemList.Count;

        PropsComboVO pVO;

        for (int i = 0; i < itemList.Count; i++)
        {
            if(comboList.Count > i + index)
            {
                pVO = comboList[i + index];

                itemList[i].ShowUI();
                itemList[i].SetData(hostPropsID, pVO);
            }
            else
            {
                itemList[i].HideUI();
            }
        }

        // A single page hides both buttons; otherwise both show, and each is disabled at its own
        // end of the page range.
        if(totalPage > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);

            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;

            if (currPage <= 1)
            {
                btn_prePage.interactable = false;
            }

            if (currPage >= totalPage)
            {
                btn_nextPage.interactable = false;
            }
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }
    }

   
}
