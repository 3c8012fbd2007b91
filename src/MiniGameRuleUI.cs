/*
 * Rule popup for the mini-games. ShowGameRule opens it through the UI manager and then enables
 * only the section for the given type; SHowGameType4Info then overwrites the whack-a-mole text
 * with a target score and loads its icon. Its button plays the exit animation, disables itself,
 * and hides the popup after 0.1 real seconds. HideUI fires the static OnHide event once and clears
 * its listeners, so every subscriber runs on a single close only.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameRuleUI : BaseCustomUI
{
    /// <summary>
    /// 当前小游戏实例
    /// </summary>
    public static MiniGameRuleUI Instance;
    /// <summary>
    /// 隐藏派发器
    /// </summary>
    static EventDispatcher<EventData> onHideDispatcher;

    public const string UIName = "MiniGameRuleUI";

    #region 定义
    GameObject mini1;//GameObject
    GameObject mini2;//GameObject
    GameObject mini3;//GameObject
    GameObject mini4;//GameObject
    Image mini4_target;
    GameObject mini5;//GameObject

    UnityEngine.UI.Text txt_title;//Text

    UnityEngine.UI.Button btn;//Button
    UnityEngine.UI.Text txt_1;//Text
    UnityEngine.UI.Text txt_2;//Text
    UnityEngine.UI.Text txt_3;//Text
    UnityEngine.UI.Text txt_4;//Text
    UnityEngine.UI.Text txt_5;//Text

    Animator animator;
    #endregion
    #region 静态方法
    /// <summary>
    /// 方呢过小游戏类型 battle1左右浮标 battle2上下浮标 battle_3击败对手 battle_4打地鼠 battle_5翻牌
    /// </summary>
    public static void ShowGameRule(MiniGameType type)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(MiniGameRuleUI.UIName, UITools.BlackScreenLayer);
        // SetGameType runs after ShowUI, so Instance has been set by then.
        Instance.SetGameType(type);
    }
    /// <summary>
    /// Uses Instance directly, so it belongs after ShowGameRule, as the mini-game base class calls
    /// it.
    /// </summary>
    public static void SHowGameType4Info(int score, string icon)
    {
        Instance.SetGameType4Info(score, icon);
    }

    /// <summary>
    /// 隐藏派发器
    /// </summary>
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            // Created on first access, so listeners can be added before the popup has ever been
            // shown.
            if (null == onHideDispatcher)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }
    #endregion
    public MiniGameRuleUI(GameObject _assets) : base(_assets)
    {

    }
    #region 接口
    protected override void InitUI()
    {
        base.InitUI();
        var panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.Find("head").Find("txt_title").GetComponent<Text>();
        btn = UIUtility.GetComponentByChild<Button>(panel, "btn");
        var content = UIUtility.GetComponentByChild<RectTransform>(panel, "content");

        mini1 = content.Find("mini1").gameObject;
        txt_1 = mini1.transform.Find("txt").GetComponent<Text>();

        mini2 = content.Find("mini2").gameObject;
        txt_2 = mini2.transform.Find("txt").GetComponent<Text>();

        mini3 = content.Find("mini3").gameObject;
        txt_3 = mini3.transform.Find("txt").GetComponent<Text>();

        mini4 = content.Find("mini4").gameObject;
        txt_4 = mini4.transform.Find("txt").GetComponent<Text>();
        mini5 = content.Find("mini5").gameObject;
        txt_5 = mini5.transform.Find("txt").GetComponent<Text>();
        mini4_target = UIUtility.GetComponentByChild<Image>(mini4.transform, "img_taget");

        // Drives the entry and exit animations played in ShowUI and OnBtnClickHandle.
        animator = gameObject.GetComponent<Animator>();
        Instance = this;
    }
    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["17_1"];
        txt_2.text = configMgr.gameTextDic["17_2"];
        txt_3.text = configMgr.gameTextDic["17_3"];
        txt_4.text = configMgr.gameTextDic["17_4"];
        txt_5.text = configMgr.gameTextDic["17_5"];
        txt_title.text = configMgr.gameTextDic["17_6"];
    }
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        animator.Play("ani_minigamerule");
    }
    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        // Fires with null data, then empties the list; callers such as the mini-game base class
        // add a fresh listener each time they open the popup.
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }
    protected override void AddListener()
    {
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);
    }
    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
    }
    #endregion
    #region 组件事件
    private void OnBtnClickHandle()
    {
        UITools.PlayBtnClickSFX();
        animator.Play("ani_minigameruleout");
        // Removing the handler stops repeat clicks during the close delay; the next ShowUI adds it
        // back through AddListener.
        RemoveListener();

        GameRunner.CurrMainRunner.StartCoroutine(ClosePanel());
    }

    IEnumerator ClosePanel()
    {
        // A realtime wait is unaffected by Time.timeScale, so the popup still closes when the game
        // is paused that way.
        yield return new WaitForSecondsRealtime(0.1f);
        BaseSingle<UIManager>.GetInstance().HideUI(MiniGameRuleUI.UIName);
    }
    #endregion
    private void SetGameType(MiniGameType type)
    {
        // Every section is hidden first, so exactly one is shown for a known type and none for any
        // other value.
        mini1.SetActive(false);
        mini2.SetActive(false);
        mini3.SetActive(false);
        mini4.SetActive(false);
        mini5.SetActive(false);

        switch (type)
        {
            case MiniGameType.左右浮标:
                mini1.SetActive(true);
                break;
            case MiniGameType.上下浮标:
                mini2.SetActive(true);
                break;
            case MiniGameType.打架:
                mini3.SetActive(true);
                break;
            case MiniGameType.打地鼠:
                mini4.SetActive(true);
                break;
            case MiniGameType.翻牌:
                mini5.SetActive(true);
                break;
        }
    }
    private void SetGameType4Info(int score, string icon)
    {
        // Replaces the [value] placeholder in the 17_4 text with the score, overwriting the plain
        // text set by RenderUIText.
        txt_4.text = configMgr.gameTextDic["17_4"].Replace("[value]", score.ToString());
        mini4_target.sprite = Resources.Load<Sprite>(icon);
        // Resizes the image to the loaded sprite's own pixel size.
        mini4_target.SetNativeSize();
    }
}
