/*
 * Keeps one slot item view per visitor and one per clerk under this view's transform, keyed by the
 * data object, so a repeated add creates nothing and a removal finds the exact view. Items come
 * from StoreCaseVisitorSlotItemUI.GetNewEntity and go back through RecoveryEntity. After CleanUp
 * both dictionaries are null, so the Remove methods return false.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreCaseVisitorSlotUI : BaseUI
{
    /// <summary>
    /// Keyed by the data objects themselves; a visitor and a clerk never share a dictionary.
    /// </summary>
    Dictionary<StoreVisitorEntityData, StoreCaseVisitorSlotItemUI> visitorDic;
    Dictionary<ClerkData, StoreCaseVisitorSlotItemUI> clerkDic;

    public static StoreCaseVisitorSlotUI GetNewEntity()
    {
        GameObject ass = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StoreCaseVisitorSlotUI"));
        return new StoreCaseVisitorSlotUI(ass);
    }
    public StoreCaseVisitorSlotUI(GameObject _assets) : base(_assets) { }


    protected override void InitUI()
    {
        base.InitUI();
        visitorDic = new Dictionary<StoreVisitorEntityData, StoreCaseVisitorSlotItemUI>();
        clerkDic = new Dictionary<ClerkData, StoreCaseVisitorSlotItemUI>();
    }

    public void AddVisitor(StoreVisitorEntityData etyDA)
    {
        // A key already present is ignored, so adding the same visitor twice leaves one view. A
        // null key throws from ContainsKey.
        if (visitorDic.ContainsKey(etyDA) == false)
        {
            var itemUI = StoreCaseVisitorSlotItemUI.GetNewEntity();
            itemUI.SetParent(transfrom);
            itemUI.SetData(etyDA);
            itemUI.ShowUI();
            visitorDic.Add(etyDA, itemUI);
        }
    }

    public void AddClerk(ClerkData clerkDA)
    {
        if (clerkDic.ContainsKey(clerkDA) == false)
        {
            var itemUI = StoreCaseVisitorSlotItemUI.GetNewEntity();
            itemUI.SetParent(transfrom);
            itemUI.SetData(clerkDA);
            itemUI.ShowUI();
            clerkDic.Add(clerkDA, itemUI);
        }
    }

    public bool RemoveVisitor(StoreVisitorEntityData etyDA)
    {
        // The null check lets removal be called after CleanUp. The method returns true only when a
        // view was recycled.
        if (this.visitorDic != null && visitorDic.TryGetValue(etyDA, out StoreCaseVisitorSlotItemUI ui))
        {
            StoreCaseVisitorSlotItemUI.RecoveryEntity(ui);
            visitorDic.Remove(etyDA);
            return true;
        }
        return false;
    }

    public bool RemoveClerk(ClerkData clerkDA)
    {
        if (this.clerkDic != null && clerkDic.TryGetValue(clerkDA, out StoreCaseVisitorSlotItemUI ui))
        {
            StoreCaseVisitorSlotItemUI.RecoveryEntity(ui);
            clerkDic.Remove(clerkDA);
            return true;
        }
        return false;
    }

    public override void CleanUp()
    {
        // Remaining views are recycled, not destroyed, and the dictionaries are nulled, after
        // which AddVisitor and AddClerk would throw.
        foreach (var item in visitorDic.Values)
        {
            StoreCaseVisitorSlotItemUI.RecoveryEntity(item);
        }
        visitorDic.Clear();
        visitorDic = null;
        foreach (var item in clerkDic.Values)
        {
            StoreCaseVisitorSlotItemUI.RecoveryEntity(item);
        }
        clerkDic.Clear();
        clerkDic = null;
        base.CleanUp();
    }
}
