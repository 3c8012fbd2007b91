using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//自定义UI
public class FairTipsUI : BaseUI
{
    /// <summary>
    /// 提示文本
    /// </summary>
    Text txt_content;
    /// <summary>
    /// 提示列表
    /// </summary>
    List<string> tipsList;
    /// <summary>
    /// 提示计时器
    /// </summary>
    GameRunner tipsRunner;

    //构造函数
    public FairTipsUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();

        //获取
        txt_content = GetComponentByChild<Text>("txt_content");
        tipsList = new List<string>();
        // The runner fires every 3 seconds; each tick shows the next queued tip, so each tip stays
        // up about 3 seconds and tips never overlap.
        tipsRunner = new GameRunner(OnTipsRunnerHandle, 0f, 3f);

        //隐藏自己
        gameObject.SetActive(false);
    }

    //显示UI
    public override void ShowUI()
    {
        //添加监听
        AddListener();

        //是否有提示消息
        if (tipsList.Count > 0)
        {
            //开启定时器
            tipsRunner.Start();
        }
    }

    //隐藏UI
    public override void HideUI()
    {
        //移除监听
        RemoveListener();

        //关闭定时器
        tipsRunner.Stop();

        //隐藏自己
        gameObject.SetActive(false);
    }

    //自定义添加监听
    protected override void AddListener()
    {
        //提示通知
        eventMgr.AddListener("ADD_FAIR_TIPS", OnAddFairTipsHandle);
    }

    //自定义移除监听
    protected override void RemoveListener()
    {
        //提示通知
        eventMgr.RemoveListener("ADD_FAIR_TIPS", OnAddFairTipsHandle);
    }

    //-------------------- On Call Back Handle

    /// <summary>
    /// 增加交易会提示消息回调
    /// </summary>
    void OnAddFairTipsHandle(EventData eda)
    {
        string tips = eda.GetParameter<string>("tips");
        tipsList.Add(tips);

        // Start is called on every added tip, even while tips are already showing; the queue is
        // drained in arrival order, oldest first.
        tipsRunner.Start();
    }

    /// <summary>
    /// 计时器事件处理
    /// </summary>
    /// <param name="t"></param>
    void OnTipsRunnerHandle(float t)
    {
        //隐藏自己
        gameObject.SetActive(false);

        //是否有提示
        if (tipsList.Count > 0)
        {
            //改变显示文本
            txt_content.text = tipsList[0];
            //移除第一条
            tipsList.RemoveAt(0);
            //显示本身
            gameObject.SetActive(true);

            // Returning keeps the timer alive so the next tick can show the next tip; the timer
            // only stops on a tick that finds the queue empty, after the last tip has been hidden.
            return;
        }
        //关闭定时器
        tipsRunner.Stop();
    }
}
