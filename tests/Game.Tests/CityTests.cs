/*
 * Drives the game end to end through GameHost. Each test starts a fresh story or free game, goes
 * out to the city and enters a building by its scene id. It then taps street cards, buttons found
 * by path and list rows, and checks which screens are shown, the text on screen and the game data
 * behind them. State lives in GameHost and the BaseSingle singletons, so every test starts with
 * NewStoryGame or NewFreeGame, and most end with BackToStore.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CityTests
{
    [Fact]
    public void TravelTheCityIntoEachKindOfBuilding()
    {
        // Story game 1, then out of the store: StoreUI must be gone before any building is tapped.
        GameHost.NewStoryGame(1, false);
        GameHost.GoOut();
        Assert.False(GameHost.Shown("StoreUI"));

        // talent market (type 2) → street, whose out button goes back to the city
        GameHost.ClickBuilding(12);
        // GameHost.Screen() is the failure message here and below, so a failed check prints what
        // was on screen.
        Assert.True(GameHost.Shown("StreetUI"), GameHost.Screen());
        Assert.Contains("人才市场", GameHost.Screen());
        GameHost.Click("StreetUI", "btn_out");
        Assert.False(GameHost.Shown("StreetUI"));
        // Unity's GameObject.Find returns only active objects, so a non-null result means the city
        // is active again.
        Assert.NotNull(GameObject.Find("City(Clone)"));

        // wholesale market (type 3)
        GameHost.ClickBuilding(13);
        Assert.Contains("批发市场", GameHost.Screen());
        GameHost.Click("StreetUI", "btn_out");

        // station (type 5)
        GameHost.ClickBuilding(15);
        Assert.True(GameHost.Shown("StationUI"));
        // Unlike the streets, the station hides the city: Find gives null until its back button is
        // clicked.
        Assert.Null(GameObject.Find("City(Clone)"));
        GameHost.Click("StationUI", "CommonOptionBarUI/btn_back");
        Assert.False(GameHost.Shown("StationUI"));
        Assert.NotNull(GameObject.Find("City(Clone)"));

        // illustration hall (type 7) and newsstand (type 8) open their screens over the city
        GameHost.ClickBuilding(18);
        Assert.True(GameHost.Shown("GameIllustrationsUI"));
        GameHost.Click("GameIllustrationsUI", "CommonOptionBarUI/btn_back");
        Assert.False(GameHost.Shown("GameIllustrationsUI"));
        GameHost.ClickBuilding(19);
        Assert.True(GameHost.Shown("NewsstandUI"));
        GameHost.Click("NewsstandUI", "panel/btn_confirm");
        Assert.False(GameHost.Shown("NewsstandUI"));

        // my store (type 1)
        GameHost.ClickBuilding(11);
        // The store does not show on the next frame, so up to 500 frames are run waiting for it.
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI"), 500));
        Assert.Null(GameObject.Find("City(Clone)"));
    }

    /// <summary>The city, then a building's street.</summary>
    static void EnterStreet(int sceneId)
    {
        // Only scene ids whose building opens StreetUI fit here; the tests use 10, 12 and 13.
        GameHost.GoOut();
        GameHost.ClickBuilding(sceneId);
        Assert.True(GameHost.Shown("StreetUI"), GameHost.Screen());
    }

    /// <summary>A tap on the street's n-th card (from 0).</summary>
    static void ClickNpc(int index)
    {
        // Taps the card object itself, found by index under npcCon; a second tap on the same card
        // closes the screen it opened, which the tests use to close and reopen it.
        GameHost.Click(GameHost.UI<BaseUI>("StreetUI").transfrom.Find("npcCon").GetChild(index), "");
    }

    /// <summary>Two clicks on a row of the scrap dealer's left list: the first selects, the second moves one unit to the sell side.</summary>
    static void MoveToSell(int row)
    {
        // Rows are children of itemCon in the left scroll view; both clicks must hit the same row,
        // as the first one only selects.
        Transform left = GameHost.UI<BaseUI>("RecoveryUI").transfrom.Find("panel/leftCon/scrView/itemCon");
        GameHost.Click(left.GetChild(row), "");
        GameHost.Click(left.GetChild(row), "");
    }

    /// <summary>
    /// Plays the interview's mini-game, through its rules and countdown: the slider (type 1) by a
    /// tap when the marker is inside the zone (win) or outside it (lose); the gauge (type 2) by
    /// holding the button while the gauge is below the target (win) or above it (lose).
    /// </summary>
    internal static void PlayMiniGame(bool win)
    {
        // Which of the two game screens appears depends on the applicant, so both are accepted
        // within 200 frames.
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("MiniGameUI_type1") || GameHost.Shown("MiniGameUI_type2"), 200), GameHost.Screen());
        // The rule screen is not always up; when it is, its button must be clicked before the game
        // goes on.
        if (GameHost.Shown("MiniGameRuleUI"))
        {
            GameHost.Click("MiniGameRuleUI", "panel/btn");
        }
        // Positions are read only after the start countdown screen has closed.
        Assert.True(EngineLoop.RunUntil(() => !GameHost.Shown("ShowMiniGameStartUI"), 500));
        if (GameHost.Shown("MiniGameUI_type1"))
        {
            Transform bar = GameHost.UI<BaseUI>("MiniGameUI_type1").transfrom.Find("Panel/Panel/sld_bargain");
            RectTransform line = bar.Find("img_line") as RectTransform;
            RectTransform target = bar.Find("img_target") as RectTransform;
            // Inside means the marker's x lies within 30% of the zone's width from the zone's x:
            // with a zone 100 wide, a gap of 29 is inside and 31 is outside. Up to 2000 frames run
            // until inside equals win, then the tap follows.
            Assert.True(EngineLoop.RunUntil(() =>
                (Mathf.Abs(line.anchoredPosition.x - target.anchoredPosition.x) < target.sizeDelta.x * 0.3f) == win, 2000));
            GameHost.Click("MiniGameUI_type1", "Panel/btn_bargain");
        }
        else
        {
            Transform root = GameHost.UI<BaseUI>("MiniGameUI_type2").transfrom.Find("Panel");
            Transform gauge = root.Find("Panel/sld_peddle");
            RectTransform peddle = gauge.Find("img_peddle") as RectTransform;
            RectTransform target = gauge.Find("img_target") as RectTransform;
            UIEventListener button = root.Find("btn_anli").GetComponent<UIEventListener>();
            UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            // down tracks the held state; the loop below runs at most 5000 frames and ends early
            // when the game screen closes or the result screen shows.
            bool down = false;
            for (int n = 0; n < 5000 && GameHost.Shown("MiniGameUI_type2") && !GameHost.Shown("ShowMiniGameResaultUI"); n++)
            {
                // To win, the button is held while the gauge is below the target; to lose, it is
                // held while the gauge is at or above it.
                bool press = (peddle.anchoredPosition.y < target.anchoredPosition.y) == win;
                // Down and up are sent only when the wanted state changes, so the listener gets
                // alternating events instead of repeats.
                if (press != down)
                {
                    if (press) button.OnPointerDown(data); else button.OnPointerUp(data);
                    down = press;
                }
                EngineLoop.RunFrames(1);
            }
            // A button still held when the loop ends gets its up event, so it is not left pressed.
            if (down) button.OnPointerUp(data);
        }
        // The game counts as over only when the result screen and both game screens are gone.
        Assert.True(EngineLoop.RunUntil(() => !GameHost.Shown("ShowMiniGameResaultUI") && !GameHost.Shown("MiniGameUI_type1") && !GameHost.Shown("MiniGameUI_type2"), 500));
    }

    static int Coins
    {
        // StoreCurrencyType.铜钱: what supplier signs, contracts and relation levels are paid with
        // in these tests.
        get { return GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱); }
    }

    static int Money
    {
        // StoreCurrencyType.金钱: what cases and the recommendation cost and the scrap dealer pays
        // out.
        get { return GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱); }
    }

    [Fact]
    public void StorySupplierSignsProductsForCoins()
    {
        GameHost.NewStoryGame(2, false);
        EnterStreet(13);
        ClickNpc(0);
        Assert.True(GameHost.Shown("SupplierUI"));
        Assert.Contains("小熊食品", GameHost.Screen());
        Assert.Contains("巧克力", GameHost.Screen());

        // 50 coins do not pay the 200 of chocolate: the sign button is off
        Assert.Equal(50, Coins);
        Assert.False(GameHost.Enabled("SupplierUI", "panel/propsCon/btn_sign"));
        // Product 3 is what this button signs, as the check after the top-up shows.
        Assert.False(GameHost.Game.GetStorePropsInfoData(3).IsSign);
        Assert.Equal(50, Coins);

        // the supplier's card closed and opened again shows the new coins
        GameHost.Game.AddStoreCurrency(StoreCurrencyType.铜钱, 1500);
        ClickNpc(0);
        ClickNpc(0);
        // 50 + 1500 = 1550 coins now cover the 200, leaving 1350.
        GameHost.Click("SupplierUI", "panel/propsCon/btn_sign");
        GameHost.ClosePopups();
        Assert.True(GameHost.Game.GetStorePropsInfoData(3).IsSign);
        Assert.Equal(1350, Coins);
        // Signing also records product 3's illustration in GlobalDataManager.
        Assert.True(BaseSingle<GlobalDataManager>.GetInstance().HasPropsIllustrations(3));
        Assert.True(GameHost.Shown("SupplierUI"));

        // a second supplier: first the contract (800), then toothpaste (150)
        ClickNpc(1);
        Assert.True(GameHost.Shown("SupplierUI"));
        Assert.Contains("阳光日化", GameHost.Screen());
        // 1350 − 800 = 550 after the contract.
        GameHost.Click("SupplierUI", "panel/corpCon/btn_corp");
        GameHost.ClosePopups();
        Assert.True(GameHost.Game.GetSupplier(2).IsCorp);
        Assert.Equal(550, Coins);
        GameHost.Click("SupplierUI", "panel/propsCon/btn_sign");
        GameHost.ClosePopups();
        // the first signable one is chosen: shampoo (200)
        Assert.True(GameHost.Game.GetStorePropsInfoData(5).IsSign);
        // One click signs one product: 550 − 200 = 350, so product 6 stays unsigned.
        Assert.False(GameHost.Game.GetStorePropsInfoData(6).IsSign);
        Assert.Equal(350, Coins);
        GameHost.BackToStore();
    }

    [Fact]
    public void FreeSupplierRaisesTheRelationAndUnlocksItsProducts()
    {
        GameHost.NewFreeGame(3);
        EnterStreet(13);
        ClickNpc(0);
        Assert.True(GameHost.Shown("SupplierFreeUI"));
        SupplierData first = null;
        // The first open supplier in the dictionary's order is taken to be the one on card 0, and
        // its name on screen confirms this.
        foreach (SupplierData sd in GameHost.Game.GetSupplierDic().Values)
        {
            if (sd.IsOpen && first == null) first = sd;
        }
        Assert.Contains(first.sVO.name, GameHost.Screen());

        // two levels up (5 and 10 coins), each signing the products of its level
        for (int lv = 0; lv < 2; lv++)
        {
            int coins = Coins;
            GameHost.Click("SupplierFreeUI", "panel/btn_order");
            GameHost.ClosePopups();
            // Each order raises the level by exactly one, from 0 to 1 and then to 2.
            Assert.Equal(lv + 1, first.GetFreeRelationLV());
            // FreeModeSupplierCost(lv) is the price of going from level lv to lv + 1.
            Assert.Equal(coins - GameHost.Game.FreeModeSupplierCost(lv), Coins);
            foreach (int id in first.GetFreeSupplierProps(lv + 1))
            {
                Assert.True(GameHost.Game.GetStorePropsInfoData(id).IsSign);
                Assert.True(BaseSingle<GlobalDataManager>.GetInstance().HasPropsIllustrations(id));
            }
        }
        // Level 1 must list products, otherwise the inner loop above checked nothing.
        Assert.NotEmpty(first.GetFreeSupplierProps(1));

        // with fewer coins than the next level's 20 nothing happens
        GameHost.Game.CostStoreCurrency(StoreCurrencyType.铜钱, Coins - 19);
        GameHost.Click("SupplierFreeUI", "panel/btn_order");
        GameHost.ClosePopups();
        Assert.Equal(2, first.GetFreeRelationLV());
        Assert.Equal(19, Coins);
        GameHost.BackToStore();
    }

    [Fact]
    public void CaseSupplierSellsCasesForMoney()
    {
        GameHost.NewStoryGame(1, false);
        GameHost.GoOut();
        // a limited offer beside the unlimited ones (-1): two of case 12
        CaseSupplierData supplier = GameHost.Game.GetCaseSupplier(1);
        // The offer is added before scene 14 is entered; GetSellCaseCount gives −1 for the
        // unlimited cases.
        supplier.AddSellCase(12, 2);
        GameHost.ClickBuilding(14);
        ClickNpc(0);
        // Any popup the tap brings up is closed before BuyCaseUI is checked.
        GameHost.ClosePopups();
        Assert.True(GameHost.Shown("BuyCaseUI"), GameHost.Screen());
        Transform items = GameHost.UI<BaseUI>("BuyCaseUI").transfrom.Find("panel/itemCon");

        // the first case on the page (case 1, 300, unlimited)
        int money = Money;
        int have = GameHost.Game.GetStoreCaseInfoData(1).storeCount;
        // With no row tapped, the buy button takes the first case on the page.
        GameHost.Click("BuyCaseUI", "panel/btn_buy");
        GameHost.ClosePopups();
        Assert.Equal(money - 300, Money);
        Assert.Equal(have + 1, GameHost.Game.GetStoreCaseInfoData(1).storeCount);
        Assert.Equal(-1, supplier.GetSellCaseCount(1));
        Assert.True(BaseSingle<GlobalDataManager>.GetInstance().HasCaseIllustrations(1));

        // the third (case 12, 400, two left): bought twice, then sold out
        GameHost.Click(items.GetChild(2), "");
        for (int n = 0; n < 2; n++)
        {
            GameHost.Click("BuyCaseUI", "panel/btn_buy");
            GameHost.ClosePopups();
        }
        Assert.False(GameHost.Enabled("BuyCaseUI", "panel/btn_buy"));
        // 300 + 2 × 400 = 1100 spent in all; stock 2 − 2 = 0 turned the buy button off.
        Assert.Equal(money - 300 - 800, Money);
        Assert.Equal(2, GameHost.Game.GetStoreCaseInfoData(12).storeCount);
        Assert.Equal(0, supplier.GetSellCaseCount(12));

        // not enough money for the second (case 10, 500): nothing is bought
        GameHost.Game.CostStoreCurrency(StoreCurrencyType.金钱, Money - 499);
        have = GameHost.Game.GetStoreCaseInfoData(10).storeCount;
        GameHost.Click(items.GetChild(1), "");
        Assert.False(GameHost.Enabled("BuyCaseUI", "panel/btn_buy"));
        Assert.Equal(499, Money);
        Assert.Equal(have, GameHost.Game.GetStoreCaseInfoData(10).storeCount);
        GameHost.BackToStore();
    }

    [Fact]
    public void ScrapDealerBuysCasesBlueprintsTextbooksAndIdeas()
    {
        GameHost.NewStoryGame(2, false);
        OfficeManager office = BaseSingle<OfficeManager>.GetInstance();
        // Blueprint 1 with a count of 2 and textbook 1 with a count of 1: after one of each is
        // sold, the blueprint count is 1 and the textbook's key is gone.
        office.AddCaseBlueprint(1, 2);
        office.AddTextbook(1, 1);
        StoreCaseInfoData spare = null;
        // The first stored case with RemainCount above 0 is the one expected in row 0 of the
        // default tab.
        foreach (StoreCaseInfoData sci in GameHost.Game.GetStoreCaseInfoDic().Values)
        {
            if (spare == null && sci.RemainCount > 0) spare = sci;
        }
        int cases = spare.storeCount;
        // the dealer pays a fifth of the price: the case's, and 200 / 5 for blueprint 1 and textbook 1
        int casePrice = BaseSingle<ConfigManager>.GetInstance().GetCaseVO(spare.id).price / 5;

        EnterStreet(10);
        // The scrap dealer is tapped by its name on screen, not by card index.
        GameHost.ClickNpc("废品回收");
        Assert.True(GameHost.Shown("RecoveryUI"), GameHost.Screen());
        // One unit from row 0 of the default tab and of tabs 2 and 3, so the sell side holds one
        // case, one blueprint and one textbook.
        MoveToSell(0);
        GameHost.Click("RecoveryUI", "panel/btnCon/btn_type2");
        MoveToSell(0);
        GameHost.Click("RecoveryUI", "panel/btnCon/btn_type3");
        MoveToSell(0);
        // The total is shown with a plus sign before selling.
        Assert.Contains("+" + (casePrice + 40 + 40), GameHost.Screen());
        int money = Money;
        GameHost.Click("RecoveryUI", "panel/btn_sell");
        Assert.False(GameHost.Shown("RecoveryUI"));
        Assert.Equal(money + casePrice + 40 + 40, Money);
        Assert.Equal(cases - 1, spare.storeCount);
        Assert.Equal(1, GameHost.Game.StoreOffice.caseBlueprintDic["1"]);
        Assert.False(GameHost.Game.StoreOffice.textBookDic.ContainsKey("1"));

        // an idea (400 / 5) on the sell side is paid and leaves the office too
        office.AddIdea(2, 1);
        GameHost.ClickNpc("废品回收");
        Assert.True(GameHost.Shown("RecoveryUI"), GameHost.Screen());
        GameHost.Click("RecoveryUI", "panel/btnCon/btn_type4");
        MoveToSell(0);
        money = Money;
        GameHost.Click("RecoveryUI", "panel/btn_sell");
        // 400 / 5 = 80 for one idea.
        Assert.Equal(money + 80, Money);
        Assert.Equal(0, office.GetIdeaCount(2));

        // everything sold: the dealer only talks (conversation 134) and his screen stays shut
        GameHost.ClickNpc("废品回收");
        Transform left = GameHost.UI<BaseUI>("RecoveryUI").transfrom.Find("panel/leftCon/scrView/itemCon");
        // Each interactable tab is emptied by moving row 0 until the list has no children or its
        // first child is inactive, at most 200 moves a tab.
        foreach (string tab in new[] { "btn_type1", "btn_type2", "btn_type3" })
        {
            if (!GameHost.UI<BaseUI>("RecoveryUI").transfrom.Find("panel/btnCon/" + tab).GetComponent<Button>().interactable) continue;
            GameHost.Click("RecoveryUI", "panel/btnCon/" + tab);
            for (int n = 0; n < 200 && left.childCount > 0 && left.GetChild(0).gameObject.activeSelf; n++)
            {
                MoveToSell(0);
            }
        }
        GameHost.Click("RecoveryUI", "panel/btn_sell");
        Assert.DoesNotContain(GameHost.Game.GetStoreCaseInfoDic().Values, c => c.RemainCount > 0);
        Assert.Empty(GameHost.Game.StoreOffice.caseBlueprintDic);
        GameHost.ClickNpc("废品回收");
        Assert.False(GameHost.Shown("RecoveryUI"));
        Assert.True(GameHost.Shown("ConversationUI"));
        GameHost.BackToStore();
    }

    [Fact]
    public void NewsShowsAtTheNewDayAndAtTheNewsstandAndStopsTheSupplierItNames()
    {
        GameHost.NewStoryGame(1, false);
        // the evening's roll kept news 1 (supplier 1 stops supplying, from the next day on)
        GameHost.Game.AddGamePrefs("News", 1);
        // The new-day check is what brings up the queued news screens.
        BaseSingle<NewsManager>.GetInstance().CheckGameNewsInNewDay();
        // (the store may have other news queued before it, e.g. a visitors' one)
        for (int n = 0; n < 20 && !(GameHost.Shown("NewsUI") && GameHost.Screen().Contains("零食节")); n++)
        {
            // Each of at most 20 rounds runs 5 frames, then closes the news or dialog screen that
            // is up.
            GameHost.Frames(5);
            if (GameHost.Shown("NewsUI")) GameHost.Click("NewsUI", "btn");
            else if (GameHost.Shown("DialogUI")) GameHost.Click("DialogUI", "panel/btn_confirm");
        }
        Assert.True(GameHost.Shown("NewsUI") && GameHost.Screen().Contains("零食节"), GameHost.Screen());
        GameHost.ClosePopups();
        Assert.Single(GameHost.Game.GetNewsList());
        // The stop is still off on the day the news comes, so 小熊食品 is still on card 0 below.
        Assert.False(BaseSingle<NewsManager>.GetInstance().Has新闻影响(StoreEffectType.新闻_供应商停供));

        GameHost.GoOut();
        GameHost.ClickBuilding(19);
        Assert.True(GameHost.Shown("NewsstandUI"));
        Assert.Contains("零食节", GameHost.Screen());
        GameHost.Click("NewsstandUI", "panel/btn_confirm");
        GameHost.ClickBuilding(13);
        ClickNpc(0);
        Assert.Contains("小熊食品", GameHost.Screen());
        GameHost.Click("StreetUI", "btn_out");

        // the next morning the effect holds: supplier 1 is gone from the wholesale market
        GameHost.Game.AddGameTime(86400);
        GameHost.Frames(5);
        BaseSingle<NewsManager>.GetInstance().CheckGameNewsInNewDay();
        Assert.Contains(1, BaseSingle<NewsManager>.GetInstance().Get停供供应商());
        GameHost.ClickBuilding(13);
        ClickNpc(0);
        Assert.DoesNotContain("小熊食品", GameHost.Screen());
        Assert.Contains("阳光日化", GameHost.Screen());
        GameHost.BackToStore();
    }

    [Fact]
    public void TalentMarketHiresAfterTheMiniGameAndTheRecommendationBringsOne()
    {
        // A fixed seed gives the same applicants on every run.
        UnityEngine.Random.InitState(14);
        GameHost.NewStoryGame(3, false);
        EnterStreet(12);
        int cards = GameHost.UI<BaseUI>("StreetUI").transfrom.Find("npcCon").childCount;
        Assert.True(cards > 0);
        // the first applicant whose major plays the slider or the gauge game
        ClerkData applicant = null;
        // A card whose applicant is not wanted is tapped again to close its interview.
        for (int i = 0; i < cards && applicant == null; i++)
        {
            ClickNpc(i);
            Assert.True(GameHost.Shown("InterviewUI"));
            foreach (ClerkData c in GameHost.Game.OutClerkDic.Keys)
            {
                // A majorType up to 4 or an SP clerk marks the applicants whose interview leads to
                // the slider or gauge game; the name on screen ties the clerk to the open card.
                if ((c.majorType <= 4 || c.IsSPClerk) && GameHost.Screen().Contains(c.name)) applicant = c;
            }
            if (applicant == null) ClickNpc(i);
        }
        Assert.NotNull(applicant);
        int staff = GameHost.Game.GetClerkDic().Count;

        // a lost game: no hire, the applicant keeps waiting
        GameHost.Click("InterviewUI", "panel/btn_sign");
        PlayMiniGame(false);
        GameHost.ClosePopups();
        Assert.Equal(staff, GameHost.Game.GetClerkDic().Count);
        // After a lost game the applicant is still in OutClerkDic, so their card can be opened
        // again.
        Assert.True(GameHost.Game.OutClerkDic.ContainsKey(applicant));

        // a won game: hired
        for (int i = 0; i < cards && !GameHost.Shown("InterviewUI"); i++)
        {
            // Cards are opened in turn until the interview shown is the applicant's; others are
            // closed again.
            ClickNpc(i);
            if (!GameHost.Screen().Contains(applicant.name)) ClickNpc(i);
        }
        GameHost.Click("InterviewUI", "panel/btn_sign");
        PlayMiniGame(true);
        GameHost.ClosePopups();
        Assert.Equal(staff + 1, GameHost.Game.GetClerkDic().Count);
        Assert.False(GameHost.Game.OutClerkDic.ContainsKey(applicant));
        Assert.Contains(applicant, GameHost.Game.GetClerkDic().Values);
        GameHost.Click("StreetUI", "btn_out");

        // the recommendation (500) brings a candidate who signs without a game
        GameHost.ClickBuilding(10);
        GameHost.ClickNpc("社会人");
        Assert.True(GameHost.Shown("RecommendUI"), GameHost.Screen());
        int money = Money;
        GameHost.Click("RecommendUI", "panel/btn_confirm");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("InterviewUI"), 500), GameHost.Screen());
        // The price comes from the config key recommendCost, not from a fixed number.
        Assert.Equal(money - GameHost.Config("recommendCost"), Money);
        GameHost.Click("InterviewUI", "panel/btn_sign");
        GameHost.ClosePopups();
        Assert.Equal(staff + 2, GameHost.Game.GetClerkDic().Count);

        // recommended ones until the staff is full: then the offer is closed and an applicant cannot sign
        while (GameHost.Game.GetClerkDic().Count < GameHost.Game.MaxClerkCount)
        {
            // Each round pays for a recommendation and signs the candidate without a game, until
            // MaxClerkCount is reached.
            GameHost.ClickNpc("社会人");
            GameHost.Click("RecommendUI", "panel/btn_confirm");
            Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("InterviewUI"), 500));
            GameHost.Click("InterviewUI", "panel/btn_sign");
            GameHost.ClosePopups();
        }
        GameHost.ClickNpc("社会人");
        Assert.False(GameHost.UI<BaseUI>("RecommendUI").transfrom.Find("panel/btn_confirm").GetComponent<Button>().interactable);
        GameHost.Click("StreetUI", "btn_out");
        GameHost.ClickBuilding(12);
        ClickNpc(0);
        int full = GameHost.Game.GetClerkDic().Count;
        int waiting = GameHost.Game.OutClerkDic.Count;
        // At full staff the applicant's sign button is off, and both dictionaries keep their
        // counts.
        Assert.False(GameHost.Enabled("InterviewUI", "panel/btn_sign"));
        Assert.Equal(full, GameHost.Game.GetClerkDic().Count);
        Assert.Equal(waiting, GameHost.Game.OutClerkDic.Count);
        GameHost.BackToStore();
    }
}
