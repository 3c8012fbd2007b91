/*
 * Shows one street scene whose building image comes from the current scene config. EnterScene
 * loads the sprite, fits the camera to the image width, applies the day-time look at once and
 * starts listening for game-time changes. ExitScene unloads the sprite and undoes the rest. When
 * the day period changes, one transition method is placed in the fun event and the runner is
 * started. Each tick invokes every step in fun, each step removes itself when done, and the runner
 * stops once fun is empty. The steps share the startTime and mask colours set when the transition
 * begins.
 */
using System;
using UnityEngine;

/// <summary>
/// This is a class define of StreetSC
/// </summary>
public class StreetSC : BaseScene
{
    public const string SceneName = "Street";
    private GameObject street;
    private SpriteRenderer assets;
    private Transform moonLayer;
    private SpriteRenderer starLayer;
    private SpriteRenderer nightMask;
    /// <summary>
    /// Camera half-height; RefitAssetsRange sets it on every entry, to 6.4 on pad screens and from
    /// the image otherwise.
    /// </summary>
    private float ozY = 6.4f;
    private Vector2 offPos;
    /// <summary>
    /// Multicast list of per-tick steps; the runner keeps calling it while it holds any.
    /// </summary>
    private event Action fun;
    private DayTimeType dtType;
    private GameRunner dayTypeRunner;
    private float startTime;
    private Color maskPreColor;
    private Color maskTarColor;

    /// <summary>
    /// 创建预制并赋予该名字为s。
    /// </summary>
    public StreetSC()
    {
        //创建预制并赋予该名字为s。
        street = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Street"));
        this.assets = this.street.transform.Find("assets").GetComponent<SpriteRenderer>();
        this.moonLayer = street.transform.Find("moonLayer");
        this.nightMask = street.transform.Find("nightMask").GetComponentInChildren<SpriteRenderer>();
        this.starLayer = street.transform.Find("starLayer").GetComponentInChildren<SpriteRenderer>();
        dayTypeRunner = new GameRunner(OnDayTypeRunnerHandle);
        this.street.SetActive(false);
    }

    public override void EnterScene()
    {
        SceneVO vo = BaseSingle<SceneController>.GetInstance().currSceneVO;
        //把在Hierarchy上赋予物体s逻辑激活为true
        this.street.SetActive(true);
        string url = "Image/Building/" + vo.assets;
        // A fresh sprite is loaded on each entry; ExitScene unloads it.
        this.assets.sprite = Resources.Load<Sprite>(url);
        // Must run before AdjustCameraPosition, which reads the offPos computed there.
        this.RefitAssetsRange();

        BaseSingle<UIManager>.GetInstance().ShowUI("StreetUI");
        StreetUI.ShowStreetUI(vo);
        CameraUtility.AdjustCameraPosition(this.offPos, Camera.main);
        Camera.main.orthographicSize = ozY;

        this.SetDayTimeType();

        BaseSingle<GameManager>.GetInstance().onGameTimeChange.AddListener(this.OnGameTimeChangeHandle);
        // Scene ids 101, 3 and 10 each open a fixed novice conversation. The checks are
        // independent, and any other id opens none.
        if (vo.id == 101)
        {
            //练习1
            BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(9);
            
        }
        if (vo.id == 3)
        {
            //练习2
            BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(10);

        }
        if (vo.id == 10)
        {
            BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(14);

        }
        BlackUI.SetDefaultColor(Color.black);
        BlackUI.FadeOut(0.25f);
        BlackUI.OnFadeComplete.AddListener(eda3 =>
        {
            BlackUI.OnFadeComplete.RemoveAllListener();
            BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
        });
    }

    public override void ExitScene()
    {
        // 在Hierarchy上赋予物体s逻辑激活为false
        this.street.SetActive(false);
        // Releases the sprite loaded in EnterScene; clearing the reference leaves the renderer
        // without an unloaded asset.
        Resources.UnloadAsset(this.assets.sprite);
        this.assets.sprite = null;
        BaseSingle<UIManager>.GetInstance().HideUI("StreetUI");
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.RemoveListener(this.OnGameTimeChangeHandle);
        // Pending steps are dropped so a half-finished transition does not resume; SetDayTimeType
        // sets the look directly on the next entry.
        this.fun = null;
        dayTypeRunner.Stop();
    }

    /// <summary>
    /// 适配缩放范围范围
    /// </summary>
    private void RefitAssetsRange()
    {
        // Half the image's width and height in world units, at 100 pixels per unit.
        float w = this.assets.sprite.texture.width * 0.5f * 0.01f;
        float h = this.assets.sprite.texture.height * 0.5f * 0.01f;
        if (UITools.IsPadScreen)
        {
            this.ozY = 6.4f;
        }
        else
        {
            // Chooses a half-height whose view is exactly as wide as the image. A 2000x1600-pixel
            // image (w 10, h 8) on a 1920x1080 screen gives ozY = 10 * 1080 / 1920 = 5.625.
            this.ozY = w * Screen.height / Screen.width;
        }
        this.offPos = Vector3.zero;
        // A camera y of ozY - h puts the view's lower edge at -h. In the example y is -2.375 and
        // the bottom edge is at -8, the lower edge of an image centred at the origin.
        this.offPos.y += this.ozY - h;

        Vector3 scale = new Vector3(w, h, 1f);
        this.nightMask.transform.localScale = scale;
    }

