/*
 * Drives the truck along the street to the store front. Each frame moves it right by moveSpeed
 * times frame time. When x reaches 0 it is clamped there, the arrival message is shown, the
 * truck's data is registered as arrived, TRUCK_ARRIVE is sent, and the truck is switched to wait.
 * The horn plays once on entry.
 */
using UnityEngine;

/// <summary>
/// 卡车进入行为
/// </summary>
public class STComeBehavior : BaseStoreTruckBehavior
{
    public STComeBehavior()
    {
        type = StoreTruckBehaviorType.come;
    }

    public override void EnterBehavior(StoreTruckEntity _truckEty)
    {
        base.EnterBehavior(_truckEty);

        fun = MoveToStore;
        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_trackHorn");
    }

    public override void ExitBehavior()
    {
        base.ExitBehavior();
    }

    private void MoveToStore()
    {
        Vector2 pos = truckEty.transform.anchoredPosition;
        pos.x += Time.deltaTime * truckEty.moveSpeed;
        // From the spawn x of -550 at speed 200, arrival takes about 2.75 seconds of frames.
        if (pos.x >= 0)
        {
            pos.x = 0;
            // 说1货送到了
            truckEty.ShowTalk(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_6"]);
            // 添加到到达卡车列表
            BaseSingle<MyStoreManager>.GetInstance().arriveTruckList.Add(truckEty.data);
            // 通知新到货物
            BaseSingle<EventManager>.GetInstance().Send("TRUCK_ARRIVE");
            // 设置行为类型
            truckEty.ChangeBehavior(StoreTruckBehaviorType.wait);

            // 弹出新手卡片
            BaseSingle<NoviceManager>.GetInstance().ShowNoviceConvSP(103);
            BaseSingle<NoviceManager>.GetInstance().ShowNoviceConvSP(104);
            // The clamped position is not written back; the truck keeps its last position below 0.
            return;
        }
        else
        {
            truckEty.transform.anchoredPosition = pos;
        }
    }
}
