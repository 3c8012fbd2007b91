/*
 * Shows a timed signing screen for either a supplier or a prop, then closes itself. The two static
 * entry points open the panel through UIManager and pick which of the two containers is visible.
 * They then load the matching sprite from Resources and start a 3.5-second countdown. RunnerHandle
 * counts that down in unscaled time, fires OnComplete when it reaches zero and asks UIManager to
 * hide the panel. HideUI stops the runner and clears every OnComplete listener, so subscribers
 * must register again for each showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowSignProcessingUI : BaseCustomUI
{
    private static ShowSignProcessingUI Instance;
    public static void ShowSignSupplier(SupplierVO sVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SignSupplier(sVO);
    }

    public static void ShowSignProps(PropsVO pVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SignProps(pVO);
    }

    private static EventDispatcher<EventData> onCompleteDispatcher;
    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            return onCompleteDispatcher ?? (onCompleteDispatcher = new EventDispatcher<EventData>());
        }
    }

    public ShowSignProcessingUI(GameObject _assets) : base(_assets)
    {
    }

    /// <summary>
    /// UI name
    /// </summary>
    public const string UIName = "ShowSignProcessingUI";

    private Text txt_1;
    private Text txt_2;
    private Text txt_3;
    private Text txt_4;

    private GameObject signSupplierCon;
    private Image img_npc;

    private GameObject signPropsCon;
    private Image img_props;

    protected override void InitUI()
    {
        base.InitUI();
        signSupplierCon = transfrom.Find("SignSupplier").gameObject;
        // Each container has its own txt and txt2 labels: the supplier's become txt_1 and txt_2,
        // and the prop's become txt_3 and txt_4.
        txt_1 = signSupplierCon.transform.Find("txt").GetComponent<Text>();
        txt_2 = signSupplierCon.transform.Find("txt2").GetComponent<Text>();
        img_npc = signSupplierCon.transform.Find("img_npc").GetComponent<Image>();
        signPropsCon = transfrom.Find("SignProps").gameObject;
        txt_3 = signPropsCon.transform.Find("txt").GetComponent<Text>();
        txt_4 = signPropsCon.transform.Find("txt2").GetComponent<Text>();
        img_props = signPropsCon.transform.Find("img_props").GetComponent<Image>();

        runner = new GameRunner(RunnerHandle, 0f, 0f);
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        this.txt_1.text = configMgr.gameTextDic["20_64"];
        this.txt_2.text = configMgr.gameTextDic["20_65"];
        this.txt_3.text = configMgr.gameTextDic["20_66"];
        this.txt_4.text = configMgr.gameTextDic["20_67"];
    }

    public override void HideUI()
    {
        base.HideUI();
        runner.Stop();
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.RemoveAllListener();
        }
    }

    private void SignSupplier(SupplierVO sVO)
    {
        signSupplierCon.SetActive(true);
        signPropsCon.SetActive(false);
        // The sprite path is the Npc folder plus the supplier's icon name; SetNativeSize then
        // sizes the image to that sprite.
        img_npc.sprite = Resources.Load<Sprite>("Image/Npc/" + sVO.icon);
        img_npc.SetNativeSize();
        // The countdown is reset before starting, so a reused panel waits the full 3.5 seconds
        // again.
        time = 3.5f;
        runner.Start();
    }

    private void SignProps(PropsVO pVO)
    {
        signSupplierCon.SetActive(false);
        signPropsCon.SetActive(true);
        img_props.sprite = Resources.Load<Sprite>("Image/Props/" + pVO.icon);
        img_props.SetNativeSize();
        time = 3.5f;
        runner.Start();
    }

    GameRunner runner;
    private float time;
    private void RunnerHandle(float t)
    {
        // Unscaled time makes the countdown ignore Time.timeScale. Example: at 60 frames per
        // second about 210 frames pass before time reaches zero.
        time -= Time.unscaledDeltaTime;
        if (time <= 0)
        {
            // The dispatch comes before the hide request, because HideUI clears all OnComplete
            // listeners.
            if (onCompleteDispatcher != null)
            {
                onCompleteDispatcher.Dispatcher(null);
            }
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        }
    }
}
