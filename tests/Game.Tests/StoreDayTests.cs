using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The store day as a player runs it: the clock and the night, the morning order and
/// its truck, visitors paying, the day's report, the guide and the visitor
/// quests of the feedback panel.
/// </summary>
public class StoreDayTests
{
    /// <summary>Pop-ups of the store day and the button a player answers each with.</summary>
    static readonly string[][] Answers =
    {
        new[] { "StoryTalkCoverUI", "btn_skip" },
        new[] { "NewsUI", "btn" },
        new[] { "GuideTalkSPUI", "btn" },
        new[] { "ShowGuideTipsUI", "panel/btn_confirm" },
        new[] { "DialogUI", "panel/btn_confirm" },
        new[] { "ConversationUI", "UI_mask" },
        new[] { "ShowNewVisitorUI", "panel/btn_confirm" },
        new[] { "ShowRelationLVUPUI", "panel/btn_confirm" },
        new[] { "ShowGetStoryTaskUI", "panel/btn_confirm" },
        new[] { "ShowNewSceneUI", "panel/btn_confirm" },
        new[] { "ShowTipEffUI", "btn" },
        new[] { "MiniGameRuleUI", "panel/btn" },
        new[] { "ShowSaleLvUPUI", "panel/btn_confirm" },
    };

    /// <summary>
    /// Runs frames as a player who answers each pop-up with its own button (the day's report with
    /// "next", a new rank once its rewards are paid, the morning list with its order as it stands),
    /// until until() holds or frames ran out.
    /// </summary>
    static bool Play(int frames, Func<bool> until = null)
    {
        return Play(frames, until, true);
    }

    static bool Play(int frames, Func<bool> until, bool confirmOrder)
    {
        for (int i = 0; i < frames; i += 10)
        {
            if (until != null && until())
            {
                return true;
            }
            string[] answer = Array.Find(Answers, a => GameHost.Shown(a[0]));
            if (answer != null)
            {
                GameHost.Click(answer[0], answer[1]);
            }
            else if (GameHost.Shown("DailyUI3") && Child(GameHost.UI<BaseUI>("DailyUI3").transfrom, "panel/btn_next").gameObject.activeInHierarchy)
            {
                GameHost.Click("DailyUI3", "panel/btn_next");
            }
            else if (GameHost.Shown("ShowProfitRecordUI") && Child(GameHost.UI<BaseUI>("ShowProfitRecordUI").transfrom, "panel/btn").gameObject.activeInHierarchy)
            {
                GameHost.Click("ShowProfitRecordUI", "panel/btn");
            }
            else if (confirmOrder && GameHost.Shown("PurchaseListUI"))
            {
                GameHost.Click("PurchaseListUI", "panel/btn_confirm");
            }
            else if (confirmOrder && GameHost.Shown("FreeModePurchaseListUI"))
            {
                GameHost.Click("FreeModePurchaseListUI", "panel/btn_confirm");
            }
            GameHost.Frames(10);
        }
        return until != null && until();
    }

    /// <summary>An existing child by path (Transform.Find would make a missing one on placeholders).</summary>
    static Transform Child(Transform t, string path)
    {
        foreach (string name in path.Split('/'))
        {
            Transform next = null;
            for (int i = 0; i < t.childCount && next == null; i++)
            {
                if (t.GetChild(i).name == name)
                {
                    next = t.GetChild(i);
                }
            }
            Assert.True(next != null, "no " + name + " under " + t.name);
            t = next;
        }
        return t;
    }

