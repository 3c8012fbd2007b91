/*
 * Shows the game clock for the fair and whether it is running or paused. ShowUI writes the current
 * GameTime and subscribes to GameManager's onGameTimeChange. Each change then prints the new time,
 * or a grey end label when the time within a 86400-unit cycle equals GameConst.fairOverTime.
 * SetTimeRunning switches the clocking and pause icons and the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FairTimeUI:BaseUI
{
	private Text txt_time;
	private GameObject clocking;
	private GameObject pause;

	private bool IsTimeRunnig;
	public FairTimeUI(GameObject _assets):base(_assets)
	{}

	/// <summary>
	/// 初始化UI
	/// </summary>
	protected override void InitUI()
	{
        base.InitUI();
        txt_time = transfrom.Find("txt_time").GetComponent<Text>();
        Transform timeTran = transfrom.Find("timer");
        clocking = timeTran.Find("clocking").gameObject;
        pause = timeTran.Find("pause").gameObject;
    }

	#region 显示隐藏处理
	public override void ShowUI()
	{
        base.ShowUI();
        AddListener();

        // Text is filled at once, so it is correct before the first change event.
        txt_time.text = DateTimeUtility.FormatTime2(BaseSingle<GameManager>.GetInstance().GameTime);
    }

	public override void HideUI()
	{
        base.HideUI();
        RemoveListener();
    }
    #endregion

    /// <summary>
    /// 添加事件监听
    /// </summary>
    protected override void AddListener()
	{
        RemoveListener();
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.AddListener(OnGameTimeChangeHandle);
    }

    /// <summary>
    /// 删除事件监听
    /// </summary>
    protected override void RemoveListener()
	{
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
    }

    /// <summary>
    /// 游戏总时间刷新处理
    /// </summary>
    /// <param name="e"></param>
    private void OnGameTimeChangeHandle(EventData e)
    {
        int _time = BaseSingle<GameManager>.GetInstance().GamePassTime;
        // Only the remainder matters: 86400 + fairOverTime shows the end label just as
        // fairOverTime does. This handler reads GamePassTime, while ShowUI and SetTimeRunning read
        // GameTime.
        if (_time % 86400 == GameConst.fairOverTime)
        {
            txt_time.text = "<color=#aaaaaa>结束</color>";
        }
        else
        {
            txt_time.text = DateTimeUtility.FormatTime2(_time);
        }
    }

	public void SetTimeRunning(bool boo )
	{
		IsTimeRunnig = boo;
		if (boo)
		{
            if (BaseSingle<GameManager>.GetInstance().GameTime % 86400 == GameConst.fairOverTime)
            {
                txt_time.text = "<color=#aaaaaa>结束</color>";
            }
            else
            {
                txt_time.text = DateTimeUtility.FormatTime2(BaseSingle<GameManager>.GetInstance().GameTime);
            }
            clocking.SetActive(true);
			pause.SetActive(false);
		}
		else
		{
			// While paused the time is replaced by a grey pause label; the next time change event
			// overwrites it with a time again.
			txt_time.text = "<color=#aaaaaa>暂停</color>";
			clocking.SetActive(false);
			pause.SetActive(true);
		}
	}
}
