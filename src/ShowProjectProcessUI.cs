using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short project-progress banner that hides itself after two seconds of real time.
/// </summary>
public class ShowProjectProcessUI : BaseUI
{
	//========= 静态变量 ===========

	private static ShowProjectProcessUI Instance;

	private static EventDispatcher<EventData> onCompleteDispatcher;


    
	//====== 布局 ========

	public const string UIName = "ShowProjectProcessUI";

	private ProjectTaskInfoUI taskInfoUI;
	private GameRunner runner;
	private float time;
	//======== 静态函数 =========

	public static void ShowShowProjectProcessUI()
	{
		UIManager.GetInstance().ShowUI(UIName,UITools.PopLayer);
	}

	/// <summary>
	/// 完成
	/// </summary>
	/// <value>The on complete.</value>
	public static EventDispatcher<EventData> OnComplete
	{
		get
		{
			if (onCompleteDispatcher == null)
			{
				onCompleteDispatcher = new EventDispatcher<EventData>();
			}
			return onCompleteDispatcher;
		}
	}
	//========== 构造与析构 =================
	public ShowProjectProcessUI(GameObject _assets) : base(_assets)
	{
	}

	//============ 重载函数 =============

	protected override void InitUI()
	{
		base.InitUI();

		taskInfoUI = new ProjectTaskInfoUI(transfrom.Find("taskInfo").gameObject);

		// The runner drives RunnerHandle every tick after Start in ShowUI.
		runner = new GameRunner(RunnerHandle, 0, 0);

	}
	public override void ShowUI()
	{
		base.ShowUI();

		taskInfoUI.ShowUI();
		RenderPanel();

		// Resets the countdown on every show so the banner always lasts two seconds.
		time = 2;
		runner.Start();
	}
	public override void HideUI()
	{
		base.HideUI();

		// The countdown stops with the banner; ShowUI starts it again.
		runner.Stop();
		taskInfoUI.HideUI();
	}

	/// <summary>
	/// 渲染界面
	/// </summary>
	private void RenderPanel()
	{
		GameProjectData proData = GameManager.GetInstance().GameProject;
		taskInfoUI.SetData(proData.piVO);
	}

	private void RunnerHandle(float t)
	{
		// Unscaled delta keeps counting while the game is paused.
		time-=Time.unscaledDeltaTime;
		if(time <= 0)
		{

			// This fires once per show, on the tick where time first reaches zero.
			if (onCompleteDispatcher != null)
				onCompleteDispatcher.Dispatcher(null);

			UIManager.GetInstance().HideUI(UIName);
		}
	}
}