    private void OnGameTimeChangeHandle(EventData e)
    {
        DayTimeType type = DateTimeUtility.FormatMorningEvening(BaseSingle<GameManager>.GetInstance().GamePassTime);
        // A transition starts only when the period actually changes, not on every time tick.
        if (type != dtType)
        {
            dtType = type;
            if (this.dtType == DayTimeType.night)
            { // 变为夜晚
                // Plain assignment, not +=, so steps left from an earlier unfinished transition
                // are discarded.
                this.fun = this.ToNight;
            }
            else if (this.dtType == DayTimeType.dawn)
            { // 变为黎明
                this.fun = this.ToDawn;
            }
            else if (this.dtType == DayTimeType.dayTime)
            { // 变为白天
                this.fun = this.ToDayTime;
            }
            else if (this.dtType == DayTimeType.dusk)
            { // 变为黄昏
                this.fun = this.ToDusk;
            }
            dayTypeRunner.Start();
        }
    }

    public void OnDayTypeRunnerHandle(float t)
    {
        if (this.fun != null)
        {
            this.fun.Invoke();
        }
        else
        { // 没有调用停止运行器
            // An empty fun means every step has finished, so the runner stops until the next
            // period change.
            dayTypeRunner.Stop();
        }
    }

    /// <summary>
    /// 夜晚变为黎明
    /// </summary>
    private void ToDawn()
    {
        // Each transition method removes itself first so it runs on one tick only. Delegates are
        // immutable, so steps added here are not in the invocation already under way and start on
        // the next tick.
        this.fun -= ToDawn;
        this.startTime = Time.time;
        // Hidden stars fade in from alpha 0; visible stars continue from their current alpha.
        if (this.starLayer.gameObject.activeSelf == false)
        {
            this.starLayer.color = new Color(1, 1, 1, 0);
            this.starLayer.gameObject.SetActive(true);
        }
        this.fun += this.ShowStar;
        if (this.nightMask.gameObject.activeSelf == false)
        {
            this.nightMask.gameObject.SetActive(true);
            this.nightMask.color = Color.clear;
        }
        this.maskPreColor = nightMask.color;
        this.maskTarColor = GameConst.dawnColor;
        this.fun += ChangeMask;

        this.fun += HideMoon;
    }

    /// <summary>
    /// 黄昏或者黎明变为白天
    /// </summary>
    private void ToDayTime()
    {
        this.fun -= ToDayTime;
        this.startTime = Time.time;
        // Stars and mask fade out only if they are showing; ChangeMask turns the mask off once it
        // reaches the clear target.
        if (this.starLayer.gameObject.activeSelf == true)
        {
            this.fun += this.HideStar;
        }
        if (this.nightMask.gameObject.activeSelf == true)
        {
            this.maskPreColor = nightMask.color;
            this.maskTarColor = Color.clear;
            this.fun += ChangeMask;
        }
        // HideMoon is always added and ends with the moon inactive at 180 degrees.
        this.fun += HideMoon;
    }

    private void ToDusk()
    {
        this.fun -= ToDusk;
        this.startTime = Time.time;
        if (this.starLayer.gameObject.activeSelf == true)
        {
            this.fun += this.HideStar;
        }
        if (this.nightMask.gameObject.activeSelf == false)
        {
            this.nightMask.gameObject.SetActive(true);
            this.nightMask.color = Color.clear;
        }
        // The mask blends from its current colour, or from clear if it was hidden, toward the dusk
        // colour.
        this.maskPreColor = nightMask.color;
        this.maskTarColor = GameConst.duskColor;
        this.fun += ChangeMask;
        this.fun += HideMoon;
    }

    private void ToNight()
    {
        this.fun -= ToNight;
        this.startTime = Time.time;
        if (this.starLayer.gameObject.activeSelf == false)
        {
            this.starLayer.color = new Color(1, 1, 1, 0);
            this.starLayer.gameObject.SetActive(true);
        }
        this.fun += this.ShowStar;
        if (this.nightMask.gameObject.activeSelf == false)
        {
            this.nightMask.gameObject.SetActive(true);
            this.nightMask.color = Color.clear;
        }
        this.maskPreColor = nightMask.color;
        this.maskTarColor = GameConst.nightColor;
        this.fun += ChangeMask;
        // The moon is turned on at 180 degrees so ShowMoon can swing it up to 0.
        this.moonLayer.gameObject.SetActive(true);
        this.moonLayer.eulerAngles = new Vector3(0, 0, 180f);
        this.fun += ShowMoon;
    }

