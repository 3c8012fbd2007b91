/*
 * Tints the store background and turns a moon layer to match the game's time of day. On show it
 * snaps straight to the current period. After that, each game-time change reclassifies the time,
 * and when the period differs it puts one setup step into a delegate chain and starts a runner
 * that invokes the chain. The setup step records the start and target colours, then swaps itself
 * for a half-second colour fade plus a moon rise or set. Each step removes itself when done, and
 * the runner stops once the chain is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreSkinUI : BaseUI
{
    private Image bg;
    private Transform moonLayer;

    /// <summary>
    /// The period last applied; a transition starts only when the newly computed period differs
    /// from it.
    /// </summary>
    private DayTimeType dtType;
    private GameRunner dayTypeRunner;
    /// <summary>
    /// Time.time when the current fade began; ChangeMask measures its 0.5 s fade from this moment.
    /// </summary>
    private float startTime;
    /// <summary>
    /// Fade endpoints: the background colour when the transition began, and the new period's
    /// colour.
    /// </summary>
    private Color maskPreColor;
    private Color maskTarColor;

    public StoreSkinUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        bg = GetComponentByChild<Image>("bg");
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
        gameMgr.onGameTimeChange.AddListener(OnGameTimeChangeHandle);
    }

    protected override void RemoveListener()
    {
        gameMgr.onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
    }

    private void SetDayTimeType()
    {
        dtType = DateTimeUtility.FormatMorningEvening(gameMgr.GamePassTime);
        // Night shows the moon upright at z = 0. Every other period hides it and parks it at z =
        // 180, where ShowMoon starts its rise.
        if (dtType == DayTimeType.night)
        {
            moonLayer.eulerAngles = Vector3.zero;
            moonLayer.gameObject.SetActive(true);
            bg.color = GameConst.nightColor;
        }
        else if (dtType == DayTimeType.dayTime)
        {
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
            bg.color = Color.white;
        }
        else if (dtType == DayTimeType.dawn)
        {
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
            bg.color = new Color(0x80 / 255f, 0xd1 / 255f, 0xff / 255f);
        }
        else if (dtType == DayTimeType.dusk)
        {
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
            bg.color = new Color(0xB2 / 255f, 0x94 / 255f, 0x45 / 255f, 1);
        }
    }

    private void OnGameTimeChangeHandle(EventData e)
    {
        DayTimeType dt = DateTimeUtility.FormatMorningEvening(gameMgr.GamePassTime);
        if (dt != dtType)
        {
            dtType = dt;
            // Plain assignment replaces any chain still running, so an unfinished fade or moon
            // turn is dropped and the new setup step starts from the current colour.
            if (dtType == DayTimeType.night)
            {
                grFun = ToNight;
            }
            else if (dtType == DayTimeType.dawn)
            {
                grFun = ToDawn;
            }
            else if (dtType == DayTimeType.dayTime)
            {
                grFun = ToDayTime;
            }
            else if (dtType == DayTimeType.dusk)
            {
                grFun = ToDusk;
            }
            dayTypeRunner.Start();
        }
    }

    /// <summary>
    /// Per-tick work chain; each step unhooks itself when finished, leaving null once every step is
    /// done.
    /// </summary>
    System.Action grFun;
    public void OnDayTypeRunnerHandle(float t)
    {
        // An empty chain means the transition has finished, so the runner is stopped.
        if (grFun != null)
        {
            grFun();
        }
        else
        {
            dayTypeRunner.Stop();
        }
    }

    void ToDawn()
    {
        // The setup step unhooks itself first so it runs on only the first invocation of the
        // transition.
        grFun -= ToDawn;
        startTime = Time.time;
        maskPreColor = bg.color;
        maskTarColor = new Color(0x80 / 255f, 0xd1 / 255f, 0xff / 255f);

        grFun += ChangeMask;
        grFun += HideMoon;
    }

    void ToDayTime()
    {
        grFun -= ToDayTime;
        startTime = Time.time;
        maskPreColor = bg.color;
        maskTarColor = Color.white;

        grFun += ChangeMask;
        grFun += HideMoon;
    }

    void ToDusk()
    {
        grFun -= ToDusk;
        startTime = Time.time;
        maskPreColor = bg.color;
        maskTarColor = new Color(0xB2 / 255f, 0x94 / 255f, 0x45 / 255f, 1);

        grFun += ChangeMask;
        grFun += HideMoon;
    }

    void ToNight()
    {
        grFun -= ToNight;
        startTime = Time.time;
        maskPreColor = bg.color;
        maskTarColor = GameConst.nightColor;

        grFun += ChangeMask;
        // The moon is reset to z = 180 and made visible before ShowMoon turns it back to 0.
        moonLayer.gameObject.SetActive(true);
        moonLayer.eulerAngles = new Vector3(0, 0, 180);
        grFun += ShowMoon;
    }

    void ChangeMask()
    {
        // Lerp clamps t at 1, so after 0.5 s the colour equals the target exactly and the step
        // removes itself; at 0.25 s it is halfway.
        Color mask = Color.Lerp(maskPreColor, maskTarColor, (Time.time - startTime) / 0.5f);
        bg.color = mask;
        if (mask == maskTarColor)
        {
            grFun -= ChangeMask;
        }
    }

    void ShowMoon()
    {
        Vector3 temp = moonLayer.eulerAngles;
        // Turns toward 0 at 90 degrees per second, so a rise from 180 takes about 2 s; the clamp
        // stops it overshooting.
        if (temp.z > 0)
        {
            temp.z -= Time.deltaTime * 90;
            if (temp.z < 0)
            {
                temp.z = 0;
            }
            moonLayer.eulerAngles = temp;
        }

        if (temp.z <= 0)
        {
            grFun -= ShowMoon;
        }
    }

    void HideMoon()
    {
        Vector3 temp = moonLayer.eulerAngles;
        // eulerAngles reads back in the 0–360 range, so values above 180 are shifted negative to
        // let the moon turn down to -180 without wrapping; for example, 359.5 becomes -0.5.
        if (temp.z > 180)
        {
            temp.z -= 360;
        }
        if (temp.z > -180)
        {
            temp.z -= Time.deltaTime * 90;
            if (temp.z < -180)
            {
                temp.z = -180;
            }
            moonLayer.eulerAngles = temp;
        }

        // -180 and 180 are the same angle, so the moon is parked at 180 and hidden, ready for the
        // next rise.
        if (temp.z <= -180)
        {
            grFun -= HideMoon;
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
        }
    }
}
