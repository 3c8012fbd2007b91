/*
 * Shows a singleton list for picking a case type to build at a clicked case slot. ShowList takes
 * the case size and floor from the caller's UI type, opens the list, and sends PAUSE_GAME.
 * HideList sends PLAY_GAME. InitData puts each case that has stock into the tab for its subtype.
 * An item is locked, and confirm is disabled, unless CanBuildingCase passes, which checks size
 * match, remaining count and the per-floor limit. New markers come from game prefs and are cleared
 * as each item is rendered.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreCaseBuildingListUI : CaseListUI<StoreCaseBuildingListItemUI>
{
    //singleton
    private static StoreCaseBuildingListUI _Instance;
    public static StoreCaseBuildingListUI Instance {
        get {
            if(_Instance == null) {
                _Instance = new StoreCaseBuildingListUI ();
                _Instance.HideList ();
            }
            return _Instance;
        }
    }

    private CaseSizeType currSize;
    private int currFloor;

    public static void ShowStoreCaseBuildingListUI(BaseUI caseUI, CaseType type = CaseType.货架)
    {
        // When novice conversation 6 is shown, opening the list waits until ConversationUI hides.
        if (!BaseSingle<NoviceManager>.GetInstance ().ShowNoviceConv (6))
        {
            Instance.ShowList (caseUI, type);
        }
        else
        {
            ConversationUI.OnHide.AddListener ((EventData e) => {
            	Instance.ShowList (caseUI, type);
            });
            }
    }

    protected override void RenderUIText ()
    {
        base.RenderUIText ();
            
        listTitle = configMgr.gameTextDic["16_30"];
        listDesc = configMgr.gameTextDic["16_31"];
        listTips = "";
    }

    public void ShowList(BaseUI caseUI, CaseType type = CaseType.货架)
    {
        // For any other caseUI, the size stays n and currFloor keeps its previous value.
        currSize = CaseSizeType.n;
        if (caseUI is StoreCaseItemUI)
        {
            currSize = CaseSizeType.n;

            StoreCaseItemUI scItemUI = caseUI as StoreCaseItemUI;
            currFloor = scItemUI.sicEtyDA.floorIndex;
        }
        else if (caseUI is StoreFrontCaseItemUI)
        {
            currSize = CaseSizeType.s;

            // Front cases use floor -1 in the per-floor count.
            currFloor = -1;
        }

        // listType is set before base.ShowList and is then applied as the tab.
        listType = (int)type;
        base.ShowList ();

        SetListType (listType);
        EventData eData = new EventData ("PAUSE_GAME");
        eData.SetParameter ("ui", listUI);
        eData.Send ();
        eData.CleanUp ();
    }

    public override void HideList ()
    {
        base.HideList ();

        EventData eData = new EventData ("PLAY_GAME");
        eData.SetParameter ("ui", listUI);
        eData.Send ();
        eData.CleanUp ();
    }

    protected override void InitData ()
    {
        List<StoreCaseInfoData> list = new List<StoreCaseInfoData>(BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoDic().Values);
        List<BaseVO> storeList;
        foreach (StoreCaseInfoData sciDA in list)
        {
            storeList = GetList(sciDA.caseVO.subtype);
            // GetList runs for every case, but only cases with storeCount above zero are added.
            if (sciDA.storeCount > 0)
            {
                storeList.Add(sciDA);
            }
        }
    }

    protected override void SetListType(int index) {
        base.SetListType (index);
        CheckNewCaseWithType ();
    }

    protected override void RenderItem (StoreCaseBuildingListItemUI item, BaseVO data)
    {
        base.RenderItem(item, data);
        StoreCaseInfoData sciDA = data as StoreCaseInfoData;
        if (BaseSingle<GameManager>.GetInstance().HasGamePrefs(sciDA.NewName))
        {
            item.SetNew(true);
            // Removing the pref means the new mark shows only the first time the item is rendered.
            BaseSingle<GameManager>.GetInstance().RemoveGamePrefs(sciDA.NewName);
            }
        else
        {
            item.SetNew(false);
            }

        item.SetLock(!CanBuildingCase(sciDA));
        }

    protected override void SetSelectItem (StoreCaseBuildingListItemUI item)
    {
        base.SetSelectItem (item);

        // Confirm is enabled only when something is selected and it can be built.
        if (selectItem != null && CanBuildingCase(item.sciDA))
        {
            listUI.btn_confirm.interactable = true;
            }
        else
        {
            listUI.btn_confirm.interactable = false;
            }
        }

    /// <summary>
    /// Tabs 1 to 3 map to tip indices 0 to 2. A tab is marked when any of its cases still has its
    /// new pref.
    /// </summary>
    private void CheckNewCaseWithType()
    {
        GameManager gInstance = GameManager.GetInstance();
        List<BaseVO> dataList = GetList(1);
        bool isHas = false;
        foreach (StoreCaseInfoData sciDA in dataList)
        {
            if (gInstance.HasGamePrefs(sciDA.NewName))
            {
                isHas = true;
                break;
                }
            }
        SetTabNewTip(0, isHas);

        dataList = GetList(2);
        isHas = false;
        foreach (StoreCaseInfoData sciDA in dataList)
        {
            if (gInstance.HasGamePrefs(sciDA.NewName))
            {
                isHas = true;
                break;
                }
            }
        SetTabNewTip(1, isHas);

        dataList = GetList(3);
        isHas = false;
        foreach (StoreCaseInfoData sciDA in dataList)
        {
            if (gInstance.HasGamePrefs(sciDA.NewName))
            {
                isHas = true;
                break;
            }
        }
        SetTabNewTip(2, isHas);
        }

    //是否能够建造
    private bool CanBuildingCase(StoreCaseInfoData sciDA)
    {
        // The size is compared as the enum name, so currSize s must equal the case's size string
        // "s".
        if (currSize.ToString() != sciDA.caseVO.size)
        {
            return false;
        }

        if (sciDA.RemainCount <= 0)
        {
            return false;
        }

        //楼层数量上限
        if (sciDA.caseVO.maxCount > 0 && 
            MyStoreManager.GetInstance().GetStoreCaseCountInFloor(currFloor, sciDA.id) >= sciDA.caseVO.maxCount)
        {
            return false;
        }

        return true;
    }
}
