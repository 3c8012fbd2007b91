/*
 * Runs the save-slot screen: three slot items numbered 1 to 3, refreshed from GameDataManager
 * while the screen is shown, plus buttons that lead to other screens. Clicking a slot hides this
 * screen and steps through chains of GameDataFileDialogUI questions. Each step subscribes to the
 * shared OnResult, removes all listeners as soon as it fires, and then shows the next dialog,
 * raises a game event or shows this screen again. Empty slots lead to story or free mode setup and
 * a LOGIN_NEW_GAME event, while stored games lead to a CONTINUE_GAME event or to deletion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class GameDataFileUI : BaseCustomUI
{
	public const string UIName = "GameDataFileUI";
	private Button btn;
	private Button btn_Ill;
	private Button btn_set;
	private Button btn_ach;
	private Button btn_log;

	/// <summary>
	/// Started in ShowUI and stopped in HideUI. Its callback reruns RenderData, which re-reads
	/// every slot from GameDataManager.
	/// </summary>
	private GameRunner runner;
	private RectTransform itemCon;
	private List<GameDataFileItemUI> itemList;

    /// <summary>
    /// Localized labels loaded in RenderUIText from keys 13_1 to 13_12 and used as dialog texts.
    /// </summary>
    private string panelText1;
    private string panelText2;
    private string panelText3;
    private string panelText4;
    private string panelText5;
    private string panelText6;
    private string panelText7;
    private string panelText8;
    private string panelText9;
    private string panelText10;
    private string panelText11;
    private string panelText12;

	public GameDataFileUI(GameObject _assets) : base(_assets)
	{
	}

	#region 继承方法 Override Method
	protected override void InitUI()
	{
		base.InitUI();

		btn = transfrom.Find("UI_mask").GetComponent<Button>();
		itemCon = transfrom.Find("panel").Find("itemCon") as RectTransform;
		btn_Ill = transfrom.Find("panel").Find("btn_Ill").GetComponent<Button>();
		btn_set = transfrom.Find("panel").Find("btn_set").GetComponent<Button>();
		btn_ach = transfrom.Find("panel").Find("btn_ach").GetComponent<Button>();
		btn_log = transfrom.Find("panel").Find("btn_log").GetComponent<Button>();

		itemList = new List<GameDataFileItemUI>();
		// Slot numbers 1 to 3 are passed to GetNewEntity. Each item gets its click handler once,
		// here, so the handler stays in place across every show and hide.
		for (int i = 1; i <= 3; i++)
		{
			GameDataFileItemUI item = GameDataFileItemUI.GetNewEntity(i);
			item.SetParent(itemCon);
			item.HideUI();
			itemList.Add(item);

			AddItemListener(item);
		}

		runner = new GameRunner(RunnerHandle, 0.4f);
	}

    protected override void RenderUIText()
    {
        base.RenderUIText();
        btn_Ill.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_14"];
        btn_set.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_15"];

        panelText1 = configMgr.gameTextDic["13_1"];
        panelText2 = configMgr.gameTextDic["13_2"];
        panelText3 = configMgr.gameTextDic["13_3"];
        panelText4 = configMgr.gameTextDic["13_4"];
        panelText5 = configMgr.gameTextDic["13_5"];
        panelText6 = configMgr.gameTextDic["13_6"];
        panelText7 = configMgr.gameTextDic["13_7"];
        panelText8 = configMgr.gameTextDic["13_8"];
        panelText9 = configMgr.gameTextDic["13_9"];
        panelText10 = configMgr.gameTextDic["13_10"];
        panelText11 = configMgr.gameTextDic["13_11"];
        panelText12 = configMgr.gameTextDic["13_12"];
    }

	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();
		runner.Start();
	}

	public override void HideUI()
	{
		base.HideUI();
		RemoveListener();
		// Items are hidden here and shown again by RenderData on the runner's callbacks.
		foreach (GameDataFileItemUI item in itemList)
		{
			item.HideUI();
		}
		runner.Stop();
	}

	protected override void AddListener()
	{
		RemoveListener();
		btn.onClick.AddListener(OnBtnClickHandle);
		btn_Ill.onClick.AddListener(OnBtnIllClickHandle);
		btn_set.onClick.AddListener(OnBtnSetClickHandle);
		btn_ach.onClick.AddListener(OnBtnAchClickHandle);
		btn_log.onClick.AddListener(OnBtnLogClickHandle);
	}

	protected override void RemoveListener()
	{
		btn.onClick.RemoveListener(OnBtnClickHandle);
		btn_Ill.onClick.RemoveListener(OnBtnIllClickHandle);
		btn_set.onClick.RemoveListener(OnBtnSetClickHandle);
		btn_ach.onClick.RemoveListener(OnBtnAchClickHandle);
		btn_log.onClick.RemoveListener(OnBtnLogClickHandle);
	}
	#endregion

	/// <summary>
	/// Opens the update log on the pop layer without hiding this screen. The OnHide listener shows
	/// this screen again when the log closes.
	/// </summary>
	private void OnBtnLogClickHandle()
	{
		BaseSingle<UIManager>.GetInstance().HideUI("GameModeInfoUI");
		BaseSingle<UIManager>.GetInstance().ShowUI("UpdateLogUI", UITools.PopLayer);
		UpdateLogUI.OnHide.AddListener(e =>
		{
			BaseSingle<UIManager>.GetInstance().ShowUI(UIName);
		});
	}

	/// <summary>
	/// Leaves for the achievements screen, and when that screen hides, control returns to LoginUI
	/// rather than to this screen. Each fade-complete handler removes every fade listener before
	/// hiding BlackUI, so it runs only once.
	/// </summary>
	private void OnBtnAchClickHandle()
	{
        UITools.PlayBtnClickSFX();
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		BaseSingle<UIManager>.GetInstance().ShowUI("StoreAchievementUI", UITools.PopLayer);
		StoreAchievementUI.OnHide.AddListener(e =>
		{
			BaseSingle<UIManager>.GetInstance().ShowUI("LoginUI");
			BlackUI.SetDefaultColor(Color.black);
			BlackUI.FadeOut(0.25f);
			BlackUI.OnFadeComplete.AddListener(eda3 =>
			{
				BlackUI.OnFadeComplete.RemoveAllListener();
				BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
			});
		});
		BlackUI.SetDefaultColor(Color.black);
		BlackUI.FadeOut(0.25f);
		BlackUI.OnFadeComplete.AddListener(eda3 =>
		{
			BlackUI.OnFadeComplete.RemoveAllListener();
			BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
		});
	}

	/// <summary>
	/// Follows the same pattern as the achievement button: it opens the settings page of
	/// GameIllustrationsUI, returns to LoginUI when that closes, and runs a FadeOut(0.25f) on
	/// BlackUI.
	/// </summary>
	private void OnBtnSetClickHandle()
	{
        UITools.PlayBtnClickSFX();
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		GameIllustrationsUI.ShowGameSetting();
		GameIllustrationsUI.OnHide.AddListener(e =>
		{
			BaseSingle<UIManager>.GetInstance().ShowUI("LoginUI");
		});
		BlackUI.SetDefaultColor(Color.black);
		BlackUI.FadeOut(0.25f);
		BlackUI.OnFadeComplete.AddListener(eda3 =>
		{
			BlackUI.OnFadeComplete.RemoveAllListener();
			BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
		});
	}

	private void OnBtnIllClickHandle()
	{
        UITools.PlayBtnClickSFX();
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		GameIllustrationsUI.ShowGameIllustrations();
		GameIllustrationsUI.OnHide.AddListener(e =>
		{
			BaseSingle<UIManager>.GetInstance().ShowUI("LoginUI");
		});
		BlackUI.SetDefaultColor(Color.black);
		BlackUI.FadeOut(0.25f);
		BlackUI.OnFadeComplete.AddListener(eda3 =>
		{
			BlackUI.OnFadeComplete.RemoveAllListener();
			BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
		});
	}

	/// <summary>
	/// The background mask closes this screen and goes back to LoginUI.
	/// </summary>
	private void OnBtnClickHandle()
	{
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		BaseSingle<UIManager>.GetInstance().ShowUI("LoginUI");
	}

	private void AddItemListener(GameDataFileItemUI item)
	{
		item.OnClick.AddListener(e =>
		{
			// A null gameDA means the slot is empty. When the global pref finGame exists, the
			// player chooses a mode: Confirm opens story setup, Cancel opens free setup, and Close
			// from the mask returns here. Without that pref, story mode opens directly.
			if (item.gameDA == null)
			{
				if (BaseSingle<GlobalDataManager>.GetInstance().HasGlobalPrefs("finGame"))
				{
					BaseSingle<UIManager>.GetInstance().HideUI(UIName);
					// This mode dialog uses literal strings rather than gameTextDic entries, and
					// wraps the free-mode label in a rich-text color tag.
					GameDataFileDialogUI.ShowDialog("开始游戏", "选择游戏模式。", "剧情模式", "<color=#ff9900>自由模式</color>", true);
					GameDataFileDialogUI.OnResult.AddListener(e2 =>
					{
						GameDataFileDialogUI.OnResult.RemoveAllListener();
						BaseSingle<UIManager>.GetInstance().HideUI("GameModeInfoUI");
						ResultType res = e2.GetParameter<ResultType>("res");
						if (ResultType.Confirm == res)
						{
							ShowStoryMode(item.index);
						}
						else if (ResultType.Cancel == res)
						{
							ShowFreeMode(item.index);
						}
						else
						{
							BaseSingle<UIManager>.GetInstance().ShowUI(UIName);
						}
					});
					// Shown after the dialog on the pop layer. The result handler hides it for
					// every outcome.
					BaseSingle<UIManager>.GetInstance().ShowUI("GameModeInfoUI", UITools.PopLayer);
				}
				else
				{
					BaseSingle<UIManager>.GetInstance().HideUI(UIName);
					ShowStoryMode(item.index);
				}
			}
			else
			{
                // A save marked Error can only be dropped. Cancel removes it at once with no
                // further confirmation, and every result shows this screen again.
                if (item.gameDA.Error)
                {
                    BaseSingle<UIManager>.GetInstance().HideUI(UIName);
                    GameDataFileDialogUI.ShowDialog(configMgr.gameTextDic["13_23"], configMgr.gameTextDic["13_24"], panelText8,"<color=#ff0000>" + panelText12 + "</color>", true);
                    GameDataFileDialogUI.OnResult.AddListener(e2 =>
                    {
                        GameDataFileDialogUI.OnResult.RemoveAllListener();
                        ResultType res = e2.GetParameter<ResultType>("res");
                        if (res == ResultType.Cancel)
                        {
                            BaseSingle<GameDataManager>.GetInstance().RemoveGameData(item.index);
                        }
                        BaseSingle<UIManager>.GetInstance().ShowUI(UIName);
                    });
                }
                else
                {
                    int gameDataIndex = item.index;
                    BaseSingle<UIManager>.GetInstance().HideUI(UIName);
                    GameDataFileDialogUI.ShowDialog(panelText9, panelText10, panelText11, "<color=#ff0000>" + panelText12 + "</color>", true);
                    GameDataFileDialogUI.OnResult.AddListener(e2 =>
                    {
                        GameDataFileDialogUI.OnResult.RemoveAllListener();
                        ResultType res = e2.GetParameter<ResultType>("res");
                        // Confirm continues the stored game: CONTINUE_GAME carries the slot index,
                        // the background music fade is stopped, and this screen stays hidden.
                        // Cancel starts the two-step delete.
                        if (res == ResultType.Confirm)
                        {
                            EventData eventData = new EventData("CONTINUE_GAME");
                            eventData.SetParameter("index", gameDataIndex);
                            eventData.Send();
                            eventData.CleanUp();
                            BaseSingle<MusicManager>.GetInstance().StopFadeBacksound();
                        }
                        else if (res == ResultType.Cancel)
                        {
                            DeleteGameData(gameDataIndex);
                        }
                        else
                        {
                            BaseSingle<UIManager>.GetInstance().ShowUI(UIName);
                        }
                    });
                }
			}
		});
	}

	/// <summary>
	/// First delete confirmation. As in the other dialogs here, the destructive choice sits on the
	/// red cancel button, so ResultType.Cancel means go on, while Confirm or Close returns to this
	/// screen.
	/// </summary>
	private void DeleteGameData(int index)
	{
		GameDataFileDialogUI.ShowDialog(panelText12, configMgr.gameTextDic["13_18"], configMgr.gameTextDic["13_8"], "<color=#ff0000>" + panelText12 + "</color>", true);
		GameDataFileDialogUI.OnResult.AddListener(e2 =>
		{
			GameDataFileDialogUI.OnResult.RemoveAllListener();
			ResultType res = e2.GetParameter<ResultType>("res");
			if (res == ResultType.Cancel)
			{
				DeleteGameData2(index);
			}
			else
			{
				BaseSingle<UIManager>.GetInstance().ShowUI(UIName);
			}
		});
	}

	/// <summary>
	/// Second and last confirmation. Cancel removes the save from GameDataManager, and this screen
	/// is shown again whichever button was pressed.
	/// </summary>
	private void DeleteGameData2(int index)
	{
		GameDataFileDialogUI.ShowDialog(configMgr.gameTextDic["13_19"], configMgr.gameTextDic["13_20"], configMgr.gameTextDic["c_18"], "<color=#ff0000>" + configMgr.gameTextDic["13_21"] + "</color>", true);
		GameDataFileDialogUI.OnResult.AddListener(e2 =>
		{
			GameDataFileDialogUI.OnResult.RemoveAllListener();
			ResultType res = e2.GetParameter<ResultType>("res");
			if (res == ResultType.Cancel)
			{
				BaseSingle<GameDataManager>.GetInstance().RemoveGameData(index);
			}
			BaseSingle<UIManager>.GetInstance().ShowUI(UIName);
		});
	}

	private void RunnerHandle(float t)
	{
		RenderData();
	}

	/// <summary>
	/// Called on each runner callback. It shows every item and hands it the data GameDataManager
	/// holds for that item's index.
	/// </summary>
	private void RenderData()
	{
		GameDataManager manager = BaseSingle<GameDataManager>.GetInstance();
		foreach (GameDataFileItemUI item in itemList)
		{
			item.ShowUI();
			item.SetData(manager.GetLoadGameData(item.index));
		}
	}

	/// <summary>
	/// Opens story setup and subscribes to its confirm and cancel events. Confirm hides the setup,
	/// sends the chosen difficulty and passGuide with the slot index and StoryMode in a
	/// LOGIN_NEW_GAME event, and starts the intro theme. Cancel returns to this screen.
	/// </summary>
	private void ShowStoryMode(int index)
	{
		BaseSingle<UIManager>.GetInstance().ShowUI("StoryModeSettingUI", UITools.PopLayer);
		StoryModeSettingUI.OnConfirm.AddListener(e =>
		{
			BaseSingle<UIManager>.GetInstance().HideUI("StoryModeSettingUI");
			StoryDifficultyType storyDifficultyType = e.GetParameter<StoryDifficultyType>("diff");
			bool passGuide = e.GetParameter<bool>("passGuide");
			EventData temp = new EventData("LOGIN_NEW_GAME");
			temp.SetParameter("index", index);
			temp.SetParameter("mode", GameModeType.StoryMode);
			temp.SetParameter("diff", storyDifficultyType);
			temp.SetParameter("passGuide", passGuide);
			temp.Send();
			temp.CleanUp();
			BaseSingle<MusicManager>.GetInstance().PlayFadeBacksound("bgm_10_normalModeIntroTheme", false);
		});
		StoryModeSettingUI.OnCancel.AddListener(e =>
		{
			BaseSingle<UIManager>.GetInstance().HideUI("StoryModeSettingUI");
			BaseSingle<UIManager>.GetInstance().ShowUI(UIName);
		});
	}

	/// <summary>
	/// The free-mode counterpart of ShowStoryMode. Both handlers first hide FreeModeSettingUI,
	/// whose HideUI clears both of its dispatchers, so these subscriptions last for one showing of
	/// the settings.
	/// </summary>
	private void ShowFreeMode(int index)
	{
		BaseSingle<UIManager>.GetInstance().ShowUI("FreeModeSettingUI", UITools.PopLayer);
		FreeModeSettingUI.OnConfirm.AddListener(e =>
		{
			BaseSingle<UIManager>.GetInstance().HideUI("FreeModeSettingUI");
			// Values are copied into a new event because FreeModeSettingUI cleans up its EventData
			// as soon as dispatch returns. The keys must match the ones set in its confirm
			// handler.
			bool isLostVisitor = e.GetParameter<bool>("isLostVisitor");
			bool isGetVisitor = e.GetParameter<bool>("isGetVisitor");
			int talentCount = e.GetParameter<int>("talentCount");
			int newsCountLevel = e.GetParameter<int>("newsCountLevel");
			int newsTimeLevel = e.GetParameter<int>("newsTimeLevel");
			bool isRandomPC = e.GetParameter<bool>("isRandomPC");
			bool isClerkDead =e.GetParameter<bool>("isClerkDead");
			EventData temp = new EventData("LOGIN_NEW_GAME");
			temp.SetParameter("index", index);
			temp.SetParameter("mode", GameModeType.FreeMode);
			temp.SetParameter("isLostVisitor", isLostVisitor);
			temp.SetParameter("isGetVisitor", isGetVisitor);
			temp.SetParameter("talentCount", talentCount);
			temp.SetParameter("newsCountLevel", newsCountLevel);
			temp.SetParameter("newsTimeLevel", newsTimeLevel);
			temp.SetParameter("isRandomPC", isRandomPC);
			temp.SetParameter("isClerkDead", isClerkDead);
			temp.Send();
			temp.CleanUp();
			BaseSingle<MusicManager>.GetInstance().PlayFadeBacksound("bgm_10_normalModeIntroTheme", false);
		});
		FreeModeSettingUI.OnCancel.AddListener(e =>
		{
			BaseSingle<UIManager>.GetInstance().HideUI("FreeModeSettingUI");
			BaseSingle<UIManager>.GetInstance().ShowUI(UIName);
		});
	}
}
