/*
 * Tints the fair scene's sky and rotates a moon layer to match the game's time of day. On show,
 * SetDayTimeType snaps both to the current period with no animation. After that, each game-time
 * change that enters a new period loads one To... method into fun and starts the runner. That
 * method removes itself and adds the color fade plus a moon step. Each step removes itself when
 * done, so once fun is empty the runner callback stops the runner.
 */
using UnityEngine;
using UnityEngine.UI;

public class FairSkinUI : BaseUI
{
    private Image bg;
    private Transform moonLayer;

    private DayTimeType dtType;
    /// <summary>
    /// Holds the per-tick steps of the current transition; each step removes itself from it once
    /// finished.
    /// </summary>
    private event System.Action fun;
    private GameRunner dayTypeRunner;
    private float startTime;
    private Color maskPreColor;
    private Color maskTarColor;

    public FairSkinUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        bg = GetComponentByChild<Image>("top");
        moonLayer = transfrom.Find("moonLayer");
        dayTypeRunner = new GameRunner(OnDayTypeRunnerHandle, 0f, 0f);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        SetDayTimeType();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener()
    {
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.AddListener(OnGameTimeChangeHandle);
    }

    protected override void RemoveListener()
    {
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
    }

    private void SetDayTimeType()
    {
        dtType = DateTimeUtility.FormatMorningEvening(BaseSingle<GameManager>.GetInstance().GamePassTime);
        if (dtType == DayTimeType.night)
        {
            // A z rotation of 0 shows the moon and 180 hides it; the other periods keep the layer
            // turned away and inactive.
            moonLayer.eulerAngles = Vector3.zero;
            moonLayer.gameObject.SetActive(true);
            bg.color = GameConst.nightColor;
        }
        else if (dtType == DayTimeType.dawn)
        {
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
            bg.color = new Color(128 / 255f, 209 / 255f, 1f);
        }
        else if (dtType == DayTimeType.dayTime)
        {
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
            bg.color = Color.white;
        }
        else if (dtType == DayTimeType.dusk)
        {
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
            bg.color = new Color(178 / 255f, 148 / 255f, 69 / 255f);
        }
    }

    private void OnGameTimeChangeHandle(EventData e)
    {
        DayTimeType _dtType = DateTimeUtility.FormatMorningEvening(BaseSingle<GameManager>.GetInstance().GamePassTime);
        if (_dtType != dtType)
        {
            dtType = _dtType;
            if (dtType == DayTimeType.night)
            {
                // Assigning rather than adding replaces any steps still pending from an earlier
                // transition.
                fun = ToNight;
            }
            else if (dtType == DayTimeType.dawn)
            {
                fun = ToDawn;
            }
            else if (dtType == DayTimeType.dayTime)
            {
                fun = ToDayTime;
            }
            else if (dtType == DayTimeType.dusk)
            {
                fun = ToDusk;
            }

            dayTypeRunner.Start();
        }
    }

    public void OnDayTypeRunnerHandle(float t)
    {
        if (fun != null)
        {
            fun();
        }
        else
        {
            dayTypeRunner.Stop();
        }
    }

    private void ToDawn()
    {
        // Removing itself first makes this a one-shot setup, and the fade starts from the current
        // color so an interrupted fade carries on from where it was.
        fun -= ToDawn;
        startTime = Time.time;
        maskPreColor = bg.color;
        maskTarColor = new Color(128 / 255f, 209 / 255f, 1f);
        fun += ChangeMask;
        fun += HideMoon;
    }

    private void ToDayTime()
    {
        fun -= ToDayTime;
        startTime = Time.time;
        maskPreColor = bg.color;
        maskTarColor = Color.white;
        fun += ChangeMask;
        fun += HideMoon;
    }

    private void ToDusk()
    {
        fun -= ToDusk;
        startTime = Time.time;
        maskPreColor = bg.color;
        maskTarColor = new Color(178 / 255f, 148 / 255f, 69 / 255f);
        fun += ChangeMask;
        fun += HideMoon;
    }

    private void ToNight()
    {
        fun -= ToNight;
        startTime = Time.time;
        maskPreColor = bg.color;
        maskTarColor = GameConst.nightColor;
        fun += ChangeMask;
        // The layer is activated at 180, turned away, so ShowMoon can rotate it into view.
        moonLayer.gameObject.SetActive(true);
        moonLayer.eulerAngles = new Vector3(0, 0, 180);
        fun += ShowMoon;
    }

    private void ChangeMask()
    {
        // Color.Lerp clamps its factor, so after 0.5 seconds of scaled time the color equals the
        // target and the step removes itself.
        Color col = Color.Lerp(maskPreColor, maskTarColor, (Time.time - startTime) / 0.5f);
        bg.color = col;
        if (col == maskTarColor)
        {
            fun -= ChangeMask;
        }
    }

    private void ShowMoon()
    {
        Vector3 angle = moonLayer.eulerAngles;
        if (angle.z > 0)
        {
            // The layer turns 90 degrees per second, so rising from 180 to 0 takes two seconds,
            // and the clamp stops it at exactly 0.
            angle.z -= Time.deltaTime * 90;
            if (angle.z < 0)
            {
                angle.z = 0;
            }
            moonLayer.eulerAngles = angle;
        }

        if (angle.z <= 0)
        {
            fun -= ShowMoon;
        }
    }

    private void HideMoon()
    {
        Vector3 angle = moonLayer.eulerAngles;

        // eulerAngles reports z between 0 and 360, so values above 180 are shifted to negatives to
        // keep turning the same way; e.g. a read of 350 becomes -10 and continues toward -180.
        if (angle.z > 180)
            angle.z -= 360;

        if (angle.z > -180)
        {
            angle.z -= Time.deltaTime * 90;
            if (angle.z < -180)
            {
                angle.z = -180;
            }
            moonLayer.eulerAngles = angle;
        }

        if (angle.z <= -180)
        {
            fun -= HideMoon;
            // At -180 the layer is reset to the equivalent 180 and deactivated, matching the
            // hidden pose that SetDayTimeType uses.
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
        }
    }
}
