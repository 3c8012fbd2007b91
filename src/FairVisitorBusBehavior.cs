/*
 * The concrete visitor-bus behavior. On entry it shows a countdown tip and subscribes to game-time
 * changes. When the arrival time comes, the bus drives to x 0, drops its passengers one every 0.25
 * seconds through the manager, waits about a second, drives to x 550 and returns itself to the
 * manager. The countdown runs on the game-time event, while motion and unloading run in the
 * per-frame fun.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FairVisitorBusBehavior : BaseFairVisitorBusBehavior
{
	public FairVisitorBusBehavior()
	{
        type = FairVisitorBusBehaviorType.visitorBus;
	}

    private float underInterval;

    private RectTransform tipUI;
    private Text txt;
    /// <summary>
    /// 到达游乐园时间
    /// </summary>
    private int comeTime;
    public override void EnterBehavior(FairVisitorBusEntity _busEty)
    {
        base.EnterBehavior(_busEty);
        // Arrival is 3600 game-time units after entry. The initial tip shows 60, matching 3600
        // divided by the 60 used in the countdown below.
        comeTime = BaseSingle<GameManager>.GetInstance().GamePassTime + 3600;
        tipUI = StoreEntityTipsUI.GetTipEntity("TipsFairWarn");
        tipUI.SetParent(busEty.mgr.storeUI.tipsLayer.transform);
        tipUI.anchoredPosition = new Vector2(-246, -550);
        tipUI.localScale = Vector3.one;

        Transform transform = tipUI.Find("obj");
        transform = transform.Find("bg");
        txt = UIUtility.GetComponentByChild<Text>(transform, "txt_tips");
        string tips = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_4"];
        tips = tips.Replace("[value]", "60");
        txt.text = tips;

        BaseSingle<GameManager>.GetInstance().onGameTimeChange.AddListener(OnGameTimeChangeHandle);
        // The bus stays idle until the time handler starts its move.
        fun = null;
    }

    private void OnGameTimeChangeHandle(EventData e)
    {
        // Remaining time, shown rounded up in units of 60. Example: 90 left shows ceil(1.5) = 2.
        int time = comeTime - BaseSingle<GameManager>.GetInstance().GamePassTime;
        if (time <= 0)
        {
            // The move starts and the tip is recycled. The passenger list is fetched now, and the
            // listener is removed so this branch runs only once.
            MoveToPos(0, ReachCallBack);
            StoreEntityTipsUI.RecoveryTipEntity(tipUI);
            txt = null;

            BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_trackHorn");
            busEty.data.visitor = BaseSingle<FairManager>.GetInstance().GetFairBusVisitorList();
            BaseSingle<GameManager>.GetInstance().onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
        }
        else
        {
            string tips = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_4"];
            tips = tips.Replace("[value]", Mathf.CeilToInt(time / 60f).ToString());
            txt.text = tips;
        }
    }

    private void ReachCallBack()
    {
        underInterval = 0;
        fun = UnderThePassenger;
    }

    private void UnderThePassenger()
    {
        underInterval += Time.deltaTime;

        if (underInterval >= 0.25f)
        {
            // Subtracting the interval instead of zeroing carries a long frame's excess into the
            // next interval.
            underInterval -= 0.25f;
            int count = busEty.data.visitor.Count;
            if (count <= 0)
            {
                // underInterval is not reset here, so WaitToLeave's one second counts on from the
                // leftover, which is under 0.25.
                fun = WaitToLeave;
                return;
            }
            int rand = UnityEngine.Random.Range(0, count);
            string str = busEty.data.visitor[rand];
            busEty.data.visitor.RemoveAt(rand);
            // Each entry is "a,b". The first number is passed as the store index and the second as
            // the visitor type.
            string[] strs = str.Split(new char[] { ',' });
            busEty.mgr.CreateBusVisitor(int.Parse(strs[0]), int.Parse(strs[1]));
        }
    }

    private void WaitToLeave()
    {
        underInterval += Time.deltaTime;

        if (underInterval >= 1)
        {
            // MoveToPos replaces fun with MoveFun, so this call happens only once.
            MoveToPos(550, LeaveCallBack);
        }
    }

    private void LeaveCallBack()
    {
        // The manager unhooks the bus's Update and cleans it up, which exits this behavior and
        // returns it to the pool.
        busEty.Recovery();
    }
}
