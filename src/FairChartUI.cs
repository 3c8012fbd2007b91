/*
 * Shows the fair's sales ranking. InitUI finds the title, header and button texts and builds four
 * ranked rows, and RenderUIText fills the labels from the text table. Each ShowUI ranks the
 * FairManager store list and fills the rows, then sends a PAUSE_GAME event carrying this panel as
 * "ui". HideUI sends the matching PLAY_GAME event, so the two stay paired, and then notifies any
 * OnHide subscribers. The confirm button only asks UIManager to hide the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class FairChartUI : BaseCustomUI
{
	//本脚本属性	
	private static FairChartUI Instance;
	private static EventDispatcher<EventData> onHideDispatcher;
	public const string UIName = "FairChartUI";
	private Button btn_confirm;
    private Text btn_txt;
	private RectTransform itemCon;

    private Text txt_title;
    private Text txt_1;
    private Text txt_2;
    private Text txt_3;
    private Text txt_4;

	//列表
	private List<FairChartItemUI> itemList;

    //本脚本方法
    public static void ShowRankPanel()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName);
    }
    //end

    //公共访问器
    public static EventDispatcher<EventData> OnHide
    {
		// The dispatcher is created on first read, so HideUI has something to notify only after
		// some caller has accessed OnHide.
		get
		{
			if (FairChartUI.onHideDispatcher == null)
			{
				FairChartUI.onHideDispatcher = new EventDispatcher<EventData>();
			}

			return FairChartUI.onHideDispatcher;
		}
    }
    //end

	//构造函数
	public FairChartUI(GameObject _assets) : base(_assets)
	{
	}

	protected override void InitUI ()
	{
		base.InitUI ();
		Transform panel = transfrom.Find ("panel");
		txt_title = panel.Find ("txt_title").GetComponent<Text> ();

		btn_confirm = UIUtility.GetComponentByChild<Button> (panel, "btn_confirm");
        btn_txt = UIUtility.GetComponentByChild<Text>(btn_confirm.transform, "Text");

		itemCon = UIUtility.GetComponentByChild<RectTransform> (panel, "itemCon");

        Transform tran = panel.Find("title");
        txt_1 = tran.Find("txt_1").GetComponent<Text>();
        txt_2 = tran.Find("txt_2").GetComponent<Text>();
        txt_3 = tran.Find("txt_3").GetComponent<Text>();
        txt_4 = tran.Find("txt_4").GetComponent<Text>();

        itemList = new List<FairChartItemUI>();

        FairChartItemUI item;
        // Builds exactly four rows, ranked 1 to 4, once per panel, so the chart never lists more
        // than four stores however long the store list is.
        for (int i = 1; i < 5; i++)
        {
            item = FairChartItemUI.GetNewEntity();
            item.SetParent(itemCon);
            item.SetRank(i);
            itemList.Add(item);
        }

        Instance = this;
	}

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["11_11"];

        txt_1.text = configMgr.gameTextDic["11_12"];
        txt_2.text = configMgr.gameTextDic["11_13"];
        txt_3.text = configMgr.gameTextDic["11_14"];
        txt_4.text = configMgr.gameTextDic["11_15"];

        btn_txt.text = configMgr.gameTextDic["b_7"];
    }

	public override void ShowUI ()
	{
		base.ShowUI ();
		AddListener ();

        // Rows are refilled on every show, so sales made while the panel was hidden are reflected.
        RenderItem();
        EventData eData = new EventData("PAUSE_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
	}

	public override void HideUI ()
	{
		base.HideUI ();
		RemoveListener ();
        EventData eData = new EventData("PLAY_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
        // The dispatcher is still null if no caller ever read OnHide, and then there is no one to
        // notify.
        if (null != onHideDispatcher)
        {
            onHideDispatcher.Dispatcher(null);
        }
	}

	//添加监听
	protected override void AddListener()
	{
		// Removing first keeps repeated ShowUI calls from registering the click handler twice.
		RemoveListener ();

        btn_confirm.onClick.AddListener (OnBtnBackClickHandle);
	}

	//移除监听
	protected override void RemoveListener()
	{
        btn_confirm.onClick.RemoveListener (OnBtnBackClickHandle);
	}

	//确认按钮
	void OnBtnBackClickHandle()
	{
		UITools.PlayBtnClickSFX ();
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
	}

	void RenderItem()
	{
		// Sorting a copy leaves the order of FairManager's own storeList untouched.
		List<FairStoreEntityData> copyList = new List<FairStoreEntityData>(BaseSingle<FairManager>.GetInstance().storeList);
		// Ranks by sellCount descending and breaks ties by ascending id: stores (id 3, 5 sold),
		// (id 7, 9 sold), (id 2, 9 sold) come out as id 2, id 7, id 3.
		copyList.Sort(delegate(FairStoreEntityData x, FairStoreEntityData y) 
		{
			if (x.sellCount == y.sellCount)
			{
				return x.id.CompareTo(y.id);
			}
			else
			{
				return y.sellCount.CompareTo(x.sellCount);
			}
		});
		for (int i = 0; i < itemList.Count; i++)
		{
			// Rows past the end of the store list are hidden. With three stores, rows 1 to 3 get
			// data and row 4 is hidden.
			if (i >= copyList.Count)
			{
				itemList[i].HideUI();
			}
			else
			{
				itemList[i].ShowUI();
				itemList[i].SetData(copyList[i]);
			}
		}
		copyList.Clear();
		copyList = null;
	}
}
