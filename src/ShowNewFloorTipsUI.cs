/*
 * Shows a black-screen celebration for a new floor, with seven fixed text lines, a button, and
 * bloom effects that a GameRunner spawns at random spots while the panel is open. ShowUI hooks the
 * button, starts the runner, switches the background music to the accomplish theme and sends
 * PAUSE_GAME. HideUI unhooks the button, stops the runner, hands the music back to
 * SceneManager.PlayStoreBGM and sends PLAY_GAME. Pressing the button hides the panel and then
 * fires OnConfirm, whose listeners are never cleared in this class.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShowNewFloorTipsUI : BaseCustomUI
{

    private static ShowNewFloorTipsUI Instance;
    private static EventDispatcher<EventData> onConfirmDispatcher;
    public const string UIName = "ShowNewFloorTipsUI";

    private Text txt_1;
    private Text txt_2;
    private Text txt_3;
    private Text txt_4;
    private Text txt_5;
    private Text txt_6;
    private Text txt_7;
    private Button btn;

    private GameRunner runner;

    public static void ShowShowNewFloorTipsUI()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
    }

    public static EventDispatcher<EventData> OnConfirm
    {
        get
        {
            if (onConfirmDispatcher == null)
            {
                onConfirmDispatcher = new EventDispatcher<EventData>();
            }
            return onConfirmDispatcher;
        }
    }

    public ShowNewFloorTipsUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        // The text lines live under bg/txtCon as txt1 to txt7, and RenderUIText fills them from
        // keys 20_31 to 20_37 in the same order.
        var txtCon = transfrom.Find("bg").Find("txtCon");
        txt_1 = txtCon.Find("txt1").GetComponent<Text>();
        txt_2 = txtCon.Find("txt2").GetComponent<Text>();
        txt_3 = txtCon.Find("txt3").GetComponent<Text>();
        txt_4 = txtCon.Find("txt4").GetComponent<Text>();
        txt_5 = txtCon.Find("txt5").GetComponent<Text>();
        txt_6 = txtCon.Find("txt6").GetComponent<Text>();
        txt_7 = txtCon.Find("txt7").GetComponent<Text>();

        btn = GetComponentByChild<Button>("btn");

        runner = new GameRunner(RunnerHandle, 3.5f, 0.5f);
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["20_31"];
        txt_2.text = configMgr.gameTextDic["20_32"];
        txt_3.text = configMgr.gameTextDic["20_33"];
        txt_4.text = configMgr.gameTextDic["20_34"];
        txt_5.text = configMgr.gameTextDic["20_35"];
        txt_6.text = configMgr.gameTextDic["20_36"];
        txt_7.text = configMgr.gameTextDic["20_37"];
    }

    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();

        runner.Start();

        BaseSingle<MusicManager>.GetInstance().StopBacksound();
        BaseSingle<MusicManager>.GetInstance().PlayFadeBacksound("bgm_14_accomplishTheme", true);

        var data = new EventData("PAUSE_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();

        runner.Stop();

        // Restoring the store music here undoes the theme switch made in ShowUI.
        BaseSingle<SceneManager>.GetInstance().PlayStoreBGM();

        var data = new EventData("PLAY_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    protected override void AddListener()
    {
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHnadle);
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHnadle);
    }

    private void OnBtnClickHnadle()
    {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);

        if (onConfirmDispatcher != null)
        {
            onConfirmDispatcher.Dispatcher(null);
        }
    }

    /// <summary>
    /// Each runner call spawns one ani_bloom prefab under this panel and destroys it one second
    /// later, so the only blooms on screen are the ones spawned within the last second.
    /// </summary>
    private void RunnerHandle(float t)
    {
        var fx_bloom = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/ani_bloom"));
        // With integer arguments, Random.Range excludes the upper bound, so the anchored position
        // falls within x −400..399 and y −700..699. The scale is a float between 0.5 and 1.
        fx_bloom.transform.SetParent(transfrom);

        (fx_bloom.transform as RectTransform).anchoredPosition = new Vector2(UnityEngine.Random.Range(-400, 400), UnityEngine.Random.Range(-700, 700));
        (fx_bloom.transform as RectTransform).localScale = Vector3.one * UnityEngine.Random.Range(0.5f, 1f);

        UnityEngine.Object.Destroy(fx_bloom, 1);
    }
}
