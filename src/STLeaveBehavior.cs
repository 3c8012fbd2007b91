/*
 * Drives the truck right each frame until x reaches 550, then asks the truck to recover itself.
 * Recovery cleans up the truck and this behavior, so nothing runs after that call.
 */
using UnityEngine;

/// <summary>
/// 卡车离开行为
/// </summary>
public class STLeaveBehavior : BaseStoreTruckBehavior
{
    public STLeaveBehavior()
    {
        type = StoreTruckBehaviorType.leave;
    }

    public override void EnterBehavior(StoreTruckEntity _truckEty)
    {
        base.EnterBehavior(_truckEty);

        fun = MoveToLeave;
    }

    public override void ExitBehavior()
    {
        base.ExitBehavior();
    }

    private void MoveToLeave()
    {
        Vector2 pos = truckEty.transform.anchoredPosition;
        pos.x += Time.deltaTime * truckEty.moveSpeed;
        if (pos.x >= 550)
        {
            pos.x = 550;
            // 回收
            truckEty.Recovery();

            // Returns right away because the truck has been cleaned up and truckEty is now null.
            return;
        }
        else
        {
            truckEty.transform.anchoredPosition = pos;
        }
    }
}
