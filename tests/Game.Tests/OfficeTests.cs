using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class OfficeTests
{
    readonly ITestOutputHelper output;

    public OfficeTests(ITestOutputHelper output)
    {
        this.output = output;
    }

    /// <summary>A game with every office unlocked (story mode without the guide), then the office button.</summary>
    static void EnterOffice(int slot)
    {
        GameHost.NewStoryGame(slot, false);
        GameHost.Click("StoreUI", "btnCon/btn_talent");
        Assert.True(EngineLoop.RunUntil(() => Door("人事部") != null && !GameHost.Shown("BlackUI"), 1000));
        GameHost.Frames(50);
    }

    /// <summary>The door sign whose label reads the department's name.</summary>
    static Transform Door(string name)
    {
        foreach (Transform t in UITools.SceneLayer)
        {
            if (t.name == "StoreOfficeDoorUI(Clone)" && t.gameObject.activeSelf && t.Find("txt_name").GetComponent<Text>().text == name)
            {
                return t;
            }
        }
        return null;
    }

    static void OpenDoor(string name)
    {
        GameHost.Click(Door(name), "");
    }

    static CommonSignNormalSizeListUI List
    {
        get { return CommonSignNormalSizeListUI.Instance; }
    }

    /// <summary>A button the player can press (it must be interactable and shown).</summary>
    static void Press(Button b)
    {
        Assert.True(b.interactable && b.gameObject.activeInHierarchy, b.name + " cannot be pressed");
        GameHost.Click(b.transform, "");
    }

    /// <summary>Picks the row at index on the shown list's page.</summary>
    static void Row(int index)
    {
        Transform con = List.transfrom.Find("itemCon");
        Transform row = con.Cast<Transform>().Where(t => t.gameObject.activeSelf).ElementAt(index);
        GameHost.Click(row, "");
    }

    /// <summary>Clicks through the dialogue (its mask) until it closes.</summary>
    static void Talk()
    {
        for (int i = 0; i < 30 && GameHost.Shown("ConversationUI"); i++)
        {
            GameHost.Click("ConversationUI", "UI_mask");
        }
        Assert.False(GameHost.Shown("ConversationUI"));
    }

    /// <summary>The buttons that close a store day's popups, first found first clicked.</summary>
    static readonly string[] CloseButtons = { "btn_next", "btn_confirm", "btn_close", "btn_ok", "btn", "UI_mask" };

    /// <summary>An active button of that name already made under t (no lookup that would make one).</summary>
    static Transform FindMade(Transform t, string name)
    {
        foreach (Transform c in t)
        {
            if (!c.gameObject.activeSelf)
            {
                continue;
            }
            if (c.name == name)
            {
                return c;
            }
            Transform r = FindMade(c, name);
            if (r != null)
            {
                return r;
            }
        }
        return null;
    }

    /// <summary>Clicks the closing button of the topmost popup shown over the store; false if none.</summary>
    bool ClosePopup()
    {
        foreach (RectTransform layer in new[] { UITools.BlackScreenLayer, UITools.PopLayer })
        {
            for (int i = layer.childCount - 1; i >= 0; i--)
            {
                Transform pop = layer.GetChild(i);
                if (!pop.gameObject.activeSelf || pop.name.StartsWith("GuideUI") || pop.name.StartsWith("BlackUI"))
                {
                    continue;
                }
                foreach (string b in CloseButtons)
                {
                    Transform btn = FindMade(pop, b);
                    if (btn != null)
                    {
                        output.WriteLine("close " + pop.name + "/" + b);
                        GameHost.Click(btn, "");
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>Runs the store (closing its popups as a player does) until cond holds.</summary>
    bool RunStoreUntil(Func<bool> cond, int rounds = 400)
    {
        for (int i = 0; i < rounds; i++)
        {
            if (cond())
            {
                return true;
            }
            if (!ClosePopup())
            {
                GameHost.Frames(100);
            }
            if (i % 20 == 0)
            {
                output.WriteLine("t=" + GameHost.Game.GameTime + " pops " + string.Join(",", UITools.PopLayer.Cast<Transform>().Concat(UITools.BlackScreenLayer.Cast<Transform>()).Where(x => x.gameObject.activeSelf).Select(x => x.name)));
            }
        }
        return cond();
    }

    /// <summary>
    /// A second clerk, hired as a player does: out to the city, the recommender (社会人) in
    /// building 10 for the recommendation fee, sign, and back to the store.
    /// </summary>
    static ClerkData HireRecommended()
    {
        var before = GameHost.Game.GetClerkDic().Values.ToList();
        GameHost.GoOut();
        GameHost.ClickBuilding(10);
        Transform npcCon = GameHost.UI<BaseUI>("StreetUI").transfrom.Find("npcCon");
        Transform card = npcCon.Cast<Transform>().First(t => t.gameObject.activeSelf && t.Find("txt_nickname").GetComponent<Text>().text == "社会人");
        GameHost.Click(card, "");
        GameHost.Click("RecommendUI", "panel/btn_confirm");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("InterviewUI"), 500));
        GameHost.Click("InterviewUI", "panel/btn_sign");
        GameHost.ClosePopups();
        GameHost.Click("StreetUI", "btn_out");
        GameHost.ClickBuilding(11);
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI") && !GameHost.Shown("BlackUI"), 500));
        return GameHost.Game.GetClerkDic().Values.Single(c => !before.Contains(c));
    }

    [Fact]
    public void HRManagesTwoClerks()
    {
        OfficeWithManagers(1);
        LeaveOffice();
        ClerkData first = GameHost.Game.GetClerkDic().Values.First();
        ClerkData second = HireRecommended();
        EnterOfficeAgain();
        OpenDoor("人事部");

        // The department's manager, from the manager list (the empty current post is the top row).
        GameHost.Click("StoreOfficeHRUI", "managerCon/btn_set");
        Assert.False(List.btn_confirm.interactable);
        ClerkData mgr = first.GetAbility(ClerkAbilityType.eloq) >= 20 ? first : second;
        Row(RowOf(mgr));
        Press(List.btn_confirm);
        Talk();
        ClerkData got;
        Assert.True(BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席人才官, out got));
        Assert.Same(mgr, got);
        ClerkData other = mgr == first ? second : first;

        // Duties: each clerk's carry duty toggled.
        foreach (ClerkData clerk in new[] { first, second })
        {
            GameHost.Click("StoreOfficeHRUI", "btnCon/btn_Duty");
            Row(RowOf(clerk));
            Press(List.btn_confirm);
            bool had = clerk.HasDuty(ClerkDutyType.搬运);
            Toggle tog = GameHost.UI<BaseUI>("ClerkDutyUI").transfrom.Find("panel/dutyCon/carry/tog").GetComponent<Toggle>();
            Assert.Contains(clerk.ColorName, GameHost.UI<BaseUI>("ClerkDutyUI").transfrom.Find("CommonOptionBarUI/txt_tip").GetComponent<Text>().text);
            tog.isOn = !tog.isOn;
            GameHost.Click("ClerkDutyUI", "panel/btn_confirm");
            Talk();
            Assert.Equal(!had, clerk.HasDuty(ClerkDutyType.搬运));
            Press(List.btn_close);
        }

        // Salary: one step of the plus button raises it by 10.
        int salary = first.salary;
        GameHost.Click("StoreOfficeHRUI", "btnCon/btn_Salary");
        Row(RowOf(first));
        Press(List.btn_confirm);
        GameHost.Tap(GameHost.UI<BaseUI>("ClerkSalaryUI").transfrom.Find("panel/sld_ctrl/btn_Plus"));
        GameHost.Click("ClerkSalaryUI", "panel/btn_confirm");
        Talk();
        Assert.Equal(salary + 10, first.salary);
        Assert.False(GameHost.Shown("ClerkSalaryUI"));

        // Rename from the clerk's details: an empty name is refused, a banned word is masked.
        Press(List.btn_info);
        Transform bar = GameHost.UI<BaseUI>("ClerkInfoUI").transfrom.Find("CommonOptionBarUI/btnCon");
        string label = BaseSingle<ConfigManager>.GetInstance().gameTextDic["b_6"];
        Press(bar.Cast<Transform>().Single(t => t.gameObject.activeSelf && t.Find("Text").GetComponent<Text>().text == label).GetComponent<Button>());
        InputField input = GameHost.UI<BaseUI>("ClerkRenameUI").transfrom.Find("panel/inputCon/txt_name").GetComponent<InputField>();
        string name = first.name;
        input.text = "x";
        input.text = "";
        GameHost.Click("ClerkRenameUI", "panel/btn_confirm");
        Assert.True(GameHost.Shown("ClerkRenameUI"));
        Assert.Equal(name, first.name);
        input.text = "小笨蛋";
        GameHost.Click("ClerkRenameUI", "panel/btn_confirm");
        Assert.False(GameHost.Shown("ClerkRenameUI"));
        Assert.StartsWith("小", first.name);
        Assert.DoesNotContain("笨蛋", first.name);
        Assert.Equal(3, first.name.Length);
        GameHost.Click("ClerkInfoUI", "CommonOptionBarUI/btn_back");
        Press(List.btn_close);

        // Training, now that the department has a manager: without a textbook nothing can be used.
        Assert.Empty(BaseSingle<OfficeManager>.GetInstance().GetHasTextbookList());
        GameHost.Click("StoreOfficeHRUI", "btnCon/btn_Train");
        Row(RowOf(other));
        Press(List.btn_confirm);
        Assert.True(GameHost.Shown("ClerkTrainUI"));
        Transform train = GameHost.UI<BaseUI>("ClerkTrainUI").transfrom;
        Button trainBtn = train.Find("panel/btn_confirm").GetComponent<Button>();
        Assert.False(trainBtn.interactable);
        GameHost.Click("ClerkTrainUI", "CommonOptionBarUI/btn_back");
        Press(List.btn_close);
        Assert.Equal(0, GameHost.Game.TrainClerkCount);

        // Two copies of a textbook the clerk can still learn from (a design result adds them the
        // same way). Each try uses one; the roll fails once, then succeeds and raises the ability
        // the book names (by its value and the manager's bonus, up to the clerk's potential).
        OfficeManager office = BaseSingle<OfficeManager>.GetInstance();
        TextbookVO book = BaseSingle<ConfigManager>.GetInstance().textbookDic.Values.Where(b => b.CanUse(other))
            .OrderByDescending(b => ClerkFormulaUtility.Get培训成功机率(other, b)).First();
        var effect = (ProductEffectValueData_801)book.effect.effectValue;
        ClerkAbilityType ability = (ClerkAbilityType)effect.attType;
        int chance = ClerkFormulaUtility.Get培训成功机率(other, book);
        output.WriteLine("train " + book.name + " " + ability + " " + other.GetBaseAbility(ability) + "/" + other.GetPotential(ability) + " chance " + chance);
        Assert.InRange(chance, 1, 99);
        office.AddTextbook(book.id, 2);
        GameHost.Click("StoreOfficeHRUI", "btnCon/btn_Train");
        Row(RowOf(other));
        Press(List.btn_confirm);
        for (int n = 1; n <= 2; n++)
        {
            bool success = n == 2;
            int before = other.GetBaseAbility(ability);
            int room = other.GetPotential(ability) - before;
            // A seed whose first roll falls on the wanted side of the chance.
            int seed = Enumerable.Range(0, 1000).First(s =>
            {
                UnityEngine.Random.InitState(s);
                return UnityEngine.Random.Range(0, 100) < chance == success;
            });
            UnityEngine.Random.InitState(seed);
            Press(trainBtn);
            Assert.Equal(2 - n, office.GetTextbookCount(book.id));
            Assert.True(GameHost.Shown("ShowTrainResultUI"));
            Assert.Equal(success, GameHost.UI<BaseUI>("ShowTrainResultUI").transfrom.Find("Success").gameObject.activeSelf);
            Assert.True(EngineLoop.RunUntil(() => !GameHost.Shown("ShowTrainResultUI"), 1000));
            Assert.True(GameHost.Shown("ClerkTrainUI"));
            Assert.Equal(n, GameHost.Game.TrainClerkCount);
            int gain = success ? Math.Min(effect.addValue + ClerkFormulaUtility.Get经理培训加成(mgr), room) : 0;
            Assert.Equal(before + gain, other.GetBaseAbility(ability));
        }
        // Both copies are used up.
        Assert.DoesNotContain(book.id.ToString(), office.GetHasTextbookList());
        Assert.False(trainBtn.interactable);
        GameHost.Click("ClerkTrainUI", "CommonOptionBarUI/btn_back");
        Press(List.btn_close);

        // Promotion: only a clerk with full experience can be promoted; the other one gets a full
        // bar of experience (as a day's work gives it), and the level-up spends it.
        other.AddExp(other.MaxExp);
        Assert.True(other.CanLevelUp());
        GameHost.Click("StoreOfficeHRUI", "btnCon/btn_Promo");
        foreach (ClerkData clerk in new[] { first, second })
        {
            Row(RowOf(clerk));
            Assert.Equal(clerk.CanLevelUp(), List.btn_confirm.interactable);
        }
        int lv = other.lv;
        int exp = other.exp - other.MaxExp;
        Row(RowOf(other));
        Press(List.btn_confirm);
        Transform up = GameHost.UI<BaseUI>("ShowClerkLvUPUI").transfrom;
        Assert.True(EngineLoop.RunUntil(() => up.Find("panel/btn_confirm").gameObject.activeSelf, 2000));
        GameHost.Click(up, "panel/btn_confirm");
        Talk();
        Assert.Equal(lv + 1, other.lv);
        Assert.Equal(exp, other.exp);
        Assert.False(List.btn_confirm.interactable);
        Press(List.btn_close);

        // Firing: with one clerk besides the manager, no one may be fired (a dialog says so).
        GameHost.Click("StoreOfficeHRUI", "btnCon/btn_Fire");
        Assert.False(List.isShow);
        Assert.True(GameHost.Shown("DialogUI"));
        GameHost.Click("DialogUI", "panel/btn_confirm");
        BackToStore("StoreOfficeHRUI");
        ClerkData third = HireRecommended();
        EnterOfficeAgain();
        OpenDoor("人事部");

        // With a third, the manager still cannot be fired; the other leaves for the fire pay.
        GameHost.Click("StoreOfficeHRUI", "btnCon/btn_Fire");
        Assert.True(List.isShow);
        Row(RowOf(mgr));
        Assert.False(List.btn_confirm.interactable);
        Row(RowOf(other));
        int money = GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱);
        int pay = other.FirePay;
        Assert.True(pay > 0);
        Press(List.btn_confirm);
        GameHost.Click("DialogUI", "panel/btn_confirm");
        Talk();
        Assert.DoesNotContain(other, GameHost.Game.GetClerkDic().Values);
        Assert.Contains(third, GameHost.Game.GetClerkDic().Values);
        Assert.Equal(money - pay, GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        if (List.isShow)
        {
            Press(List.btn_close);
        }
        BackToStore("StoreOfficeHRUI");
        // Back in the store the day goes on with the two clerks left.
        int t = GameHost.Game.GameTime;
        Assert.True(RunStoreUntil(() => GameHost.Game.GameTime > t + 3600));
        Assert.Equal(2, GameHost.Game.GetClerkDic().Count);
    }

    /// <summary>The row index of a clerk on the shown clerk list's first page.</summary>
    static int RowOf(ClerkData clerk)
    {
        Transform con = List.transfrom.Find("itemCon");
        var rows = con.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
        for (int i = 0; i < rows.Count; i++)
        {
            if (rows[i].GetComponentsInChildren<Text>().Any(t => t.name == "txt_name" && t.text.Contains(clerk.name)))
            {
                return i;
            }
        }
        Assert.Fail(clerk.name + " is not listed:\n" + GameHost.Screen());
        return -1;
    }

    /// <summary>Closes the "new item" popups (ShowTipEffUI) the way a player taps them away.</summary>
    static void CloseTips()
    {
        for (int i = 0; i < 20 && GameHost.Shown("ShowTipEffUI"); i++)
        {
            GameHost.Frames(100);
            GameHost.Click("ShowTipEffUI", "btn");
        }
        Assert.False(GameHost.Shown("ShowTipEffUI"));
    }

    /// <summary>Names the first candidate of the department's manager list as its manager.</summary>
    static void SetManager(string ui)
    {
        GameHost.Click(ui, "managerCon/btn_set");
        Row(1);
        Press(List.btn_confirm);
        Talk();
    }

    [Fact]
    public void FinanceCardInASlotChangesWhatItNames()
    {
        OfficeWithManagers(2);
        OpenDoor("财务部");
        CloseTips();
        OfficeFinanceExecuteManager finance = BaseSingle<OfficeFinanceExecuteManager>.GetInstance();
        // The first cards (condition 0) came with the first visit.
        Assert.True(finance.HasFinanceCard(1));
        Assert.True(finance.HasFinanceCard(2));
        SetManager("StoreOfficeFinanceUI");
        Assert.Equal(1, finance.GetChangeFinanceCardCount());

        int value = 0;
        float rate = 1f;
        finance.Get签约商品消耗的铜币变化(ref value, ref rate);
        Assert.Equal(1f, rate, 3);

        // 合同印花税 (an income card) in the income slot.
        GameHost.Click("StoreOfficeFinanceUI", "itemCon/btn_SourceCard1");
        Assert.True(List.isShow);
        Press(List.btn_confirm);
        Talk();
        GameHost.Frames(150);
        Assert.False(GameHost.Shown("ShowFinanceCardDoneUI"));
        Assert.Equal(new[] { 1 }, finance.GetUseingSourceFCList());
        Assert.DoesNotContain(1, finance.GetFinanceCardList());
        value = 0;
        rate = 1f;
        finance.Get签约商品消耗的铜币变化(ref value, ref rate);
        Assert.Equal(0.9f, rate, 3);

        // No changes left today: the cost slot only gets the secretary's reminder.
        Assert.False(finance.CanChangeFinanceCard());
        GameHost.Click("StoreOfficeFinanceUI", "itemCon/btn_CostCard1");
        Assert.False(List.isShow);
        Talk();
        Assert.Empty(finance.GetUseingCostFCList());

        // The next morning refills the changes; 扩建许可证 goes in the cost slot.
        GameHost.Click("StoreOfficeFinanceUI", "CommonOptionBarUI/btn_back");
        LeaveOffice();
        int day = GameHost.Game.GameTime / 86400;
        Assert.True(RunStoreUntil(() => GameHost.Game.GameTime / 86400 > day && finance.CanChangeFinanceCard()));
        EnterOfficeAgain();
        OpenDoor("财务部");
        GameHost.Click("StoreOfficeFinanceUI", "itemCon/btn_CostCard1");
        Press(List.btn_confirm);
        Talk();
        GameHost.Frames(150);
        Assert.Equal(new[] { 2 }, finance.GetUseingCostFCList());
        value = 0;
        rate = 1f;
        finance.Get扩建楼层所需金钱的变化(ref value, ref rate);
        Assert.Equal(0.9f, rate, 3);
        BackToStore("StoreOfficeFinanceUI");
    }

    static int Products()
    {
        StoreOfficeData o = GameHost.Game.StoreOffice;
        return o.caseBlueprintDic.Values.Sum() + o.textBookDic.Values.Sum() + o.floorThemeList.Count;
    }

    [Fact]
    public void DesignGivesAProductAndABlueprintModifiesACase()
    {
        OfficeWithManagers(1);
        OfficeManager office = BaseSingle<OfficeManager>.GetInstance();
        OpenDoor("设计部");
        // The first visit brings the guide's blueprints (103 and 201).
        CloseTips();
        Assert.Equal(1, GameHost.Game.StoreOffice.caseBlueprintDic["103"]);
        SetManager("StoreOfficeDesignUI");

        int money = GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱);
        int products = Products();
        GameHost.Click("StoreOfficeDesignUI", "btnCon/btn_design");
        Transform ui = GameHost.UI<BaseUI>("ClerkDesignUI").transfrom;
        int cost = int.Parse(System.Text.RegularExpressions.Regex.Match(ui.Find("panel/costCon/txt_cost").GetComponent<Text>().text, @">(\d+)<").Groups[1].Value);
        Assert.Equal(GameHost.Config("clerkDesignCost"), cost);
        Press(ui.Find("panel/btn_begin").GetComponent<Button>());
        Talk();
        GameHost.Frames(250);
        Assert.False(GameHost.Shown("ClerkDesignUI"));
        StoreOfficeDesignData design = office.CurrDesignData;
        Assert.NotNull(design);
        Assert.Equal(GameHost.Config("clerkDesignTime"), design.CostDay);
        int due = design.StartTime + design.CostDay * 86400;
        Assert.Equal(money - cost, GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));

        // While it runs, the design button only tells how long is left.
        GameHost.Click("StoreOfficeDesignUI", "btnCon/btn_design");
        Assert.False(GameHost.Shown("ClerkDesignUI"));
        Talk();
        Assert.Same(design, office.CurrDesignData);

        // A later morning gives a theme, blueprint or textbook, or a failure.
        GameHost.Click("StoreOfficeDesignUI", "CommonOptionBarUI/btn_back");
        LeaveOffice();
        bool success = false, fail = false;
        Assert.True(RunStoreUntil(() =>
        {
            success |= GameHost.Shown("ShowDesignSuccessUI");
            fail |= GameHost.Shown("ShowDesignFailUI");
            return office.CurrDesignData == null && (success || fail) && !ClosePopupShown();
        }));
        Assert.NotEqual(success, fail);
        output.WriteLine("design " + (success ? "success " : "fail ") + (Products() - products));
        Assert.Equal(success, Products() > products);
        Assert.True(GameHost.Game.GamePassTime >= due);

        // The guide's shelf blueprint fitted to the first shelf, for its cost.
        EnterOfficeAgain();
        OpenDoor("设计部");
        GameHost.Click("StoreOfficeDesignUI", "btnCon/btn_modCase");
        Transform select = GameHost.UI<BaseUI>("CaseReformSelectUI").transfrom;
        StoreInsideCaseEntityData shelf = GameHost.Game.GetStoreFloorEtyList()[0].caseEtyList.First(c => c.HasCase() && c.sciDA.caseVO.isShelf);
        int index = GameHost.Game.GetStoreFloorEtyList()[0].caseEtyList.IndexOf(shelf);
        GameHost.Click(select, "panel/infoCon/CaseCon/item" + (index + 1));
        GameHost.Click(select, "panel/infoCon/CaseCon/item" + (index + 1));
        Assert.True(GameHost.Shown("CaseSetModUI"));
        Transform mod = GameHost.UI<BaseUI>("CaseSetModUI").transfrom;
        Transform content = mod.Find("panel/itemCon/content");
        Transform item = content.Cast<Transform>().Where(t => t.gameObject.activeSelf).First(t => t.GetComponentsInChildren<Text>().Any(x => x.text.Contains("热销图纸")));
        GameHost.Click(item, "");
        money = GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱);
        int mods = shelf.GetCaseModCount();
        // (The design above may have given more copies of it.)
        int copies = GameHost.Game.StoreOffice.caseBlueprintDic["103"];
        Press(mod.Find("panel/btn_confirm").GetComponent<Button>());
        GameHost.Frames(600);
        Assert.Equal(money - 300, GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        Assert.Equal(mods + 1, shelf.GetCaseModCount());
        Assert.Equal(copies - 1, GameHost.Game.StoreOffice.caseBlueprintDic.TryGetValue("103", out int left) ? left : 0);
        GameHost.Click("CaseSetModUI", "CommonOptionBarUI/btn_back");
        GameHost.Click("CaseReformSelectUI", "CommonOptionBarUI/btn_back");
        BackToStore("StoreOfficeDesignUI");
    }

    /// <summary>A sales manager opens more custom-combo slots, as many as the manager's restock ability gives.</summary>
    [Fact]
    public void SalesManagerOpensMoreComboSlots()
    {
        OfficeWithManagers(2);
        OpenDoor("销售部");
        Transform slots = GameHost.UI<BaseUI>("StoreOfficeSaleUI").transfrom.Find("btnCon");
        Assert.False(slots.Find("btn_combo2").GetComponent<Button>().interactable);
        SetManager("StoreOfficeSaleUI");
        Assert.True(BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席市场官, out ClerkData mgr));
        int open = ClerkFormulaUtility.Get销售经理能组合商品的总数(mgr);
        Assert.True(open >= 2);
        for (int i = 1; i <= 3; i++)
        {
            Assert.Equal(i <= open, slots.Find("btn_combo" + i).GetComponent<Button>().interactable);
            Assert.False(slots.Find("btn_combo" + i + "/state_noManager").gameObject.activeSelf);
        }
        // The second slot now opens the designer, with nothing chosen yet.
        GameHost.Click(slots, "btn_combo2");
        Assert.True(GameHost.Shown("PropsSaleModComboUI"));
        Transform designer = GameHost.UI<BaseUI>("PropsSaleModComboUI").transfrom;
        Assert.False(designer.Find("panel/btn_confirm").GetComponent<Button>().interactable);
        GameHost.ClickBack("PropsSaleModComboUI");
        BackToStore("StoreOfficeSaleUI");
    }

    /// <summary>Closes the department's screen and goes back to the store.</summary>
    static void BackToStore(string ui)
    {
        GameHost.Click(ui, "CommonOptionBarUI/btn_back");
        Assert.False(GameHost.Shown(ui));
        LeaveOffice();
    }

    static int Owned()
    {
        return GameHost.Game.GetStoreVisitorInfoDic().Values.Count(v => v.IsGet);
    }

    [Fact]
    public void PRAdvertisementFindsANewVisitorTypeOrNot()
    {
        OfficeWithManagers(3);
        OpenDoor("公关部");
        SetManager("StoreOfficePRUI");
        GameHost.Click("StoreOfficePRUI", "btnCon/btn_advertise");
        Assert.True(GameHost.Shown("StoreOfficePRRegionMapUI"));
        Transform map = GameHost.UI<BaseUI>("StoreOfficePRRegionMapUI").transfrom;
        Button confirm = map.Find("panel/btn_confirm").GetComponent<Button>();
        // A region with visitor types still to find (good reviews may also bring some in).
        var advList = BaseSingle<OfficeAdvExecuteManager>.GetInstance().GetAdvDataList();
        int r = advList.FindIndex(x => x.GetUnFindVisitorList().Count > 0);
        Assert.True(r >= 0);
        StoreOfficeAdvData adv = advList[r];
        GameHost.Click(map, "panel/mapCon/img_mapBG/content/regionCon/Region" + (r + 1));
        int unfound = adv.GetUnFindVisitorList().Count;
        Press(confirm);
        GameHost.Frames(50);

        // Raising the chance raises the coin cost; past the coins held the search cannot start.
        Transform setting = map.Find("panel/mapCon/img_mapBG/content/settingCon");
        Text cost = setting.Find("txt_cost").GetComponent<Text>();
        int coins = GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱);
        Assert.Equal("20", cost.text);
        while (int.Parse(cost.text) <= coins)
        {
            GameHost.Tap(setting.Find("btn_Plus"));
        }
        Assert.False(confirm.interactable);
        GameHost.Tap(setting.Find("btn_Minus"));
        Assert.True(confirm.interactable);
        int searchCost = int.Parse(cost.text);
        Press(confirm);
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("ConversationUI"), 500));
        Talk();
        Assert.True(adv.IsFinding);
        Assert.Equal(coins - searchCost, GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱));
        int rate = adv.SearchRate;
        output.WriteLine("rate " + rate + " cost " + searchCost);

        // The next morning tells whether one of the region's unfound types was found.
        var before = adv.GetUnFindVisitorList().Select(v => v.id).ToList();
        GameHost.Click("StoreOfficePRUI", "CommonOptionBarUI/btn_back");
        LeaveOffice();
        bool success = false, fail = false;
        Assert.True(RunStoreUntil(() =>
        {
            success |= GameHost.Shown("ShowFindVisitorSuccessUI");
            fail |= GameHost.Shown("ShowFindVisitorFailUI");
            return !adv.IsFinding && (success || fail) && !ClosePopupShown();
        }));
        Assert.NotEqual(success, fail);
        output.WriteLine("found " + success);
        if (fail)
        {
            return;
        }
        StoreVisitorInfoData found = before.Select(id => GameHost.Game.GetStoreVisitorInfoData(id)).First(v => v.IsGet);
        Assert.Equal(adv.RegionId, found.vVO.region);
        // Once the new type has come in, the PR department's visitor catalogue lists it.
        Assert.True(RunStoreUntil(() => !found.IsNew));
        EnterOfficeAgain();
        OpenDoor("公关部");
        GameHost.Click("StoreOfficePRUI", "btnCon/btn_targetVisitor");
        Transform info = GameHost.UI<BaseUI>("VisitorInfoUI").transfrom;
        Text name = info.Find("panel/txt_name").GetComponent<Text>();
        var names = new System.Collections.Generic.List<string>();
        for (int i = 0; i < Owned(); i++)
        {
            names.Add(name.text);
            GameHost.Click(info, "panel/pageCon/btn_nextPage");
        }
        Assert.Contains(found.vVO.name, names);
        GameHost.Click("VisitorInfoUI", "CommonOptionBarUI/btn_back");
        BackToStore("StoreOfficePRUI");
    }

    /// <summary>In the manager's office, picks the talent at pos and starts its research.</summary>
    static void StartTalent(string pos)
    {
        OpenDoor("经理室");
        int type = GameHost.Game.GetStoreTalentDic()[pos].tVO.type;
        GameHost.Click(GameHost.UI<BaseUI>("StoreOfficeTalentUI").transfrom, "itemCon/" + pos + "/TalentItemUI" + type + "(Clone)");
        GameHost.Click("StoreOfficeTalentUI", "infoCon/btn_confirm");
        // A second press while the button still shows starts nothing more.
        Press(GameHost.UI<BaseUI>("StoreOfficeTalentUI").transfrom.Find("infoCon/btn_confirm").GetComponent<Button>());
        GameHost.Frames(200);
        GameHost.Click("StoreOfficeTalentUI", "CommonOptionBarUI/btn_back");
    }

    /// <summary>Back from the office to the store.</summary>
    static void LeaveOffice()
    {
        GameHost.Click("StoreOfficeUI", "btn_out");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI") && !GameHost.Shown("BlackUI"), 1000));
    }

    void EnterOfficeAgain()
    {
        Assert.True(RunStoreUntil(() => !ClosePopupShown()));
        GameHost.Click("StoreUI", "btnCon/btn_talent");
        Assert.True(EngineLoop.RunUntil(() => Door("人事部") != null && !GameHost.Shown("BlackUI"), 1000));
        GameHost.Frames(50);
    }

    static bool ClosePopupShown()
    {
        foreach (RectTransform layer in new[] { UITools.BlackScreenLayer, UITools.PopLayer })
        {
            foreach (Transform pop in layer)
            {
                if (pop.gameObject.activeSelf && !pop.name.StartsWith("GuideUI") && !pop.name.StartsWith("BlackUI"))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A game whose departments can have managers, as the talent tree allows: research 招兵买马 (1a),
    /// then 经理制度 (2c) that it opens; back in the office with every department unlocked.
    /// </summary>
    void OfficeWithManagers(int slot)
    {
        EnterOffice(slot);
        StartTalent("1a");
        LeaveOffice();
        Assert.True(RunStoreUntil(() => GameHost.Game.GetStoreTalentDic()["2c"].isOpen));
        EnterOfficeAgain();
        StartTalent("2c");
        LeaveOffice();
        Assert.True(RunStoreUntil(() => GameHost.Game.HasGamePrefs("首席人才官_mgr")));
        EnterOfficeAgain();
    }

    [Fact]
    public void TalentResearchAppliesItsEffectAndOpensTheNextNodes()
    {
        EnterOffice(3);
        int max = GameHost.Game.MaxClerkCount;
        int points = GameHost.Game.UsedTalentPoint;
        StartTalent("1a");
        TalentData t = GameHost.Game.GetStoreTalentDic()["1a"];
        Assert.Same(t, GameHost.Game.CurrTalentData);
        Assert.Equal(points + 1, GameHost.Game.UsedTalentPoint);
        Assert.Equal(t.completeTime - 86400, t.completeTime - t.totalTime);
        Assert.False(GameHost.Game.GetStoreTalentDic()["2c"].isOpen);
        LeaveOffice();
        // The effect applies when the player closes the "research done" popup.
        Assert.True(RunStoreUntil(() => GameHost.Game.MaxClerkCount == max + 1));
        Assert.Null(GameHost.Game.CurrTalentData);
        Assert.True(GameHost.Game.GameTime >= t.completeTime);
        Assert.True(t.isActivity);
        Assert.Equal(max + 1, GameHost.Game.MaxClerkCount);
        Assert.True(GameHost.Game.GetStoreTalentDic()["2a"].isOpen);
        Assert.True(GameHost.Game.GetStoreTalentDic()["2c"].isOpen);
        Assert.False(GameHost.Game.GetStoreTalentDic()["3a"].isOpen);

        // The second node: its effect lets each department have a manager.
        EnterOfficeAgain();
        StartTalent("2c");
        LeaveOffice();
        Assert.True(RunStoreUntil(() => GameHost.Game.HasGamePrefs("首席设计师_mgr")));
        Assert.True(GameHost.Game.GetStoreTalentDic()["2c"].isActivity);
        Assert.Equal(max + 1, GameHost.Game.MaxClerkCount);
        // The office's doors now hint that their department has no manager yet.
        EnterOfficeAgain();
        Assert.True(Door("人事部").Find("mgrTip").gameObject.activeSelf);
        LeaveOffice();
    }

    /// <summary>Firing down to the last clerk turns the fire button off; after a new hire it is on again.</summary>
    [Fact]
    public void FireButtonIsOnAgainAfterANewHire()
    {
        GameHost.NewStoryGame(2, false);
        HireRecommended();
        EnterOfficeAgain();
        OpenDoor("人事部");
        GameHost.Click("StoreOfficeHRUI", "btnCon/btn_Fire");
        Row(0);
        Press(List.btn_confirm);
        GameHost.Click("DialogUI", "panel/btn_confirm");
        Talk();
        Assert.False(List.isShow);
        Assert.False(GameHost.Enabled("StoreOfficeHRUI", "btnCon/btn_Fire"));
        BackToStore("StoreOfficeHRUI");
        HireRecommended();
        EnterOfficeAgain();
        OpenDoor("人事部");
        GameHost.Click("StoreOfficeHRUI", "btnCon/btn_Fire");
        Assert.True(List.isShow);
        Press(List.btn_close);
        BackToStore("StoreOfficeHRUI");
    }

    /// <summary>The talent 团队出差 (3b, after 1a and 2a) opens the trip's member slots; a trip then takes a member.</summary>
    [Fact]
    public void TheTeamTalentOpensTheTripsMemberSlots()
    {
        EnterOffice(1);
        foreach (string pos in new[] { "1a", "2a", "3b" })
        {
            Assert.True(GameHost.Game.GetStoreTalentDic()[pos].isOpen);
            StartTalent(pos);
            LeaveOffice();
            Assert.True(RunStoreUntil(() => GameHost.Game.GetStoreTalentDic()[pos].isActivity && !ClosePopupShown()));
            if (pos != "3b")
            {
                EnterOfficeAgain();
            }
        }
        Assert.True(GameHost.Game.HasGamePrefs(StoreEffectType.发展路线_解锁火车站的团员位置.ToString()));

        // a leader, a member and a clerk who keeps the store; coins for two tickets
        HireRecommended();
        HireRecommended();
        GameHost.Game.AddStoreCurrency(StoreCurrencyType.铜钱, 100);
        GameHost.GoOut();
        GameHost.ClickBuilding(15);
        Transform station = GameHost.UI<BaseUI>("StationUI").transfrom;
        GameHost.Click(station, "stationScene/track1/btn");
        GameHost.Click(station, "infoPanel/btn_teamUP");
        Transform panel = GameHost.UI<BaseUI>("StationTeamUPUI").transfrom.Find("panel");
        Assert.False(panel.Find("memberCon/lock").gameObject.activeSelf);
        GameHost.Click(panel, "memberCon/content/leader");
        GameHost.Click(CommonSignNormalSizeListUI.Instance.btn_confirm.transform, "");
        GameHost.Click(panel, "memberCon/content/member1");
        GameHost.Click(CommonSignNormalSizeListUI.Instance.btn_confirm.transform, "");
        GameHost.Click(panel, "memberCon/budget");
        GameHost.Click(CommonSignSmallSizeListUI.Instance.btn_confirm.transform, "");
        GameHost.Click(panel, "btn_confirm");
        TeamtravelData trip = GameHost.Game.GameStation.travelDA;
        Assert.Single(trip.MemberList);
        Assert.NotEqual(trip.leaderId, trip.MemberList[0]);
        GameHost.ClosePopups();
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("City(Clone)") != null && !GameHost.Shown("BlackUI"), 500));
        GameHost.BackToStore();
    }

    /// <summary>A designed 人气图纸 (shelf goods' popularity) fits a shelf, for its coins.</summary>
    [Fact]
    public void ThePopularBlueprintFitsAShelf()
    {
        EnterOffice(1);
        // As a design's success gives it.
        BaseSingle<OfficeManager>.GetInstance().AddCaseBlueprint(3, 1);
        OpenDoor("设计部");
        CloseTips();
        GameHost.Click("StoreOfficeDesignUI", "btnCon/btn_modCase");
        Transform select = GameHost.UI<BaseUI>("CaseReformSelectUI").transfrom;
        StoreInsideCaseEntityData shelf = GameHost.Game.GetStoreFloorEtyList()[0].caseEtyList[0];
        GameHost.Click(select, "panel/infoCon/CaseCon/item1");
        GameHost.Click(select, "panel/infoCon/CaseCon/item1");
        Transform mod = GameHost.UI<BaseUI>("CaseSetModUI").transfrom;
        Transform item = mod.Find("panel/itemCon/content").Cast<Transform>().Where(t => t.gameObject.activeSelf).FirstOrDefault(t => t.GetComponentsInChildren<Text>().Any(x => x.text.Contains("人气图纸")));
        Assert.True(item != null, "no 人气图纸 for the shelf:\n" + GameHost.Screen());
        GameHost.Click(item, "");
        int coins = GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱);
        Press(mod.Find("panel/btn_confirm").GetComponent<Button>());
        GameHost.Frames(600);
        Assert.Equal(coins - 10, GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱));
        Assert.Equal(1, shelf.GetCaseModCount());
        Assert.Equal(0, GameHost.Game.StoreOffice.caseBlueprintDic.TryGetValue("3", out int left) ? left : 0);
        GameHost.Click("CaseSetModUI", "CommonOptionBarUI/btn_back");
        GameHost.Click("CaseReformSelectUI", "CommonOptionBarUI/btn_back");
        BackToStore("StoreOfficeDesignUI");
    }
}
