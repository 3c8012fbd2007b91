/*
 * Abstract base for the mini-game screens. ShowMiniGame opens the UI registered for a game type
 * and returns that screen's singleton. StartGame shows the rule popup the first time a type is
 * played, then a countdown, and only then calls RunningGame; the help button pauses the game,
 * reopens the rules, and resumes when they close. ShowResult shows a win or lose screen and, once
 * that closes, sends the result to OnComplete listeners before hiding this UI. Listeners are
 * chained through each popup's one-shot OnHide event, and HideUI drops all OnComplete subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseMiniGameUI : BaseCustomUI
{
    #region 定义
    /// <summary>
    /// 结果处理
    /// </summary>
    private MiniGameResultEventData resEda;
    /// <summary>
    /// 完成调度器
    /// </summary>
    private EventDispatcher<MiniGameResultEventData> onCompleteDispatcher;

    /// <summary>
    ///  帮助按钮
    /// </summary>
    Button btn_help;

    /// <summary>
    /// Read by StartGame and the help handler both as the rule page to show and, through ToString,
    /// as the first-play prefs key; this class never assigns it.
    /// </summary>
    protected MiniGameType miniGameType;
    #endregion
    #region 接口
    protected abstract void PlayGame();
    protected abstract void PauseGame();
    protected abstract string GetUIName();
    #endregion
    #region 静态方法
    /// <summary>
    /// 方呢过小游戏类型 battle1左右浮标 battle2上下浮标 battle_3击败对手 battle_4打地鼠 battle_5翻牌
    /// </summary>
    public static BaseMiniGameUI ShowMiniGame(MiniGameType type)
    {
        // Stays null when the type matches none of the five cases, so callers get null back.
        BaseMiniGameUI ui = null;
        switch (type)
        {
            case MiniGameType.左右浮标:
                BaseSingle<UIManager>.GetInstance().ShowUI("MiniGameUI_type1", UITools.BlackScreenLayer);
                // The singleton is read only after ShowUI has run for that UI name.
                ui = MiniGameUI_type1.Instance;
                break;
            case MiniGameType.上下浮标:
                BaseSingle<UIManager>.GetInstance().ShowUI("MiniGameUI_type2", UITools.BlackScreenLayer);
                ui = MiniGameUI_type2.Instance;
                break;
            case MiniGameType.打架:
                BaseSingle<UIManager>.GetInstance().ShowUI("MiniGameUI_type3", UITools.BlackScreenLayer);
                ui = MiniGameUI_type3.Instance;
                break;
            case MiniGameType.打地鼠:
                BaseSingle<UIManager>.GetInstance().ShowUI("MiniGameUI_type4", UITools.BlackScreenLayer);
                ui = MiniGameUI_type4.Instance;
                break;
            case MiniGameType.翻牌:
                BaseSingle<UIManager>.GetInstance().ShowUI("MiniGameUI_type5", UITools.BlackScreenLayer);
                ui = MiniGameUI_type5.Instance;
                break;
        }
        return ui;
    }
    #endregion
    public BaseMiniGameUI(GameObject _assets) : base(_assets)
    {

    }
    #region 属性
    public EventDispatcher<MiniGameResultEventData> OnComplete
    {
        get
        {
            // resEda is created together with the dispatcher, so ShowResult can use resEda
            // whenever the dispatcher is non-null.
            if (null == onCompleteDispatcher)
            {
                onCompleteDispatcher = new EventDispatcher<MiniGameResultEventData>();
                resEda = new MiniGameResultEventData();
            }
            return onCompleteDispatcher;
        }
    }
    #endregion
    protected override void InitUI()
    {
        base.InitUI();
        var panel = GetComponentByChild<RectTransform>("Panel");
        btn_help = UIUtility.GetComponentByChild<Button>(panel, "btn_help");
       
        btn_help.onClick.AddListener(OnBtnHelpClickHandle);
    }
    public override void ShowUI()
    {
        base.ShowUI();
        BaseSingle<MusicManager>.GetInstance().PlayBacksound("bgm_04_miniGameTheme",true);
    }
    public override void HideUI()
    {
        base.HideUI();
        if (onCompleteDispatcher != null)
        {
            // The dispatcher object is kept but emptied, so a caller that subscribes for each game
            // does not pile up handlers across games.
            onCompleteDispatcher.RemoveAllListener();
        }
        BaseSingle<MusicManager>.GetInstance().StopBacksound("bgm_04_miniGameTheme");
    }

    private void OnBtnHelpClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // The game is paused before the rules cover it and resumed by the OnHide handler below.
        PauseGame();
         //设置读取帮助
        MiniGameRuleUI.ShowGameRule(miniGameType);
        // For the whack-a-mole type the rule page also shows the target score and icon; a gameType
        // of 1 loads from the Npc folder and anything else from Props, e.g. gameType 1 with
        // targetID 3 gives "Image/Npc/3".
        if (miniGameType == MiniGameType.打地鼠)
        {
            string icon = "";
            if (MiniGameUI_type4.Instance.gameType == 1)
            {
                icon = "Image/Npc/" + MiniGameUI_type4.Instance.targetID;
            }
            else
            {
                icon = "Image/Props/" + MiniGameUI_type4.Instance.targetID;
            }
            MiniGameRuleUI.SHowGameType4Info(MiniGameUI_type4.Instance.targetScore, icon);
        }

        // MiniGameRuleUI clears its OnHide listeners after firing, so this resume handler runs
        // once per help click.
        MiniGameRuleUI.OnHide.AddListener((e) =>
        {
            PlayGame();
        });
    }

    #region 工具
    /// <summary>
    /// 子类开始游戏调用处理
    /// </summary>
    public void StartGame()
    {

        // A stored entry under the type's name means the rules have been seen, so only the
        // countdown is shown.
        if (BaseSingle<GameManager>.GetInstance().HasGamePrefs(miniGameType.ToString()))
        {
            //开始游戏倒计时
            ShowMiniGameStartUI.ShowShowMiniGameStartUI();
            ShowMiniGameStartUI.OnHide.AddListener((e) =>
            {
                RunningGame();
            });
        }
        else
        {
            // The value 0 only marks the key as present; the next StartGame for this type takes
            // the branch above.
            BaseSingle<GameManager>.GetInstance().AddGamePrefs(miniGameType.ToString(), 0);
            //设置读取帮助
            MiniGameRuleUI.ShowGameRule(miniGameType);
            if (miniGameType == MiniGameType.打地鼠)
            {
                string icon = "";
                if (MiniGameUI_type4.Instance.gameType == 1)
                {
                    icon = "Image/Npc/" + MiniGameUI_type4.Instance.targetID;
                }
                else
                {
                    icon = "Image/Props/" + MiniGameUI_type4.Instance.targetID;
                }
                MiniGameRuleUI.SHowGameType4Info(MiniGameUI_type4.Instance.targetScore, icon);
            }
            // Chain on first play: rules close, then the countdown shows, then the countdown
            // closing calls RunningGame.
            MiniGameRuleUI.OnHide.AddListener((e) =>
            {

                //开始游戏倒计时
                ShowMiniGameStartUI.ShowShowMiniGameStartUI();
                ShowMiniGameStartUI.OnHide.AddListener((e2) =>
                {
                    RunningGame();
                });
            });
        }
        
    }
    /// <summary>
    /// 胜负结果显示
    /// </summary>
    protected void ShowResult(ResultType res)
    {
        // Only 败一般 counts as a loss; every other ResultType shows the win screen.
        if (res == ResultType.败一般)
        {
            ShowMiniGameResaultUI.ShowMiniGameLose();
        }
        else
        {
            ShowMiniGameResaultUI.ShowMiniGameWin();
        }

        // The result is dispatched before HideUI because this class's HideUI removes every
        // OnComplete listener.
        ShowMiniGameResaultUI.OnHide.AddListener((e) =>
        {
            if(onCompleteDispatcher!= null)
            {
                resEda.res = res;
                onCompleteDispatcher.Dispatcher(resEda);
            }
            BaseSingle<UIManager>.GetInstance().HideUI(GetUIName());
        });
    }

    /// <summary>
    /// 初始化游戏
    /// </summary>
    public virtual void InitGame(EventData data)
    {
        // Help stays disabled through setup and the countdown until RunningGame turns it back on.
        btn_help.interactable = false;
    }
    /// <summary>
    /// 游戏开始
    /// </summary>
    protected virtual void RunningGame()
    {
        btn_help.interactable = true;
    }

    #endregion
}
/// <summary>
/// Result payload; one instance per screen is reused, with res overwritten on each ShowResult.
/// </summary>
public class MiniGameResultEventData : EventData{
    public ResultType res;
}
