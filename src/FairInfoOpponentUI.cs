/*
 * Shows the fair's opponent profile panel, one opponent at a time, paged with previous and next
 * buttons. Up to three of that opponent's clerks appear as selectable slots, and the selected
 * clerk's name, skills, ability scores and duties fill the detail fields. RenderPanel reads the
 * opponent id list from the game's fair data and opens index 0. SetCurrIndex fills the slots,
 * selects the first one and updates the pager, and SetSelectItem drives RenderClerkData.
 * FairInfoOpponentClerkItemUI is one slot: ShowUI creates its clerk image lazily, SetData must
 * come after ShowUI, and HideUI recycles the image and clears the slot's clerk data so clicks on
 * an empty slot are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FairInfoOpponentUI : BaseCustomUI
{
    //	对手档案

    private Text txt_oppName;

    private Text txt_clerkName;
    /// <summary>
    /// Ability score texts keyed by ability type. A type gets an entry only when a child with the
    /// same name exists under "info", so this can hold fewer keys than the enum.
    /// </summary>
    private Dictionary<ClerkAbilityType, Text> abilityDic;
    private Dictionary<ClerkDutyType, Text> dutyDic;

    private Text txt_page;
    private Button btn_nextPage;
    private Button btn_prePage;

    private CommonClerkSkillUI skillUI;
    private Text txt_noSkill;

    private List<FairInfoOpponentClerkItemUI> clerkList;

    private Text txt_1;
    private Text txt_2;
    private Text txt_3;


    /// <summary>
    /// Has the same keys as abilityDic. RenderUIText indexes six types directly, so those six
    /// children must exist in the prefab.
    /// </summary>
    private Dictionary<ClerkAbilityType, Text> abilityNameDic;
    public static FairInfoOpponentUI GetNewEntity ()
	{
		return UITools.GetUIEntity<FairInfoOpponentUI>("FairInfoOpponentUI");
	}
	
	public FairInfoOpponentUI (GameObject _assets) : base (_assets)
	{
	}

	protected override void InitUI ()
	{
		base.InitUI ();

		txt_clerkName = transfrom.Find("txt_clerkName").GetComponent<Text>();
		txt_oppName = transfrom.Find("txt_oppName").GetComponent<Text>();

		Transform tran = transfrom.Find("info");
		txt_1 = tran.Find("img").Find("txt_1").GetComponent<Text>();
		//info
		abilityDic = new Dictionary<ClerkAbilityType, Text>();
		abilityNameDic = new Dictionary<ClerkAbilityType, Text>();
		foreach (ClerkAbilityType ab in System.Enum.GetValues(typeof(ClerkAbilityType)))
		{
			// Looks up the child by the enum member's name, and skips any member with no matching
			// child instead of failing.
			Transform _tran = tran.Find(ab.ToString());
			if (_tran != null)
			{
				abilityDic.Add(ab, _tran.Find("txt_score").GetComponent<Text>());
				abilityNameDic.Add(ab, _tran.Find("txt").GetComponent<Text>());
			}
			
		}

		//duty
		tran = transfrom.Find("duty");
		txt_2 = tran.Find("img").Find("txt_2").GetComponent<Text>();
		dutyDic = new Dictionary<ClerkDutyType, Text>();
		// Each duty text is the child named "txt_duty" followed by the duty's integer enum value,
		// so the prefab names must match those values.
		dutyDic.Add(ClerkDutyType.剁手节_收银,tran.Find("txt_duty"+(int)ClerkDutyType.剁手节_收银).GetComponent<Text>());
		dutyDic.Add(ClerkDutyType.剁手节_补货, tran.Find("txt_duty" + (int)ClerkDutyType.剁手节_补货).GetComponent<Text>());
		dutyDic.Add(ClerkDutyType.剁手节_安保, tran.Find("txt_duty" + (int)ClerkDutyType.剁手节_安保).GetComponent<Text>());
		dutyDic.Add(ClerkDutyType.剁手节_搞事, tran.Find("txt_duty" + (int)ClerkDutyType.剁手节_搞事).GetComponent<Text>());

		txt_3 = transfrom.Find("skills").Find("txt_3").GetComponent<Text>();
		txt_noSkill = transfrom.Find("skills").Find("txt_noSkill").GetComponent<Text>();
		skillUI = new CommonClerkSkillUI(transfrom.Find("skills").Find("content").gameObject);
		skillUI.Enable = false;

		clerkList = new List<FairInfoOpponentClerkItemUI>();
		FairInfoOpponentClerkItemUI item;
		// The slots are the children clerk1 to clerk3. Their click listeners are wired once here,
		// not on each show.
		for (int i = 1; i <= 3; i++)
		{
			 item = new FairInfoOpponentClerkItemUI(transfrom.Find("clerk" + i).gameObject);
			clerkList.Add(item);
			AddItemListener(item);
		}

		//page
		tran = transfrom.Find("CommonPageUI");
		txt_page = tran.Find("txt_page").GetComponent<Text>();
		btn_nextPage = tran.Find("btn_nextPage").GetComponent<Button>();
		btn_prePage = tran.Find("btn_prePage").GetComponent<Button>();
	}

	protected override void RenderUIText ()
	{
		base.RenderUIText ();
		txt_1.text = configMgr.gameTextDic["c_19"];
		txt_2.text = configMgr.gameTextDic["c_20"];
		txt_3.text = configMgr.gameTextDic["c_9"];
		txt_noSkill.text = configMgr.gameTextDic["c_8"];
		abilityNameDic[ClerkAbilityType.eloq].text = configMgr.gameTextDic["c_2"];
		abilityNameDic[ClerkAbilityType.cashier].text = configMgr.gameTextDic["c_3"];
		abilityNameDic[ClerkAbilityType.speed].text = configMgr.gameTextDic["c_7"];
		abilityNameDic[ClerkAbilityType.restock].text = configMgr.gameTextDic["c_4"];
		abilityNameDic[ClerkAbilityType.carry].text = configMgr.gameTextDic["c_10"];
		abilityNameDic[ClerkAbilityType.build].text = configMgr.gameTextDic["c_5"];
	}

	public override void ShowUI ()
	{
		base.ShowUI ();

	
		AddListener();
		RenderPanel();
	}

	public override void HideUI ()
	{
		base.HideUI ();

		RemoveListener();

		foreach(FairInfoOpponentClerkItemUI item in clerkList)
		{
			item.HideUI();
		}
		// Clears the highlight after the slots are hidden, so the next show starts with no
		// selected slot.
		SetSelectItem(null);

		gfDA = null;
	}
	
	protected override void AddListener ()
	{       
		// Removing first keeps repeated ShowUI calls from stacking a second handler on each
		// button.
		RemoveListener ();
		btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
		btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
	}

	protected override void RemoveListener ()
	{
		btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
		btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
	}

	void OnBtnNextPageClickHandle()
	{
		// The bounds check keeps the index inside the list. The pre-increment stores the new
		// index, and SetCurrIndex then assigns the same value again.
		if(currOppIndex < oppList.Count-1)
		{
			SetCurrIndex(++currOppIndex);
		}
	}
	void OnBtnPrePageClickHandle()
	{
		if (currOppIndex > 0)
		{
			SetCurrIndex(--currOppIndex);
		}
	}

	GameFairData gfDA;
	List<int> oppList;
	int currOppIndex;
	public void RenderPanel()
	{
		// The opponent list is read again on every show, so changes in the fair data appear the
		// next time the panel opens.
		gfDA = GameManager.GetInstance().GameFair;
		oppList = gfDA.GetOppList();
		SetCurrIndex(0);
	}
	void SetCurrIndex(int index)
	{ 
		currOppIndex = index;

		// Requires a non-empty opponent list and an index in range. The page buttons keep the
		// index in range.
		int id =oppList[currOppIndex];

		OpponentVO opVO = ConfigManager.GetInstance().GetOpponentVO(id);
		txt_oppName.text = opVO.name;
		List<FairClerkVO> destList = gfDA.GetOpponentClerk(id);

		// Fills one slot per clerk, in order. Slots beyond the clerk count are hidden, which also
		// clears their clerk data; with two clerks, clerk1 and clerk2 are filled and clerk3 is
		// hidden.
		for (int i = 0; i < destList.Count; i++)
		{
			FairInfoOpponentClerkItemUI item = clerkList[i];
			item.ShowUI();
			item.SetData(destList[i]);
		}
		for (int i = destList.Count; i < clerkList.Count; i++)
		{
			clerkList[i].HideUI();
		}

		// Clearing first is needed because SetSelectItem returns early when the item is unchanged.
		// Without it, paging while slot one stays selected would keep the previous opponent's
		// clerk details on screen.
		SetSelectItem(null);
		SetSelectItem(clerkList[0]);
		// The pager buttons appear only with two or more opponents, and each end disables the
		// button that would leave the range. With three opponents at index 2, the label reads 3/3
		// and next is disabled.
		if(oppList.Count>1)
		{
			btn_prePage.gameObject.SetActive(true);
			btn_nextPage.gameObject.SetActive(true);
			btn_prePage.interactable = true;
			btn_nextPage.interactable = true;
			if (currOppIndex <= 0)
			{
				btn_prePage.interactable = false;
			}
			if (currOppIndex >= oppList.Count - 1)
			{
				btn_nextPage.interactable = false;
			}
		}
		else
		{
			btn_prePage.gameObject.SetActive(false);
			btn_nextPage.gameObject.SetActive(false);
		}

		txt_page.text = (currOppIndex + 1) + "/" + oppList.Count;

	}

	/// <summary>
	/// 当前员工
	/// </summary>
	FairInfoOpponentClerkItemUI selectItem;

	void SetSelectItem(FairInfoOpponentClerkItemUI item)
	{ 
		// Selecting the item that is already selected changes nothing and does not re-render.
		if(selectItem == item)
		{
			return;
		}

		if(selectItem!=null)
		{
			selectItem.SetSelect(false);
		}
		
		selectItem = item;
		if (selectItem != null)
		{
			selectItem.SetSelect(true);

			RenderClerkData(selectItem.fcVO);
		}

	}


	/// <summary>
	/// Writes the detail fields from one clerk. The skill list shows only when it is non-empty;
	/// otherwise the no-skill text shows. Ability values are read for each type in abilityDic, so
	/// fcVO.ability must hold those keys.
	/// </summary>
	void RenderClerkData(FairClerkVO fcVO)
	{ 
		txt_clerkName.text = "<color=#00ff00>"+fcVO.name+"</color>";
		//skill
		if (fcVO.skills.Count > 0)
		{
			skillUI.ShowUI();
			skillUI.SetData(fcVO.skills);
			txt_noSkill.gameObject.SetActive(false);
		}
		else
		{
			txt_noSkill.gameObject.SetActive(true);
			skillUI.HideUI();
		}
		//ability
		foreach (ClerkAbilityType ab in System.Enum.GetValues(typeof(ClerkAbilityType)))
		{
			if (abilityDic.ContainsKey(ab))
			{
				int value = fcVO.ability[ab];
				abilityDic[ab].text = ClerkFormulaUtility.AddClerkScoreRankColor(value, value + "");
			}
		}
		
		// All four duties are always listed. A duty in the clerk's list gets one color and an
		// absent duty gets another, each labeled with the duty name from the config.
		if (fcVO.dutyList.Contains(ClerkDutyType.剁手节_收银))
		{
			dutyDic[ClerkDutyType.剁手节_收银].text = "<color=#ffcc00>"+configMgr.gameTextDic["c_3"]+"</color>";
		}
		else
		{
			dutyDic[ClerkDutyType.剁手节_收银].text = "<color=#aaaaaa>" + configMgr.gameTextDic["c_3"] + "</color>";
		}
		if (fcVO.dutyList.Contains(ClerkDutyType.剁手节_补货))
		{
			dutyDic[ClerkDutyType.剁手节_补货].text = "<color=#ffcc00>" + configMgr.gameTextDic["c_4"] + "</color>";
		}
		else
		{
			dutyDic[ClerkDutyType.剁手节_补货].text = "<color=#aaaaaa>" + configMgr.gameTextDic["c_4"] + "</color>";
		}
		if (fcVO.dutyList.Contains(ClerkDutyType.剁手节_安保))
		{
			dutyDic[ClerkDutyType.剁手节_安保].text = "<color=#ffcc00>" + configMgr.gameTextDic["c_21"] + "</color>";
		}
		else
		{
			dutyDic[ClerkDutyType.剁手节_安保].text = "<color=#aaaaaa>" + configMgr.gameTextDic["c_21"] + "</color>";
		}
		if (fcVO.dutyList.Contains(ClerkDutyType.剁手节_搞事))
		{
			dutyDic[ClerkDutyType.剁手节_搞事].text = "<color=#ffcc00>" + configMgr.gameTextDic["c_22"] + "</color>";
		}
		else
		{
			dutyDic[ClerkDutyType.剁手节_搞事].text = "<color=#aaaaaa>" + configMgr.gameTextDic["c_22"] + "</color>";
		}
	}

	void AddItemListener(FairInfoOpponentClerkItemUI item)
	{
		item.btn.onClick.AddListener(() => {
			// Hidden slots have their fcVO cleared, so clicks on them do nothing.
			if(item.fcVO!=null)
			{
				SetSelectItem(item);
			}
		});
	}

}

public class FairInfoOpponentClerkItemUI :BaseUI
{

	private Transform clerkCon;
	private ClerkImageUI clerkUI;

	private GameObject select;

	public Button btn;

	public FairClerkVO fcVO;

	public FairInfoOpponentClerkItemUI(GameObject _assets) : base(_assets)
	{
	}

	protected override void InitUI()
	{
		base.InitUI();

		clerkCon = transfrom.Find("ClerkImageUI");
		select = transfrom.Find("CommonSelect").gameObject;
		select.SetActive(false);
		btn = gameObject.GetComponent<Button>();
	}

	public override void ShowUI()
	{
		// Created once per show. HideUI returns it to the pool and nulls it, so the next ShowUI
		// takes a fresh one.
		if (clerkUI == null)
		{
			clerkUI = ClerkImageUI.GetNewEntity();
			clerkUI.SetParent(clerkCon);
			clerkUI.transfrom.anchoredPosition = Vector2.zero;
			clerkUI.transfrom.localScale = Vector3.one;
		}

	}

	public override void HideUI()
	{
		if (clerkUI != null)
		{
			UITools.RecoveryUIEntity(clerkUI);
			clerkUI = null;
		}

		fcVO = null;

	}

	public void SetData(FairClerkVO _fcVO)
	{
		fcVO = _fcVO;

		// Needs ShowUI to have run first, because clerkUI stays null until then.
		clerkUI.SetData(fcVO);

		clerkUI.StopAnima();
	}

	/// <summary>
	/// 是否选中
	/// </summary>
	/// <param name="boo"></param>
	public void SetSelect(bool boo)
	{
		select.SetActive(boo);
	}
}
