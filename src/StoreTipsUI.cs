/*
 * Queues tip strings from the ADD_STORE_TIPS event and shows them in a panel that slides up,
 * stacks pooled tip rows, and slides away when nothing is left. Update runs whichever step fun
 * holds: ShowTip while tips are queued or visible, then HideCon until the panel is back at y = 0.
 * No more than two rows are on screen at once. Each new row enters below the lowest one, rows ease
 * up toward their slots, and each is removed after 3 s of unscaled time. CleanStoreData returns
 * the rows to the pool and resets everything.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreTipsUI : BaseUI
{
    RectTransform panel;
    RectTransform itemCon;
    List<string> tipsList;
    List<StoreTipsItemUI> itemList;
    System.Action fun;

    public StoreTipsUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        panel = GetComponentByChild<RectTransform>("panel");
        RectTransform obj = UIUtility.GetComponentByChild<RectTransform>(panel, "obj");
        GameObject go = Object.Instantiate(Resources.Load<GameObject>("UI/aniCatBoss"));
        RectTransform rt = go.transform as RectTransform;
        rt.SetParent(obj);
        rt.anchoredPosition = Vector2.zero;
        rt.localScale = Vector3.one;

        itemCon = UIUtility.GetComponentByChild<RectTransform>(panel, "itemCon");
        tipsList = new List<string>();
        itemList = new List<StoreTipsItemUI>();

        panel.gameObject.SetActive(false);
        eventMgr.AddListener("ADD_STORE_TIPS", OnAddStoreTipsHandle);
    }

    private void OnAddStoreTipsHandle(EventData eda)
    {
        string str = eda.GetParameter<string>("tips");
        tipsList.Add(str);
        // Each new tip switches back to ShowTip, which also interrupts HideCon so the panel rises
        // again from its current height.
        fun = ShowTip;
        panel.gameObject.SetActive(true);
    }

    void HideCon()
    {
        Vector2 temp = panel.anchoredPosition;
        // Moves 400 units per second of unscaled time, so a paused time scale does not freeze it;
        // dropping from 95 takes about 0.24 s.
        temp.y -= Time.unscaledDeltaTime * 400;
        if (temp.y <= 0)
        {
            temp.y = 0;
            fun = null;
            panel.gameObject.SetActive(false);
        }
        panel.anchoredPosition = temp;
    }

    void ShowTip()
    {
        Vector2 temp = panel.anchoredPosition;
        // Raises the panel to y = 95 at the same speed.
        if (temp.y < 95)
        {
            temp.y += Time.unscaledDeltaTime * 400;
            if (temp.y > 95)
            {
                temp.y = 95;
            }
            panel.anchoredPosition = temp;
        }

        int num = itemList.Count;
        StoreTipsItemUI itemUI;
        // Takes the oldest queued tip only while fewer than two rows are showing; later tips wait
        // in tipsList.
        if (tipsList.Count > 0 && num < 2)
        {
            string str = tipsList[0];
            tipsList.RemoveAt(0);
            itemUI = StoreTipsItemUI.GetNewEntity();
            itemUI.ShowUI();
            itemUI.SetParent(itemCon);
            itemUI.SetTipsString(str);
            itemUI.endTime = 3f;

            // The new row starts 55 below the lowest row, or at -55 when there are none. Targets
            // are then reassigned from the newest upward: with two rows, the newest aims at 0 and
            // the older one at 55.
            if (itemList.Count == 0)
            {
                temp = new Vector2(0, -55);
            }
            else
            {
                temp = itemList[num - 1].transfrom.anchoredPosition;
                temp.y -= 55;
            }
            itemUI.transfrom.anchoredPosition = temp;

            itemList.Add(itemUI);

            temp = Vector2.zero;
            for (int i = itemList.Count - 1; i >= 0; i--)
            {
                itemList[i].tarPos = temp;
                temp.y += 55;
            }
        }

        // Walks backward so RemoveAt does not skip the next row.
        for (int i = itemList.Count - 1; i >= 0; i--)
        {
            itemUI = itemList[i];
            itemUI.endTime -= Time.unscaledDeltaTime;
            if (itemUI.endTime <= 0)
            {
                itemList.RemoveAt(i);
                StoreTipsItemUI.RecoveryEntity(itemUI);
            }
            else
            {
                temp = itemUI.transfrom.anchoredPosition;
                // Rows only move up, at 200 units per second, and snap to the target when they
                // would pass it.
                if (temp.y < itemUI.tarPos.y)
                {
                    temp.y += Time.unscaledDeltaTime * 200;
                    if (temp.y > itemUI.tarPos.y)
                    {
                        itemUI.transfrom.anchoredPosition = itemUI.tarPos;
                    }
                    else
                    {
                        itemUI.transfrom.anchoredPosition = temp;
                    }
                }
            }
        }

        // Hiding starts only after the queue and all rows are gone.
        if (tipsList.Count <= 0 && itemList.Count <= 0)
        {
            fun = HideCon;
        }
    }

    public void Update()
    {
        if (fun != null)
        {
            fun();
        }
    }

    public void CleanStoreData()
    {
        CleanItem();
        tipsList.Clear();
        panel.gameObject.SetActive(false);
        panel.anchoredPosition = Vector2.zero;
        fun = null;
    }

    void CleanItem()
    {
        foreach (StoreTipsItemUI itemUI in itemList)
        {
            StoreTipsItemUI.RecoveryEntity(itemUI);
        }
        itemList.Clear();
    }
}
