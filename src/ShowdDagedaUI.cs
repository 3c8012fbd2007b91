/*
 * Shows a popup that plays a phone-ring sound and closes itself after 3.2 seconds of unscaled
 * time. ShowUI resets the countdown, starts the runner and keeps the sound source. RunnerHandle
 * counts down, fires the static OnComplete dispatcher, then asks UIManager to hide the popup.
 * HideUI stops the runner, clears every OnComplete listener and destroys the sound's GameObject.
 */
using UnityEngine;

public class ShowdDagedaUI : BaseUI {
    private static ShowdDagedaUI Instance;

    public const string UIName = "ShowdDagedaUI";
    private static EventDispatcher<EventData> onCompleteDispatcher;
    private AudioSource sfx;

    private GameRunner runner;
    private float time;

    public static void ShowShowdDagedaUI() {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
    }

    /// <summary>
    /// Created on first read. HideUI removes all of its listeners, so callers must subscribe again
    /// each time the popup is shown.
    /// </summary>
    public static EventDispatcher<EventData> OnComplete {
        get {
            if (onCompleteDispatcher == null) {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }

            return onCompleteDispatcher;
        }
    }

    public ShowdDagedaUI(GameObject _assets) : base(_assets) {

    }

    protected override void InitUI() {
        base.InitUI();

        runner = new GameRunner(RunnerHandle, 0f, 0f);
        Instance = this;
    }

    public override void ShowUI() {
        base.ShowUI();

        time = 3.2f;
        runner.Start();
        sfx = BaseSingle<MusicManager>.GetInstance().PlaySoundEffect("sfx_phoneRing", 0f, false);
    }

    public override void HideUI() {
        base.HideUI();

        runner.Stop();
        if (onCompleteDispatcher != null) {
            onCompleteDispatcher.RemoveAllListener();
        }

        if (sfx != null) {
            Object.Destroy(sfx.gameObject);
            sfx = null;
        }
    }

    /// <summary>
    /// Subtracting Time.unscaledDeltaTime makes the 3.2 s countdown ignore Time.timeScale.
    /// Listeners are notified before the hide request is made.
    /// </summary>
    private void RunnerHandle(float t) {
        time -= Time.unscaledDeltaTime;

        if (time <= 0) {
            if (onCompleteDispatcher != null) {
                onCompleteDispatcher.Dispatcher(null);
            }

            BaseSingle<UIManager>.GetInstance().HideUI(ShowdDagedaUI.UIName);
        }
    }
}
