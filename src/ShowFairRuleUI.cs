/*
 * Shows a four-page rules popup, one page per step. Showing it sends PAUSE_GAME and hiding it
 * sends PLAY_GAME, each carrying this instance, so FairUI adds and later removes the same popup
 * entry. Each button click advances the step and plays the matching animation state. The click
 * made on page 4 starts a runner whose callback hides the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


//自定义UI
public class ShowFairRuleUI : BaseCustomUI
{
    private static ShowFairRuleUI Instance;
    private static EventDispatcher<EventData> onHideDispatcher;

    public const string UIName = "ShowFairRuleUI";

    public static void ShowShowFairRuleUI()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(ShowFairRuleUI.UIName, UITools.PopLayer);
    }


    /// <summary>
    /// Gets the on hide.
    /// </summary>
    /// <value>The on hide.</value>
    public static EventDispatcher<EventData> OnHide
    {
        // Created lazily. HideUI dispatches only when it exists and then clears all listeners, so
        // each subscription fires at most once.
        get
        {
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    /// <summary>
    /// 动画
    /// </summary>
    Animator anima;
    /// <summary>
    /// 按钮
    /// </summary>
    Button btn;

    /// <summary>
    /// 标题
    /// </summary>
    List<Text> titleDic;
    /// <summary>
    /// 描述
    /// </summary>
    List<Text> descDic;
    /// <summary>
    /// 当前步骤
    /// </summary>
	int step;

    /// <summary>
    /// 时间
    /// </summary>
    GameRunner runner;

    //构造函数
    public ShowFairRuleUI (GameObject _assets) : base(_assets)
	{

	}
	
	// Use this for initialization
	protected override void InitUI ()
	{
        base.InitUI();

        //获得自身组件
        anima = gameObject.GetComponent<Animator>();
        //按钮
        btn = GetComponentByChild<Button>("btn");

        runner = new GameRunner(OnRunnerHandle, 0.1f);

        //初始化容器
        titleDic = new List<Text>();
        descDic = new List<Text>();
        //获取
        Transform tempTrs;
        // Expects child objects tips1 to tips4. List index i-1 holds page i.
        for (int i = 1; i <= 4; i++)
        {
            tempTrs = transfrom.Find("tips" + i);
            titleDic.Add(tempTrs.Find("txt_title").GetComponent<Text>());
            descDic.Add(tempTrs.Find("desc").Find("txt_desc").GetComponent<Text>());
        }
    }

    //渲染UI文本
    protected override void RenderUIText()
    {
        base.RenderUIText();

        //文本库
        Dictionary<string, string> textDic = configMgr.gameTextDic;

        //数量
        string tempTitle = textDic["11_31"];

        for(int i=1; i<=4; i++)
        {
            // The titles read as the shared title text followed by (1/4) to (4/4).
            titleDic[i-1].text = tempTitle + "(" + i + "/4)";
        }

        descDic[0].text = textDic["11_32"];
        descDic[1].text = textDic["11_33"];
        descDic[2].text = textDic["11_34"];
        descDic[3].text = textDic["11_35"];
    }

    #region UI 行为 - 显示隐藏更新等
    /// <summary>
    /// 显示UI
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();

        //开启侦听
        AddListener();

        //显示步骤为1
        step = 1;
        //显示界面
        anima.Play("ani_fairTips");

        //发送暂停通知
        EventData eData = new EventData("PAUSE_GAME");
        // FairUI's pause handler adds this instance to its popup list and stops fair time.
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
    }

    /// <summary>
    /// 隐藏UI
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();

        //移除侦听
        RemoveListener();

        // Stopping the runner covers the case where the popup is hidden some other way before the
        // delayed close fires.
        runner.Stop();
        
        //发送继续通知
        EventData eData = new EventData("PLAY_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();

        
        //派发
        if (onHideDispatcher != null)
        {
            // Listeners are dispatched before they are cleared, so current subscribers still
            // receive this hide.
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }
    #endregion

    #region 事件侦听处理
    /// <summary>
    /// 添加侦听
    /// </summary>
    protected override void AddListener()
    {
        //先移除侦听
        RemoveListener();

        //按钮事件
        btn.onClick.AddListener(OnBtnClickHandle);
    }

    /// <summary>
    /// 移除侦听
    /// </summary>
    protected override void RemoveListener()
    {
        //按钮事件
        btn.onClick.RemoveListener(OnBtnClickHandle);
    }
    #endregion

    #region 按钮事件
    /// <summary>
    /// 按钮-点击处理
    /// </summary>
    void OnBtnClickHandle()
    {
        //音效
        UITools.PlayBtnClickSFX();

        //第四步
        if(step == 4)
        {
            // ShowUI sets step 1 and plays ani_fairTips, and clicks then play ani_fairTips2 to 4.
            // The click made at step 4 plays ani_fairTips5 and starts the runner that closes the
            // popup.
            runner.Start();
        }

        step++;
        anima.Play("ani_fairTips" + step);
    }

    /// <summary>
    /// 时间计时器
    /// </summary>
    /// <param name="t"></param>
    void OnRunnerHandle(float t)
    {
        //关闭自己
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }
    #endregion
}