    /// <summary>
    /// 显示星光
    /// </summary>
    private void ShowStar()
    {
        Color c = this.starLayer.color;
        if (c.a < 0.6f)
        {
            // At 0.5 alpha per second the stars go from 0 to the 0.6 cap in 1.2 seconds; the clamp
            // keeps a long frame from going past 0.6.
            c.a += Time.deltaTime * 0.5f;
            if (c.a > 0.6f)
            {
                c.a = 0.6f;
            }
            this.starLayer.color = c;
        }
        if (c.a >= 0.6f)
        {
            this.fun -= this.ShowStar;
        }
    }
    /// <summary>
    /// 隐藏星光
    /// </summary>
    private void HideStar()
    {
        Color c = this.starLayer.color;
        if (c.a > 0)
        {
            // Same rate as ShowStar, so 0.6 to 0 takes 1.2 seconds; the layer is then deactivated.
            c.a -= Time.deltaTime * 0.5f;
            if (c.a < 0)
            {
                c.a = 0;
            }
            this.starLayer.color = c;
        }
        if (c.a <= 0f)
        {
            this.fun -= this.HideStar;
            this.starLayer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示月亮
    /// </summary>
    private void ShowMoon()
    {
        Vector3 angle = this.moonLayer.eulerAngles;
        if (angle.z > 0)
        {
            // Turns 90 degrees per second, so from 180 it reaches 0 in 2 seconds.
            angle.z -= Time.deltaTime * 90;
            if (angle.z < 0)
            {
                angle.z = 0;
            }
            this.moonLayer.eulerAngles = angle;
        }
        if (angle.z <= 0)
        {
            this.fun -= ShowMoon;
        }
    }
    /// <summary>
    /// 隐藏月亮
    /// </summary>
    private void HideMoon()
    {
        Vector3 angle = this.moonLayer.eulerAngles;
        if (angle.z > 180)
        {
            // eulerAngles reads back in 0..360, so angles past 180 are shifted below zero, keeping
            // the turn going the same way toward -180.
            angle.z -= 360;
        }
        if (angle.z > -180)
        {
            angle.z -= Time.deltaTime * 90;
            if (angle.z < -180)
            {
                angle.z = -180;
            }
            this.moonLayer.eulerAngles = angle;
        }
        if (angle.z <= -180)
        {
            // At -180 the moon rests at 180, the angle SetDayTimeType gives a hidden moon, and is
            // deactivated.
            this.fun -= this.HideMoon;
            this.moonLayer.eulerAngles = new Vector3(0, 0, 180);
            this.moonLayer.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 变换遮罩颜色
    /// </summary>
    private void ChangeMask()
    {
        // Lerp clamps its factor to 1, so the blend completes 0.5 seconds after startTime; at 0.25
        // seconds the colour is halfway.
        Color c = Color.Lerp(this.maskPreColor, this.maskTarColor, (Time.time - this.startTime) / 0.5f);
        this.nightMask.color = c;
        if (c == this.maskTarColor)
        {
            this.fun -= this.ChangeMask;
            // A fully transparent target means no tint, so the mask object is turned off.
            if (c.a == 0f)
            {
                this.nightMask.gameObject.SetActive(false);
            }
        }
    }

    private void SetDayTimeType()
    {
        // Used on entry to set the period's end state directly, with the same values the
        // transitions end at: moon at 0 and stars at 0.6 at night, and mask colours from
        // GameConst.
        dtType = DateTimeUtility.FormatMorningEvening(BaseSingle<GameManager>.GetInstance().GamePassTime);
        if (dtType == DayTimeType.night)
        {//夜晚
            moonLayer.eulerAngles = Vector3.zero;
            moonLayer.gameObject.SetActive(true);
            nightMask.color = GameConst.nightColor;
            nightMask.gameObject.SetActive(true);
            starLayer.color = new Color(1, 1, 1, 0.6f);
            starLayer.gameObject.SetActive(true);
        }
        else if (dtType == DayTimeType.dayTime)
        {//白天
            moonLayer.eulerAngles = new Vector3(0, 0, 180f);
            moonLayer.gameObject.SetActive(false);
            nightMask.color = new Color(1, 1, 1, 0);
            nightMask.gameObject.SetActive(false);
            starLayer.color = new Color(1, 1, 1, 0);
            starLayer.gameObject.SetActive(false);
        }
        else if (dtType == DayTimeType.dawn)
        {//黎明
            moonLayer.eulerAngles = new Vector3(0, 0, 180f);
            moonLayer.gameObject.SetActive(false);
            nightMask.color = GameConst.dawnColor;
            nightMask.gameObject.SetActive(true);
            starLayer.color = new Color(1, 1, 1, 0.6f);
            starLayer.gameObject.SetActive(true);
        }
        else if (dtType == DayTimeType.dusk)
        {//黄昏
            moonLayer.eulerAngles = new Vector3(0, 0, 180f);
            moonLayer.gameObject.SetActive(false);
            nightMask.color = GameConst.duskColor;
            nightMask.gameObject.SetActive(true);
            starLayer.color = new Color(1, 1, 1, 0f);
            starLayer.gameObject.SetActive(false);
        }

    }

}
