using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NativeBridge;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs of events and progress: fair, station trip, story, loan, activity NPC, mini-games, share.</summary>
public class EventTests
{
    // Store → plan (store view) → share → WeChat chat / Moments; the stand-in shares the screenshot.
    [Fact]
    public void ShareFromTheStoreViewPostsTheScreenshotAndGivesTheme999Once()
    {
        NewGame(1);
        GameHost.Click("StoreUI", "btnCon/btn_plan");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreViewFloorUI"), 500));
        int before = WeChatShareBridge.ShareCount;

        GameHost.Click("StoreViewFloorUI", "btn_share");
        GameHost.Click("ShareUI", "content/panel/btn_wx");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Screen().Contains("分享成功"), 300), GameHost.Screen());
        Assert.Equal(before + 1, WeChatShareBridge.ShareCount);
        Assert.Equal(1, WeChatShareBridge.LastSharedScene);
        Assert.NotNull(WeChatShareBridge.LastSharedImage);
        Assert.Contains("999", GameHost.Game.StoreOffice.floorThemeList);
        GameHost.Click("DialogUI", "panel/btn_confirm");
        Assert.True(GameHost.UI<BaseUI>("StoreViewFloorUI").transfrom.Find("btn_share").gameObject.activeSelf);

        GameHost.Click("StoreViewFloorUI", "btn_share");
        GameHost.Click("ShareUI", "content/panel/btn_py");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Screen().Contains("分享成功"), 300), GameHost.Screen());
        Assert.Equal(2, WeChatShareBridge.LastSharedScene);
        GameHost.Click("DialogUI", "panel/btn_confirm");

        GameHost.Click("StoreViewFloorUI", "btn_out");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI"), 500));
    }

    // Each of the five mini-games, started by BaseMiniGameUI.ShowMiniGame as its callers do, won once and lost once.
    [Fact]
    public void EachMiniGameCanBeWonAndLostAndTellsItsCaller()
    {
        NewGame(2);
        foreach (bool win in new[] { true, false })
        {
            MiniGameSettingData_type1 d1 = MiniGameLevelDataUtility.GetMiniGameType1Data(1);
            d1.npcDA = GameHost.Game.GetClerkDic().Values.First();
            Assert.Equal(Expect(win), PlayMiniGame(MiniGameType.左右浮标, "MiniGameUI_type1", d1, ui => PlayType1(ui, win)));

            MiniGameSettingData_type2 d2 = MiniGameLevelDataUtility.GetMiniGameType2Data(1);
            d2.npcDA = GameHost.Game.GetClerkDic().Values.First();
            Assert.Equal(Expect(win), PlayMiniGame(MiniGameType.上下浮标, "MiniGameUI_type2", d2, ui => PlayType2(ui, win)));

            MiniGameSettingData_type3 d3 = MiniGameLevelDataUtility.GetMiniGameType3Data(2);
            d3.npcDA_right = BaseSingle<ConfigManager>.GetInstance().GetSceneNpcVO(999);
            Assert.Equal(Expect(win), PlayMiniGame(MiniGameType.打架, "MiniGameUI_type3", d3, ui => PlayType3(ui, win)));

            MiniGameSettingData_type4 d4 = MiniGameLevelDataUtility.GetMiniGameType4Data(1);
            d4.targetID = 3;
            Assert.Equal(Expect(win), PlayMiniGame(MiniGameType.打地鼠, "MiniGameUI_type4", d4, ui => PlayType4(ui, win, "3")));

            MiniGameSettingData_type5 d5 = MiniGameLevelDataUtility.GetMiniGameType5Data(2);
            d5.gameType = 1;
            Assert.Equal(Expect(win), PlayMiniGame(MiniGameType.翻牌, "MiniGameUI_type5", d5, ui => PlayType5(ui, win)));
        }
        Assert.True(GameHost.Shown("StoreUI"));
    }

    static ResultType Expect(bool win)
    {
        return win ? ResultType.Success : ResultType.Fail;
    }

    /// <summary>Starts a mini-game as its callers do (the store paused meanwhile), plays it, and returns the result it reports.</summary>
    static ResultType PlayMiniGame(MiniGameType type, string uiName, EventData settings, Action<Transform> play)
    {
        ResultType? got = null;
        BaseMiniGameUI ui = BaseMiniGameUI.ShowMiniGame(type);
        EventData pause = new EventData("PAUSE_GAME");
        pause.SetParameter("ui", ui);
        pause.Send();
        ui.InitGame(settings);
        ui.OnComplete.AddListener(e => got = e.res);
        ui.StartGame();
        PassMiniGameIntro();
        play(ui.transfrom);
        Assert.True(EngineLoop.RunUntil(() => got != null, 3000), uiName + " reported nothing");
        Assert.False(GameHost.Shown(uiName));
        EventData resume = new EventData("PLAY_GAME");
        resume.SetParameter("ui", ui);
        resume.Send();
        GameHost.Frames(5);
        return got.Value;
    }

    /// <summary>A player's click: only on an active, interactable button.</summary>
    static void Press(Transform t)
    {
        t.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
    }

    // Left-right gauge: tap while the marker is inside the target zone (or well outside it).
    static void PlayType1(Transform ui, bool win)
    {
        RectTransform target = (RectTransform)ui.Find("Panel/Panel/sld_bargain/img_target");
        RectTransform line = (RectTransform)ui.Find("Panel/Panel/sld_bargain/img_line");
        Func<float> off = () => Math.Abs(line.anchoredPosition.x - target.anchoredPosition.x) - target.sizeDelta.x * 0.5f;
        Assert.True(EngineLoop.RunUntil(() => win ? off() < -10 : off() > 20, 500));
        Press(ui.Find("Panel/btn_bargain"));
    }

    // Up-down gauge: hold the button while the paddle is below the target, let go above it (or never hold).
    static void PlayType2(Transform ui, bool win)
    {
        if (!win)
        {
            return;
        }
        RectTransform target = (RectTransform)ui.Find("Panel/Panel/sld_peddle/img_target");
        RectTransform paddle = (RectTransform)ui.Find("Panel/Panel/sld_peddle/img_peddle");
        UIEventListener btn = ui.Find("Panel/btn_anli").GetComponent<UIEventListener>();
        PointerEventData data = new PointerEventData(EventSystem.current);
        while (GameHost.Shown("MiniGameUI_type2") && !GameHost.Shown("ShowMiniGameResaultUI"))
        {
            if (paddle.anchoredPosition.y < target.anchoredPosition.y)
            {
                btn.OnPointerDown(data);
            }
            else
            {
                btn.OnPointerUp(data);
            }
            GameHost.Frames(1);
        }
        btn.OnPointerUp(data);
    }

    // Fight: press the button matching each shown move in turn (or a wrong one).
    static void PlayType3(Transform ui, bool win)
    {
        Transform passCon = ui.Find("Panel/Panel/passCon");
        while (!GameHost.Shown("ShowMiniGameResaultUI"))
        {
            List<int> moves = new List<int>();
            for (int i = 0; i < passCon.childCount; i++)
            {
                Transform c = passCon.GetChild(i);
                if (c.gameObject.activeSelf && c.name.EndsWith("(Clone)"))
                {
                    moves.Add(int.Parse(c.name.Substring("passItemUI".Length, 1)));
                }
            }
            Assert.NotEmpty(moves);
            foreach (int m in moves)
            {
                int b = win ? m : m % 3 + 1;
                Press(ui.Find("Panel/Panel/btn_" + b));
                if (!win)
                {
                    break;
                }
            }
            GameHost.Frames(40);
        }
    }

    // Whack-a-mole: tap a slot while it shows the target (or never tap).
    static void PlayType4(Transform ui, bool win, string target)
    {
        if (!win)
        {
            return;
        }
        while (!GameHost.Shown("ShowMiniGameResaultUI"))
        {
            for (int i = 1; i <= 3; i++)
            {
                Transform item = ui.Find("Panel/Panel/item" + i);
                for (int k = 0; k < item.childCount; k++)
                {
                    Image img = item.GetChild(k).GetComponent<Image>();
                    if (img.sprite != null && img.sprite.name == target && img.rectTransform.anchoredPosition.y == 0 && img.color == Color.white)
                    {
                        Press(ui.Find("Panel/Panel/btn_" + i));
                    }
                }
            }
            GameHost.Frames(1);
        }
    }

    // Card flip: remember the nine cards, then answer the question (seen / not seen / seen twice).
    static void PlayType5(Transform ui, bool win)
    {
        Dictionary<string, int> seen = new Dictionary<string, int>();
        Transform tiles = ui.Find("Panel/Panel/part1/tileCon");
        Assert.True(EngineLoop.RunUntil(() => CountActive(tiles) == 9, 200));
        for (int i = 1; i <= 9; i++)
        {
            string icon = tiles.Find("miniGame5Item" + i + "/obj/img_icon").GetComponent<Image>().sprite.name;
            seen[icon] = seen.ContainsKey(icon) ? seen[icon] + 1 : 1;
        }
        Dictionary<string, string> text = BaseSingle<ConfigManager>.GetInstance().gameTextDic;
        Transform part2 = ui.Find("Panel/Panel/part2");
        while (!GameHost.Shown("ShowMiniGameResaultUI"))
        {
            Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("ShowMiniGameResaultUI")
                || part2.gameObject.activeSelf && ui.Find("Panel/Panel/btn_1").GetComponent<Button>().interactable, 2000));
            if (GameHost.Shown("ShowMiniGameResaultUI"))
            {
                break;
            }
            string q = part2.Find("txt_desc").GetComponent<Text>().text;
            int pick = 0;
            for (int i = 1; i <= 3; i++)
            {
                string icon = part2.Find("miniGame5Item" + i + "/obj/img_icon").GetComponent<Image>().sprite.name;
                int n = seen.ContainsKey(icon) ? seen[icon] : 0;
                bool right = q == text["17_15"] ? n > 0 : q == text["17_16"] ? n == 0 : n == 2;
                if (right == win)
                {
                    pick = i;
                    break;
                }
            }
            Assert.NotEqual(0, pick);
            Press(ui.Find("Panel/Panel/btn_" + pick));
            GameHost.Frames(10);
        }
    }

    static int CountActive(Transform t)
    {
        int n = 0;
        for (int i = 0; i < t.childCount; i++)
        {
            n += t.GetChild(i).gameObject.activeSelf ? 1 : 0;
        }
        return n;
    }

    // Chapter 4's talk on the pedestrian street gives the loan; the street's story button repays it, and the chapter's reward clerk joins.
    [Fact]
    public void TheStoryLoanIsRepaidFromTheStreetAndTheStoryMovesOn()
    {
        NewGame(3);
        JumpToStory(4);
        GoOut();
        GameHost.ClickBuilding(16);
        PlayStoryTalks();
        LoanData loan = GameHost.Game.CurrLoanData;
        Assert.NotNull(loan);
        Assert.Equal(5000, loan.reLoan);
        Assert.Equal(30, loan.reLoanTime);

        // the loan page shows, its second tab the chapter's reward clerk; the back button leaves it unpaid
        GameHost.Click("StreetUI", "btn_story");
        Assert.True(GameHost.Shown("StoryLoanUI"));
        GameHost.Click("StoryLoanUI", "panel/btnCon/btn_type2");
        Assert.Contains("阿福", GameHost.UI<BaseUI>("StoryLoanUI").transfrom.Find("panel/clerkCon/txt_name").GetComponent<Text>().text);
        GameHost.Click("StoryLoanUI", "CommonOptionBarUI/btn_back");
        Assert.NotNull(GameHost.Game.CurrLoanData);

        int money = GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱);
        GameHost.Click("StreetUI", "btn_story");
        GameHost.Click("StoryLoanUI", "panel/infoCon/btn_confirm");
        Assert.False(GameHost.Shown("StoryLoanUI"));
        Assert.Null(GameHost.Game.CurrLoanData);
        Assert.Equal(money - 5000, GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        PlayStoryTalks();
        Assert.Equal(5, GameHost.Game.GameStory.id);
        Assert.Contains(GameHost.Game.GetClerkDic().Values, c => c.name == "阿福");
        Assert.False(GameHost.UI<BaseUI>("StreetUI").transfrom.Find("btn_story").gameObject.activeSelf);
        GameHost.Click("StreetUI", "btn_out");
        GameHost.ClickBuilding(11);
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI"), 500));
    }

    /// <summary>
    /// The story as a save holds it after the earlier chapters: chapter id, its opening talk not yet played.
    /// </summary>
    static void JumpToStory(int id)
    {
        GameStoryData story = new GameStoryData();
        story.id = id;
        story.IsStartTalked = false;
        GameHost.Game.GameStory = story;
    }

    /// <summary>Pop-ups on the way of a story talk and the button a player answers each with.</summary>
    static readonly string[][] TalkAnswers =
    {
        new[] { "StoryTalkTalkUI", "btn" },
        new[] { "ShowGetStoryTaskUI", "panel/btn_confirm" },
        new[] { "NewsUI", "btn" },
        new[] { "ShowNewSceneUI", "panel/btn_confirm" },
        new[] { "ConversationUI", "UI_mask" },
        new[] { "DialogUI", "panel/btn_confirm" },
        new[] { "ShowTipEffUI", "btn" },
        new[] { "ShowNewVisitorUI", "panel/btn_confirm" },
        new[] { "ShowRelationLVUPUI", "panel/btn_confirm" },
    };

    /// <summary>Clicks through story talks, task cards, clue cards (and news before them) until none is left.</summary>
    static void PlayStoryTalks()
    {
        int idle = 0;
        for (int i = 0; i < 300; i++)
        {
            GameHost.Frames(10);
            string[] a = Array.Find(TalkAnswers, x => GameHost.Shown(x[0]));
            if (a != null)
            {
                idle = 0;
                Press(GameHost.UI<BaseUI>(a[0]).transfrom.Find(a[1]));
            }
            else if (!GameHost.Shown("StoryTalkCoverUI") && ++idle >= 5)
            {
                return;
            }
        }
        Assert.Fail("story talks do not end:\n" + GameHost.Screen());
    }

    /// <summary>The store's go-out button (once its pop-ups are answered), until the city shows.</summary>
    static void GoOut()
    {
        // the pop-ups over the store first (they block the screen for a player)
        PlayStoryTalks();
        GameHost.GoOut();
    }

    /// <summary>The rules card (first play only) and the countdown.</summary>
    static void PassMiniGameIntro()
    {
        GameHost.Frames(5);
        if (GameHost.Shown("MiniGameRuleUI"))
        {
            GameHost.Click("MiniGameRuleUI", "panel/btn");
        }
        Assert.True(EngineLoop.RunUntil(() => !GameHost.Shown("MiniGameRuleUI") && !GameHost.Shown("ShowMiniGameStartUI"), 500));
    }

    /// <summary>Clicks through conversations, new-item cards and task banners until none is left.</summary>
    static void ClickThrough()
    {
        for (int i = 0; i < 100; i++)
        {
            GameHost.Frames(10);
            if (GameHost.Shown("ConversationUI"))
            {
                Press(GameHost.UI<BaseUI>("ConversationUI").transfrom.Find("UI_mask"));
            }
            else if (GameHost.Shown("ShowTipEffUI"))
            {
                Press(GameHost.UI<BaseUI>("ShowTipEffUI").transfrom.Find("btn"));
            }
            else if (!GameHost.Shown("ShowTaskSuccess") && !GameHost.Shown("ShowTaskFail") && !GameHost.Shown("ShowMiniGameResaultUI"))
            {
                return;
            }
        }
        Assert.Fail("popups do not end:\n" + GameHost.Screen());
    }

    // 白小姐 on the pedestrian street: the review reward (once), the festival ticket (fight), a scratch card.
    [Fact]
    public void TheActivityNpcGivesTheReviewRewardOnceTheTicketAndScratchCards()
    {
        NewGame(1);
        GoOut();
        GameHost.ClickBuilding(16);
        GameHost.ClickNpc("活动");
        Assert.True(GameHost.Shown("ActivityUI"), GameHost.Screen());
        Transform panel = GameHost.UI<BaseUI>("ActivityUI").transfrom.Find("panel");

        // review: the store page opens, then the reward (clerk 好评君) can be taken once
        if (panel.Find("evalCon/btn_eval").gameObject.activeSelf)
        {
            GameHost.Click("ActivityUI", "panel/evalCon/btn_eval");
            Assert.Contains(EngineLoop.OpenedURLs, u => u.Contains("taptap"));
        }
        Assert.True(BaseSingle<GlobalDataManager>.GetInstance().HasGlobalPrefs("evaluate"));
        int clerks = GameHost.Game.GetClerkDic().Count;
        Press(panel.Find("evalCon/btn_reward"));
        ClickThrough();
        Assert.Equal(clerks + 1, GameHost.Game.GetClerkDic().Count);
        Assert.Contains(GameHost.Game.GetClerkDic().Values, c => c.name == "好评君");
        Assert.False(panel.Find("evalCon/btn_reward").GetComponent<Button>().interactable);
        Press(panel.Find("evalCon/btn_reward"));
        ClickThrough();
        Assert.Equal(clerks + 1, GameHost.Game.GetClerkDic().Count);

        // festival ticket: 250 coins a try; with 50 coins the button is off
        Transform ticket = panel.Find("scratchCon/scrView/itemCon/ActivityItemUI1");
        Assert.True(ticket.gameObject.activeSelf);
        Assert.False(ticket.Find("btn_get").GetComponent<Button>().interactable);
        GameHost.ClickNpc("活动");
        Assert.False(GameHost.Shown("ActivityUI"));
        GameHost.Game.AddStoreCurrency(StoreCurrencyType.铜钱, 500);
        GameHost.ClickNpc("活动");
        int coins = GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱);
        Press(ticket.Find("btn_get"));
        PassMiniGameIntro();
        PlayType3(GameHost.UI<BaseUI>("MiniGameUI_type3").transfrom, false);
        ClickThrough();
        Assert.Equal(coins - 250, GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱));
        Assert.False(BaseSingle<ActivityManager>.GetInstance().Has元宵门票());
        Press(ticket.Find("btn_get"));
        PassMiniGameIntro();
        PlayType3(GameHost.UI<BaseUI>("MiniGameUI_type3").transfrom, true);
        ClickThrough();
        Assert.Equal(coins - 500, GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱));
        Assert.True(BaseSingle<ActivityManager>.GetInstance().Has元宵门票());
        Assert.False(GameHost.Shown("ActivityUI"));

        // scratch card 1 (5 coins): bought, the card with its prize comes up
        GameHost.Game.AddStoreCurrency(StoreCurrencyType.铜钱, 10);
        GameHost.ClickNpc("活动");
        Assert.False(ticket.gameObject.activeSelf);
        coins = GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱);
        Transform items = panel.Find("scratchCon/scrView/itemCon");
        Transform card = null;
        for (int i = 0; i < items.childCount; i++)
        {
            Transform c = items.GetChild(i);
            if (c.name == "ScratchCardItemUI" && c.Find("txt_name").GetComponent<Text>().text == "幸运刮刮卡")
            {
                card = c;
            }
        }
        Assert.NotNull(card);
        // The prize is one draw from the card's drop list, of 1 up to the entry's maximum; this seed draws the maximum, 2.
        StationDropListVO drops = BaseSingle<ConfigManager>.GetInstance().GetStationDropListVO(BaseSingle<ConfigManager>.GetInstance().scratchCardDic[1].dropID);
        UnityEngine.Random.InitState(2);
        int won = GameFormulaUtility.Get随机掉落物品(drops, 1, 1).GetDropList()[0].count;
        Assert.Equal(2, won);
        UnityEngine.Random.InitState(2);
        Press(card.Find("btn_get"));
        GameHost.Frames(30);
        Assert.Equal(coins - 5, GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱));
        Assert.True(GameHost.Shown("ScratchCardUI"));
        Assert.NotEqual("", GameHost.UI<BaseUI>("ScratchCardUI").transfrom.Find("Stamp/item/txt_name").GetComponent<Text>().text);

        // scratched: the pointer held and drawn to and fro across the card's middle (the card sits
        // at the screen centre; its inner 140x80 reference units must be cleared)
        OfficeManager office = BaseSingle<OfficeManager>.GetInstance();
        int prizes = office.GetTextbookCount(1) + office.GetCaseBlueprintCount(1) + office.GetIdeaCount(1);
        Vector2 reference = BaseSingle<UIManager>.GetInstance().canvasScaler.referenceResolution;
        EngineLoop.MouseHeld = true;
        for (int y = -30; y <= 30 && GameHost.Shown("ScratchCardUI"); y += 30)
        {
            for (int x = -60; x <= 60 && GameHost.Shown("ScratchCardUI"); x += 20)
            {
                EngineLoop.MousePosition = new Vector3((x / reference.x + 0.5f) * Screen.width, (y / reference.y + 0.5f) * Screen.height, 0f);
                GameHost.Frames(1);
            }
        }
        EngineLoop.MouseHeld = false;
        GameHost.Frames(1);
        Assert.False(GameHost.Shown("ScratchCardUI"));
        Assert.Equal(prizes + won, office.GetTextbookCount(1) + office.GetCaseBlueprintCount(1) + office.GetIdeaCount(1));
        ClickThrough();
        Assert.True(panel.gameObject.activeInHierarchy, GameHost.Screen());
    }

    /// <summary>Pop-ups of the store day and the button a player answers each with.</summary>
    static readonly string[][] Answers =
    {
        new[] { "StoryTalkTalkUI", "btn" },
        new[] { "ShowGetStoryTaskUI", "panel/btn_confirm" },
        new[] { "NewsUI", "btn" },
        new[] { "DialogUI", "panel/btn_confirm" },
        new[] { "ConversationUI", "UI_mask" },
        new[] { "ShowTipEffUI", "btn" },
        new[] { "ShowNewVisitorUI", "panel/btn_confirm" },
        new[] { "ShowRelationLVUPUI", "panel/btn_confirm" },
        new[] { "PurchaseListUI", "panel/btn_confirm" },
        new[] { "DailyUI3", "panel/btn_next" },
        new[] { "ShowNewSceneUI", "panel/btn_confirm" },
    };

    /// <summary>Runs the store's days as a player who answers each pop-up with its own button, until cond.</summary>
    static void PlayUntil(Func<bool> cond, int maxFrames, string[][] more = null, Action extra = null)
    {
        for (int i = 0; i < maxFrames; i += 10)
        {
            if (cond())
            {
                return;
            }
            if (extra != null)
            {
                extra();
            }
            foreach (string[] a in more == null ? Answers : more.Concat(Answers))
            {
                if (GameHost.Shown(a[0]))
                {
                    Transform b = GameHost.UI<BaseUI>(a[0]).transfrom.Find(a[1]);
                    if (b.gameObject.activeInHierarchy)
                    {
                        Press(b);
                        break;
                    }
                }
            }
            GameHost.Frames(10);
        }
        Assert.Fail("not reached in " + maxFrames + " frames:\n" + GameHost.Screen());
    }

    // The ending: the last chapter starts with the next morning in the store; its end plays the
    // cutscene and the final scene, saves with finGame, sets the global finGame and goes to the title.
    [Fact]
    public void TheLastStoryEndsTheGameSavesItAndUnlocksFreeMode()
    {
        NewGame(2);
        JumpToStory(6);
        int day = GameHost.Game.GetCurrDay();
        PlayUntil(() => GameHost.Shown("ShowCutscenesUI") || GameHost.Shown("FinalSceneUI"), 12000);
        Assert.Equal(day + 1, GameHost.Game.GetCurrDay());
        Assert.Null(GameHost.Game.GameStory);
        Assert.True(GameHost.Game.HasGamePrefs("finGame"));
        Assert.True(BaseSingle<GlobalDataManager>.GetInstance().HasGlobalPrefs("finGame"));
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("FinalSceneUI"), 5000));
        GameHost.Click("FinalSceneUI", "obj/btn");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("LoginUI"), 1000));
        GameData saved = BaseSingle<GameDataManager>.GetInstance().GetLoadGameData(2);
        Assert.True(saved.gamePrefs.ContainsKey("finGame"));
        Assert.Equal(0, saved.time % 86400);

        // the title now offers free mode for a new slot
        GameHost.OpenSlot(1);
        Assert.True(GameHost.Shown("GameDataFileDialogUI"));
    }

    // The store project: chapter 3's talk on the shopping street hands out project 1 (sell 20 each
    // of products 1 and 2); the night shows its progress, and the night it is met completes it and moves the story on.
    [Fact]
    public void TheStoreProjectIsTakenInTheStreetAndCompletesTheChapter()
    {
        NewGame(3);
        JumpToStory(3);
        GoOut();
        GameHost.ClickBuilding(10);
        PlayStoryTalks();
        Assert.NotNull(GameHost.Game.GameProject);
        Assert.Equal(1, GameHost.Game.GameProject.id);
        Assert.False(GameHost.Game.GameProject.IsCompleteProject);
        GameHost.Click("StreetUI", "btn_story");
        Assert.True(GameHost.Shown("StoryProjectUI"));
        GameHost.Click("StoryProjectUI", "panel/btn_confirm");
        Assert.Equal(1, GameHost.Game.GameProject.id);
        GameHost.Click("StreetUI", "btn_out");
        GameHost.ClickBuilding(11);
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI"), 500));

        PlayUntil(() => GameHost.Shown("ShowProjectProcessUI"), 12000);
        Assert.True(GameHost.Game.GetStorePropsInfoData(1).totalSaleCount < 20 || GameHost.Game.GetStorePropsInfoData(2).totalSaleCount < 20);
        Assert.Equal(3, GameHost.Game.GameStory.id);
        PlayUntil(() => GameHost.Shown("ShowProjectDoneUI"), 50000);
        Assert.True(GameHost.Game.GameProject.IsCompleteProject);
        int day = GameHost.Game.GetCurrDay();
        GameHost.Click("ShowProjectDoneUI", "panel/btn_confirm");
        Assert.Null(GameHost.Game.GameProject);
        Assert.Equal(4, GameHost.Game.GameStory.id);
        PlayUntil(() => StoreOpenOn(day + 1), 12000);
    }

    /// <summary>The fair's own pop-ups and their buttons.</summary>
    static readonly string[][] FairAnswers =
    {
        new[] { "ShowFairRuleUI", "btn" },
        new[] { "FairChartUI", "panel/btn_confirm" },
        new[] { "ShowFairResultUI", "panel/btn_confirm" },
    };

    // The story fair: chapter 2's talk on the shopping street; the sign-up costs 1000 (off while the
    // money is short); the next morning a clerk is picked (none: no go), the fair runs its day and pays the rank's reward.
    [Fact]
    public void TheStoryFairIsSignedPreparedRunAndPaysItsRank()
    {
        NewGame(1);
        JumpToStory(2);
        GoOut();
        GameHost.ClickBuilding(10);
        PlayStoryTalks();

        // money short of the fee: the sign-up button is off
        int money = GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱);
        GameHost.Game.CostStoreCurrency(StoreCurrencyType.金钱, money - 500);
        GameHost.Click("StreetUI", "btn_story");
        Assert.True(GameHost.Shown("StoryFairUI"));
        Transform confirm = GameHost.UI<BaseUI>("StoryFairUI").transfrom.Find("panel/totalCon/btn_confirm");
        Press(confirm);
        Assert.True(GameHost.Shown("StoryFairUI"));
        Assert.Null(GameHost.Game.GameFair);
        GameHost.Click("StoryFairUI", "CommonOptionBarUI/btn_back");
        Assert.False(GameHost.Shown("StoryFairUI"));

        GameHost.Game.AddStoreCurrency(StoreCurrencyType.金钱, money - 500);
        GameHost.Click("StreetUI", "btn_story");
        Press(confirm);
        GameHost.Frames(20);
        ClickThrough();
        Assert.Equal(money - 1000, GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        Assert.True(GameHost.Game.GameFair.IsSign);
        GameHost.Click("StreetUI", "btn_out");
        GameHost.ClickBuilding(11);
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI"), 500));

        // the fair's morning: no clerk picked, no go; one clerk picked, off to the fair
        int day = GameHost.Game.GetCurrDay();
        PlayUntil(() => GameHost.Shown("FairPrepareUI"), 12000);
        Transform prepare = GameHost.UI<BaseUI>("FairPrepareUI").transfrom;
        Press(prepare.Find("panel/btn_confirm"));
        GameHost.Frames(20);
        Assert.True(GameHost.Shown("FairPrepareUI"));
        GameHost.Click(prepare, "panel/clerklist/clerk1");
        Assert.True(CommonSignNormalSizeListUI.Instance.isShow);
        GameHost.Click(CommonSignNormalSizeListUI.Instance.btn_confirm.transform, "");
        Assert.Single(BaseSingle<FairManager>.GetInstance().attendClerkList);
        int loadingHidden = 0;
        FairLoadingUI.OnHide.AddListener(e => loadingHidden++);
        Press(prepare.Find("panel/btn_confirm"));
        GameHost.Frames(20);
        Assert.False(GameHost.Shown("FairPrepareUI"));

        // at the fair (09:00), past the loading screen (its hide is told): after the rules, each of the three own boxes gets a product
        PlayUntil(() => GameHost.Shown("ShowFairRuleUI"), 3000);
        Assert.Equal(1, loadingHidden);
        PlayUntil(() => !GameHost.Shown("ShowFairRuleUI"), 500, FairAnswers);
        List<Transform> boxes = new List<Transform>();
        FindAll(GameHost.UI<BaseUI>("FairUI").transfrom, "FairBoxItemUI_own(Clone)", boxes);
        Assert.Equal(3, boxes.Count);
        foreach (Transform box in boxes)
        {
            GameHost.Click(box, "img_case");
            GameHost.Click(box, "img_case");
            Assert.True(GameHost.Shown("FairPropsListUI"), GameHost.Screen());
            GameHost.Click("FairPropsListUI", "panel/btn_confirm");
            Assert.False(GameHost.Shown("FairPropsListUI"));
        }
        Assert.Equal(3, BaseSingle<FairManager>.GetInstance().GetMyFairStoreData().propsList.Count(p => p.IsOnSell));
        PlayUntil(() => GameHost.Shown("FairChartUI"), 30000, new[] { FairAnswers[0] });
        FairStoreEntityData mine = BaseSingle<FairManager>.GetInstance().GetMyFairStoreData();
        Assert.True(mine.sellCount > 0);
        Dictionary<string, int> reward = GameHost.Game.GameFair.GetFairReward(mine.sellRank);
        money = GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱);
        PlayUntil(() => GameHost.Shown("ShowFairResultUI"), 3000, new[] { FairAnswers[1] });
        Assert.Equal(money + (reward.ContainsKey("1") ? reward["1"] : 0), GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        PlayUntil(() => StoreOpenOn(day + 2), 12000, FairAnswers);
    }

    static void FindAll(Transform t, string name, List<Transform> found)
    {
        foreach (Transform c in t)
        {
            if (c.name == name && c.gameObject.activeInHierarchy)
            {
                found.Add(c);
            }
            FindAll(c, name, found);
        }
    }

    /// <summary>
    /// A new story game without the guide in the slot, from wherever the last test left the game.
    /// </summary>
    static void NewGame(int slot)
    {
        GameHost.NewStoryGame(slot, false);
        Assert.Equal(GameHost.Config("defaultNoGuideMoney"), GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
    }

    /// <summary>The store is open on that day, past its morning pop-ups.</summary>
    static bool StoreOpenOn(int day)
    {
        return GameHost.Game.GetCurrDay() == day && GameHost.Game.GameTime % 86400 > 7 * 3600
            && GameHost.Shown("StoreUI") && !GameHost.Shown("BlackUI") && !GameHost.Shown("DailyUI3")
            && !GameHost.Screen().Contains("暂停中");
    }

    /// <summary>The trip's pop-ups: checkpoint options (picked, then confirmed), shops, fights, the end reports.</summary>
    static void AnswerTrip()
    {
        if (GameHost.Shown("StationReportCheckPointStoreUI"))
        {
            Press(GameHost.UI<BaseUI>("StationReportCheckPointStoreUI").transfrom.Find("Panel/btn_confirm"));
        }
        else if (GameHost.Shown("MiniGameRuleUI"))
        {
            Press(GameHost.UI<BaseUI>("MiniGameRuleUI").transfrom.Find("panel/btn"));
        }
        else if (GameHost.Shown("ShowMiniGameStartUI") || GameHost.Shown("ShowMiniGameResaultUI"))
        {
        }
        else if (GameHost.Shown("MiniGameUI_type3"))
        {
            PlayType3(GameHost.UI<BaseUI>("MiniGameUI_type3").transfrom, true);
        }
        else if (GameHost.Shown("StationReportCheckPointUI"))
        {
            Transform ui = GameHost.UI<BaseUI>("StationReportCheckPointUI").transfrom;
            Transform options = ui.Find("Panel/optionCon");
            for (int i = 0; i < options.childCount; i++)
            {
                Transform b = options.GetChild(i).Find("btn");
                if (options.GetChild(i).gameObject.activeSelf && b.GetComponent<Button>().interactable)
                {
                    Press(b);
                    Press(b);
                    GameHost.Frames(10);
                    return;
                }
            }
            Press(ui.Find("Panel/dialogCon/btn"));
        }
        else if (GameHost.Shown("ShowTripEndUI"))
        {
            Press(GameHost.UI<BaseUI>("ShowTripEndUI").transfrom.Find("panel/btn_confirm"));
        }
        else if (GameHost.Shown("ShowStationReportEndUI"))
        {
            Press(GameHost.UI<BaseUI>("ShowStationReportEndUI").transfrom.Find("btn"));
        }
    }

    /// <summary>The station: the first track's destination, then its team-up screen with a leader and the cheapest budget.</summary>
    static Transform OpenTeamUp()
    {
        GameHost.ClickBuilding(15);
        Assert.True(GameHost.Shown("StationUI"), GameHost.Screen());
        GameHost.Click(GameHost.UI<BaseUI>("StationUI").transfrom, "stationScene/track1/btn");
        GameHost.Click(GameHost.UI<BaseUI>("StationUI").transfrom, "infoPanel/btn_teamUP");
        Assert.True(GameHost.Shown("StationTeamUPUI"));
        Transform panel = GameHost.UI<BaseUI>("StationTeamUPUI").transfrom.Find("panel");
        GameHost.Click(panel, "memberCon/content/leader");
        GameHost.Click(CommonSignNormalSizeListUI.Instance.btn_confirm.transform, "");
        GameHost.Click(panel, "memberCon/budget");
        GameHost.Click(CommonSignSmallSizeListUI.Instance.btn_confirm.transform, "");
        return panel;
    }

    // A team goes from the station for its budget and tickets (too few clerks left behind / too
    // few coins: no go), its clerk leaves the store, the checkpoints' options apply, and it comes back with its rewards.
    [Fact]
    public void AStationTripSendsATeamThatComesBackWithItsRewards()
    {
        NewGame(3);
        GoOut();

        // with the one clerk as leader nobody would keep the store
        Transform panel = OpenTeamUp();
        Press(panel.Find("btn_confirm"));
        GameHost.Frames(20);
        Assert.True(GameHost.Shown("DialogUI"));
        Assert.Contains(BaseSingle<ConfigManager>.GetInstance().gameTextDic["21_24"], GameHost.Screen());
        GameHost.Click("DialogUI", "panel/btn_confirm");
        Assert.Null(GameHost.Game.GameStation.travelDA);
        GameHost.Click(GameHost.UI<BaseUI>("StationTeamUPUI").transfrom, "CommonOptionBarUI/btn_back");
        GameHost.Click("StationUI", "CommonOptionBarUI/btn_back");

        // a second clerk: 白小姐's review reward
        TakeTheReviewClerk();
        Assert.Equal(2, GameHost.Game.GetClerkDic().Count);
        GameHost.Click("StreetUI", "btn_out");

        // coins short of the ticket: the button is off
        int ticket = StationManager.Instance.GetStationList()[0].stiVO.cost.value;
        int coins = GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱);
        GameHost.Game.CostStoreCurrency(StoreCurrencyType.铜钱, coins - ticket + 1);
        panel = OpenTeamUp();
        Assert.False(panel.Find("btn_confirm").GetComponent<Button>().interactable);
        GameHost.Game.AddStoreCurrency(StoreCurrencyType.铜钱, coins - ticket + 1);
        GameHost.Click(GameHost.UI<BaseUI>("StationTeamUPUI").transfrom, "CommonOptionBarUI/btn_back");
        GameHost.Click(GameHost.UI<BaseUI>("StationUI").transfrom, "infoPanel/btn_teamUP");
        panel = GameHost.UI<BaseUI>("StationTeamUPUI").transfrom.Find("panel");
        Assert.True(panel.Find("btn_confirm").GetComponent<Button>().interactable);

        int money = GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱);
        Press(panel.Find("btn_confirm"));
        TeamtravelData trip = GameHost.Game.GameStation.travelDA;
        Assert.NotNull(trip);
        ClerkData leader = GameHost.Game.GetClerk(trip.leaderId);
        Assert.Equal(money - trip.sbiVO.budget, GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        Assert.Equal(coins - ticket, GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱));
        ClickThrough();
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("City(Clone)") != null && !GameHost.Shown("BlackUI"), 500));
        GameHost.ClickBuilding(11);
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI"), 500));
        PlayUntil(() => leader.IsTravel, 3000);

        int checkpoints = trip.eventPointList.Count;
        Assert.True(checkpoints > 0);
        PlayUntil(() => GameHost.Shown("ShowStationReportEndUI"), 60000, null, AnswerTrip);
        Assert.Empty(trip.eventPointList);
        Assert.True(trip.IsEndTravel);
        money = GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱);
        int gain = Math.Max(0, trip.Money - trip.sbiVO.budget);
        Transform reportBtn = GameHost.UI<BaseUI>("ShowStationReportEndUI").transfrom.Find("btn");
        Assert.True(EngineLoop.RunUntil(() => reportBtn.gameObject.activeSelf, 2000));
        Press(reportBtn);
        GameHost.Frames(10);
        Assert.Null(GameHost.Game.GameStation.travelDA);
        Assert.False(leader.IsTravel);
        Assert.Equal(money + gain, GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        PlayUntil(() => StoreOpenOn(GameHost.Game.GetCurrDay()), 3000);

        // A drop's amount runs from 1 up to its entry's maximum (2 for each entry of list 1).
        StationDropListVO drops = BaseSingle<ConfigManager>.GetInstance().GetStationDropListVO(1);
        int[] amounts = Enumerable.Range(0, 40).Select(seed =>
        {
            UnityEngine.Random.InitState(seed);
            return GameFormulaUtility.Get随机掉落物品(drops, 1, 1).GetDropList()[0].count;
        }).ToArray();
        Assert.Contains(2, amounts);
        Assert.All(amounts, n => Assert.InRange(n, 1, 2));
    }

    // The day's trains are drawn by weight: the guide's own train (weight 0, free) never comes up.
    [Fact]
    public void AWeightlessTrainIsNeverDrawn()
    {
        GameHost.Boot();
        Dictionary<int, int> weights = BaseSingle<ConfigManager>.GetInstance().stationTrainInfoDic.Values.ToDictionary(t => t.id, t => t.weight);
        Assert.Contains(0, weights.Values);
        for (int seed = 0; seed < 500; seed++)
        {
            UnityEngine.Random.InitState(seed);
            int id = GameFormulaUtility.GetRandomDicKey(weights);
            Assert.True(weights[id] > 0, "seed " + seed + " drew train " + id);
        }
    }

    // The free fair: 小马哥 on the shopping street offers the next day's fair; signing up marks it
    // signed for the next morning (the free fair's fee only gates the button).
    [Fact]
    public void TheFreeFairIsSignedAtXiaoMaGe()
    {
        NewGame(2);
        GoOut();
        GameHost.ClickBuilding(10);
        int money = GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱);
        GameHost.ClickNpc("剁手节");
        Assert.True(GameHost.Shown("FreeFairUI"), GameHost.Screen());
        GameFairData fair = GameHost.Game.GameFair;
        Assert.NotNull(fair);
        Assert.False(fair.IsSign);
        Assert.Equal(GameHost.Game.GameTime - GameHost.Game.GameTime % 86400 + 86400, fair.StartTime);
        Assert.NotEmpty(fair.GetFairProps());
        Assert.True(BaseSingle<FairManager>.GetInstance().CanJoinFair());
        Press(GameHost.UI<BaseUI>("FreeFairUI").transfrom.Find("panel/totalCon/btn_confirm"));
        GameHost.Frames(20);
        ClickThrough();
        Assert.False(GameHost.Shown("FreeFairUI"));
        Assert.True(fair.IsSign);
        Assert.False(BaseSingle<FairManager>.GetInstance().CanJoinFair());
        Assert.Equal(money, GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        GameHost.Click("StreetUI", "btn_out");
        GameHost.ClickBuilding(11);
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI"), 500));
    }

    /// <summary>A blueprint and a textbook won at the fair are given with its result, as a case prize is.</summary>
    [Fact]
    public void TheFairResultGivesItsBlueprintAndTextbookPrizes()
    {
        TheFreeFairIsSignedAtXiaoMaGe();
        int day = GameHost.Game.GetCurrDay();
        GoToTheFair();
        PlayUntil(() => GameHost.Shown("FairChartUI"), 30000, new[] { FairAnswers[0] });
        // The rank reached pays a blueprint and a textbook, as a free fair draws them for its first two ranks.
        int blueprint = BaseSingle<ConfigManager>.GetInstance().GetCaseBlueprintWhitLevel(2)[0].id;
        int textbook = BaseSingle<ConfigManager>.GetInstance().GetTextbookWithLevel(2)[0].id;
        int rank = BaseSingle<FairManager>.GetInstance().GetMyFairStoreData().sellRank;
        GameHost.Game.GameFair.SetFairReward(rank, new Dictionary<string, int> { { "6", blueprint }, { "7", textbook } });
        OfficeManager office = BaseSingle<OfficeManager>.GetInstance();
        int blueprints = office.GetCaseBlueprintCount(blueprint);
        int textbooks = office.GetTextbookCount(textbook);
        PlayUntil(() => GameHost.Shown("ShowFairResultUI"), 3000, new[] { FairAnswers[1] });
        Assert.Equal(blueprints + 1, office.GetCaseBlueprintCount(blueprint));
        Assert.Equal(textbooks + 1, office.GetTextbookCount(textbook));
        PlayUntil(() => StoreOpenOn(day + 2), 12000, FairAnswers);
    }

    /// <summary>The signed fair's morning: one clerk picked, off to the fair, past its rules.</summary>
    static void GoToTheFair()
    {
        PlayUntil(() => GameHost.Shown("FairPrepareUI"), 12000);
        Transform prepare = GameHost.UI<BaseUI>("FairPrepareUI").transfrom;
        GameHost.Click(prepare, "panel/clerklist/clerk1");
        GameHost.Click(CommonSignNormalSizeListUI.Instance.btn_confirm.transform, "");
        Press(prepare.Find("panel/btn_confirm"));
        PlayUntil(() => GameHost.Shown("ShowFairRuleUI"), 3000);
        PlayUntil(() => !GameHost.Shown("ShowFairRuleUI"), 500, FairAnswers);
    }

    /// <summary>The opponents tab of the story fair's and the free fair's sign-up shows the first rival clerk's six abilities.</summary>
    [Fact]
    public void TheFairsOpponentsTabShowsTheRivalClerks()
    {
        NewGame(1);
        JumpToStory(2);
        GoOut();
        GameHost.ClickBuilding(10);
        PlayStoryTalks();
        GameHost.Click("StreetUI", "btn_story");
        foreach (string ui in new[] { "StoryFairUI", "FreeFairUI" })
        {
            GameHost.Click(ui, "panel/btnCon/btn_type2");
            Transform opp = GameHost.UI<BaseUI>(ui).transfrom.Find("panel/opponentCon");
            Assert.True(opp.gameObject.activeSelf);
            Assert.Contains(BaseSingle<ConfigManager>.GetInstance().fairClerkDic.Values, c => opp.Find("txt_clerkName").GetComponent<Text>().text.Contains(c.name));
            Assert.Equal(6, opp.Find("info").Cast<Transform>().Count(t => t.Find("txt_score").GetComponent<Text>().text != ""));
            GameHost.Click(ui, "CommonOptionBarUI/btn_back");
            if (ui == "StoryFairUI")
            {
                GameHost.ClickNpc("剁手节");
            }
        }
    }

    /// <summary>At the fair, the info panel's opponents tab shows the first rival clerk's six abilities.</summary>
    [Fact]
    public void TheFairsInfoPanelShowsTheRivalClerks()
    {
        TheFreeFairIsSignedAtXiaoMaGe();
        int day = GameHost.Game.GetCurrDay();
        GoToTheFair();
        GameHost.Click(GameHost.UI<BaseUI>("FairUI").transfrom, "btnCon/btn_more");
        GameHost.Click("FairInfoUI", "panel/btnCon/btn_Opp");
        Transform info = GameHost.UI<BaseUI>("FairInfoUI").transfrom.Find("panel/panelCon/FairInfoOpponentUI/info");
        Assert.Equal(6, info.Cast<Transform>().Count(t => t.Find("txt_score").GetComponent<Text>().text != ""));
        GameHost.Click("FairInfoUI", "CommonOptionBarUI/btn_back");
        PlayUntil(() => StoreOpenOn(day + 2), 45000, FairAnswers);
    }

    /// <summary>Chapter 5's trip (its talk at the station first) meets the story's event, so its report ends the chapter and the ending follows.</summary>
    [Fact]
    public void TheStoryTripEndsChapterFiveAndTheEndingFollows()
    {
        NewGame(1);
        JumpToStory(5);
        GoOut();
        // a second clerk keeps the store: 白小姐's review reward
        TakeTheReviewClerk();
        GameHost.Click("StreetUI", "btn_out");
        GameHost.ClickBuilding(15);
        PlayStoryTalks();
        GameHost.ClickBack("StationUI");

        // the story's trip is the first track
        Assert.True(StationManager.Instance.GetStationList()[0].IsStory);
        Press(OpenTeamUp().Find("btn_confirm"));
        TeamtravelData trip = GameHost.Game.GameStation.travelDA;
        ClerkData leader = GameHost.Game.GetClerk(trip.leaderId);
        ClickThrough();
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("City(Clone)") != null && !GameHost.Shown("BlackUI"), 500));
        GameHost.ClickBuilding(11);
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI"), 500));
        PlayUntil(() => leader.IsTravel, 3000);
        PlayUntil(() => GameHost.Shown("ShowStationReportEndUI"), 60000, null, AnswerTrip);
        Assert.True(trip.HasDataPrefs("1"));
        Transform reportBtn = GameHost.UI<BaseUI>("ShowStationReportEndUI").transfrom.Find("btn");
        Assert.True(EngineLoop.RunUntil(() => reportBtn.gameObject.activeSelf, 2000));
        Press(reportBtn);
        Assert.Equal(6, GameHost.Game.GameStory.id);
        PlayUntil(() => GameHost.Shown("FinalSceneUI"), 20000);
        Assert.Null(GameHost.Game.GameStory);
        GameHost.Click("FinalSceneUI", "obj/btn");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("LoginUI"), 1000));
    }

    /// <summary>On the festival ticket's day the station lists its trip first, can be left, and sends a team on it (the ticket is its fare).</summary>
    [Fact]
    public void TheFestivalTicketsTripGoesFromTheStation()
    {
        NewGame(2);
        GoOut();
        // a second clerk keeps the store (白小姐's review reward), then the ticket won
        TakeTheReviewClerk();
        Transform panel = GameHost.UI<BaseUI>("ActivityUI").transfrom.Find("panel");
        GameHost.Game.AddStoreCurrency(StoreCurrencyType.铜钱, 250);
        GameHost.ClickNpc("活动");
        Press(panel.Find("scratchCon/scrView/itemCon/ActivityItemUI1/btn_get"));
        PassMiniGameIntro();
        PlayType3(GameHost.UI<BaseUI>("MiniGameUI_type3").transfrom, true);
        ClickThrough();
        Assert.True(BaseSingle<ActivityManager>.GetInstance().Has元宵门票());
        GameHost.Click("StreetUI", "btn_out");

        GameHost.ClickBuilding(15);
        Assert.True(GameHost.Shown("StationUI"));
        Assert.Equal(102, StationManager.Instance.GetStationList()[0].id);
        GameHost.ClickBack("StationUI");
        Assert.NotNull(GameObject.Find("City(Clone)"));

        int coins = GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱);
        Press(OpenTeamUp().Find("btn_confirm"));
        TeamtravelData trip = GameHost.Game.GameStation.travelDA;
        Assert.Equal(102, trip.siVO.id);
        Assert.Equal(coins, GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱));
        ClickThrough();
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("City(Clone)") != null && !GameHost.Shown("BlackUI"), 500));
        GameHost.ClickBuilding(11);
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI"), 500));
        PlayUntil(() => GameHost.Shown("ShowStationReportEndUI"), 60000, null, AnswerTrip);
        Transform reportBtn = GameHost.UI<BaseUI>("ShowStationReportEndUI").transfrom.Find("btn");
        Assert.True(EngineLoop.RunUntil(() => reportBtn.gameObject.activeSelf, 2000));
        Press(reportBtn);
        Assert.Null(GameHost.Game.GameStation.travelDA);
        PlayUntil(() => StoreOpenOn(GameHost.Game.GetCurrDay()), 3000);
    }

    /// <summary>白小姐's review reward on the pedestrian street: a second clerk; her panel is closed again.</summary>
    static void TakeTheReviewClerk()
    {
        GameHost.ClickBuilding(16);
        GameHost.ClickNpc("活动");
        Transform eval = GameHost.UI<BaseUI>("ActivityUI").transfrom.Find("panel/evalCon");
        if (eval.Find("btn_eval").gameObject.activeSelf)
        {
            GameHost.Click(eval, "btn_eval");
        }
        Press(eval.Find("btn_reward"));
        ClickThrough();
        GameHost.ClickNpc("活动");
    }
}
