/*
 * Keeps a pool of slot icons that show either a visitor's portrait or a clerk's head image.
 * GetNewEntity reuses a pooled item before it instantiates the prefab from Resources.
 * RecoveryEntity hides an item and parks it under the pool layer so it can be handed out again.
 * Each SetData overload swaps the sprite and resizes the image to the sprite's native size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreCaseVisitorSlotItemUI : BaseUI
{
    private static List<StoreCaseVisitorSlotItemUI> poolItemList = new List<StoreCaseVisitorSlotItemUI>();
    public static StoreCaseVisitorSlotItemUI GetNewEntity()
    {
        StoreCaseVisitorSlotItemUI result;
        if (poolItemList.Count > 0)
        {
            // Taking index 0 and appending on recovery makes reuse first-in, first-out.
            result = poolItemList[0];
            poolItemList.RemoveAt(0);
        }
        else
        {
            var obj = (GameObject)(Object.Instantiate(Resources.Load<GameObject>("UI/StoreCaseVisitorSlotItemUI")));
            result = new StoreCaseVisitorSlotItemUI(obj);
        }

        return result;
    }

    public static void RecoveryEntity(StoreCaseVisitorSlotItemUI item)
    {
        item.HideUI();
        item.SetParent(UITools.PoolLayer);
        poolItemList.Add(item);
    }

    public StoreCaseVisitorSlotItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        img = GetComponentByChild<Image>("Image");
    }

    UnityEngine.UI.Image img;
    public void SetData(StoreVisitorEntityData etyDA)
    {
        img.sprite = Resources.Load<Sprite>("Image/Npc/" + etyDA.sviDA.vVO.icon);
        img.SetNativeSize();
    }

    public void SetData(ClerkData clerkDA)
    {
        img.sprite = Resources.Load<Sprite>("Image/Clerk/" + clerkDA.headAssets);
        img.SetNativeSize();
    }

    public override void HideUI()
    {
        base.HideUI();
    }
}
