/*
 * Queues newly earned honors and shows them one at a time, each for eight seconds of unscaled
 * time. A single static GameRunner calls RunnerHandle. When no action is pending, it dequeues the
 * next honor and shows it; otherwise it waits to hide the current one. When the queue is empty,
 * the runner stops and GAME_HONOR_COUNT_CHANGE is sent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class HonorGainUI : BaseUI
{
	private static HonorGainUI Instance;

	public const string UIName = "HonorGainUI";

	private static Queue<int> idList = new Queue<int>();
	
	private Text txt_name;
	private AchievementItemUI itemUI;
	
	private static GameRunner _runner;
	private static GameRunner runner{
		get{
			if(_runner == null){
				// Created lazily with RunnerHandle as its callback.
				_runner = new GameRunner(RunnerHandle, 0f, 0f);
			}
			return _runner;
		}
	}

	private static float time;
	private static System.Action fun;
	private static void RunnerHandle(float t)
	{
		if(fun == null){
			CheckHasNewHonor();
		}else{
			fun();
		}
	}

	public static void AddNewHonor(int id)
	{
		idList.Enqueue(id);
		// Every enqueue starts the runner, and the runner stops itself again once the queue has
		// drained.
		runner.Start ();
	}

	private static void CheckHasNewHonor()
	{
		if(idList.Count > 0){
			HonorVO hvo = configMgr.GetHonorVO(idList.Dequeue());
			uiMgr.ShowUI(UIName, UITools.BlackScreenLayer.parent);
			// Instance is set in InitUI, so this relies on the view having been built by the time
			// it is shown.
			Instance.itemUI.SetData(hvo);
			Instance.txt_name.text = hvo.name;
			fun = WaitToHide;
			// Unscaled time keeps the eight-second display counting down even while the game is
			// paused or slowed.
			time = Time.unscaledTime + 8f;
		}else{
			runner.Stop();
			eventMgr.Send("GAME_HONOR_COUNT_CHANGE");
		}
	}

	private static void WaitToHide()
	{
		if(Time.unscaledTime >= time){
			uiMgr.HideUI(UIName);
			// Clearing fun makes the next tick go back to the queue.
			fun = null;
		}
	}
	
	public HonorGainUI(GameObject _assets) : base(_assets)
	{
	
	}

	protected override void InitUI()
	{
		base.InitUI ();
		
		Transform panel = transfrom.Find("panel");
		itemUI = AchievementItemUI.GetNewEntity();
		itemUI.SetParent(panel.Find("HonorItemUI"));
		itemUI.transfrom.anchoredPosition = Vector2.zero;
		itemUI.transfrom.localScale = Vector3.one;

		txt_name = panel.Find("txt_name").GetComponent<Text>();

		Instance = this;
	}
}
