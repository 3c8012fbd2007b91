/*
 * Runs a hold-to-track mini-game. Holding the button raises a vertical paddle, and releasing it
 * lets the paddle fall, while a target marker drifts up and down at random speeds. Time spent with
 * the target inside the paddle adds to hitTime and time spent outside subtracts from it. Reaching
 * completeTime wins the round, and using up the time limit first loses it.
 * MiniGameSettingData_type2 carries the per-round values that InitGame reads. RunnerHandle drives
 * the paddle, the scoring and the timer, TargetMove moves the target, and ShowTalk shows talk
 * bubbles. Pause and resume reuse the same iterator objects, so both coroutines continue rather
 * than restart. ShowUI must come before InitGame, which uses npcUI.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameSettingData_type2 : EventData {
    public BaseVO npcDA {
        get { return GetParameter<BaseVO>("npcDA"); }
        set { SetParameter("npcDA", value); }
    }

    public float limitTime {
        get { return GetParameter<float>("limitTime"); }
        set { SetParameter("limitTime", value); }
    }

    /// <summary>
    /// The speed range is sampled in TargetMove as the target's units per second. A range that
    /// spans zero can produce either direction, or none.
    /// </summary>
    public float speedRangeMax {
        get { return GetParameter<float>("speedRangeMax"); }
        set { SetParameter("speedRangeMax", value); }
    }

    public float speedRangeMin {
        get { return GetParameter<float>("speedRangeMin"); }
        set { SetParameter("speedRangeMin", value); }
    }

    /// <summary>
    /// The frequency range is sampled in TargetMove as the number of seconds before a new speed is
    /// drawn.
    /// </summary>
    public float frequencyRangeMax {
        get { return GetParameter<float>("frequencyRangeMax"); }
        set { SetParameter("frequencyRangeMax", value); }
    }

    public float frequencyRangeMin {
        get { return GetParameter<float>("frequencyRangeMin"); }
        set { SetParameter("frequencyRangeMin", value); }
    }

    /// <summary>
    /// The respond range bounds the paddle's height, which InitGame draws at random.
    /// </summary>
    public float respondRangeMax {
        get { return GetParameter<float>("respondRangeMax"); }
        set { SetParameter("respondRangeMax", value); }
    }

    public float respondRangeMin {
        get { return GetParameter<float>("respondRangeMin"); }
        set { SetParameter("respondRangeMin", value); }
    }
}

public class MiniGameUI_type2 : BaseMiniGameUI {
    public static MiniGameUI_type2 Instance;

    public const string UIName = "MiniGameUI_type2";

    private Button btn_anli;
    private RectTransform sld_time;
    private RectTransform img_target;
    private Image img_peddle;
    private Transform npcCon;
    private NpcHeadItemUI npcUI;
    private TalkUI talkUI1;
    private TalkUI talkUI2;
    private Text txt_title;
    private Text txt_1;

    private GameRunner runner;
    private IEnumerator showTalkCoroutine;
    private IEnumerator targetMoveCoroutine;
    private bool isClickDown;
    private float targetRange;
    private float speedRangeMax;
    private float speedRangeMin;
    private float frequencyRangeMax;
    private float frequencyRangeMin;
    private float peddleMoveRange;
    private float successRange;
    private float hitTime;
    /// <summary>
    /// The paddle rises at this speed while the button is held and falls at 80% of it (160)
    /// otherwise.
    /// </summary>
    private float peddleMoveSpeed = 200;
    /// <summary>
    /// This is the seconds of net on-target time needed to win.
    /// </summary>
    private float completeTime = 2;
    private float lifeTime = 10;
    private int pID;
    private float passTime;

    public MiniGameUI_type2(GameObject _assets) : base(_assets) { }

    protected override void InitUI() {
        base.InitUI();
        RectTransform root = GetComponentByChild<RectTransform>("Panel");
        btn_anli = root.GetComponentByChild<Button>("btn_anli");
        sld_time = root.GetComponentByChild<RectTransform>("sld_time");
        sld_time = sld_time.GetComponentByChild<RectTransform>("img_progress");
        root = root.GetComponentByChild<RectTransform>("Panel");
        txt_title = root.Find("txt_title").GetComponent<Text>();
        txt_1 = root.Find("roleItem1").Find("txt_1").GetComponent<Text>();
        npcCon = root.Find("roleItem2");
        talkUI1 = new TalkUI(root.Find("talk_1").gameObject);
        talkUI2 = new TalkUI(root.Find("talk_2").gameObject);
        RectTransform sld_peddle = root.GetComponentByChild<RectTransform>("sld_peddle");
        img_target = sld_peddle.GetComponentByChild<RectTransform>("img_target");
        img_peddle = sld_peddle.GetComponentByChild<Image>("img_peddle");
        // The track height minus the target height, halved, is how far the target centre may move
        // from 0. A track of 446 with a target of 40 allows ±203.
        targetRange = sld_peddle.GetComponentByChild<RectTransform>("bg").sizeDelta.y;
        targetRange = (targetRange - img_target.sizeDelta.y) * 0.5f;
        runner = new GameRunner(RunnerHandle);
        showTalkCoroutine = ShowTalk();
        targetMoveCoroutine = TargetMove();
        miniGameType = MiniGameType.上下浮标;
        Instance = this;
    }

    protected override void RenderUIText() {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["17_11"];
        txt_1.text = configMgr.gameTextDic["17_12"];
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
        RemoveListener();
        MiniGameSettingData_type2 d = data as MiniGameSettingData_type2;
        npcUI.SetData(d.npcDA);
        talkUI1.HideUI();
        talkUI2.HideUI();
        lifeTime = d.limitTime;
        speedRangeMax = d.speedRangeMax;
        speedRangeMin = d.speedRangeMin;
        frequencyRangeMax = d.frequencyRangeMax;
        frequencyRangeMin = d.frequencyRangeMin;
        Vector2 peddleSize = img_peddle.rectTransform.sizeDelta;
        float peddleMax = d.respondRangeMax;
        float peddleMin = d.respondRangeMin;
        peddleSize.y = Random.Range(peddleMin, peddleMax);
        img_peddle.rectTransform.sizeDelta = peddleSize;
        // The paddle's travel comes from the fixed height 446: a paddle of 100 may move ±173 and
        // starts at the bottom, -173.
        peddleMoveRange = (446f - peddleSize.y) * 0.5f;
        Vector2 peddlePos = img_peddle.rectTransform.anchoredPosition;
        peddlePos.y = -peddleMoveRange;
        img_peddle.rectTransform.anchoredPosition = peddlePos;
        peddlePos = img_target.anchoredPosition;
        peddlePos.y = 0;
        img_target.anchoredPosition = peddlePos;
        // The target counts as inside when the centres differ by less than half the height
        // difference. A paddle of 100 and a target of 40 give 30. If the paddle is shorter than
        // the target, this is negative and no frame counts as a hit.
        successRange = (img_peddle.rectTransform.sizeDelta.y - img_target.sizeDelta.y) * 0.5f;
        img_peddle.color = Color.gray;
        hitTime = 0;
        passTime = 0;
        isClickDown = false;
        // The time bar is shown through the x scale, and 1 means full.
        Vector3 tempScale = sld_time.localScale;
        tempScale.x = 1f;
        sld_time.localScale = tempScale;
    }

    protected override void RunningGame() {
        base.RunningGame();
        AddListener();
        runner.Start();
        GameRunner.CurrMainRunner.StartCoroutine(showTalkCoroutine);
        GameRunner.CurrMainRunner.StartCoroutine(targetMoveCoroutine);
    }

    protected override void PlayGame() {
        AddListener();
        runner.Start();
        GameRunner.CurrMainRunner.StartCoroutine(showTalkCoroutine);
        GameRunner.CurrMainRunner.StartCoroutine(targetMoveCoroutine);
    }

    protected override void PauseGame() {
        RemoveListener();
        runner.Stop();
        GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
        GameRunner.CurrMainRunner.StopCoroutine(targetMoveCoroutine);
    }

    protected override string GetUIName() {
        return UIName;
    }

    protected override void AddListener() {
        RemoveListener();
        // The handlers are assigned rather than added, so there is only ever one of each, and
        // RemoveListener clears them by setting null.
        UIEventListener.Get(btn_anli.gameObject).onDownHandler = OnBtnDownHandle;
        UIEventListener.Get(btn_anli.gameObject).onUpHandler = OnBtnUpHandle;
    }

    protected override void RemoveListener() {
        UIEventListener.Get(btn_anli.gameObject).onDownHandler = null;
        UIEventListener.Get(btn_anli.gameObject).onUpHandler = null;
    }

    private void OnBtnDownHandle(UIEventData e) {
        isClickDown = true;
    }

    private void OnBtnUpHandle(UIEventData e) {
        isClickDown = false;
    }

    private void RunnerHandle(float t) {
        float sp = -peddleMoveSpeed * .8f;
        if (isClickDown) {
            sp = peddleMoveSpeed;
        }
        Vector2 pos = img_peddle.rectTransform.anchoredPosition;
        pos.y += sp * Time.unscaledDeltaTime;
        // Clamping holds the paddle within its travel no matter how long the button is held or
        // released.
        pos.y = Mathf.Clamp(pos.y, -peddleMoveRange, peddleMoveRange);
        img_peddle.rectTransform.anchoredPosition = pos;
        // Progress grows while the target is inside the paddle and drains at the same rate
        // outside, floored at 0, so drifting off costs earned time.
        if (Mathf.Abs(img_peddle.rectTransform.anchoredPosition.y - img_target.anchoredPosition.y) < successRange) {
            hitTime += Time.unscaledDeltaTime;
        } else {
            hitTime -= Time.unscaledDeltaTime;
        }
        if (hitTime < 0) hitTime = 0;
        // Color.Lerp clamps its factor, so once hitTime reaches completeTime the colour is exactly
        // red, and that equality is the win test.
        img_peddle.color = Color.Lerp(Color.gray, Color.red, hitTime / completeTime);
        if (img_peddle.color == Color.red) {
            RemoveListener();
            runner.Stop();
            GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
            GameRunner.CurrMainRunner.StopCoroutine(targetMoveCoroutine);
            ShowResult(ResultType.Success);
            // Returning here skips the timer, so a win on the same tick as the timeout is not also
            // reported as a fail.
            return;
        }
        passTime += Time.unscaledDeltaTime;
        if (passTime >= lifeTime) {
            RemoveListener();
            runner.Stop();
            GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
            GameRunner.CurrMainRunner.StopCoroutine(targetMoveCoroutine);
            ShowResult(ResultType.Fail);
        }
        Vector3 scale = sld_time.localScale;
        // This is the remaining fraction of time: with lifeTime 10 and passTime 2.5, the x scale
        // is 0.75.
        scale.x = (lifeTime - passTime) / lifeTime;
        sld_time.localScale = scale;
    }

    /// <summary>
    /// Each cycle waits one second, shows a line on one of the two bubbles picked at random, then
    /// hides both after one more second.
    /// </summary>
    private IEnumerator ShowTalk() {
        while (true) {
            yield return new WaitForSecondsRealtime(1f);
            string str = GameFormulaUtility.GetTalkString();
            if (Random.Range(0, 2) == 0) {
                talkUI1.ShowUI();
                talkUI1.SetTalkString(str);
            } else {
                talkUI2.ShowUI();
                talkUI2.SetTalkString(str);
            }
            yield return new WaitForSecondsRealtime(1f);
            talkUI1.HideUI();
            talkUI2.HideUI();
        }
    }

    /// <summary>
    /// Each pass draws a speed and a duration, moves the target for that long while reflecting at
    /// ±targetRange, then draws again. With sp 80 and t 1.5, the target travels about 120 units
    /// unless it bounces.
    /// </summary>
    private IEnumerator TargetMove() {
        while (true) {
            float sp = Random.Range(speedRangeMin, speedRangeMax);
            float t = Random.Range(frequencyRangeMin, frequencyRangeMax);
            float startTime = 0;
            do {
                Vector2 pos = img_target.anchoredPosition;
                pos.y += sp * Time.unscaledDeltaTime;
                if (pos.y < -targetRange) {
                    pos.y = -targetRange;
                    sp = -sp;
                } else if (pos.y > targetRange) {
                    pos.y = targetRange;
                    sp = -sp;
                }
                img_target.anchoredPosition = pos;
                // This waits one frame, then adds that frame's unscaled delta to the segment
                // clock.
                yield return new WaitForEndOfFrame();
                startTime += Time.unscaledDeltaTime;
            } while (startTime <= t);
        }
    }
}
