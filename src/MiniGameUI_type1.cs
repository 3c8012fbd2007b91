/*
 * Runs a timing mini-game: a line marker sweeps back and forth along a 0–350 bar, and a target
 * zone of random width sits at a random spot on that bar. The player presses the button to stop
 * the line, and the round succeeds when the line lies inside the target. InitUI caches the child
 * widgets once and builds a GameRunner that calls RunnerHandle every tick. ShowUI has to run
 * before InitGame, because InitGame writes into npcUI. RunningGame and PlayGame start the runner
 * and the talk coroutine, and PauseGame stops them. Either a button press or the timeout leads to
 * SettlementGameRes, which passes Success or Fail to ShowResult.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameUI_type1 : BaseMiniGameUI {
    public static MiniGameUI_type1 Instance;

    public const string UIName = "MiniGameUI_type1";

    private Button btn_bargain;
    private Image sld_time;
    private Transform npcCon;
    private NpcHeadItemUI npcUI;
    private TalkUI talkUI;
    private RectTransform img_target;
    private RectTransform img_line;
    private Text txt_1;

    private GameModeType gameMode;
    private GameRunner runner;
    private float lineSP;
    private float targetSize;
    private IEnumerator showTalkCoroutine;
    /// <summary>
    /// This default is overwritten from limitTime in InitGame, and it is a divisor for both the
    /// time bar and the shrink rate.
    /// </summary>
    private float lifeTime = 10f;
    private float passTime;
    private bool isShrink;

    public MiniGameUI_type1(GameObject _assets) : base(_assets) { }

    protected override void InitUI() {
        base.InitUI();
        RectTransform root = GetComponentByChild<RectTransform>("Panel");
        btn_bargain = root.GetComponentByChild<Button>("btn_bargain");
        RectTransform sld_time_con = root.GetComponentByChild<RectTransform>("sld_time");
        sld_time = sld_time_con.GetComponentByChild<Image>("img_progress");
        root = root.GetComponentByChild<RectTransform>("Panel");
        txt_1 = root.Find("txt_1").GetComponent<Text>();
        talkUI = new TalkUI(root.Find("TalkUI").gameObject);
        npcCon = root.Find("NpcHeadItemUI");
        RectTransform sld_bargain = root.GetComponentByChild<RectTransform>("sld_bargain");
        img_target = sld_bargain.GetComponentByChild<RectTransform>("img_target");
        img_line = sld_bargain.GetComponentByChild<RectTransform>("img_line");
        runner = new GameRunner(RunnerHandle);
        // The iterator is created once and reused, so stopping and restarting it after a pause
        // resumes the loop where it left off instead of starting a new one.
        showTalkCoroutine = ShowTalk();
        miniGameType = MiniGameType.左右浮标;
        Instance = this;
    }

    protected override void RenderUIText() {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["17_10"];
    }

    public override void ShowUI() {
        base.ShowUI();
        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.SetParent(npcCon);
        npcUI.transfrom.localScale = Vector3.one;
        npcUI.transfrom.anchoredPosition = Vector3.zero;
    }
    public override void HideUI() {
        base.HideUI();
        if (npcUI != null) {
            UITools.RecoveryUIEntity(npcUI);
            npcUI = null;
        }
    }
    public override void InitGame(EventData data) {
        base.InitGame(data);
        // The button stays inert between setup and RunningGame or PlayGame.
        RemoveListener();
        MiniGameSettingData_type1 d = data as MiniGameSettingData_type1;
        npcUI.SetData(d.npcDA);
        talkUI.HideUI();
        Vector2 sizeDelta = img_target.sizeDelta;
        sizeDelta.x = Random.Range(d.respondRangeMin, d.respondRangeMax);
        img_target.sizeDelta = sizeDelta;
        Vector2 anchoredPosition = img_target.anchoredPosition;
        // This keeps the full starting width so that the shrink rate in RunnerHandle is fixed for
        // the whole round.
        targetSize = sizeDelta.x;
        sizeDelta.x *= .5f;
        // Half the width is the margin that keeps the zone on the bar: a width of 100 gives a
        // centre between 50 and 300.
        anchoredPosition.x = Random.Range(sizeDelta.x, 350 - sizeDelta.x);
        img_target.anchoredPosition = anchoredPosition;
        anchoredPosition = img_line.anchoredPosition;
        anchoredPosition.x = 0f;
        img_line.anchoredPosition = anchoredPosition;
        lineSP = d.speed;
        lifeTime = d.limitTime;
        isShrink = d.isShrink;
        passTime = 0f;
        sld_time.fillAmount = 1f;
        gameMode = BaseSingle<GameManager>.GetInstance().GameMode;
    }

    protected override void RunningGame() {
        base.RunningGame();
        AddListener();
        runner.Start();
        GameRunner.CurrMainRunner.StartCoroutine(showTalkCoroutine);
    }

    protected override void PlayGame() {
        AddListener();
        runner.Start();
        GameRunner.CurrMainRunner.StartCoroutine(showTalkCoroutine);
    }

    protected override void PauseGame() {
        RemoveListener();
        runner.Stop();
        GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
    }

    protected override string GetUIName() {
        return UIName;
    }

    protected override void AddListener() {
        // Removing first means repeated AddListener calls never stack duplicate click handlers.
        RemoveListener();
        btn_bargain.onClick.AddListener(OnBtnBargainClickHandle);
    }

    protected override void RemoveListener() {
        btn_bargain.onClick.RemoveListener(OnBtnBargainClickHandle);
    }

    private void OnBtnBargainClickHandle() {
        UITools.PlayBtnClickSFX();
        // The listener and runner are stopped before settling, so the line is judged at the exact
        // spot where the press landed.
        RemoveListener();
        runner.Stop();
        GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
        SettlementGameRes();
    }

    private void RunnerHandle(float t) {
        Vector2 pos = img_line.anchoredPosition;
        // Unscaled time keeps the sweep moving even when Time.timeScale is changed.
        pos.x += lineSP * Time.unscaledDeltaTime;
        if (lineSP > 0) {
            // This bounces at the ends: with lineSP 200, pos 345 and a frame of 0.05 s, pos
            // reaches 355, is clamped to 350, and the speed becomes -200.
            if (pos.x >= 350) {
                pos.x = 350;
                lineSP = -Mathf.Abs(lineSP);
            }
        } else {
            if (pos.x <= 0) {
                pos.x = 0;
                lineSP = Mathf.Abs(lineSP);
            }
        }
        img_line.anchoredPosition = pos;
        if (isShrink) {
            Vector2 targetScale = img_target.sizeDelta;
            // The width drops by targetSize/lifeTime per second, so it reaches 0 right at the
            // limit: 100 units over 10 s shrinks by 10 per second.
            targetScale.x -= targetSize / lifeTime * Time.unscaledDeltaTime;
            if (targetScale.x < 0f) {
                targetScale.x = 0f;
            }
            img_target.sizeDelta = targetScale;
        }
        passTime += Time.unscaledDeltaTime;
        // On timeout the line is still judged where it stands, so a timed-out round can still
        // succeed.
        if (passTime >= lifeTime) {
            RemoveListener();
            runner.Stop();
            GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
            SettlementGameRes();
        }
        sld_time.fillAmount = (lifeTime - passTime) / lifeTime;
    }

    /// <summary>
    /// Every two seconds there is a one-in-two chance (int Random.Range(0, 2) yields 0 or 1) of
    /// showing a talk bubble for one second.
    /// </summary>
    private IEnumerator ShowTalk() {
        while (true) {
            yield return new WaitForSecondsRealtime(1f);
            string str = GameFormulaUtility.GetTalkString();
            if (Random.Range(0, 2) == 0) {
                talkUI.ShowUI();
                talkUI.SetTalkString(str);
            }
            yield return new WaitForSecondsRealtime(1f);
            talkUI.HideUI();
        }
    }

    private void SettlementGameRes() {
        float posX = img_line.anchoredPosition.x;
        ResultType type;
        float tarPosX = img_target.anchoredPosition.x, v;
        // A hit means the distance to the target centre is below half the current width. A target
        // at 200 with width 60 accepts a line strictly between 170 and 230, and a fully shrunk
        // width of 0 never succeeds.
        v = Mathf.Abs(posX - tarPosX);
        float tarSzX = img_target.sizeDelta.x * 0.5f;
        if (v < tarSzX) {
            type = ResultType.Success;
        } else {
            type = ResultType.Fail;
        }
        ShowResult(type);
    }
}
