/*
 * Presents a fixed row of four effect slots, taken from child objects eff1 to eff4, and tracks
 * which one is selected. Either SetData overload lays out the slots from a case's blueprint slot
 * count: it shows each slot so its button listens and marks the rest as locked. The panel
 * subscribes to every slot's OnClick. A click, or a call to SeSetSelectIndex, goes through
 * SetSelectItem, which moves the highlight and raises OnSelect. SetClickActive turns that
 * subscription on or off, and turning it off also clears every highlight.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用的模板效果描述选择UI
/// </summary> 
public class CommonModCaseEffUI : BaseCustomUI
{

    #region 实例对象，初始化
    public static CommonModCaseEffUI GetNewEntity() {

        return new CommonModCaseEffUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/CommonModCaseEffUI")));
    }

    protected EventDispatcher<EventData /*void*/> onSelectDispatcher;//选择单个准则事件
    public EventDispatcher<EventData /*void*/> OnSelect {
        get {
            if (onSelectDispatcher == null) {
                onSelectDispatcher = new EventDispatcher<EventData>();
            }
            return onSelectDispatcher;
        }
    }

    public CommonModCaseEffUI(GameObject _assets) : base(_assets) { }
    #endregion
    /// <summary>
    /// Number of usable slots from the last SetData; SeSetSelectIndex refuses indices at or beyond
    /// it.
    /// </summary>
    private int slotCount;
    private List<CommonModCaseEffItemUI> itemList;
    private CommonModCaseEffItemUI selectItem;

    protected override void InitUI() {
        base.InitUI();

        itemList = new List<CommonModCaseEffItemUI>();
        for (int i = 1; i <= 4; i++) {
            var item = new CommonModCaseEffItemUI(transfrom.Find("eff" + i).gameObject);
            // Child names are one-based while index is zero-based, so eff1 gets index 0.
            item.index = i - 1;
            itemList.Add(item);
        }
    }

    protected override void AddListener() {
        foreach (var item in itemList) {
            AddItemListener(item);
        }
    }

    protected override void RemoveListener() {
        foreach (var item in itemList) {
            item.OnClick.RemoveAllListener();
            // Only the highlight is cleared; selectItem still refers to the last chosen slot, so
            // GetSelectItem keeps returning it.
            item.SetSelect(false);
        }
    }
    /// <summary>
    /// 设置数据1（布局）
    /// </summary>
    public void SetData(StoreCaseInfoData sciDA) {
        slotCount = sciDA.caseVO.blueprintSlot;
        for (int i = 0; i < itemList.Count; i++) {
            itemList[i].ShowUI();
            // With blueprintSlot 2, slots 0 and 1 get the c_13 text numbered 1 and 2, and slots 2
            // and 3 become locked.
            if (i < slotCount) {
                itemList[i].SetData(configMgr.gameTextDic["c_13"].Replace("[index]", (i + 1).ToString()));
            }
            else {
                itemList[i].SetNull();
            }
        }
    }

    /// <summary>
    /// 设置数据2（已布局）
    /// </summary>
    public void SetData(StoreBaseCaseEntityData scEtyDA) {
        List<CaseBlueprintVO> tlist = scEtyDA.modVOList;
        slotCount = scEtyDA.sciDA.caseVO.blueprintSlot;
        int modCount = tlist.Count;
        for (int i = 0; i < itemList.Count; i++) {
            itemList[i].ShowUI();
            if (i < slotCount) {
                // Installed blueprints fill the open slots in list order. With 3 open slots and 1
                // blueprint, slot 0 shows its effect text, slots 1 and 2 show the c_14 text, and
                // slot 3 is locked.
                if (i < modCount) {
                    itemList[i].SetData(tlist[i].showEffText);
                }
                else {
                    itemList[i].SetData(configMgr.gameTextDic["c_14"]);
                }
            }
            else {
                itemList[i].SetNull();
            }
        }
    }

    #region item选择操作
    private void AddItemListener(CommonModCaseEffItemUI item) {
        item.OnClick.AddListener((e) => {
            SetSelectItem(item);
        });
    }

    /// <summary>
    /// Locked slots cannot be chosen this way, which matches their non-interactable buttons.
    /// </summary>
    public void SeSetSelectIndex(int index) {
        if (index < slotCount) {
            SetSelectItem(itemList[index]);
        }
    }

    private void SetSelectItem(CommonModCaseEffItemUI item) {
        if (selectItem != null) {
            selectItem.SetSelect(false);
        }
        selectItem = item;
        // OnSelect fires even when the same slot is chosen again, and the event has no payload, so
        // listeners read the choice through GetSelectItem.
        if (selectItem != null) {
            selectItem.SetSelect(true);
            if (onSelectDispatcher != null) {
                onSelectDispatcher.Dispatcher(null);
            }
        }
    }

    public CommonModCaseEffItemUI GetSelectItem() {
        return selectItem;
    }
    #endregion

    public void SetClickActive(bool boo) {
        if (boo) {
            AddListener();
        }
        else {
            RemoveListener();
        }
    }
}
