/*
 * Runs a timed button-sequence game. InitGame builds a row of icon items cloned from three hidden
 * templates, and the player must press, in list order, the button whose index matches each item's
 * type. A correct press fades the item out and advances passIndex. Clearing the row uses up one
 * round, and after a 0.5 s pause WaitToNextRound builds a new row with a fresh timer, until the
 * random round count is spent and the game succeeds. A wrong press, or the timer reaching
 * limitTime, ends it as a failure. GameRunner ticks RunnerHandle each frame while the ShowTalk
 * coroutine pops up random speech bubbles, and pausing or resuming stops or restarts both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 打架
/// </summary>
public class MiniGameUI_type3 : BaseMiniGameUI
{
	public static MiniGameUI_type3 Instance;
	public const string UIName = "MiniGameUI_type3";

	/// <summary>
	/// After InitUI this holds the img_progress child of the bar; its x scale is the remaining-time
	/// fraction, where 1 is full and 0 is empty.
	/// </summary>
	private RectTransform sld_time;

	/// <summary>
	/// Seconds allowed per round; InitGame replaces this default with limitTime.
	/// </summary>
	private float lifeTime = 10;
	private GameObject npcUI_cat;
	private Transform npcCon_left;
	private Transform npcCon_right;

	private NpcHeadItemUI npcUI_left;
	private NpcHeadItemUI npcUI_right;

	private TalkUI talkUI1;
	private TalkUI talkUI2;

	private Button btn_1;
	private Button btn_2;
	private Button btn_3;
	private Text txt_title;
	private Text txt_1;

	private RectTransform passCon;

	private List<GameObject> passItemUIList;
	private List<FightPassItemUI> passItemList;

	/// <summary>
	/// Created once in InitUI and reused, so stopping and restarting it continues the talk loop
	/// from its last yield instead of starting a new one.
	/// </summary>
	private IEnumerator showTalkCoroutine;

	/// <summary>
	/// Non-null only during the pause between rounds; WaitToNextRound clears it when done, and
	/// PlayGame checks it to decide what to resume.
	/// </summary>
	private IEnumerator waitRoundCoroutine;

	private int targetRangeMax;
	private int targetRangeMin;

	/// <summary>
	/// Index in passItemList of the next item the player must match.
	/// </summary>
	private int passIndex;
	/// <summary>
	/// Rounds still to clear; OnClick counts it down.
	/// </summary>
	private int round;

	/// <summary>
	/// Seconds used in the current round; it is reset at the start of each round, so every round
	/// gets the full limit.
	/// </summary>
	private float passTime;

	private GameRunner runner;

	public MiniGameUI_type3(GameObject _assets) : base(_assets)
	{

	}

	protected override void InitUI()
	{
		base.InitUI();

		RectTransform panel = GetComponentByChild<RectTransform>("Panel");

		// The bar transform is first found and then narrowed to its img_progress child, which is
		// the part that gets scaled.
		sld_time = UIUtility.GetComponentByChild<RectTransform>(panel, "sld_time");
		sld_time = UIUtility.GetComponentByChild<RectTransform>(sld_time, "img_progress");

		panel = UIUtility.GetComponentByChild<RectTransform>(panel, "Panel");

		txt_title = panel.Find("txt_title").GetComponent<Text>();

		txt_1 = panel.Find("roleItem/txt_1").GetComponent<Text>();

		npcUI_cat = panel.Find("roleItem").gameObject;

		npcCon_left = panel.Find("roleItem1");
		npcCon_right = panel.Find("roleItem2");

		talkUI1 = new TalkUI(panel.Find("talk_1").gameObject);
		talkUI2 = new TalkUI(panel.Find("talk_2").gameObject);

		btn_1 = UIUtility.GetComponentByChild<Button>(panel, "btn_1");
		btn_2 = UIUtility.GetComponentByChild<Button>(panel, "btn_2");
		btn_3 = UIUtility.GetComponentByChild<Button>(panel, "btn_3");

		passCon = UIUtility.GetComponentByChild<RectTransform>(panel, "passCon");

		passItemUIList = new List<GameObject>();

		passItemUIList.Add(passCon.Find("passItemUI1").gameObject);
		passItemUIList.Add(passCon.Find("passItemUI2").gameObject);
		passItemUIList.Add(passCon.Find("passItemUI3").gameObject);
		foreach (GameObject ui in passItemUIList)
		{
			ui.SetActive(false);
		}

		passItemList = new List<FightPassItemUI>();

		showTalkCoroutine = ShowTalk();

		runner = new GameRunner(RunnerHandle);

		miniGameType = MiniGameType.打架;

		Instance = this;
	}

	protected override void RenderUIText()
	{
		base.RenderUIText();
		txt_title.text = configMgr.gameTextDic["17_13"];
		txt_1.text = configMgr.gameTextDic["17_12"];
	}

	public override void ShowUI()
	{
		base.ShowUI();

		// InitGame calls into both heads, so ShowUI must have run before it.
		npcUI_left = NpcHeadItemUI.GetNewEntity();
		npcUI_left.SetParent(npcCon_left);
		npcUI_left.transfrom.localScale = Vector3.one;
		npcUI_left.transfrom.anchoredPosition = Vector3.zero;

		npcUI_right = NpcHeadItemUI.GetNewEntity();
		npcUI_right.SetParent(npcCon_right);
		npcUI_right.transfrom.localScale = Vector3.one;
		npcUI_right.transfrom.anchoredPosition = Vector3.zero;
	}

	public override void HideUI()
	{
		base.HideUI();
		// Hands both heads back through UITools.RecoveryUIEntity and clears the fields, so ShowUI
		// must run again before the next InitGame.
		if (npcUI_left != null)
		{
			UITools.RecoveryUIEntity(npcUI_left);
			npcUI_left = null;
		}
		if (npcUI_right != null)
		{
			UITools.RecoveryUIEntity(npcUI_right);
			npcUI_right = null;
		}
	}

	public override void InitGame(EventData data)
	{
		base.InitGame(data);
		MiniGameSettingData_type3 dt = data as MiniGameSettingData_type3;

		BaseVO vo;
		// The left NPC is optional: when npcDA_left is present its head is shown, otherwise the
		// head is hidden and the roleItem placeholder with txt_1 is shown instead.
		if (data.TryGetParameter<BaseVO>("npcDA_left", out vo))
		{
			npcUI_left.ShowUI();
			npcUI_left.SetData(vo);
			npcUI_cat.SetActive(false);
		}
		else
		{
			npcUI_left.HideUI();
			npcUI_cat.SetActive(true);
		}
		npcUI_right.SetData(dt.npcDA_right);

		talkUI1.HideUI();
		talkUI2.HideUI();

		lifeTime = dt.limitTime;

		// Unity's integer Random.Range excludes its max, so with min 2 and max 4 the game needs 2
		// or 3 rounds.
		this.round = UnityEngine.Random.Range(dt.roundRangeMin, dt.roundRangeMax);

		targetRangeMax = dt.targetRangeMax;
		targetRangeMin = dt.targetRangeMin;

		CreatePassItem();

		passTime = 0;
		// The buttons stay inert until RunningGame adds the listeners.
		RemoveListener();

		Vector3 scale = sld_time.localScale;
		scale.x = 1;
		sld_time.localScale = scale;
	}

	protected override void RunningGame()
	{
		base.RunningGame();
		AddListener();
		runner.Start();
		GameRunner.CurrMainRunner.StartCoroutine(showTalkCoroutine);
	}

	protected override void PlayGame()
	{
		AddListener();
		// During the between-rounds pause only the wait coroutine is resumed; it starts the runner
		// itself when it finishes, so the timer stays stopped during the pause.
		if (waitRoundCoroutine != null)
		{
			GameRunner.CurrMainRunner.StartCoroutine(waitRoundCoroutine);
		}
		else
		{
			runner.Start();
		}
		GameRunner.CurrMainRunner.StartCoroutine(showTalkCoroutine);
	}

	protected override void PauseGame()
	{
		RemoveListener();
		runner.Stop();
		GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
		if (waitRoundCoroutine != null)
		{
			GameRunner.CurrMainRunner.StopCoroutine(waitRoundCoroutine);
		}
	}

	protected override string GetUIName()
	{
		return UIName;
	}

	protected override void AddListener()
	{
		// Removing first keeps each handler registered at most once, even when this is called
		// repeatedly.
		RemoveListener();
		btn_1.onClick.AddListener(OnBtn1ClickHandle);
		btn_2.onClick.AddListener(OnBtn2ClickHandle);
		btn_3.onClick.AddListener(OnBtn3ClickHandle);
	}

	protected override void RemoveListener()
	{
		btn_1.onClick.RemoveListener(OnBtn1ClickHandle);
		btn_2.onClick.RemoveListener(OnBtn2ClickHandle);
		btn_3.onClick.RemoveListener(OnBtn3ClickHandle);
	}

	private IEnumerator ShowTalk()
	{
		while (true)
		{
			// The loop repeats every two real-time seconds: one second of silence, then one random
			// line on a randomly chosen bubble for one second. Real-time waits make it independent
			// of Time.timeScale.
			yield return new WaitForSecondsRealtime(1f);

			string str = GameFormulaUtility.GetTalkString();

			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				talkUI1.ShowUI();
				talkUI1.SetTalkString(str);
			}
			else
			{
				talkUI2.ShowUI();
				talkUI2.SetTalkString(str);
			}
			yield return new WaitForSecondsRealtime(1f);

			talkUI1.HideUI();
			talkUI2.HideUI();
		}
	}

	private void OnBtn1ClickHandle()
	{
		UITools.PlayBtnClickSFX();

		OnClick(0);
	}

	private void OnBtn2ClickHandle()
	{
		UITools.PlayBtnClickSFX();

		OnClick(1);
	}

	private void OnBtn3ClickHandle()
	{
		UITools.PlayBtnClickSFX();

		OnClick(2);
	}

	private void OnClick(int i)
	{
		// Ignores presses once the row is fully cleared, for example during the between-rounds
		// pause, when the listeners are still attached.
		if (passIndex >= passItemList.Count)
		{
			return;
		}
		// Example: a row of types 2 then 0 with round at 2. Pressing btn_3 then btn_1 clears the
		// row, round drops to 1 and a new row follows after 0.5 s; clearing that row drops round
		// to 0 and shows Success.
		if (passItemList[passIndex].type == i)
		{
			passItemList[passIndex].Pass();
			passIndex++;
			if (passIndex >= passItemList.Count)
			{
				this.round--;
				if (this.round <= 0)
				{
					RemoveListener();
					runner.Stop();
					GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
					ShowResult(ResultType.Success);
				}
				else
				{
					// Stopping the runner freezes the timer while the next row is prepared.
					runner.Stop();
					waitRoundCoroutine = WaitToNextRound();
					GameRunner.CurrMainRunner.StartCoroutine(waitRoundCoroutine);
				}
			}
		}
		else
		{
			// Any mismatch ends the whole game at once and greys the current item.
			passItemList[passIndex].Fail();
			RemoveListener();
			runner.Stop();
			GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
			ShowResult(ResultType.Fail);
		}
	}


	private void CreatePassItem()
	{
		// The row length lies between targetRangeMin and targetRangeMax - 1 because the max is
		// excluded; the loop adds nothing when the count is zero or less.
		int count = UnityEngine.Random.Range(targetRangeMin, targetRangeMax);
		CleanPassItem();
		while (count > 0)
		{
			int index = UnityEngine.Random.Range(0, passItemUIList.Count);
			FightPassItemUI ui = new FightPassItemUI(GameObject.Instantiate(passItemUIList[index]));
			// The template index doubles as the item's type, so type n is matched by button n+1
			// (btn_1 matches type 0).
			ui.type = index;
			ui.SetParent(passCon);
			ui.ShowUI();
			passItemList.Add(ui);
			count--;
		}
		passIndex = 0;
	}

	private IEnumerator WaitToNextRound()
	{
		// Half a second of real time separates rows; the runner stays stopped until the new row
		// and the reset timer are ready.
		yield return new WaitForSecondsRealtime(0.5f);

		CreatePassItem();

		passTime = 0;

		// Cleared before the runner restarts, so PlayGame no longer treats the game as between
		// rounds.
		waitRoundCoroutine = null;
		runner.Start();
	}

	private void RunnerHandle(float t)
	{
		// Counts unscaled time, so the limit ignores Time.timeScale.
		passTime += Time.unscaledDeltaTime;
		if (passTime >= lifeTime)
		{
			RemoveListener();
			runner.Stop();
			GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
			ShowResult(ResultType.Fail);
		}

		Vector3 scale = sld_time.localScale;
		// The bar width is the remaining fraction: with lifeTime 10 and passTime 2.5 it is (10 -
		// 2.5) / 10 = 0.75.
		scale.x = (lifeTime - passTime) / lifeTime;
		sld_time.localScale = scale;
	}

	private void CleanPassItem()
	{
		foreach (FightPassItemUI item in passItemList)
		{
			item.CleanUp();
		}
		passItemList.Clear();
	}
}

/// <summary>
/// One icon in the row: type records which template it was cloned from, Pass plays a fade-up, and
/// Fail greys the icon and shows its fail marker.
/// </summary>
public class FightPassItemUI : BaseUI
{
	private Image img;

	private GameObject img_fail;

	/// <summary>
	/// Template index, compared with the pressed button index in OnClick.
	/// </summary>
	public int type;

	public FightPassItemUI(GameObject _assets) : base(_assets)
	{

	}

	protected override void InitUI()
	{
		base.InitUI();

		img = GetComponentByChild<Image>("Image");
		img_fail = transfrom.Find("img_fail").gameObject;
		img_fail.SetActive(false);
	}

	public void Pass()
	{
		GameRunner.CurrMainRunner.StartCoroutine(PassFade());
	}

	public void Fail()
	{
		img.material = Resources.Load<Material>("Shader/DefaultGray");
		img_fail.SetActive(true);
	}

	private IEnumerator PassFade()
	{
		float t = Time.unscaledTime;
		while (true)
		{
			// Stops if CleanUp has cleared img while the fade is still running.
			if (img == null)
			{
				break;
			}

			Vector2 pos = img.rectTransform.anchoredPosition;
			// The icon rises 2000 units per second while its alpha falls linearly from 1 to 0 over
			// 0.2 s; for example, after 0.1 s alpha is 0.5. Mathf.Lerp clamps its factor, so alpha
			// ends at exactly 0 and the loop exits.
			pos.y += Time.unscaledDeltaTime * 2000;
			img.rectTransform.anchoredPosition = pos;

			Color c = img.color;
			c.a = Mathf.Lerp(1, 0, (Time.unscaledTime - t) / 0.2f);
			img.color = c;

			if (c.a == 0)
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	public override void CleanUp()
	{
		base.CleanUp();
		// Nulling img lets a running PassFade notice the cleanup and stop.
		img = null;
		img_fail = null;
	}
}
