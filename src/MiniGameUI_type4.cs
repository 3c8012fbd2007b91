/*
 * Runs a timed matching game on three slots, each a SendLeafletsItemUI that repeatedly scrolls a
 * new random icon into view and then holds it briefly. InitGame reads the settings, shows the
 * target icon from the Npc folder when gameType is 1 and from the Props folder otherwise, and
 * passes the same target to every slot. Pressing a slot's button calls Trigger; if the held icon
 * is the target, the slot raises OnResult, which adds one point and a floating label.
 * SettlementGameRes ends the game when the score reaches targetScore or the timer runs out, and
 * the result is failure unless the score has reached the target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// failTime is how many seconds a slot stays locked after a wrong press; targetID selects both the
/// shown target image and the icon every slot must match.
/// </summary>
public class MiniGameSettingData_type4 : EventData
{
	public int gameType
	{
		set { SetParameter("gameType", value); }
		get { return GetParameter<int>("gameType"); }
	}

	public int targetID
	{
		set { SetParameter("targetID", value); }
		get { return GetParameter<int>("targetID"); }
	}

	public float limitTime
	{
		set { SetParameter("limitTime", value); }
		get { return GetParameter<float>("limitTime"); }
	}

	public float failTime
	{
		set { SetParameter("failTime", value); }
		get { return GetParameter<float>("failTime"); }
	}

	public int targetScore
	{
		set { SetParameter("targetScore", value); }
		get { return GetParameter<int>("targetScore"); }
	}
}

/// <summary>
/// 打地鼠
/// </summary>
public class MiniGameUI_type4 : BaseMiniGameUI
{
	public static MiniGameUI_type4 Instance;
	public const string UIName = "MiniGameUI_type4";

	private Button btn_1;
	private Button btn_2;
	private Button btn_3;
	private Text txt_score;
	private Image img_score;
	private List<SendLeafletsItemUI> itemList;
	//飘字
	private Text txt;

	private float lifeTime = 10;

	private RectTransform sld_time;
	private Text txt_title;

	private GameRunner runner;

	public int gameType;
	public int targetID;

	private int score;
	public int targetScore;
	private float failTime;

	private float passTime;
	/// <summary>
	/// Floating score labels that are still fading; RunnerHandle animates them and destroys each
	/// one when it becomes invisible.
	/// </summary>
	private List<Text> scoreList;

	public MiniGameUI_type4(GameObject _assets) : base(_assets)
	{
	}

	protected override void InitUI()
	{
		base.InitUI();

		RectTransform panel = GetComponentByChild<RectTransform>("Panel");

		sld_time = UIUtility.GetComponentByChild<RectTransform>(panel, "sld_time");
		sld_time = UIUtility.GetComponentByChild<RectTransform>(sld_time, "img_progress");

		panel = UIUtility.GetComponentByChild<RectTransform>(panel, "Panel");

		txt_title = panel.Find("txt_title").GetComponent<Text>();

		btn_1 = UIUtility.GetComponentByChild<Button>(panel, "btn_1");
		btn_2 = UIUtility.GetComponentByChild<Button>(panel, "btn_2");
		btn_3 = UIUtility.GetComponentByChild<Button>(panel, "btn_3");

		txt_score = UIUtility.GetComponentByChild<Text>(panel, "txt_score");
		img_score = UIUtility.GetComponentByChild<Image>(panel, "img_score");

		txt = UIUtility.GetComponentByChild<Text>(panel, "txt");

		itemList = new List<SendLeafletsItemUI>();
		SendLeafletsItemUI ui;
		for (int i = 1; i < 4; i++)
		{
			// item1 to item3 become slots 0 to 2, the same order OnBtn1ClickHandle to
			// OnBtn3ClickHandle use.
			ui = new SendLeafletsItemUI(panel.Find("item" + i).gameObject);
			// Subscribing here also creates each slot's dispatcher through the OnResult getter,
			// which Trigger relies on when it dispatches.
			AddSendLeafletsItemListener(ui);
			itemList.Add(ui);
		}

		txt.gameObject.SetActive(false);

		runner = new GameRunner(RunnerHandle);

		scoreList = new List<Text>();

		miniGameType = MiniGameType.打地鼠;

		Instance = this;
	}

	protected override void RenderUIText()
	{
		base.RenderUIText();
		txt_title.text = configMgr.gameTextDic["17_14"];
	}

	public override void InitGame(EventData data)
	{
		base.InitGame(data);
		RemoveListener();

		MiniGameSettingData_type4 dt = data as MiniGameSettingData_type4;
		gameType = dt.gameType;
		targetID = dt.targetID;
		targetScore = dt.targetScore;

		lifeTime = dt.limitTime;

		if (gameType == 1)
		{
			img_score.sprite = Resources.Load<Sprite>("Image/Npc/" + targetID);
		}
		else
		{
			img_score.sprite = Resources.Load<Sprite>("Image/Props/" + targetID);
		}
		img_score.SetNativeSize();

		foreach (SendLeafletsItemUI ui in itemList)
		{
			ui.InitItem(gameType, targetID, dt.failTime);
		}
		// For targetScore 5 this shows the c_28 text followed by "：0/5".
		txt_score.text = configMgr.gameTextDic["c_28"] + "：" + 0 + "/" + targetScore;
		score = 0;

		passTime = 0;

		Vector3 scale = sld_time.localScale;
		scale.x = 1;
		sld_time.localScale = scale;
	}

	protected override void RunningGame()
	{
		base.RunningGame();
		foreach (SendLeafletsItemUI ui in itemList)
		{
			ui.StartRun();
		}
		AddListener();
		runner.Start();
	}

	protected override void PlayGame()
	{
		// Unlike StartRun, this only restarts each slot's runner, so every slot keeps the step it
		// was paused in.
		foreach (SendLeafletsItemUI ui in itemList)
		{
			ui.PlayGame();
		}
		AddListener();
		runner.Start();
	}

	protected override void PauseGame()
	{
		foreach (SendLeafletsItemUI ui in itemList)
		{
			ui.PauseGame();
		}
		RemoveListener();
		runner.Stop();
	}

	protected override string GetUIName()
	{
		return UIName;
	}

	protected override void AddListener()
	{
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

	private void OnBtn1ClickHandle()
	{
		UITools.PlayBtnClickSFX();
		itemList[0].Trigger();
	}

	private void OnBtn2ClickHandle()
	{
		UITools.PlayBtnClickSFX();
		itemList[1].Trigger();
	}

	private void OnBtn3ClickHandle()
	{
		UITools.PlayBtnClickSFX();
		itemList[2].Trigger();
	}

	#region 派发传单

	private void AddSendLeafletsItemListener(SendLeafletsItemUI ui)
	{
		ui.OnResult.AddListener((e) =>
		{
			// Each hit scores one point, with the label placed at the slot's anchored position.
			AddScore(1, ui.transfrom.anchoredPosition);

		});
	}

	#endregion

	private void RunnerHandle(float t)
	{
		passTime += Time.unscaledDeltaTime;
		if (passTime >= lifeTime)
		{
			SettlementGameRes();
		}

		Vector3 scale = sld_time.localScale;
		// Example: lifeTime 20 and passTime 5 give an x scale of 0.75.
		scale.x = (lifeTime - passTime) / lifeTime;
		sld_time.localScale = scale;

		Text txt;
		Color c;
		Vector2 pos;
		// Walks backwards so that removing a finished label doesn't skip the next one. Each label
		// loses 0.5 alpha and rises 50 units per second, so a fully opaque label lasts 2 s.
		for (int i = scoreList.Count - 1; i >= 0; i--)
		{
			txt = scoreList[i];
			c = txt.color;
			c.a -= Time.unscaledDeltaTime * 0.5f;
			pos = txt.rectTransform.anchoredPosition;
			pos.y += Time.unscaledDeltaTime * 50;
			txt.color = c;
			txt.rectTransform.anchoredPosition = pos;

			if (c.a <= 0)
			{
				scoreList.Remove(txt);
				GameObject.Destroy(txt.gameObject);
			}
		}
	}

	public void AddScore(int count, Vector2 pos)
	{
		score += count;
		txt_score.text = configMgr.gameTextDic["c_28"] + "：" + score + "/" + targetScore;

		// Clones the hidden template text under the template's own parent and makes the copy
		// visible.
		Text _s = GameObject.Instantiate(txt.gameObject).GetComponent<Text>();
		_s.gameObject.SetActive(true);
		_s.transform.SetParent(txt.transform.parent);
		_s.rectTransform.anchoredPosition = pos;
		// Positive counts show in green with a plus sign and zero or negative counts in red, for
		// example "+1" or "-2".
		if (count > 0)
		{
			_s.text = "<color=#00ff00>+" + count + "</color>";
		}
		else
		{
			_s.text = "<color=#ff0000>" + count + "</color>";
		}
		scoreList.Add(_s);

		// Reaching the target settles the game at once instead of waiting for the timer.
		if (score >= targetScore)
		{
			SettlementGameRes();
		}
	}

	private void SettlementGameRes()
	{
		// Stops the timer, the buttons and every slot, then destroys any labels still fading
		// before choosing the result.
		runner.Stop();
		RemoveListener();

		foreach (SendLeafletsItemUI ui in itemList)
		{
			ui.StopRun();
		}

		foreach (Text txt in scoreList)
		{
			GameObject.Destroy(txt.gameObject);
		}
		scoreList.Clear();

		if (score >= targetScore)
		{
			ShowResult(ResultType.Success);
		}
		else
		{
			ShowResult(ResultType.Fail);
		}
	}
}

/// <summary>
/// One slot holding two icon images that take turns: the current one scrolls up into view while the
/// other scrolls out, then the slot waits for a press. Its own GameRunner calls whichever step fun
/// holds, and ChangeFun switches steps.
/// </summary>
public class SendLeafletsItemUI : BaseUI
{
	private EventDispatcher<EventData> onResultDispatcher;

	private Image img_icon1;
	private Image img_icon2;

	private GameObject fail;

	private GameRunner runner;

	private int gameType;
	private int targetID;
	private float failTime;

	private string targetIcon;

	/// <summary>
	/// The current per-frame step: Running, Waitting, SuccessWaitting, FailWaitting or null; null
	/// stops the runner on its next tick.
	/// </summary>
	private Action fun;

	/// <summary>
	/// The icon most recently brought into view; Trigger checks it and NextRound refills the other
	/// one.
	/// </summary>
	private Image currImg;
	/// <summary>
	/// Seconds spent in the current waiting step.
	/// </summary>
	private float startT;

	public SendLeafletsItemUI(GameObject _assets) : base(_assets)
	{

	}

	public EventDispatcher<EventData> OnResult
	{
		get
		{
			// Created on first access; Trigger uses the field directly, so OnResult must be read
			// before any hit.
			if (onResultDispatcher == null)
			{
				onResultDispatcher = new EventDispatcher<EventData>();
			}
			return onResultDispatcher;
		}
	}

	protected override void InitUI()
	{
		base.InitUI();

		img_icon1 = GetComponentByChild<Image>("img_icon1");
		img_icon2 = GetComponentByChild<Image>("img_icon2");

		fail = transfrom.Find("fail").gameObject;
		fail.SetActive(false);

		runner = new GameRunner(OnRunnerHandle);
	}

	private void OnRunnerHandle(float t)
	{
		if (fun == null)
		{
			runner.Stop();
			return;
		}
		fun();
	}

	public void InitItem(int gT, int tID, float fT)
	{
		gameType = gT;
		targetID = tID;
		failTime = fT;
		targetIcon = tID + "";

		// The slot starts with icon1 in view at y 0 holding a placeholder sprite and icon2 parked
		// below at y -140 holding a random icon, so the first Running step brings icon2 up.
		Vector2 pos = img_icon1.rectTransform.anchoredPosition;
		pos.y = 0;
		img_icon1.rectTransform.anchoredPosition = pos;
		pos.y = -140;
		img_icon2.rectTransform.anchoredPosition = pos;

		img_icon1.sprite = Resources.Load<Sprite>("Image/Npc/999");
		img_icon1.color = Color.white;
		img_icon1.SetNativeSize();

		RandomIcon(img_icon2);

		currImg = img_icon2;

		fail.SetActive(false);
	}

	public void StopRun()
	{
		ChangeFun(null);
	}

	/// <summary>
	/// Enters Running with the wait timer reset.
	/// </summary>
	public void StartRun()
	{
		runner.Start();
		ChangeFun(Running);
		startT = 0;
	}

	public void PlayGame()
	{
		runner.Start();
	}

	public void PauseGame()
	{
		runner.Stop();
	}

	private void ChangeFun(Action _fun)
	{
		fun = _fun;
		// Icons are tinted black while scrolling and white during the plain wait; SuccessWaitting
		// and FailWaitting leave the tint unchanged.
		if (fun == Running)
		{
			img_icon1.color = Color.black;
			img_icon2.color = Color.black;
		}
		else if (fun == Waitting)
		{
			img_icon1.color = Color.white;
			img_icon2.color = Color.white;
		}
	}

	private void Running()
	{
		Vector2 pos;
		// At 1400 units per second the current icon climbs from -140 and is clamped at 0, while
		// the other climbs from 0 to 140, which takes about 0.1 s. At 140 the outgoing icon is
		// parked back at -140 and the slot starts waiting.
		if (currImg == img_icon1)
		{
			pos = img_icon1.rectTransform.anchoredPosition;
			pos.y += 1400 * Time.unscaledDeltaTime;
			if (pos.y > 0)
			{
				pos.y = 0;
			}
			img_icon1.rectTransform.anchoredPosition = pos;

			pos = img_icon2.rectTransform.anchoredPosition;
			pos.y += 1400 * Time.unscaledDeltaTime;
			if (pos.y >= 140)
			{
				pos.y = -140;
				ChangeFun(Waitting);
				startT = 0;
			}
			img_icon2.rectTransform.anchoredPosition = pos;
		}
		else
		{
			pos = img_icon2.rectTransform.anchoredPosition;
			pos.y += 1400 * Time.unscaledDeltaTime;
			if (pos.y > 0)
			{
				pos.y = 0;
			}
			img_icon2.rectTransform.anchoredPosition = pos;

			pos = img_icon1.rectTransform.anchoredPosition;
			pos.y += 1400 * Time.unscaledDeltaTime;
			if (pos.y >= 140)
			{
				pos.y = -140;
				ChangeFun(Waitting);
				startT = 0;
			}
			img_icon1.rectTransform.anchoredPosition = pos;
		}
	}

	private void Waitting()
	{
		startT += Time.unscaledDeltaTime;
		// An icon held without a press stays for 0.6 s before the next one rolls in.
		if (startT >= .6f)
		{
			NextRound();
		}
	}

	private void SuccessWaitting()
	{
		startT += Time.unscaledDeltaTime;
		// After a hit the icon holds for 0.5 s before the next one.
		if (startT >= .5f)
		{
			NextRound();
		}
	}

	private void FailWaitting()
	{
		startT += Time.unscaledDeltaTime;
		// After a miss the fail marker stays shown for failTime seconds.
		if (startT >= failTime)
		{
			fail.SetActive(false);
			NextRound();
		}
	}

	private void NextRound()
	{
		// Refills the off-screen icon and makes it current, so the two images alternate every
		// round.
		if (currImg == img_icon1)
		{
			RandomIcon(img_icon2);
			currImg = img_icon2;
		}
		else
		{
			RandomIcon(img_icon1);
			currImg = img_icon1;
		}
		ChangeFun(Running);
		startT = 0;
	}

	private void RandomIcon(Image img)
	{
		// rand is 0 to 2, so the target is picked one time in three; otherwise icons are drawn
		// from the config list until one differs from the target.
		int rand = UnityEngine.Random.Range(0, 3);

		List<string> iconList;
		if (gameType == 1)
		{
			iconList = BaseSingle<ConfigManager>.GetInstance().NPCIconList;
		}
		else
		{
			iconList = BaseSingle<ConfigManager>.GetInstance().PropsIconList;
		}

		string str;
		if (rand == 0)
		{
			str = targetIcon;
		}
		else
		{
			do
			{
				str = iconList[UnityEngine.Random.Range(0, iconList.Count)];
			}
			while (str == targetIcon);

		}

		// The folder follows gameType as in InitGame: Npc for 1, Props otherwise.
		if (gameType == 1)
		{
			img.sprite = Resources.Load<Sprite>("Image/Npc/" + str);
		}
		else
		{
			img.sprite = Resources.Load<Sprite>("Image/Props/" + str);
		}
		img.SetNativeSize();
		img.name = str;
	}

	public void Trigger()
	{
		// Only the plain wait accepts a press, so each held icon is judged once, and presses while
		// scrolling or after a result are ignored.
		if (fun == Waitting)
		{
			startT = 0;
			// Compares the loaded sprite's name with the target id text.
			if (currImg.sprite.name == targetIcon)
			{
				ChangeFun(SuccessWaitting);
				// Dispatches with null data; the listener in MiniGameUI_type4 only adds a point.
				onResultDispatcher.Dispatcher(null);
			}
			else
			{
				ChangeFun(FailWaitting);
				fail.SetActive(true);
			}
		}
	}
}
