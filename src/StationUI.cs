/*
 * Builds a station screen from four track slots under "stationScene", fills them from
 * StationManager's station list, and shows an info panel beside whichever slot the player clicks.
 * InitUI creates the slot wrappers and wires their clicks once. ShowUI refreshes the slots, clears
 * the selection and creates an option bar, which HideUI hands back through
 * UITools.RecoveryUIEntity. The selection lives in selectItem and changes only through
 * SetSelectItem, which fills and places the info panel. The back button sends an enter-scene event
 * for "City", hides this screen and switches the background music.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class StationUI : BaseCustomUI
{
    public const string UIName = "StationUI";

    private StationInfoUI infoUI;
    private CommonOptionBarUI opBarUI;
    private List<StationItemUI> itemList;
    private StationItemUI selectItem;

    private string panelText;
    public StationUI(GameObject _assets)
        : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform trans1 = base.GetComponentByChild<RectTransform>("stationScene");
        itemList = new List<StationItemUI>();
        // Slots are fixed at four children named track1 to track4, and the position switch in
        // SetSelectItem assumes this same order.
        for (int i = 1; i <= 4; i++)
        {
            GameObject obj = trans1.Find("track" + i).gameObject;
            var itemUI = new StationItemUI(obj);
            itemList.Add(itemUI);
            // Click handlers are wired here, once per slot, rather than in ShowUI, so repeated
            // show and hide cycles do not stack them.
            AddItemClickListener(itemUI);
        }

        infoUI = new StationInfoUI(transfrom.Find("infoPanel").gameObject);
        infoUI.HideUI();
    }


    protected override void RenderUIText()
    {
        base.RenderUIText();

        // Cached so ShowUI can pass it to the option bar as its tip when the bar is created.
        panelText = configMgr.gameTextDic["21_1"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        RenderPanel();
        infoUI.InitTravelData();

        // The null check keeps one bar per showing; HideUI recovers it and nulls the field, so the
        // next ShowUI builds a new one.
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetTip(panelText);
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }

        // The guide is hidden while this screen is open, and HideUI shows it again only if gameMgr
        // still reports a guide.
        if (gameMgr.CurrGuideData != null)
        {
            uiMgr.HideUI(GuideUI.UIName);
        }

        foreach (var ui in itemList)
        {
            ui.ShowUI();
        }
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        if (gameMgr.HasGuide() == true)
        {
            uiMgr.ShowUI(GuideUI.UIName, UITools.PopLayer);
        }

        foreach (var ui in itemList)
        {
            ui.HideUI();
        }
    }

    void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        EventData eData = new EventData(EventConst.ENTER_SCENE);
        eData.SetParameter("name", "City");
        eData.Send();
        uiMgr.HideUI(StationUI.UIName);
        musicMgr.StopBacksound();
        musicMgr.PlayFadeBacksound("bgm_03_mapAndAllSceneTheme", true);
    }

    void RenderPanel()
    {
        List<StationInfoData> dataList = StationManager.Instance.GetStationList();

        // With fewer stations than slots, e.g. 2 stations, slots 0 and 1 get data and slots 2 and
        // 3 are cleared; stations beyond the fourth are not shown.
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i < dataList.Count)
            {
                itemList[i].SetData(dataList[i]);
            }
            else 
            {
                itemList[i].CleanInfo();
            }
        }

        // Starts every showing with nothing selected, so the info panel stays hidden until a slot
        // is clicked.
        SetSelectItem(null);
    }

    void SetSelectItem(StationItemUI item)
    {
        // Clicking the slot that is already selected does nothing; there is no toggle back to no
        // selection.
        if (selectItem == item)
        {
            return;
        }

        if (selectItem != null)
        {
            selectItem.SetSelect(false);
        }

        selectItem = item;

        if (selectItem != null)
        {
            selectItem.SetSelect(true);
            infoUI.ShowUI();
            infoUI.SetData(selectItem.siDA);

            // The info panel is placed by slot index, stepping down about 250 units in y per slot;
            // e.g. slot 2 gives (143, -46). The default arm covers any index outside 0 to 3,
            // including -1 when the item is not in itemList.
            int index = itemList.IndexOf(item);
            Vector2 vec2;
            switch (index)
            {
                case 0:
                    vec2 = new Vector2(143, 452);
                    break;
                case 1:
                    vec2 = new Vector2(143, 205);
                    break;
                case 2:
                    vec2 = new Vector2(143, -46);
                    break;
                case 3:
                    vec2 = new Vector2(143, -297);
                    break;
                default:
                    vec2 = new Vector2(143, 426);
                    break;
            }

            infoUI.transfrom.anchoredPosition = vec2;

        }
        else
        {
            infoUI.HideUI();
        }
    }

    void AddItemClickListener(StationItemUI ui)
    {
        ui.OnClick.AddListener((e) =>
        {
            SetSelectItem(ui);
        });
    }
}
