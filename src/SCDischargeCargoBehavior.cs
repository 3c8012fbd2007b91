using UnityEngine;

/// <summary>
/// Unloads an arrived truck: walks out to the truck on the street, fills a progress bar for the
/// clerk's unloading time, then reports DISCHARGE_CARGO_COMPLETE (the truck manager moves the
/// cargo into stock) and walks back in.
/// </summary>
public class SCDischargeCargoBehavior : BaseStoreClerkBehavior
{
    private StoreTruckEntityData occupyTruck;
    private SliderUI sldUI;
    private float dischargeTime;
    private float processTime;

    public SCDischargeCargoBehavior()
    {
        type = StoreClerkBehaviorType.dischargeCargo;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        MyStoreManager manager = BaseSingle<MyStoreManager>.GetInstance();
        if (manager.arriveTruckList.Count > 0)
        {
            // One clerk per truck: the truck leaves the arrived list while it is being unloaded.
            occupyTruck = manager.arriveTruckList[0];
            manager.arriveTruckList.RemoveAt(0);
            if (clerkEty.layerIndex != 6)
            {
                MoveToBackstage(MoveToStreetCallBack);
            }
            else
            {
                MoveToStreetCallBack();
            }
        }
        else
        {
            ClerkFree();
        }
    }

    public override void ExitBehavior()
    {
        if (occupyTruck != null)
        {
            // Unloading broke off: the truck goes back to the front of the arrived list, if it
            // is still in the street, for the next carrier.
            MyStoreManager manager = BaseSingle<MyStoreManager>.GetInstance();
            if (manager.existenceTruckList.Contains(occupyTruck) && !manager.arriveTruckList.Contains(occupyTruck))
            {
                manager.arriveTruckList.Insert(0, occupyTruck);
                BaseSingle<EventManager>.GetInstance().Send("TRUCK_ARRIVE");
            }
            occupyTruck = null;
        }
        if (sldUI != null)
        {
            UITools.RecoveryUIEntity(sldUI);
            sldUI = null;
        }
        base.ExitBehavior();
    }

    /// <summary>
    /// 走到街上的卡车旁
    /// </summary>
    private void MoveToStreetCallBack()
    {
        clerkEty.ChangeLayer(-1, 6);
        MoveToPos(80f, MoveToTruckCallBack);
    }

    private void MoveToTruckCallBack()
    {
        if (sldUI == null)
        {
            sldUI = SliderUI.GetNewEntity();
            sldUI.SetParent(clerkEty.transform);
            sldUI.transfrom.anchoredPosition = new Vector2(0, 130);
            ((Transform)sldUI.transfrom).SetAsFirstSibling();
        }
        sldUI.SetProgress(0);
        dischargeTime = ClerkFormulaUtility.StoreClerkDischargeCargoTime(clerkEty.clerkDA);
        processTime = 0;
        clerkEty.ShowTalk(3);
        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_build");
        fun = DischargeCargo;
    }

    /// <summary>
    /// 卸货
    /// </summary>
    private void DischargeCargo()
    {
        processTime += Time.deltaTime;
        if (processTime >= dischargeTime)
        {
            // Cleared before the event so ExitBehavior does not hand the truck back.
            occupyTruck = null;
            UITools.RecoveryUIEntity(sldUI);
            sldUI = null;

            clerkEty.AddExpWithId(5);
            if (!clerkEty.clerkDA.IsTired)
            {
                clerkEty.MinusHp(5);
            }
            BaseSingle<EventManager>.GetInstance().Send("DISCHARGE_CARGO_COMPLETE");
            MoveToPos(440f, MoveBackCallBack);
        }
        else
        {
            sldUI.SetProgress(processTime / dischargeTime);
        }
    }

    /// <summary>
    /// 回到店里
    /// </summary>
    private void MoveBackCallBack()
    {
        clerkEty.ChangeLayer(-1, 0);
        ClerkFree();
    }
}
