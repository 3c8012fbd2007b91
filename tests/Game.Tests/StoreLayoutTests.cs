using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreLayoutTests
{
    /// <summary>An empty slot takes a shelf from stock, a clerk builds it; replace and remove give the stock back; a display stand there warms the shelf beside it and prices up its own goods.</summary>
    [Fact]
    public void PlaceReplaceAndRemoveAShelf()
    {
        GameHost.NewStoryGame(2, false);
        Settle();
        StoreCaseInfoData wood = GameHost.Game.GetStoreCaseInfoDic()[1];
        Assert.Equal(5, wood.RemainCount);
        StoreInsideCaseEntityData slot = GameHost.Game.GetStoreFloorEtyList()[0].caseEtyList[1];
        Assert.False(slot.HasCase());

        // A tap selects the slot, a second tap opens the building list; its first entry is the shelf.
        Press(slot.itemUI);
        Press(slot.itemUI);
        Assert.Equal(wood, ChooseCase(0));
        Assert.True(slot.HasCase() && slot.IsBuilding);
        Assert.Equal(4, wood.RemainCount);
        Assert.True(Play(5000, () => !slot.IsBuilding));
        Assert.Equal(wood, slot.sciDA);

        // Replace: the info screen's switch button reopens the list; the old shelf goes back first.
        Press(slot.itemUI);
        Press(slot.itemUI);
        Assert.True(GameHost.Shown("StoreCaseInfoUI"));
        GameHost.Click("StoreCaseInfoUI", "panel/btn_switch");
        Assert.Equal(wood, ChooseCase(0));
        Assert.Equal(4, wood.RemainCount);
        Assert.True(Play(5000, () => !slot.IsBuilding));

        // Remove: the info screen's remove button clears the slot and the stock comes back.
        Press(slot.itemUI);
        Press(slot.itemUI);
        ClickOption(GameHost.UI<BaseUI>("StoreCaseInfoUI"), "b_39");
        Assert.False(slot.HasCase());
        Assert.Equal(5, wood.RemainCount);
        Assert.False(GameHost.Shown("StoreCaseInfoUI"));

        // A display stand in the slot adds a tenth to the heat of the shelf's products beside it (cola: 12 base, +1).
        StoreCaseBoxEntityData cola = GameHost.Game.GetStoreFloorEtyList()[0].caseEtyList[0].itemUI.boxItemList[1].scbEtyDA;
        int heat = cola.Heat;
        GameHost.Game.AddStoreProduct(new StoreProductData { type = StoreProductType.设施case, productID = 4, count = 1 });
        Press(slot.itemUI);
        Press(slot.itemUI);
        Assert.Equal(4, ChooseCase(1).id);
        Assert.True(Play(5000, () => !slot.IsBuilding));
        Assert.Equal(heat + 1, cola.Heat);

        // On the stand itself the price gains a tenth too (cola: 12, +1).
        int price = cola.Price;
        StoreCaseBoxItemUI stand = slot.itemUI.boxItemList[0];
        PutOnSaleProduct(stand, 2);
        Assert.Equal(2, stand.scbEtyDA.propsID);
        Assert.True(Play(3000, () => !stand.scbEtyDA.IsInBox));
        Assert.Equal(price + 1, stand.scbEtyDA.Price);
        Settle();
    }

    /// <summary>A harmless mistake: a front slot lists the counter, but with none left in stock it cannot be chosen.</summary>
    [Fact]
    public void ACaseWithNoStockLeftCannotBeBuilt()
    {
        GameHost.NewStoryGame(2, false);
        Settle();
        StoreCaseInfoData counter = GameHost.Game.GetStoreCaseInfoDic()[10];
        Assert.Equal(0, counter.RemainCount);
        StoreFrontCaseEntityData front = GameHost.Game.GetStoreFrontCaseEtyList().First(f => !f.HasCase());
        Button slot = front.itemUI.transfrom.Find("btn").GetComponent<Button>();
        GameHost.Click(slot.transform, "");
        GameHost.Click(slot.transform, "");
        Assert.True(CommonMultiNormalSizeListUI.Instance.isShow);
        StoreCaseBuildingListItemUI row = CommonMultiNormalSizeListUI.Instance.GetItemEntity<StoreCaseBuildingListItemUI>(0);
        Assert.Equal(counter, row.sciDA);
        Assert.True(row.transfrom.Find("img_lock").gameObject.activeSelf);
        Assert.False(CommonMultiNormalSizeListUI.Instance.btn_confirm.interactable);
        CommonMultiNormalSizeListUI.Instance.btn_close.onClick.Invoke();
        GameHost.Frames(30);
        Assert.False(CommonMultiNormalSizeListUI.Instance.isShow);
        Assert.False(front.HasCase());
        Assert.Equal(0, counter.RemainCount);
        GameHost.Click("StoreUI", "optionBar/CommonOptionBarUI/btn_back");
        Settle();
    }

    /// <summary>A signed product goes on an empty shelf box (moved from its old box) and is taken off again.</summary>
    [Fact]
    public void StockAndTakeOffAProduct()
    {
        GameHost.NewStoryGame(2, false);
        Settle();
        StoreInsideCaseEntityData shelf = GameHost.Game.GetStoreFloorEtyList()[0].caseEtyList[0];
        Assert.NotEmpty(shelf.propsComboList);
        StoreCaseBoxItemUI cola = shelf.itemUI.boxItemList[1];
        StoreCaseBoxItemUI empty = shelf.itemUI.boxItemList[2];
        Assert.Equal(2, cola.scbEtyDA.propsID);
        Assert.False(empty.scbEtyDA.HasProps());

        // Choosing cola moves it to the empty box.
        PutOnSaleProduct(empty, 2);
        Assert.Equal(2, empty.scbEtyDA.propsID);
        Assert.False(cola.scbEtyDA.HasProps());
        StorePropsInfoData colaInfo = GameHost.Game.GetStorePropsInfoData(2);
        Assert.True(colaInfo.IsOnSell);
        Assert.Equal("0,0,2", colaInfo.caseBoxPos);

        // The product's info screen takes it off the shelf.
        Assert.True(Play(3000, () => !empty.scbEtyDA.IsInBox));
        Press(empty);
        Press(empty);
        Assert.True(GameHost.Shown("StorePropsInfoUI"));
        ClickOption(GameHost.UI<BaseUI>("StorePropsInfoUI"), "b_12");
        Assert.False(empty.scbEtyDA.HasProps());
        Assert.False(colaInfo.IsOnSell);
        Assert.Empty(shelf.propsComboList);
        Settle();
    }

    /// <summary>The builder on the street takes the floor's cost; the floor is finished after its build time.</summary>
    [Fact]
    public void BuildANewFloor()
    {
        GameHost.NewStoryGame(2, false);
        Settle();
        int money = GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱);
        FloorInfoVO second = BaseSingle<ConfigManager>.GetInstance().GetFloorInfoVO(2);
        EnterStreet(10);
        ClickCard("建筑队");
        Assert.Contains("2F", GameHost.Screen());
        GameHost.Click("BuildNewFloorUI", "panel/btn_confirm");
        Assert.Equal(money - second.BuildCost, GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        List<StoreFloorEntityData> floors = GameHost.Game.GetStoreFloorEtyList();
        Assert.Equal(2, floors.Count);
        Assert.True(floors[1].IsBuilding);
        Assert.Equal(GameHost.Game.GamePassTime + second.BuildTime * 86400, floors[1].buildTime);

        // The builder's talk leads to the store view's building show, then back to the street.
        Assert.True(Play(500, () => GameHost.Shown("StoreViewUI")), GameHost.Screen());
        Assert.True(Play(2000, () => GameHost.Shown("StreetUI")), GameHost.Screen());
        GameHost.Click("StreetUI", "btn_out");
        ClickCity(11);
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI"), 500));
        int clerks = GameHost.Game.MaxClerkCount;
        int capacity = GameHost.Game.StoreBaseCapacity;
        int done = floors[1].buildTime;
        bool completed = false;
        EventDelegate onComplete = e => completed = true;
        EventManager.GetInstance().AddListener("FLOOR_BUILDING_COMPLETE", onComplete);
        Assert.True(Play(200000, () => completed), GameHost.Screen());
        EventManager.GetInstance().RemoveListener("FLOOR_BUILDING_COMPLETE", onComplete);
        Assert.False(floors[1].IsBuilding);
        Assert.True(GameHost.Game.GameTime >= done);
        // The floor's reward "1,1|3,50": one more clerk place and 50 more base capacity.
        Assert.Equal(clerks + 1, GameHost.Game.MaxClerkCount);
        Assert.Equal(capacity + 50, GameHost.Game.StoreBaseCapacity);

        // A harmless mistake: the third floor costs more than the store has, so it cannot be ordered.
        Assert.True(Play(2000, () => GameHost.Shown("StoreUI") && !GameHost.Shown("BlackUI") && !GameHost.Shown("ConversationUI")));
        money = GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱);
        Assert.True(money < BaseSingle<ConfigManager>.GetInstance().GetFloorInfoVO(3).BuildCost);
        EnterStreet(10);
        ClickCard("建筑队");
        Assert.Contains("3F", GameHost.Screen());
        Assert.False(GameHost.UI<BaseUI>("BuildNewFloorUI").transfrom.Find("panel/btn_confirm").GetComponent<Button>().interactable);
        Assert.Equal(2, floors.Count);
        Assert.Equal(money, GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        GameHost.Click("StreetUI", "btn_out");
        ClickCity(11);
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI") && !GameHost.Shown("BlackUI"), 500));
        Settle();
    }

    /// <summary>The store view's floor info sets, replaces and unsets an owned theme; the skin screen sets an unlocked skin.</summary>
    [Fact]
    public void SetAFloorThemeAndAStoreSkin()
    {
        GameHost.NewStoryGame(2, false);
        Settle();
        StoreFloorEntityData floor = GameHost.Game.GetStoreFloorEtyList()[0];
        List<string> owned = OfficeManager.GetInstance().GetHasFloorThemeList();
        Assert.Equal(new[] { "1", "2" }, owned);
        Assert.False(floor.HasTheme());

        Assert.True(GameHost.UI<BaseUI>("StoreUI").transfrom.Find("btnCon/btn_plan").GetComponent<Button>().interactable);
        GameHost.Click("StoreUI", "btnCon/btn_plan");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreViewUI") && !GameHost.Shown("BlackUI"), 500));

        // The floor's row, tapped twice, opens its info; the theme button opens the owned themes.
        Transform row = GameHost.UI<BaseUI>("StoreViewUI").transfrom.Find("floorLayer").GetChild(0);
        GameHost.Click(row, "");
        GameHost.Click(row, "");
        Assert.True(GameHost.Shown("StoreFloorInfoUI"));
        ClickOption(GameHost.UI<BaseUI>("StoreFloorInfoUI"), "b_61");
        Assert.True(GameHost.Shown("StoreSetFloorThemeUI"));
        GameHost.Click("StoreSetFloorThemeUI", "panel/btn_set");
        Assert.Equal(1, floor.themeID);
        GameHost.Click("StoreSetFloorThemeUI", "panel/btn_nextPage");
        GameHost.Click("StoreSetFloorThemeUI", "panel/btn_set");
        Assert.Equal(2, floor.themeID);
        // Setting a theme again redraws the view without opening the store's skins.
        Assert.False(GameHost.Shown("StoreSetSkinUI"));
        Assert.Equal(new[] { "1", "2" }, owned);
        GameHost.Click("StoreSetFloorThemeUI", "panel/btn_unset");
        Assert.False(floor.HasTheme());
        GameHost.ClickBack("StoreSetFloorThemeUI");
        GameHost.ClickBack("StoreFloorInfoUI");

        // A finished story (normal difficulty) unlocks the second skin; the building, tapped twice, opens the skins.
        EventData fin = new EventData("FIN_GAME");
        fin.SetParameter("type", 1);
        fin.SetParameter("diff", 2);
        fin.Send();
        Assert.Contains(2, BaseSingle<GlobalDataManager>.GetInstance().UnLockStoreSkinList);
        Transform building = GameHost.UI<BaseUI>("StoreViewUI").transfrom.Find("frontLayer");
        GameHost.Click(building, "");
        GameHost.Click(building, "");
        Assert.True(GameHost.Shown("StoreSetSkinUI"));
        Button set = GameHost.UI<BaseUI>("StoreSetSkinUI").transfrom.Find("panel/btn_set").GetComponent<Button>();
        Assert.False(set.interactable);
        GameHost.Click("StoreSetSkinUI", "panel/btn_nextPage");
        Assert.True(set.interactable);
        GameHost.Click("StoreSetSkinUI", "panel/btn_set");
        Assert.Equal(2, GameHost.Game.UseingStoreSkin);
        Assert.False(GameHost.Shown("StoreSetSkinUI"));
        // The third skin is still locked: it cannot be set.
        GameHost.Click(building, "");
        GameHost.Click("StoreSetSkinUI", "panel/btn_nextPage");
        Assert.False(set.interactable);
        GameHost.ClickBack("StoreSetSkinUI");

        GameHost.Click("StoreViewFloorUI", "btn_out");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI") && !GameHost.Shown("BlackUI"), 500));
        Settle();
    }

    /// <summary>A product's combo book lists every combo with it, and on its second tab those within reach.</summary>
    [Fact]
    public void TheComboBookListsAProductsCombos()
    {
        GameHost.NewStoryGame(2, false);
        Settle();
        StoreCaseBoxItemUI chips = GameHost.Game.GetStoreFloorEtyList()[0].caseEtyList[0].itemUI.boxItemList[0];
        Assert.Equal(1, chips.scbEtyDA.propsID);
        int withChips = BaseSingle<PropsComboManager>.GetInstance().propsComboDic.Values.Count(c => c.comboIDList.Contains(1));
        Assert.True(withChips > 1);

        // A tap selects the box; the option bar's combo button opens the book.
        Press(chips);
        ClickOption(GameHost.UI<BaseUI>("StoreUI"), "b_11");
        Assert.True(GameHost.Shown("PropsComboDicUI"));
        Transform rows = GameHost.UI<BaseUI>("PropsComboDicUI").transfrom.Find("panel/itemCon");
        Assert.Equal(withChips, rows.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        // Only chips with cola is within reach: cola is the only other signed product.
        GameHost.Click("PropsComboDicUI", "panel/btnCon/btn_type2");
        Assert.Equal(1, rows.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        Assert.Contains("可乐", GameHost.Screen());
        GameHost.ClickBack("PropsComboDicUI");
        Settle();
    }

    /// <summary>A shelf's products are saved as a preset, applied again to the shelf, and the preset removed.</summary>
    [Fact]
    public void SaveApplyAndRemoveAShelfPreset()
    {
        GameHost.NewStoryGame(2, false);
        Settle();
        StoreInsideCaseEntityData shelf = GameHost.Game.GetStoreFloorEtyList()[0].caseEtyList[0];
        List<int> onShelf = shelf.GetOnSellProps();
        Assert.Equal(new[] { 1, 2, -1 }, onShelf);
        PropsShelfRegisterData first = GameHost.Game.GetPropsShelfRegisterList()[0];
        Assert.False(first.IsCreated);

        // The selected shelf's register button; the first preset is selected and takes the shelf's products.
        Press(shelf.itemUI);
        ClickOption(GameHost.UI<BaseUI>("StoreUI"), "b_33");
        Assert.True(GameHost.Shown("PropsShelfRegisterUI"));
        ClickOptionText(GameHost.UI<BaseUI>("PropsShelfRegisterUI"), "保存货架目录");
        Assert.True(first.IsCreated);
        Assert.Equal(onShelf, first.propsList);
        GameHost.ClickBack("PropsShelfRegisterUI");
        GameHost.Click("StoreUI", "optionBar/CommonOptionBarUI/btn_back");

        // Cola comes off the shelf; applying the preset puts it back in its box.
        StoreCaseBoxItemUI cola = shelf.itemUI.boxItemList[1];
        Press(cola);
        Press(cola);
        ClickOption(GameHost.UI<BaseUI>("StorePropsInfoUI"), "b_12");
        Assert.False(GameHost.Game.GetStorePropsInfoData(2).IsOnSell);
        Press(shelf.itemUI);
        ClickOption(GameHost.UI<BaseUI>("StoreUI"), "b_33");
        GameHost.Click("PropsShelfRegisterUI", "panel/btn_confirm");
        Assert.False(GameHost.Shown("PropsShelfRegisterUI"));
        Assert.Equal(onShelf, shelf.GetOnSellProps());
        Assert.True(GameHost.Game.GetStorePropsInfoData(2).IsOnSell);

        // The register's remove button empties the preset.
        Press(shelf.itemUI);
        ClickOption(GameHost.UI<BaseUI>("StoreUI"), "b_33");
        ClickOption(GameHost.UI<BaseUI>("PropsShelfRegisterUI"), "b_36");
        Assert.False(first.IsCreated);
        GameHost.ClickBack("PropsShelfRegisterUI");
        GameHost.Click("StoreUI", "optionBar/CommonOptionBarUI/btn_back");
        Settle();
    }

    /// <summary>The sales office designs a custom combo of two products and an effect for its cost, then removes it.</summary>
    [Fact]
    public void DesignAndRemoveACustomCombo()
    {
        OpenSalesOffice(500);
        Assert.Empty(OfficeManager.GetInstance().GetDiyPropsComboList());
        // Without a sales manager only the first slot can design; the second waits for one.
        Transform slots = GameHost.UI<BaseUI>("StoreOfficeSaleUI").transfrom.Find("btnCon");
        Assert.True(slots.Find("btn_combo1").GetComponent<Button>().interactable);
        Assert.False(slots.Find("btn_combo2").GetComponent<Button>().interactable);
        Assert.True(slots.Find("btn_combo2/state_noManager").gameObject.activeSelf);

        // The first slot opens the designer: two products, then an effect, then confirm.
        GameHost.Click(GameHost.UI<BaseUI>("StoreOfficeSaleUI").transfrom, "btnCon/btn_combo1");
        Assert.True(GameHost.Shown("PropsSaleModComboUI"));
        GameHost.Click("PropsSaleModComboUI", "panel/infoCon/item1");
        int first = PickSmallListRow(2).id;
        GameHost.Click("PropsSaleModComboUI", "panel/infoCon/item2");
        int second = PickSmallListRow(3).id;
        GameHost.Click("PropsSaleModComboUI", "panel/infoCon/effect");
        PropsComboEffectVO eff = (PropsComboEffectVO)PickSmallListRow(-1);
        Assert.NotEqual(first, second);
        Assert.True(GameHost.UI<BaseUI>("PropsSaleModComboUI").transfrom.Find("panel/btn_confirm").GetComponent<Button>().interactable);
        int before = GameHost.Game.GetStoreCurrency(eff.cost.type);
        GameHost.Click("PropsSaleModComboUI", "panel/btn_confirm");
        Assert.Equal(before - eff.cost.value, GameHost.Game.GetStoreCurrency(eff.cost.type));
        PropsComboVO made = Assert.Single(OfficeManager.GetInstance().GetDiyPropsComboList());
        Assert.Equal(new[] { first, second }.OrderBy(x => x), made.comboIDList);
        // The result closes by itself after a few seconds.
        Assert.True(GameHost.Shown("ShowModComboDoneUI"));
        Assert.True(EngineLoop.RunUntil(() => !GameHost.Shown("ShowModComboDoneUI"), 1000));

        // The slot now shows the combo; its remove button takes it away.
        GameHost.Click(GameHost.UI<BaseUI>("StoreOfficeSaleUI").transfrom, "btnCon/btn_combo1");
        GameHost.Click("PropsSaleModComboUI", "panel/btn_remove");
        Assert.Empty(OfficeManager.GetInstance().GetDiyPropsComboList());
        GameHost.Click("StoreOfficeUI", "btn_out");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI") && !GameHost.Shown("BlackUI"), 1000));
        Settle();
    }

    /// <summary>
    /// A new game's sales office. Chips and cola already combine, so a third product is signed first:
    /// chocolate at the wholesale market's first supplier, for coins the store has earned.
    /// </summary>
    private static void OpenSalesOffice(int earnedCoins)
    {
        GameHost.NewStoryGame(2, false);
        Settle();
        GameHost.Game.AddStoreCurrency(StoreCurrencyType.铜钱, earnedCoins);
        EnterStreet(13);
        GameHost.Click(GameHost.UI<BaseUI>("StreetUI").transfrom.Find("npcCon").GetChild(0), "");
        Transform chocolate = GameHost.UI<BaseUI>("SupplierUI").transfrom.Find("panel/propsCon/scrView/itemCon").Cast<Transform>()
            .First(t => t.gameObject.activeSelf && t.Find("txt_name").GetComponent<Text>().text.Contains("巧克力"));
        GameHost.Click(chocolate, "");
        GameHost.Click("SupplierUI", "panel/propsCon/btn_sign");
        Assert.True(Play(1000, () => !GameHost.Shown("ShowSignProcessingUI") && !GameHost.Shown("ConversationUI") && !GameHost.Shown("SignSupplierDoneUI")));
        Assert.True(GameHost.Game.GetStorePropsInfoData(3).IsSign);
        GameHost.BackToStore();

        GameHost.Click("StoreUI", "btnCon/btn_talent");
        Assert.True(EngineLoop.RunUntil(() => !GameHost.Shown("BlackUI"), 500));
        Transform door = UITools.SceneLayer.Cast<Transform>().First(t => t.name == "StoreOfficeDoorUI(Clone)" && t.gameObject.activeSelf && t.Find("txt_name").GetComponent<Text>().text == "销售部");
        GameHost.Click(door, "");
        Assert.True(GameHost.Shown("StoreOfficeSaleUI"));
    }

    /// <summary>Picks the shown row of the open small list whose data has this id (-1: the first row) and confirms; returns its data.</summary>
    private static BaseVO PickSmallListRow(int id)
    {
        Assert.True(CommonSignSmallSizeListUI.Instance.isShow);
        PropsSaleModComboSelectItemUI row = Enumerable.Range(0, 9).Select(i => CommonSignSmallSizeListUI.Instance.GetItemEntity<PropsSaleModComboSelectItemUI>(i))
            .First(r => r.isShow && (id == -1 || r.vo.id == id));
        row.gameObject.GetComponent<Button>().onClick.Invoke();
        GameHost.Frames(5);
        Assert.True(CommonSignSmallSizeListUI.Instance.btn_confirm.interactable);
        CommonSignSmallSizeListUI.Instance.btn_confirm.onClick.Invoke();
        GameHost.Frames(30);
        return row.vo;
    }

    /// <summary>The store's go-out button, the city, then the street of a scene.</summary>
    private static void EnterStreet(int sceneId)
    {
        GameHost.Click("StoreUI", "btnCon/btn_goOut");
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("City(Clone)") != null && !GameHost.Shown("BlackUI"), 500));
        ClickCity(sceneId);
        Assert.True(GameHost.Shown("StreetUI"), GameHost.Screen());
    }

    /// <summary>A press on the city building whose title sprite is the scene's id.</summary>
    private static void ClickCity(int sceneId)
    {
        Transform layer = GameObject.Find("City(Clone)/mainLayer").transform;
        Transform title = layer.Cast<Transform>().First(t => t.gameObject.activeSelf && t.name == "buildingTitle(Clone)"
            && t.GetComponent<SpriteRenderer>().sprite != null && t.GetComponent<SpriteRenderer>().sprite.name == sceneId.ToString());
        title.gameObject.SendMessage("OnMouseDown");
        GameHost.Frames(30);
    }

    /// <summary>A tap on the street's card that shows this name.</summary>
    private static void ClickCard(string name)
    {
        Transform npcCon = GameHost.UI<BaseUI>("StreetUI").transfrom.Find("npcCon");
        Transform card = npcCon.Cast<Transform>().FirstOrDefault(t => t.gameObject.activeSelf && t.Find("txt_nickname").GetComponent<Text>().text == name);
        Assert.True(card != null, "no card " + name + ":\n" + GameHost.Screen());
        GameHost.Click(card, "");
    }

    /// <summary>Pop-ups that come up while the store runs and the button a player answers each with.</summary>
    private static readonly string[][] Answers =
    {
        new[] { "NewsUI", "btn" },
        new[] { "ConversationUI", "UI_mask" },
        new[] { "ShowNewVisitorUI", "panel/btn_confirm" },
        new[] { "ShowRelationLVUPUI", "panel/btn_confirm" },
        new[] { "DialogUI", "panel/btn_confirm" },
        new[] { "PurchaseListUI", "panel/btn_confirm" },
        new[] { "ShowNewFloorTipsUI", "btn" },
        new[] { "StoryTalkCoverUI", "btn_skip" },
        new[] { "ShowGetStoryTaskUI", "panel/btn_confirm" },
        new[] { "ShowNewSceneUI", "panel/btn_confirm" },
        new[] { "ShowTipEffUI", "btn" },
        new[] { "SignSupplierDoneUI", "panel/btn_confirm" },
        new[] { "ShowProfitRecordUI", "panel/btn" },
    };

    /// <summary>Runs frames as a player who answers each pop-up with its own button, until done.</summary>
    private static bool Play(int frames, Func<bool> until)
    {
        for (int i = 0; i < frames; i += 10)
        {
            if (until())
            {
                return true;
            }
            string[] answer = Array.Find(Answers, a => GameHost.Shown(a[0]));
            if (answer != null)
            {
                GameHost.Click(answer[0], answer[1]);
            }
            else if (GameHost.Shown("DailyUI3") && GameHost.UI<BaseUI>("DailyUI3").transfrom.Find("panel/btn_next").gameObject.activeInHierarchy)
            {
                GameHost.Click("DailyUI3", "panel/btn_next");
            }
            GameHost.Frames(10);
        }
        return until();
    }

    /// <summary>Picks the entry at index in the open building list and confirms; returns its case.</summary>
    private static StoreCaseInfoData ChooseCase(int index)
    {
        Assert.True(CommonMultiNormalSizeListUI.Instance.isShow);
        StoreCaseBuildingListItemUI item = CommonMultiNormalSizeListUI.Instance.GetItemEntity<StoreCaseBuildingListItemUI>(index);
        item.gameObject.GetComponent<Button>().onClick.Invoke();
        GameHost.Frames(5);
        StoreCaseInfoData picked = item.sciDA;
        Assert.True(CommonMultiNormalSizeListUI.Instance.btn_confirm.interactable);
        CommonMultiNormalSizeListUI.Instance.btn_confirm.onClick.Invoke();
        GameHost.Frames(30);
        return picked;
    }

    /// <summary>Taps the box open and chooses the product from the list's second tab (the products on sale, of which the store has two).</summary>
    private static void PutOnSaleProduct(StoreCaseBoxItemUI box, int propsId)
    {
        Press(box);
        Press(box);
        Assert.True(CommonPropsListUI.Instance.isShow);
        CommonPropsListUI.Instance.GetTab(1).onClick.Invoke();
        StorePropsListItemUI item = Enumerable.Range(0, 2).Select(i => CommonPropsListUI.Instance.GetItemEntity<StorePropsListItemUI>(i)).First(x => x.pVO.id == propsId);
        item.gameObject.GetComponent<Button>().onClick.Invoke();
        CommonPropsListUI.Instance.btn_confirm.onClick.Invoke();
        GameHost.Frames(30);
    }

    /// <summary>Clicks the shown option-bar button of a screen whose caption is the game text key.</summary>
    private static void ClickOption(BaseUI ui, string key)
    {
        ClickOptionText(ui, BaseSingle<ConfigManager>.GetInstance().gameTextDic[key]);
    }

    /// <summary>Clicks the shown option-bar button of a screen with this caption.</summary>
    private static void ClickOptionText(BaseUI ui, string text)
    {
        foreach (Button b in ui.transfrom.GetComponentsInChildren<Button>())
        {
            Transform t = b.transform.parent;
            if (t != null && t.name == "btnCon" && b.gameObject.activeInHierarchy && b.GetComponentInChildren<Text>().text == text)
            {
                b.onClick.Invoke();
                GameHost.Frames(30);
                return;
            }
        }
        Assert.Fail("no option " + text + " on " + ui.gameObject.name + ":\n" + GameHost.Screen());
    }

    /// <summary>Answers the pop-ups shown (as a player does before anything else), so none is left behind.</summary>
    private static void Settle()
    {
        Assert.True(Play(500, () => Array.TrueForAll(Answers, a => !GameHost.Shown(a[0]))), GameHost.Screen());
    }

    /// <summary>A tap on a store object (case slot, shelf box, front slot): its own button.</summary>
    private static void Press(BaseUI item)
    {
        item.transfrom.GetComponent<Button>().onClick.Invoke();
        GameHost.Frames(10);
    }

    /// <summary>The door, bought at the furniture shop, is built in a front slot and removed again; the stock comes back.</summary>
    [Fact]
    public void BuildAndRemoveTheFrontDoor()
    {
        GameHost.NewStoryGame(2, false);
        Settle();
        GameHost.BuyCase("大门");
        Settle();
        StoreCaseInfoData door = GameHost.Game.GetStoreCaseInfoDic()[12];
        Assert.Equal(1, door.RemainCount);
        StoreFrontCaseEntityData front = GameHost.Game.GetStoreFrontCaseEtyList().First(f => !f.HasCase());
        Transform slot = front.itemUI.transfrom.Find("btn");
        GameHost.Click(slot, "");
        GameHost.Click(slot, "");
        int row = Enumerable.Range(0, 2).First(i => CommonMultiNormalSizeListUI.Instance.GetItemEntity<StoreCaseBuildingListItemUI>(i).sciDA == door);
        Assert.Equal(door, ChooseCase(row));
        Assert.True(Play(5000, () => !front.IsBuilding));
        Assert.Equal(door, front.sciDA);

        GameHost.Click(slot, "");
        GameHost.Click(slot, "");
        ClickOption(GameHost.UI<BaseUI>("StoreCaseInfoUI"), "b_39");
        Assert.False(front.HasCase());
        Assert.Equal(1, door.RemainCount);
        Settle();
    }

    /// <summary>Once another skin is set, the default skin (owned from the start) can be set again.</summary>
    [Fact]
    public void SetTheDefaultSkinBack()
    {
        GameHost.NewStoryGame(2, false);
        Settle();
        // A finished story (normal difficulty) unlocks the second skin.
        EventData fin = new EventData("FIN_GAME");
        fin.SetParameter("type", 1);
        fin.SetParameter("diff", 2);
        fin.Send();
        GameHost.Click("StoreUI", "btnCon/btn_plan");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreViewUI") && !GameHost.Shown("BlackUI"), 500));
        Transform building = GameHost.UI<BaseUI>("StoreViewUI").transfrom.Find("frontLayer");
        GameHost.Click(building, "");
        GameHost.Click(building, "");
        GameHost.Click("StoreSetSkinUI", "panel/btn_nextPage");
        GameHost.Click("StoreSetSkinUI", "panel/btn_set");
        Assert.Equal(2, GameHost.Game.UseingStoreSkin);

        // The skins open at the one in use; the page before it is the default, and it can be set.
        GameHost.Click(building, "");
        GameHost.Click("StoreSetSkinUI", "panel/btn_prePage");
        GameHost.Click("StoreSetSkinUI", "panel/btn_set");
        Assert.Equal(1, GameHost.Game.UseingStoreSkin);

        GameHost.Click("StoreViewFloorUI", "btn_out");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI") && !GameHost.Shown("BlackUI"), 500));
        Settle();
    }

    /// <summary>Custom-combo effects cost coins: the list shows a price the store's coins cover, and confirm takes coins, not cash.</summary>
    [Fact]
    public void CustomComboEffectsCostCoins()
    {
        // Just the chocolate's coins: the store keeps its starting ones.
        OpenSalesOffice(200);
        GameHost.Click(GameHost.UI<BaseUI>("StoreOfficeSaleUI").transfrom, "btnCon/btn_combo1");
        GameHost.Click("PropsSaleModComboUI", "panel/infoCon/item1");
        PickSmallListRow(2);
        GameHost.Click("PropsSaleModComboUI", "panel/infoCon/item2");
        PickSmallListRow(3);
        GameHost.Click("PropsSaleModComboUI", "panel/infoCon/effect");
        PropsSaleModComboSelectItemUI first = CommonSignSmallSizeListUI.Instance.GetItemEntity<PropsSaleModComboSelectItemUI>(0);
        Assert.StartsWith("<color=#ffffff>", first.transfrom.Find("txt_price").GetComponent<Text>().text);
        PropsComboEffectVO eff = (PropsComboEffectVO)PickSmallListRow(-1);
        int coins = GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱);
        int money = GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱);
        GameHost.Click("PropsSaleModComboUI", "panel/btn_confirm");
        Assert.Equal(coins - eff.cost.value, GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱));
        Assert.Equal(money, GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        Assert.True(EngineLoop.RunUntil(() => !GameHost.Shown("ShowModComboDoneUI"), 1000));
        GameHost.Click("StoreOfficeUI", "btn_out");
        Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI") && !GameHost.Shown("BlackUI"), 1000));
        Settle();
    }
}