    /// <summary>The first existing descendant of that name, depth first.</summary>
    static Transform Deep(Transform t, string name)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (c.name == name)
            {
                return c;
            }
            Transform d = Deep(c, name);
            if (d != null)
            {
                return d;
            }
        }
        return null;
    }

    static int Money
    {
        get { return GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱); }
    }

    static int Clock
    {
        get { return GameHost.Game.GamePassTime; }
    }

    static string MainText(string name)
    {
        return Child(GameHost.UI<BaseUI>("MainUI").transfrom, "panel/" + name).GetComponent<Text>().text;
    }

    static List<StorePropsInfoData> Props
    {
        get { return GameHost.Game.GetStorePropsInfoDic().Values.OrderBy(p => p.id).ToList(); }
    }

    /// <summary>Answers the pop-ups that are queued (new visitor, story task, ...) until none shows.</summary>
    static void Settle()
    {
        int quiet = 0;
        for (int i = 0; i < 100 && quiet < 3; i++)
        {
            string[] answer = Array.Find(Answers, a => GameHost.Shown(a[0]));
            if (answer != null)
            {
                GameHost.Click(answer[0], answer[1]);
                quiet = 0;
            }
            else
            {
                GameHost.Frames(10);
                quiet++;
            }
        }
    }

    static bool PopUpShown()
    {
        return Array.Exists(Answers, a => GameHost.Shown(a[0]));
    }

    /// <summary>
    /// Game seconds that pass in the given frames; a measure spoilt by a pop-up arriving in
    /// between (they stop the clock) is answered and taken again.
    /// </summary>
    static int Passes(int frames)
    {
        for (int tries = 0; ; tries++)
        {
            Settle();
            int t = Clock;
            GameHost.Frames(frames);
            if (!PopUpShown() || tries == 5)
            {
                return Clock - t;
            }
        }
    }

    static bool TimeRuns()
    {
        return Passes(120) > 0;
    }

    /// <summary>
    /// Ends a test where the next can start from (GameHost.EnterLogin): the store open in daytime,
    /// the clock running, no pop-up up.
    /// </summary>
    static void LeaveTheStoreOpen()
    {
        StoreUI store = GameHost.UI<StoreUI>("StoreUI");
        Assert.True(Play(12000, () => GameHost.Shown("StoreUI") && store.popUIList.Count == 0 && !PopUpShown()
            && !GameHost.Shown("DailyUI3") && !GameHost.Shown("SaveFilesProcessinsUI") && !GameHost.Shown("PurchaseListUI")
            && !GameHost.Shown("FreeModePurchaseListUI") && Clock % 86400 >= GameConst.storeOpenTime && Clock % 86400 < GameConst.storeCloseTime - 3600 && TimeRuns()));
    }

    /// <summary>Plays the day on until the next morning's purchase list shows.</summary>
    static void PlayToMorningList()
    {
        Assert.True(Play(12000, () => GameHost.Shown("PurchaseListUI"), false), "no purchase list; the screen:\n" + GameHost.Screen());
    }

    static Transform ListItem(int i)
    {
        return Child(GameHost.UI<BaseUI>("PurchaseListUI").transfrom, "panel/scrView/itemCon").GetChild(i);
    }

    static string ListText(string name)
    {
        return Child(GameHost.UI<BaseUI>("PurchaseListUI").transfrom, "panel/" + name).GetComponent<Text>().text;
    }

    /// <summary>
    /// What the game will buy of the shown list: count × cost of the signed goods not stopped,
    /// whose supplier no news has stopped.
    /// </summary>
    static Dictionary<int, int> Order()
    {
        List<int> stopped = BaseSingle<NewsManager>.GetInstance().Get停供供应商();
        return Props.ToDictionary(p => p.id, p => p.IsSign && !p.IsStopPurchase && !stopped.Contains(p.Supplier) ? p.PurchaseCount : 0);
    }

    static int OrderCost()
    {
        Dictionary<int, int> order = Order();
        return Props.Sum(p => order[p.id] * p.Cost);
    }

    // ------------------------------------------------------------------ the clock and the night

    [Fact]
    public void StoreDayClockPausesSpeedsUpClosesSavesAndOpensTheNextDay()
    {
        GameHost.NewStoryGame(1, false);
        string save = File.ReadAllText(GameHost.SavePath(1));
        Assert.Equal(0, GameHost.Game.GetCurrDay());
        string shown = MainText("txt_time");
        Assert.True(TimeRuns());
        Play(300);
        Assert.NotEqual(shown, MainText("txt_time"));

        // A pop-up (the feedback panel) stops the clock; closing it lets it run again.
        GameHost.Click("MainUI", "panel/btn_feedback");
        Assert.True(GameHost.Shown("FeedbackUI"));
        Assert.False(TimeRuns());
        GameHost.Click("FeedbackUI", "Panel/btn_confirm");
        Assert.True(EngineLoop.RunUntil(() => !GameHost.Shown("FeedbackUI"), 200));
        Assert.True(TimeRuns());

        // Selecting a shelf pauses and shows the speed buttons; ×4, back, and a second of play
        // passes four times the game time.
        StoreUI store = GameHost.UI<StoreUI>("StoreUI");
        GameHost.Click(Deep(store.transfrom, "StoreCaseItemUI(Clone)"), "");
        Assert.False(TimeRuns());
        Assert.True(store.runningSpUI.isShow);
        GameHost.Click(store.transfrom, "RunningSpCon/btn_6x");
        Assert.Equal(4f, Time.timeScale);
        GameHost.Click(Deep(store.optionBar, "btn_back"), "");
        Assert.False(store.runningSpUI.isShow);
        Assert.InRange(Passes(50), 4 * 600 - 600, 4 * 600);
        GameHost.Click(Deep(store.transfrom, "StoreCaseItemUI(Clone)"), "");
        GameHost.Click(store.transfrom, "RunningSpCon/btn_1x");
        GameHost.Click(Deep(store.optionBar, "btn_back"), "");
        Assert.Equal(1f, Time.timeScale);

        // At 23:00 the store closes (once the visitors are gone) and shows the day's report.
        Assert.True(Play(6000, () => GameHost.Shown("DailyUI3")));
        Assert.Equal(GameConst.storeCloseTime, Clock % 86400);
        Assert.Empty(BaseSingle<MyStoreManager>.GetInstance().existenceVisitor);
        Assert.Empty(BaseSingle<MyStoreManager>.GetInstance().existenceTruckList);
        Assert.Equal(0, GameHost.Game.GetCurrDay());
        Assert.Equal(save, File.ReadAllText(GameHost.SavePath(1)));

        // The night's save rewrites the slot at midnight of day 2; then the morning comes.
        PlayToMorningList();
        JsonData night = JsonMapper.ToObject(File.ReadAllText(GameHost.SavePath(1)));
        Assert.Equal(86400, int.Parse(night["time"].ToString()) + int.Parse(night["addTime"].ToString()));
        Assert.Equal(1, GameHost.Game.GetCurrDay());
        Assert.Equal(GameConst.storeOpenTime, Clock % 86400);
        GameHost.Click("PurchaseListUI", "panel/btn_confirm");
        Assert.Contains("2", MainText("txt_date"));
        Assert.True(TimeRuns());
        LeaveTheStoreOpen();
    }

    // ------------------------------------------------------------------ the morning order and its truck

    /// <summary>The product a row of the shown purchase list stands for (by its name).</summary>
    static StorePropsInfoData ListProps(int i)
    {
        string name = Child(ListItem(i), "itemInfo/txt_name").GetComponent<Text>().text;
        return Props.Single(p => p.pVO.ColorName == name);
    }

    static void TapPlus(int i, int times)
    {
        for (int k = 0; k < times; k++)
        {
            GameHost.Tap(Child(ListItem(i), "ctrlCon/btn_Plus"));
        }
    }

    /// <summary>
    /// Confirms the shown list, plays until the truck has come (the order paid) and its cargo is
    /// unloaded into stock; checks the money, the day's propsCost and each product's stock.
    /// </summary>
    static void OrderArrives(int cost)
    {
        Dictionary<int, int> order = Order();
        Dictionary<int, int> stock = Props.ToDictionary(p => p.id, p => p.storeCount);
        int money = Money;
        GameHost.Click("PurchaseListUI", "panel/btn_confirm");
        Assert.False(GameHost.Shown("PurchaseListUI"));
        // (A news item may have stopped the supplier: then nothing is ordered and no truck comes.)
        Assert.Equal(cost > 0, Play(3000, () => GameHost.Game.GetTodayIncomeData().propsCost > 0));
        Assert.Equal(cost, GameHost.Game.GetTodayIncomeData().propsCost);
        Assert.Equal(money - cost, Money - GameHost.Game.GetTodayIncomeData().propsProfit);
        // The clerk on the unloading duty carries the cargo in (SCDischargeCargoBehavior).
        Assert.True(BaseSingle<ClerkManager>.GetInstance().HasClerkDuty(ClerkDutyType.搬运));
        Assert.True(Play(3000, () => Props.All(p => p.storeCount + p.oneDaySaleCount == stock[p.id] + order[p.id])),
            "stock after the truck: " + string.Join(",", Props.Select(p => p.id + ":" + p.storeCount + "+" + p.oneDaySaleCount + " was " + stock[p.id] + "+" + order[p.id])));
    }

    [Fact]
    public void MorningOrdersComeByTruckArePaidAndUnloadedIntoStock()
    {
        GameHost.NewStoryGame(2, false);

        // Day 2: three more of the first row than the list proposes.
        PlayToMorningList();
        StorePropsInfoData first = ListProps(0);
        int target = first.purchaseCount;
        TapPlus(0, 3);
        Assert.Equal(target + 3, first.purchaseCount);
        int cost = OrderCost();
        Assert.Equal(cost == 0 ? "0" : "<color=#ff0000>-" + cost + "</color>", ListText("txt_totalcost"));
        Assert.Equal((Money - cost).ToString(), ListText("txt_remain"));
        OrderArrives(cost);

        // Day 3: the first row taken down to its stock (minus stops there), the second bought as
        // proposed: another order, another price.
        PlayToMorningList();
        int row = ListProps(0) == first ? 0 : 1;
        Button minus = Child(ListItem(row), "ctrlCon/btn_Minus").GetComponent<Button>();
        for (int k = 0; k < 50 && minus.interactable; k++)
        {
            GameHost.Tap(minus.transform);
        }
        Assert.False(minus.interactable);
        Assert.Equal(first.storeCount, first.purchaseCount);
        Assert.Equal(0, first.PurchaseCount);
        int cost2 = OrderCost();
        Assert.NotEqual(cost, cost2);
        OrderArrives(cost2);
        LeaveTheStoreOpen();
    }

    [Fact]
    public void PurchaseListWillNotConfirmAnOrderTheMoneyCannotPay()
    {
        GameHost.NewStoryGame(3, false);
        // A store whose cash is nearly gone by the evening (paid away as the game pays bills).
        Assert.True(Play(6000, () => GameHost.Shown("DailyUI3")));
        GameHost.Game.CostStoreCurrency(StoreCurrencyType.金钱, Money - 20);
        PlayToMorningList();
        // (Should a news item stop the supplier that morning, nothing is due: the next one.)
        for (int d = 0; d < 3 && OrderCost() <= Money; d++)
        {
            GameHost.Click("PurchaseListUI", "panel/btn_confirm");
            PlayToMorningList();
        }
        int money = Money;
        Assert.True(OrderCost() > money);

        // The proposed order costs more than the cash: the rest shows red and confirm is off.
        Button confirm = Child(GameHost.UI<BaseUI>("PurchaseListUI").transfrom, "panel/btn_confirm").GetComponent<Button>();
        Assert.False(confirm.interactable);
        Assert.Equal((money - OrderCost()).ToString(), ListText("txt_remain"));
        Assert.Equal(Color.red, Child(GameHost.UI<BaseUI>("PurchaseListUI").transfrom, "panel/txt_remain").GetComponent<Text>().color);

        // Taking the rows down to what the cash pays turns confirm on again; nothing more is bought.
        for (int row = 0; row < 2 && OrderCost() > money; row++)
        {
            Button minus = Child(ListItem(row), "ctrlCon/btn_Minus").GetComponent<Button>();
            for (int k = 0; k < 50 && minus.interactable && OrderCost() > money; k++)
            {
                GameHost.Tap(minus.transform);
            }
        }
        Assert.True(confirm.interactable);
        int cost = OrderCost();
        Assert.InRange(cost, 0, money);
        OrderArrives(cost);
        Assert.True(Money >= 0);
        LeaveTheStoreOpen();
    }

    // ------------------------------------------------------------------ visitors paying

    /// <summary>
    /// Plays a store day to its report and checks the sales: each product's takings are its count
    /// times the shelf price, their sum is the day's propsProfit, the money moved by it (with the
    /// truck's bill and the night's) and the stock fell by the count (after what the truck brings).
    /// </summary>
    static void VisitorsPayForWhatTheyTake(Dictionary<int, int> arriving)
    {
        List<StoreFrontCaseEntityData> counters = GameHost.Game.GetStoreFrontCaseEtyList().Where(c => c.IsManualCounter).ToList();
        Assert.NotEmpty(counters);
        Dictionary<int, int> stock = Props.ToDictionary(p => p.id, p => p.storeCount);
        Dictionary<int, int> price = Props.Where(p => p.IsOnSell).ToDictionary(p => p.id, p => BaseSingle<MyStoreManager>.GetInstance().GetStoreCaseBoxEtyData(p.caseBoxPos).Price);
        int money = Money - GameHost.Game.GetTodayIncomeData().propsProfit + GameHost.Game.GetTodayIncomeData().propsCost;
        bool cashier = false;
        Assert.True(Play(6000, () =>
        {
            // A clerk stands at the manual counter (SCPaymentBehavior sets it up).
            cashier |= counters.Any(c => (c.function as SCManualCounterFunctionData).isWorking);
            return GameHost.Game.GetTodayIncomeData().fixedClerkSalary != 0;
        }));
        Assert.True(cashier);
        StoreIncomeData today = GameHost.Game.GetTodayIncomeData();
        Assert.True(today.propsProfit > 0 || Props.Sum(p => stock[p.id] + arriving[p.id]) == 0, "nothing sold");
        Assert.Equal(money + today.propsProfit - today.propsCost - today.fixedCaseRent - today.fixedClerkSalary - today.fixedFloorRent - today.fixedTax, Money);
        Assert.Equal(today.propsProfit, Props.Sum(p => p.oneDaySaleProfit));
        foreach (StorePropsInfoData p in Props)
        {
            Assert.Equal(p.oneDaySaleCount * (p.oneDaySaleCount > 0 ? price[p.id] : 0), p.oneDaySaleProfit);
            Assert.Equal(stock[p.id] + arriving[p.id] - p.oneDaySaleCount, p.storeCount);
        }
    }

    [Fact]
    public void VisitorsBuyFromTheShelvesAndPayAtTheClerksCounter()
    {
        GameHost.NewStoryGame(3, false);
        int sold = GameHost.Game.StoreSaleCount;
        VisitorsPayForWhatTheyTake(Props.ToDictionary(p => p.id, p => 0));
        Assert.Equal(sold + Props.Sum(p => p.oneDaySaleCount), GameHost.Game.StoreSaleCount);

        // The second day, after the morning truck: the shelves, empty at dawn, are refilled by the
        // clerks from the unloaded stock, and again every sale is paid at its price.
        PlayToMorningList();
        Dictionary<int, int> order = Props.ToDictionary(p => p.id, p => p.PurchaseCount);
        GameHost.Click("PurchaseListUI", "panel/btn_confirm");
        VisitorsPayForWhatTheyTake(order);
        LeaveTheStoreOpen();
    }

    /// <summary>With the settings' switch for sold-out goods on, a product that sells out leaves its shelf box.</summary>
    [Fact]
    public void SoldOutGoodsLeaveTheShelfWhenTheSettingIsOn()
    {
        GameHost.NewStoryGame(1, false);
        Settle();
        GameHost.Click("StoreUI", "btnCon/btn_more");
        GameHost.Click("StoreInfoUI", "panel/btnCon/btn_Setting");
        Transform toggle = GameHost.UI<BaseUI>("StoreInfoUI").transfrom.Find("panel/panelCon/StoreInfoSettingUI/settingCon/scrView/itemCon/gameSetCon/tog_game1/FenvovelToggleUI/img_target");
        GameHost.Tap(toggle);
        Assert.Equal(1, PlayerPrefs.GetInt("gameSet1"));
        GameHost.ClickBack("StoreInfoUI");
        try
        {
            StorePropsInfoData chips = GameHost.Game.GetStorePropsInfoData(1);
            StoreCaseBoxEntityData box = BaseSingle<MyStoreManager>.GetInstance().GetStoreCaseBoxEtyData(chips.caseBoxPos);
            Assert.True(box.HasProps());
            // A slow first day may leave a few for the next.
            Assert.True(Play(12000, () => chips.storeCount == 0 && !chips.IsOnSell), "chips left " + chips.storeCount);
            Assert.False(box.HasProps());
        }
        finally
        {
            PlayerPrefs.SetInt("gameSet1", 0);
        }
        LeaveTheStoreOpen();
    }

    // ------------------------------------------------------------------ the day's report

    static string DailyText(string name)
    {
        return Deep(GameHost.UI<BaseUI>("DailyUI3").transfrom, name).GetComponent<Text>().text;
    }

    static string DailyValue(string row)
    {
        return Child(Deep(GameHost.UI<BaseUI>("DailyUI3").transfrom, row), "txt_value").GetComponent<Text>().text;
    }

    /// <summary>
    /// Plays to the day's report and reads it: the income and every cost line as the day's ledger
    /// has them, the bills (rent, salaries, floor rent, tax) taken from the money.
    /// </summary>
    static StoreIncomeData ReportShowsTheDay()
    {
        // (The new game's first stock is booked as the first day's propsCost but was never paid.)
        int money = Money - GameHost.Game.GetTodayIncomeData().propsProfit;
        int paid = GameHost.Game.GetTodayIncomeData().propsCost;
        Assert.True(Play(6000, () => GameHost.Shown("DailyUI3") && Child(GameHost.UI<BaseUI>("DailyUI3").transfrom, "panel/btn_next").gameObject.activeInHierarchy));
        StoreIncomeData today = GameHost.Game.GetTodayIncomeData();
        int bills = today.fixedCaseRent + today.fixedClerkSalary + today.fixedFloorRent + today.fixedTax;
        Assert.True(bills > 0);
        Assert.Equal(today.CaseRent + today.ClerkSalary + today.FloorRent + today.Tax, bills);
        Assert.Equal(money + today.propsProfit - (today.propsCost - paid) - bills, Money);
        Assert.Contains((GameHost.Game.GetCurrDay() + 1).ToString(), DailyText("txt_date"));
        Assert.Equal("+" + today.propsProfit, DailyText("txt_income"));
        Assert.Equal("-" + today.TotalCost, DailyText("txt_cost"));
        Assert.Equal("-" + today.propsCost, DailyValue("purchaseCost"));
        Assert.Equal("-" + today.CaseRent, DailyValue("caseMaintainCost"));
        Assert.Equal("-" + today.ClerkSalary, DailyValue("clerkCost"));
        Assert.Equal("-" + today.FloorRent, DailyValue("rentCost"));
        Assert.Equal("-" + today.Tax, DailyValue("taxCost"));
        // Next: the clerks' page (who rests tomorrow), next again: the report closes for the night.
        GameHost.Click("DailyUI3", "panel/btn_next");
        Assert.True(Deep(GameHost.UI<BaseUI>("DailyUI3").transfrom, "DailyClerkUI").gameObject.activeInHierarchy);
        GameHost.Click("DailyUI3", "panel/btn_next");
        Assert.True(EngineLoop.RunUntil(() => !GameHost.Shown("DailyUI3"), 500));
        return today;
    }

    [Fact]
    public void DailyReportShowsTheDaysIncomeAndCostsAndChargesTheBills()
    {
        GameHost.NewStoryGame(1, false);
        StoreIncomeData first = ReportShowsTheDay();
        PlayToMorningList();
        TapPlus(0, 4);
        GameHost.Click("PurchaseListUI", "panel/btn_confirm");
        StoreIncomeData second = ReportShowsTheDay();
        Assert.NotSame(first, second);
        Assert.True(second.propsCost > 0);
        LeaveTheStoreOpen();
    }


    [Fact]
    public void TurnoverRecordShowsTheRankUpAndPaysItsRewards()
    {
        GameHost.NewStoryGame(2, false);
        RankUpVO rank = BaseSingle<ConfigManager>.GetInstance().GetRankUpVO(1);
        Assert.Equal(0, GameHost.Game.TotalTurnoverExp);
        Assert.False(GameHost.Game.GetSupplier(3).IsOpen);
        StoreCaseInfoData case2 = GameHost.Game.GetStoreCaseInfoData(2);
        int cases = case2.storeCount;

        // The proposed five of each sell out but don't cover the day's bills; from the next
        // morning on the player keeps twenty of each until a day's turnover beats rank 1's exp.
        int turnover = 0;
        for (int day = 0; day < 12; day++)
        {
            Assert.True(Play(6000, () => GameHost.Shown("DailyUI3") && Child(GameHost.UI<BaseUI>("DailyUI3").transfrom, "panel/btn_next").gameObject.activeInHierarchy));
            turnover = GameHost.Game.GetTodayIncomeData().Turnover;
            if (turnover >= rank.exp)
            {
                break;
            }
            PlayToMorningList();
            if (day == 0)
            {
                TapPlus(0, 15);
                TapPlus(1, 15);
            }
            GameHost.Click("PurchaseListUI", "panel/btn_confirm");
        }
        Assert.True(turnover >= rank.exp, "turnover " + turnover);
        int recordDay = GameHost.Game.GetCurrDay();
        // A day in profit pays tax on it, shown on the report.
        StoreIncomeData today = GameHost.Game.GetTodayIncomeData();
        Assert.True(today.Tax > 0);
        Assert.Equal(today.Tax, today.fixedTax);
        Assert.Equal("-" + today.Tax, DailyValue("taxCost"));
        int money = Money;
        int coins = GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱);
        GameHost.Click("DailyUI3", "panel/btn_next");
        GameHost.Click("DailyUI3", "panel/btn_next");

        // As the report closes the record panel shows the rank and pays its rewards row by row:
        // 1000 cash, 10 coins, a case 2, and supplier 3 opens.
        Transform record = null;
        Assert.True(Play(2000, () => GameHost.Shown("ShowProfitRecordUI") && Child(record = GameHost.UI<BaseUI>("ShowProfitRecordUI").transfrom, "panel/btn").gameObject.activeInHierarchy),
            "no record panel; the screen:\n" + GameHost.Screen());
        Assert.Equal(rank.exp.ToString(), Child(record, "panel/rankInfo/profitTxtCon/txt/txt_profit").GetComponent<Text>().text);
        Transform rows = Child(record, "panel/scrView/itemCon");
        Assert.Equal(4, Enumerable.Range(0, rows.childCount).Count(k => rows.GetChild(k).gameObject.activeSelf));
        Assert.Equal(money + 1000, Money);
        Assert.Equal(coins + 10, GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱));
        Assert.Equal(cases + 1, case2.storeCount);
        Assert.True(GameHost.Game.GetSupplier(3).IsOpen);
        Assert.Equal(turnover, GameHost.Game.TotalTurnoverExp);

        // Its button closes it and the night goes on to the next morning.
        GameHost.Click("ShowProfitRecordUI", "panel/btn");
        Assert.False(GameHost.Shown("ShowProfitRecordUI"));
        PlayToMorningList();
        Assert.Equal(recordDay + 1, GameHost.Game.GetCurrDay());
        GameHost.Click("PurchaseListUI", "panel/btn_confirm");
        LeaveTheStoreOpen();
    }

    // ------------------------------------------------------------------ the visitor quests

    static int CaseStock()
    {
        return GameHost.Game.GetStoreCaseInfoDic().Values.Sum(c => c.storeCount);
    }

    /// <summary>
    /// Starts the quest of the list's first row and plays its sweep-bar game (MiniGameUI_type1):
    /// the player taps while the marker is inside the target zone to win, well outside it to lose.
    /// </summary>
    static void PlayQuest(bool win)
    {
        BaseUI feedback = GameHost.UI<BaseUI>("FeedbackUI");
        Transform item = Child(feedback.transfrom, "Panel/panel_quest/scrView/itemCon").GetChild(0);
        GameHost.Click(item, "btn_start");
        Assert.True(Play(1000, () => GameHost.Shown("MiniGameUI_type1") && !GameHost.Shown("ShowMiniGameStartUI") && !GameHost.Shown("MiniGameRuleUI")));
        Transform game = GameHost.UI<BaseUI>("MiniGameUI_type1").transfrom;
        RectTransform line = (RectTransform)Deep(game, "img_line");
        RectTransform target = (RectTransform)Deep(game, "img_target");
        Func<bool> inside = () => Math.Abs(line.anchoredPosition.x - target.anchoredPosition.x) < target.sizeDelta.x * 0.25f;
        Func<bool> outside = () => Math.Abs(line.anchoredPosition.x - target.anchoredPosition.x) > target.sizeDelta.x * 0.5f + 20;
        Assert.True(EngineLoop.RunUntil(win ? inside : outside, 500));
        Child(game, "Panel/btn_bargain").GetComponent<Button>().onClick.Invoke();
        Assert.True(GameHost.Shown("ShowMiniGameResaultUI"));
        Assert.True(Play(1000, () => !GameHost.Shown("MiniGameUI_type1") && !GameHost.Shown("ShowTaskFail") && !GameHost.Shown("ShowTaskSuccess") && !GameHost.Shown("ShowTipEffUI")));
    }

    [Fact]
    public void FeedbackQuestWonGivesItsRewardAndLostGivesNone()
    {
        GameHost.NewStoryGame(2, false);
        // A regular who has reached the top level (after many good visits) brings a wish.
        StoreVisitorInfoData pupil = GameHost.Game.GetStoreVisitorInfoDic()[1];
        Assert.True(Play(3000, () => pupil.IsGet));
        while (!pupil.IsMaxLevel)
        {
            pupil.AddFeedback(pupil.LevelUpFeedacck);
        }
        Assert.True(pupil.HasTask());
        Settle();

        GameHost.Click("MainUI", "panel/btn_feedback");
        GameHost.Click("FeedbackUI", "Panel/btn_quest");
        Assert.Equal("1", Child(GameHost.UI<BaseUI>("FeedbackUI").transfrom, "Panel/btn_quest/redDot/txt_num").GetComponent<Text>().text);
        int cases = CaseStock();

        // Lost: the banner says so, no reward, the wish stays.
        PlayQuest(false);
        Assert.Equal(cases, CaseStock());
        Assert.True(pupil.HasTask());

        // Won: a case of the visitor's purchase level joins the stock and the wish is fulfilled.
        PlayQuest(true);
        Assert.Equal(cases + 1, CaseStock());
        Assert.True(pupil.IsFinsh);
        Assert.False(pupil.HasTask());
        Assert.True(GameHost.Shown("FeedbackUI"));
        GameHost.Click("FeedbackUI", "Panel/btn_confirm");
        Assert.True(EngineLoop.RunUntil(() => !GameHost.Shown("FeedbackUI"), 200));
        Assert.True(TimeRuns());
        LeaveTheStoreOpen();
    }

    // ------------------------------------------------------------------ the guide

    static string GuideText()
    {
        Transform items = Deep(GameHost.UI<BaseUI>("GuideUI").transfrom, "itemCon");
        return string.Join("|", Enumerable.Range(0, items.childCount).Select(i => items.GetChild(i))
            .Where(t => t.gameObject.activeSelf).SelectMany(t => t.GetComponentsInChildren<Text>()).Select(t => t.text));
    }

    /// <summary>
    /// Puts a product on a shelf box as the player does: the box tapped twice (select, then set
    /// goods), the product picked in the list of goods already out (tab 2) and confirmed.
    /// </summary>
    static void PutOnBox(StoreCaseBoxEntityData box, int propsId)
    {
        Settle();
        GameHost.Click(box.itemUI.transfrom, "");
        Settle();
        GameHost.Click(box.itemUI.transfrom, "");
        Settle();
        CommonPropsListUI list = CommonPropsListUI.Instance;
        Assert.True(list.isShow, "no goods list; the screen:\n" + GameHost.Screen());
        GameHost.Click(list.transfrom, "tabCon/2");
        Transform items = Child(list.transfrom, "itemCon");
        for (int i = 0; i < items.childCount; i++)
        {
            Transform t = items.GetChild(i);
            if (t.gameObject.activeSelf && list.GetItemEntity<StorePropsListItemUI>(i).pVO.id == propsId)
            {
                GameHost.Click(t, "");
            }
        }
        Assert.Equal(propsId, StoreCaseSetPropsListUI.Instance.GetSelectItem().pVO.id);
        GameHost.Click(list.transfrom, "bottomCon/btn_confirm");
        Assert.False(list.isShow);
        Assert.Equal(propsId, box.propsID);
    }

    [Fact]
    public void GuideStepDoneByThePlayerPaysItsReward()
    {
        GameHost.NewStoryGame(3, true);
        Assert.True(Play(1000, () => GameHost.Shown("GuideUI") && !PopUpShown()), GameHost.Screen());
        GuideData guide = GameHost.Game.CurrGuideData;
        Assert.Equal(1, guide.id);
        Assert.Contains("在货架上摆放商品", GuideText());

        // The step: put goods on shelves twice (each counts once a clerk has opened the box).
        MyStoreManager store = BaseSingle<MyStoreManager>.GetInstance();
        StoreCaseBoxEntityData first = store.GetStoreCaseBoxEtyData(GameHost.Game.GetStorePropsInfoData(1).caseBoxPos);
        StoreInsideCaseEntityData shelf = store.GetStoreInsideCaseEtyData(first.floorIndex, first.caseIndex);
        StoreCaseBoxEntityData empty = (shelf.function as SCBaseShelfFunctionData).boxList.First(b => !b.HasProps());
        int money = Money - GameHost.Game.GetTodayIncomeData().propsProfit;
        PutOnBox(empty, 1);
        Assert.True(Play(2000, () => guide.GetData(1) == 1), "the first box is not opened");
        PutOnBox(first, 2);
        Assert.True(Play(2000, () => GameHost.Shown("ShowTipGuideDoneUI") && Child(GameHost.UI<BaseUI>("ShowTipGuideDoneUI").transfrom, "panel/btn").gameObject.activeInHierarchy),
            "no reward; the screen:\n" + GameHost.Screen());

        // The reward (500 cash) is paid as the done panel shows; then the next step is given.
        Assert.Equal(money + 500 + GameHost.Game.GetTodayIncomeData().propsProfit, Money);
        GameHost.Click("ShowTipGuideDoneUI", "panel/btn");
        Assert.True(Play(500, () => GameHost.Shown("GuideUI") && guide.id == 2));
        Assert.Contains("签约一件新商品", GuideText());

        // The step also brought help tip 2: the tips button counts the new tips; each is marked new
        // the first time it is read, and once read none counts.
        List<int> fresh = BaseSingle<NoviceManager>.GetInstance().GetHelpTipsNewList();
        Assert.Contains(2, fresh);
        int n = fresh.Count;
        Assert.True(GameHost.Shown("HelpTipsUI"));
        Transform tips = GameHost.UI<BaseUI>("HelpTipsUI").transfrom;
        Assert.Equal(n.ToString(), Child(tips, "obj/mask/txt").GetComponent<Text>().text);
        GameHost.Click(tips, "obj");
        Assert.True(GameHost.Shown("HelpUI"));
        Transform help = GameHost.UI<BaseUI>("HelpUI").transfrom;
        List<string> read = new List<string>();
        for (int k = 0; k < n; k++)
        {
            Assert.True(Child(help, "panel/title/txt_helpTitle/ani_new").gameObject.activeSelf);
            read.Add(Child(help, "panel/helpInfo/txt_helpText").GetComponent<Text>().text);
            GameHost.Click("HelpUI", "panel/pageCon/btn_nextPage");
        }
        Assert.Contains("这是第2条帮助说明。", read);
        Assert.Empty(fresh);
        GameHost.Click("HelpUI", "panel/btnCon/btn_confirm");
        Assert.False(GameHost.Shown("HelpUI"));
        Assert.Equal("", Child(tips, "obj/mask/txt").GetComponent<Text>().text);
        GameHost.Click(tips, "obj");
        Assert.False(Child(help, "panel/title/txt_helpTitle/ani_new").gameObject.activeSelf);
        GameHost.Click("HelpUI", "panel/btnCon/btn_confirm");
        LeaveTheStoreOpen();
    }

    // ------------------------------------------------------------------ the morning order and its truck (free mode)

    static Transform CityBuilding(int sceneId)
    {
        Transform layer = GameObject.Find("City(Clone)/mainLayer").transform;
        for (int i = 0; i < layer.childCount; i++)
        {
            Transform t = layer.GetChild(i);
            SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
            if (t.gameObject.activeSelf && t.name == "buildingTitle(Clone)" && sr.sprite != null && sr.sprite.name == sceneId.ToString())
            {
                return t;
            }
        }
        Assert.Fail("no building " + sceneId + " in the city");
        return null;
    }

    [Fact]
    public void FreeModeOrderOfSignedGoodsComesByTruck()
    {
        GameHost.NewFreeGame(1);
        Assert.DoesNotContain(Props, p => p.IsSign);

        // Out to the supplier's street: one step of relation signs its first goods.
        GameHost.Click("StoreUI", "btnCon/btn_goOut");
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("City(Clone)") != null && !GameHost.Shown("BlackUI"), 500));
        CityBuilding(13).gameObject.SendMessage("OnMouseDown");
        GameHost.Frames(30);
        GameHost.Click(GameHost.UI<BaseUI>("StreetUI").transfrom.Find("npcCon").GetChild(0), "");
        GameHost.Click("SupplierFreeUI", "panel/btn_order");
        Settle();
        Assert.Contains(Props, p => p.IsSign);
        Settle();
        GameHost.Click("StreetUI", "btn_out");
        CityBuilding(11).gameObject.SendMessage("OnMouseDown");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI") && !GameHost.Shown("BlackUI"), 500));

        // The next morning's free list holds them in storage; two more of the first.
        Assert.True(Play(12000, () => GameHost.Shown("FreeModePurchaseListUI"), false));
        Transform list = GameHost.UI<BaseUI>("FreeModePurchaseListUI").transfrom;
        GameHost.Click(list, "panel/headInfo/btn_unsale");
        Transform item = Child(list, "panel/scrView/itemCon").GetChild(0);
        string name = Child(item, "itemInfo/txt_name").GetComponent<Text>().text;
        StorePropsInfoData first = Props.Single(p => p.pVO.ColorName == name);
        int target = first.purchaseCount;
        GameHost.Tap(Child(item, "ctrlCon/btn_Plus"));
        GameHost.Tap(Child(item, "ctrlCon/btn_Plus"));
        Assert.Equal(target + 2, first.purchaseCount);
        int cost = OrderCost();
        Assert.True(cost > 0);
        Assert.Equal("<color=#ff0000>-" + cost + "</color>", Child(list, "panel/txt_totalcost").GetComponent<Text>().text);
        Dictionary<int, int> stock = Props.ToDictionary(p => p.id, p => p.storeCount);
        Dictionary<int, int> order = Order();
        int money = Money;
        GameHost.Click(list, "panel/btn_confirm");
        Assert.True(Play(3000, () => GameHost.Game.GetTodayIncomeData().propsCost > 0), "no truck came");
        Assert.Equal(cost, GameHost.Game.GetTodayIncomeData().propsCost);
        Assert.Equal(money - cost, Money - GameHost.Game.GetTodayIncomeData().propsProfit);
        Assert.True(Play(3000, () => Props.All(p => p.storeCount + p.oneDaySaleCount == stock[p.id] + order[p.id])));
        LeaveTheStoreOpen();
    }

    /// <summary>The store's info panel, after a tap on the first shown picture of that name (a visitor's or a clerk's).</summary>
    static Transform TapInStore(string picture, string button)
    {
        StoreUI store = GameHost.UI<StoreUI>("StoreUI");
        Transform shown = null;
        Assert.True(Play(6000, () => (shown = store.frontUI.transfrom.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == picture)) != null));
        GameHost.Click(shown, button);
        Assert.True(store.etyInfoUI.isShow);
        return store.etyInfoUI.transfrom.Find("panel");
    }

    /// <summary>A tap on a visitor's picture shows the info panel with that visitor.</summary>
    [Fact]
    public void TappingAVisitorShowsItsInfo()
    {
        GameHost.NewStoryGame(2, false);
        Transform panel = TapInStore("VisitorImageUI", "img_icon/img");
        Texture icon = panel.Find("visitorInfo/item/img_icon").GetComponent<RawImage>().texture;
        VisitorVO visitor = BaseSingle<ConfigManager>.GetInstance().visitorDic.Values.First(v => v.icon == icon.name);
        Assert.True(panel.Find("visitorInfo").gameObject.activeSelf);
        Assert.Equal(visitor.ColorName, panel.Find("visitorInfo/txt_name").GetComponent<Text>().text);
        GameHost.Click(panel, "btn_close");
        LeaveTheStoreOpen();
    }

    /// <summary>A tap on a clerk's picture shows the info panel with that clerk.</summary>
    [Fact]
    public void TappingAClerkShowsItsInfo()
    {
        GameHost.NewStoryGame(2, false);
        Transform panel = TapInStore("ClerkImageUI", "");
        Assert.True(panel.Find("clerkInfo").gameObject.activeSelf);
        Assert.Equal(GameHost.Game.GetClerkDic().Values.Single().ColorName, panel.Find("clerkInfo/txt_name").GetComponent<Text>().text);
        GameHost.Click(panel, "btn_close");
        LeaveTheStoreOpen();
    }

    /// <summary>The guide's done panel, its button up once the step's rewards are paid.</summary>
    static bool GuideDonePanel()
    {
        return GameHost.Shown("ShowTipGuideDoneUI") && Child(GameHost.UI<BaseUI>("ShowTipGuideDoneUI").transfrom, "panel/btn").gameObject.activeInHierarchy;
    }

    /// <summary>Each guide step can be done once given: goods on shelves, a product signed in the city, a clerk hired there; then the story starts.</summary>
    [Fact]
    public void GuideStepsCanEachBeDoneWhenGiven()
    {
        GameHost.NewStoryGame(2, true);
        Assert.True(Play(1000, () => GameHost.Shown("GuideUI") && !PopUpShown()), GameHost.Screen());
        GuideData guide = GameHost.Game.CurrGuideData;
        MyStoreManager store = BaseSingle<MyStoreManager>.GetInstance();
        StoreCaseBoxEntityData first = store.GetStoreCaseBoxEtyData(GameHost.Game.GetStorePropsInfoData(1).caseBoxPos);
        StoreInsideCaseEntityData shelf = store.GetStoreInsideCaseEtyData(first.floorIndex, first.caseIndex);
        PutOnBox((shelf.function as SCBaseShelfFunctionData).boxList.First(b => !b.HasProps()), 1);
        Assert.True(Play(2000, () => guide.GetData(1) == 1));
        PutOnBox(first, 2);
        Assert.True(Play(2000, GuideDonePanel));
        GameHost.Click("ShowTipGuideDoneUI", "panel/btn");
        Assert.True(Play(500, () => guide.id == 2 && !PopUpShown()));

        // Step 2: the first step's reward lets the player out, with the coins for chocolate (200).
        GameHost.GoOut();
        GameHost.ClickBuilding(13);
        GameHost.Click(GameHost.UI<BaseUI>("StreetUI").transfrom.Find("npcCon").GetChild(0), "");
        GameHost.Click("SupplierUI", "panel/propsCon/btn_sign");
        Assert.True(Play(2000, GuideDonePanel), GameHost.Screen());
        Assert.True(GameHost.Game.GetStorePropsInfoData(3).IsSign);
        GameHost.Click("ShowTipGuideDoneUI", "panel/btn");
        Assert.True(Play(500, () => guide.id == 3 && !PopUpShown()));

        // Step 3: an applicant of the talent market hired (the interview's game won).
        GameHost.Click("StreetUI", "btn_out");
        GameHost.ClickBuilding(12);
        Transform cards = GameHost.UI<BaseUI>("StreetUI").transfrom.Find("npcCon");
        GameHost.Click(cards.GetChild(0), "");
        GameHost.Click("InterviewUI", "panel/btn_sign");
        CityTests.PlayMiniGame(true);
        Assert.True(Play(2000, GuideDonePanel), GameHost.Screen());
        Assert.Equal(2, GameHost.Game.GetClerkDic().Count);
        GameHost.Click("ShowTipGuideDoneUI", "panel/btn");
        Assert.True(Play(500, () => GameHost.Game.CurrGuideData == null && !PopUpShown()));
        Assert.Equal(1, GameHost.Game.GameStory.id);
        GameHost.BackToStore();
        LeaveTheStoreOpen();
    }

    /// <summary>
    /// The furniture shop's 大展台, built and stocked, makes its shoppers praise: a visitor
    /// earns feedback points at payment; a morning's new visitor brings news 9999, whose tip names the store.
    /// </summary>
    [Fact]
    public void ShoppersAtThePraiseStandEarnFeedbackPoints()
    {
        GameHost.NewStoryGame(2, false);
        Settle();
        GameHost.BuyCase("大展台");
        Settle();
        StoreInsideCaseEntityData stand = GameHost.Game.GetStoreFloorEtyList()[0].caseEtyList[1];
        GameHost.Click(stand.itemUI.transfrom, "");
        GameHost.Click(stand.itemUI.transfrom, "");
        CommonMultiNormalSizeListUI list = CommonMultiNormalSizeListUI.Instance;
        StoreCaseBuildingListItemUI row = Enumerable.Range(0, 3).Select(i => list.GetItemEntity<StoreCaseBuildingListItemUI>(i)).First(r => r.sciDA.caseVO.id == 5);
        GameHost.Click(row.transfrom, "");
        list.btn_confirm.onClick.Invoke();
        Assert.True(Play(5000, () => stand.HasCase() && !stand.IsBuilding));
        PutOnBox((stand.function as SCBaseShelfFunctionData).boxList[0], 1);
        Assert.True(Play(12000, () => GameHost.Game.GetStoreVisitorInfoDic().Values.Any(v => v.Level > 0 || v.Feedback > 0)));

        Assert.True(Play(120000, () => GameHost.Shown("NewsUI") && GameHost.Screen().Contains("顾客动向")));
        // Its tip follows the news.
        Assert.True(Play(500, () => GameHost.Shown("DialogUI")));
        string tip = string.Join("|", GameHost.UI<BaseUI>("DialogUI").transfrom.GetComponentsInChildren<Text>().Select(t => t.text));
        Assert.Contains(BaseSingle<ConfigManager>.GetInstance().GetOpponentVO(1).name, tip);
        Assert.DoesNotContain("[", tip);
        LeaveTheStoreOpen();
    }
}
