using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
    [Fact]
    public void NewStoryGameSavesTheSlotWithTheConfiguredMoney()
    {
        List<string> scenes = new List<string>();
        EventDelegate onScene = new EventDelegate(e => scenes.Add(e.GetParameter<string>("name")));
        BaseSingle<EventManager>.GetInstance().AddListener("ENTER_SCENE", onScene);
        GameHost.NewStoryGame(1, true);
        BaseSingle<EventManager>.GetInstance().RemoveListener("ENTER_SCENE", onScene);
        Assert.True(File.Exists(GameHost.SavePath(1)));
        Assert.Equal(GameHost.Config("defaultMoney"), GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        Assert.Equal(GameHost.Config("defaultCoin"), GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱));
        // The starting clerk is hired, and the City comes before the store.
        string starter = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_13"];
        Assert.Contains(GameHost.Game.GetClerkDic().Values, c => c.name == starter);
        Assert.Equal(new[] { "City", "StoreSC" }, scenes.GetRange(scenes.Count - 2, 2).ToArray());

        GameHost.NewStoryGame(2, false);
        Assert.Equal(GameHost.Config("defaultNoGuideMoney"), GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        Assert.Equal(GameHost.Config("defaultNoGuideCoin"), GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱));
        Assert.Contains(GameHost.Game.GetClerkDic().Values, c => c.name == starter);
    }

    [Fact]
    public void NewFreeGameTakesItsOwnMoney()
    {
        GameHost.NewFreeGame(3);
        Assert.Equal(15000, GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        Assert.Equal(50, GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱));
        Assert.Equal(GameModeType.FreeMode, GameHost.Game.GameMode);
    }

    /// <summary>An occupied slot continues with what its file holds.</summary>
    [Fact]
    public void ContinueLoadsTheSavedSlot()
    {
        GameHost.NewStoryGame(1, true);
        GameHost.NewStoryGame(2, false);
        foreach (int slot in new[] { 2, 1 })
        {
            GameData saved = GameDataUtility.EncodeGameData(File.ReadAllText(GameHost.SavePath(slot)));
            ContinueSlot(slot);
            Assert.Equal(saved.gameCurrency[StoreCurrencyType.金钱], GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
            Assert.Equal(saved.time / 86400, GameHost.Game.GetCurrDay());
            Assert.Equal(saved.storeClerkDic.Keys, GameHost.Game.GetClerkDic().Keys);
            Assert.Equal(saved.storeCaseInfoDic.Count, GameHost.Game.GetStoreCaseInfoDic().Count);
            Assert.Equal(saved.storeFloorEtyList.Count, GameHost.Game.GetStoreFloorEtyList().Count);
        }
        Assert.Equal(GameHost.Config("defaultMoney"), GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
    }

    /// <summary>Back to the menu keeps nothing of the unsaved day; continuing loads the file's state.</summary>
    [Fact]
    public void ContinueDropsTheUnsavedPartOfTheDay()
    {
        GameHost.NewStoryGame(2, false);
        int saved = GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱);
        Assert.True(GameHost.PlayUntil(() => GameHost.Game.TotalSaleCount > 0), GameHost.Screen());
        Assert.NotEqual(saved, GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        ContinueSlot(2);
        Assert.Equal(saved, GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        Assert.Equal(0, GameHost.Game.TotalSaleCount);
    }

    /// <summary>Deleting a slot asks twice; keeping it at the first question leaves the file.</summary>
    [Fact]
    public void DeleteSlotAsksTwice()
    {
        GameHost.NewStoryGame(3, true);
        GameHost.EnterLogin();
        GameHost.OpenSlot(3);
        GameHost.Click("GameDataFileDialogUI", "panel/btn_cancel");   // delete
        GameHost.Click("GameDataFileDialogUI", "panel/btn_confirm");  // no, keep it
        Assert.True(GameHost.Shown("GameDataFileUI"));
        Assert.True(File.Exists(GameHost.SavePath(3)));

        GameHost.Click(GameHost.UI<BaseUI>("GameDataFileUI").transfrom.Find("panel/itemCon").GetChild(2), "");
        GameHost.Click("GameDataFileDialogUI", "panel/btn_cancel");
        GameHost.Click("GameDataFileDialogUI", "panel/btn_cancel");
        Assert.True(File.Exists(GameHost.SavePath(3)));
        GameHost.Click("GameDataFileDialogUI", "panel/btn_cancel");
        Assert.False(File.Exists(GameHost.SavePath(3)));
        Assert.Null(BaseSingle<GameDataManager>.GetInstance().GetLoadGameData(3));
        Assert.True(GameHost.Shown("GameDataFileUI"));
        GameHost.Frames(30);
        Assert.Contains(Text("13_22"), SlotText(3));
        GameHost.Click("GameDataFileUI", "UI_mask");
        GameHost.NewStoryGame(3, true);
    }

    /// <summary>A slot whose file cannot be read is offered for deletion only.</summary>
    [Fact]
    public void UnreadableSlotIsOfferedForDeletion()
    {
        GameHost.NewStoryGame(3, true);
        GameHost.EnterLogin();
        File.WriteAllText(GameHost.SavePath(3), "{not a save");
        // The slots are read at start-up.
        BaseSingle<GameDataManager>.GetInstance().LoadAllGameData();
        GameHost.OpenSlot(3);
        Assert.Contains(Text("13_23"), SlotText(3) + GameHost.Screen());
        GameHost.Click("GameDataFileDialogUI", "panel/btn_cancel");
        Assert.False(File.Exists(GameHost.SavePath(3)));
        Assert.True(GameHost.Shown("GameDataFileUI"));
        GameHost.Click("GameDataFileUI", "UI_mask");
        GameHost.NewStoryGame(3, true);
    }

    /// <summary>The save dialog's buttons, the guide switch and the settings tab read what they do.</summary>
    [Fact]
    public void LabelsSayWhatTheyDo()
    {
        GameHost.NewStoryGame(1, true);
        GameHost.EnterLogin();
        GameHost.OpenSlot(1);
        // An occupied slot: confirm continues, cancel (red) deletes.
        Assert.Equal("继续游戏", Label("GameDataFileDialogUI", "panel/btn_confirm/Text"));
        Assert.Contains("删除", Label("GameDataFileDialogUI", "panel/btn_cancel/Text"));
        GameHost.EmptySlot(1);
        GameHost.OpenSlot(1);
        if (GameHost.Shown("GameDataFileDialogUI"))
        {
            GameHost.Click("GameDataFileDialogUI", "panel/btn_confirm");
        }
        // The guide switch is on when the panel opens, and on plays the guide.
        Assert.Equal("播放新手引导", Label("StoryModeSettingUI", "panel/guide/txt_guide"));
        GameHost.Click("StoryModeSettingUI", "panel/btn_confirm");
        GameHost.Click(UITools.PopLayer, "ani_introDesc(Clone)/btn");
        GameHost.WaitForStore(1);
        GameHost.Click("StoreUI", "btnCon/btn_more");
        Assert.Equal("设置", Label("StoreInfoUI", "panel/btnCon/btn_Setting/Text"));
        Assert.Equal("商品", Label("StoreInfoUI", "panel/btnCon/btn_Props/Text"));
        GameHost.ClickBack("StoreInfoUI");
    }

    /// <summary>Sound switches kept in PlayerPrefs, from the title's settings and from the store's.</summary>
    [Fact]
    public void SettingsKeepSoundSwitchesAndLeadBackToTheMenu()
    {
        GameHost.EnterLogin();
        MusicManager music = BaseSingle<MusicManager>.GetInstance();
        bool bgm = music.IsPlayBGM;
        bool sfx = music.IsPlaySoundEffect;
        OpenTitleSettings();
        Transform page = GameHost.UI<BaseUI>("GameIllustrationsUI").transfrom.Find("panel/panelCon/StoreInfoSettingUI/settingCon");
        GameHost.Tap(page.Find("scrView/itemCon/bgmCon/tog_bgm/FenvovelToggleUI/img_target"));
        GameHost.Tap(page.Find("scrView/itemCon/effectCon/tog_effect/FenvovelToggleUI/img_target"));
        Assert.Equal(bgm ? 0 : 1, PlayerPrefs.GetInt("IsPlayBGM"));
        Assert.Equal(sfx ? 0 : 1, PlayerPrefs.GetInt("IsPlaySoundEffect"));
        Assert.Equal(!bgm, music.IsPlayBGM);
        GameHost.ClickBack("GameIllustrationsUI");
        Assert.True(GameHost.Shown("LoginUI"));

        GameHost.NewStoryGame(1, true);
        GameHost.Click("StoreUI", "btnCon/btn_more");
        GameHost.Click("StoreInfoUI", "panel/btnCon/btn_Setting");
        page = GameHost.UI<BaseUI>("StoreInfoUI").transfrom.Find("panel/panelCon/StoreInfoSettingUI/settingCon");
        // The page shows the switch as kept; a tap puts music back as it was.
        GameHost.Tap(page.Find("scrView/itemCon/bgmCon/tog_bgm/FenvovelToggleUI/img_target"));
        Assert.Equal(bgm ? 1 : 0, PlayerPrefs.GetInt("IsPlayBGM"));
        GameHost.Tap(page.Find("scrView/itemCon/effectCon/tog_effect/FenvovelToggleUI/img_target"));
        Assert.Equal(sfx ? 1 : 0, PlayerPrefs.GetInt("IsPlaySoundEffect"));

        // The music volume follows its knob dragged along the bar; at the far left the music is off.
        Transform knob = page.Find("scrView/itemCon/bgmCon/sld_bgmValue/img_value");
        Drag(knob, 1000f);
        Assert.Equal(1f, PlayerPrefs.GetFloat("BGMVolume"));
        Drag(knob, -1000f);
        Assert.Equal(0f, PlayerPrefs.GetFloat("BGMVolume"));
        Assert.Equal(0, PlayerPrefs.GetInt("IsPlayBGM"));

        // Back to the main menu: "cancel" at the question stays in the game, "confirm" leaves.
        GameHost.Click("StoreInfoUI", "panel/panelCon/StoreInfoSettingUI/settingCon/btn_mainMenu");
        GameHost.Click("DialogUI", "panel/btn_cancel");
        Assert.True(GameHost.Game.HasGameData());
        GameHost.Click("StoreInfoUI", "panel/panelCon/StoreInfoSettingUI/settingCon/btn_mainMenu");
        GameHost.Click("DialogUI", "panel/btn_confirm");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("LoginUI"), 1000));
        Assert.False(GameHost.Game.HasGameData());
        ContinueSlot(1);
    }

    /// <summary>
    /// The screen mode can be chosen only on a notched (fringe) phone screen, where it insets
    /// the layers; the language row shows the one shipped pack with both arrows greyed.
    /// </summary>
    [Fact]
    public void ScreenModeIsChosenOnlyOnAFringeScreen()
    {
        GameHost.EnterLogin();
        OpenTitleSettings();
        Transform page = GameHost.UI<BaseUI>("GameIllustrationsUI").transfrom.Find("panel/panelCon/StoreInfoSettingUI/settingCon/scrView/itemCon");
        Toggle smooth = page.Find("screenModeCon/scMode1").GetComponent<Toggle>();
        Toggle fringe = page.Find("screenModeCon/scMode2").GetComponent<Toggle>();
        Assert.False(fringe.interactable);
        Assert.Equal("简体中文", page.Find("languageCon/CommonPageUI/txt_lang").GetComponent<Text>().text);
        Assert.False(page.Find("languageCon/CommonPageUI/btn_prePage").GetComponent<Button>().interactable);
        Assert.False(page.Find("languageCon/CommonPageUI/btn_nextPage").GetComponent<Button>().interactable);
        GameHost.ClickBack("GameIllustrationsUI");

        Screen.SetResolution(1080, 2340, true);
        try
        {
            OpenTitleSettings();
            Assert.True(fringe.interactable);
            // The view keeps the two modes in one group: turning one on turns the other off.
            smooth.group = fringe.group = page.gameObject.AddComponent<ToggleGroup>();
            fringe.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            Assert.Equal((int)UIScreenMode.Fringe, PlayerPrefs.GetInt("UIScreenMode"));
            Assert.Equal(-88f, UITools.UILayer.sizeDelta.y);
            smooth.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            Assert.Equal((int)UIScreenMode.Smooth, PlayerPrefs.GetInt("UIScreenMode"));
            Assert.Equal(0f, UITools.UILayer.sizeDelta.y);
            GameHost.ClickBack("GameIllustrationsUI");
        }
        finally
        {
            Screen.SetResolution(1280, 720, true);
        }
    }

    /// <summary>Wiping all data (after a first "no") deletes every slot file and the global file.</summary>
    [Fact]
    public void WipeAllDataDeletesSlotsAndGlobalFile()
    {
        GameHost.NewStoryGame(1, true);
        GameHost.NewStoryGame(2, false);
        Assert.True(WaitForFile(GameConst.GLOBAL_DATA_URL, null));
        GameHost.EnterLogin();
        OpenTitleSettings();
        GameHost.Click("GameIllustrationsUI", "panel/panelCon/StoreInfoSettingUI/settingCon/btn_initGameData");
        GameHost.Click("DialogUI", "panel/btn_cancel");
        Assert.True(File.Exists(GameHost.SavePath(1)));
        Assert.True(File.Exists(GameHost.SavePath(2)));
        GameHost.Click("GameIllustrationsUI", "panel/panelCon/StoreInfoSettingUI/settingCon/btn_initGameData");
        LetGlobalSaverFinish();
        GameHost.Click("DialogUI", "panel/btn_confirm");
        for (int slot = 1; slot <= 3; slot++)
        {
            Assert.False(File.Exists(GameHost.SavePath(slot)));
            Assert.Null(BaseSingle<GameDataManager>.GetInstance().GetLoadGameData(slot));
        }
        Assert.False(File.Exists(GameConst.GLOBAL_DATA_URL));
        Assert.False(BaseSingle<GlobalDataManager>.GetInstance().HasGlobalPrefs("passGuide"));
        // The settings close themselves and the title is back.
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("LoginUI"), 500));
        // Without the global finGame an empty slot offers no mode choice: straight to the story settings.
        Assert.False(BaseSingle<GlobalDataManager>.GetInstance().HasGlobalPrefs("finGame"));
        GameHost.OpenSlot(1);
        Assert.False(GameHost.Shown("GameDataFileDialogUI"));
        GameHost.Click("StoryModeSettingUI", "panel/btn_confirm");
        GameHost.Click(UITools.PopLayer, "ani_introDesc(Clone)/btn");
        GameHost.WaitForStore(1);
    }

    /// <summary>The illustration list shows the products a game has signed (the starting ones).</summary>
    [Fact]
    public void IllustrationsShowSignedProducts()
    {
        GameHost.EnterLogin();
        WipeAll();
        Assert.Equal(0, BaseSingle<GlobalDataManager>.GetInstance().GetPropsIllustrationsCount());
        string before = PropsPage();
        GameHost.NewStoryGame(1, true);
        GameHost.EnterLogin();
        string after = PropsPage();
        ConfigManager config = BaseSingle<ConfigManager>.GetInstance();
        foreach (int id in new[] { 1, 2 })
        {
            Assert.True(BaseSingle<GlobalDataManager>.GetInstance().HasPropsIllustrations(id));
            Assert.DoesNotContain(config.propsDic[id].name, before);
            Assert.Contains(config.propsDic[id].name, after);
        }
        Assert.DoesNotContain(config.propsDic[3].name, after);

        // The settings tab swaps the list for the settings page; another tab brings the list back.
        GameHost.Click("LoginUI", "btn_start");
        GameHost.Click("GameDataFileUI", "panel/btn_Ill");
        Transform panel = GameHost.UI<BaseUI>("GameIllustrationsUI").transfrom.Find("panel");
        GameHost.Click(panel, "btnCon/btn_Setting");
        Assert.True(panel.Find("panelCon/StoreInfoSettingUI").gameObject.activeSelf);
        Assert.False(panel.Find("panelCon/GameIllustrationsListUI").gameObject.activeSelf);
        GameHost.Click(panel, "btnCon/btn_Prop");
        Assert.False(panel.Find("panelCon/StoreInfoSettingUI").gameObject.activeSelf);
        Assert.True(panel.Find("panelCon/GameIllustrationsListUI").gameObject.activeSelf);
        GameHost.ClickBack("GameIllustrationsUI");
        GameHost.NewStoryGame(2, true);
    }

    /// <summary>
    /// The first sale meets honour 4's condition during play: HonorGainUI, the Game Center
    /// report, the achievement list, and the global file read again.
    /// </summary>
    [Fact]
    public void HonourMetInPlayIsUnlockedListedAndKept()
    {
        GameHost.EnterLogin();
        WipeAll();
        HonorVO honour = BaseSingle<ConfigManager>.GetInstance().GetHonorVO(4);
        Assert.False(honour.IsGet);
        GameHost.NewStoryGame(1, false);
        bool shown = GameHost.PlayUntil(() => GameHost.Shown("HonorGainUI"));
        Assert.True(shown, GameHost.Screen());
        Assert.True(GameHost.Game.TotalSaleCount >= 1);
        Assert.Contains(honour.name, GameHost.Screen());
        Assert.True(honour.IsGet);
        Assert.Contains("4", NativeBridge.GameCenterBridge.CompletedAchievements);
        Assert.True(WaitForFile(GameConst.GLOBAL_DATA_URL, "UnLockHonorList"));

        GameHost.EnterLogin();
        GameHost.Click("LoginUI", "btn_start");
        GameHost.Click("GameDataFileUI", "panel/btn_ach");
        Assert.True(GameHost.Shown("StoreAchievementUI"));
        Assert.Equal(honour.name, AchievementName(honour));
        Assert.Equal("<color=#aaaaaa>?????</color>", AchievementName(BaseSingle<ConfigManager>.GetInstance().GetHonorVO(1)));

        // The global file read again (as at start-up) keeps the honour.
        BaseSingle<GlobalDataManager>.GetInstance().LoadGlobalData();
        Assert.True(honour.IsGet);
        Assert.Equal(honour.name, AchievementName(honour));
        GameHost.ClickBack("StoreAchievementUI");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("LoginUI"), 500));
        GameHost.NewStoryGame(2, true);
    }

    /// <summary>Title → start → the save list's settings button (GameIllustrationsUI.ShowGameSetting).</summary>
    /// <summary>A press on a knob, the pointer moved by dx pixels, and a release.</summary>
    private static void Drag(Transform knob, float dx)
    {
        UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        EngineLoop.MousePosition = Vector3.zero;
        EngineLoop.MouseHeld = true;
        knob.GetComponent<UIEventListener>().OnPointerDown(data);
        GameHost.Frames(2);
        EngineLoop.MousePosition = new Vector3(dx, 0f, 0f);
        GameHost.Frames(5);
        EngineLoop.MouseHeld = false;
        knob.GetComponent<UIEventListener>().OnPointerUp(data);
        GameHost.Frames(5);
    }

    private static void OpenTitleSettings()
    {
        GameHost.Click("LoginUI", "btn_start");
        GameHost.Click("GameDataFileUI", "panel/btn_set");
        Assert.True(GameHost.Shown("GameIllustrationsUI"));
    }

    /// <summary>From the title's main page: settings → wipe all data → confirm; back at the title.</summary>
    private static void WipeAll()
    {
        OpenTitleSettings();
        GameHost.Click("GameIllustrationsUI", "panel/panelCon/StoreInfoSettingUI/settingCon/btn_initGameData");
        LetGlobalSaverFinish();
        GameHost.Click("DialogUI", "panel/btn_confirm");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("LoginUI"), 500));
    }

    /// <summary>The visible text of the illustrations' product tab, opened from the title's main page.</summary>
    private static string PropsPage()
    {
        GameHost.Click("LoginUI", "btn_start");
        GameHost.Click("GameDataFileUI", "panel/btn_Ill");
        Assert.True(GameHost.Shown("GameIllustrationsUI"));
        string text = GameHost.Screen();
        GameHost.ClickBack("GameIllustrationsUI");
        Assert.True(GameHost.Shown("LoginUI"));
        return text;
    }

    /// <summary>Selects the honour's row in StoreAchievementUI and returns the name it shows.</summary>
    private static string AchievementName(HonorVO honour)
    {
        BaseUI ui = GameHost.UI<BaseUI>("StoreAchievementUI");
        foreach (Button b in ui.transfrom.Find("itemCon").GetComponentsInChildren<Button>(true))
        {
            if (b.transform.parent == ui.transfrom.Find("itemCon"))
            {
                b.onClick.Invoke();
                GameHost.Frames(2);
                if (ui.transfrom.Find("txt_desc").GetComponent<Text>().text == honour.desc)
                {
                    return ui.transfrom.Find("txt_name").GetComponent<Text>().text;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The global file is written by GlobalDataManager's background thread as soon as something
    /// changes; a pause lets a pending write end before the file is deleted.
    /// </summary>
    private static void LetGlobalSaverFinish()
    {
        System.Threading.Thread.Sleep(300);
    }

    /// <summary>The global file is written by a background thread: waits (real time) for it.</summary>
    private static bool WaitForFile(string path, string content)
    {
        for (int i = 0; i < 100; i++)
        {
            try
            {
                if (File.Exists(path) && (content == null || File.ReadAllText(path).Contains(content)))
                {
                    return true;
                }
            }
            catch (IOException)
            {
            }
            System.Threading.Thread.Sleep(20);
        }
        return false;
    }

    private static void ContinueSlot(int slot)
    {
        GameHost.EnterLogin();
        GameHost.OpenSlot(slot);
        GameHost.Click("GameDataFileDialogUI", "panel/btn_confirm");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI") && !GameHost.Shown("BlackUI"), 3000));
        GameHost.Frames(50);
    }

    private static string Label(string ui, string path)
    {
        return GameHost.UI<BaseUI>(ui).transfrom.Find(path).GetComponent<Text>().text;
    }

    private static string Text(string key)
    {
        return BaseSingle<ConfigManager>.GetInstance().gameTextDic[key];
    }

    private static string SlotText(int slot)
    {
        Transform item = GameHost.UI<BaseUI>("GameDataFileUI").transfrom.Find("panel/itemCon").GetChild(slot - 1);
        return item.Find("txt_new").GetComponent<Text>().text;
    }
}
