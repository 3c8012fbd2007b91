/*
 * Builds the settings panel: it binds buttons, toggles and two drag sliders found under
 * settingCon, fills them from MusicManager, GameSettingManager, PlayerPrefs and LanguageManager
 * when shown, and writes user changes back to those managers. ShowUI renders every control first
 * and attaches listeners only afterwards, and HideUI detaches them, so values pushed into controls
 * while rendering are not handled as user input. Pressing a volume handle sets downX and runnerFun
 * and starts pointDownRunner, whose callback keeps calling runnerFun until the release handler or
 * a zero volume clears it. The language pager steps currLangIndex through langList; each step
 * switches the language, reloads configuration and re-renders all text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店设置菜单UI
/// </summary>
public class StoreInfoSettingUI : BaseCustomUI
{
    /// <summary>
    /// Creates the panel through UITools.GetUIEntity by its asset name; the constructor below only
    /// hands the loaded GameObject to the base class.
    /// </summary>
    public static StoreInfoSettingUI GetNewEntity()
    {
        return UITools.GetUIEntity<StoreInfoSettingUI>("StoreInfoSettingUI");
    }

    public StoreInfoSettingUI(GameObject _assets) : base(_assets) { }

    /// <summary>
    /// Resolves every child control by a fixed hierarchy path, so renaming an object in the prefab
    /// breaks the matching Find. The three FenvovelToggleUI instances are created fresh and
    /// parented into placeholder objects, with anchoredPosition zeroed so they sit on them. The
    /// runner and the language list are built last; langList keeps the key order langTitleDic has
    /// at this moment, and the pager steps through that order.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        Transform con = transfrom.Find("settingCon");
        btn_mainMenu = con.Find("btn_mainMenu").GetComponent<Button>();
        btn_createPropsCombo = con.Find("btn_createPropsCombo").GetComponent<Button>();
        btn_initGameData = con.Find("btn_initGameData").GetComponent<Button>();
        btn_maker = con.Find("btn_maker").GetComponent<Button>();
        btn_upload = con.Find("btn_upload").GetComponent<Button>();
        // From here on, con points at the scroll view's item container, which holds the option
        // groups.
        con = con.Find("scrView").Find("itemCon");

        //屏幕适配选项
        Transform chiCon = con.Find("screenModeCon");
        txt_1 = chiCon.Find("txt_1").GetComponent<Text>();
        img_scMode = chiCon.Find("Image").GetComponent<Image>();
        scMode1 = chiCon.Find("scMode1").GetComponent<Toggle>();
        scMode2 = chiCon.Find("scMode2").GetComponent<Toggle>();
        txt_2 = scMode1.transform.Find("Background").Find("txt_2").GetComponent<Text>();
        txt_3 = scMode2.transform.Find("Background").Find("txt_3").GetComponent<Text>();

        //bgm
        chiCon = con.Find("bgmCon");
        tog_bgm = FenvovelToggleUI.GetNewEntity();
        tog_bgm.SetParent(chiCon.Find("tog_bgm"));
        tog_bgm.transfrom.anchoredPosition = Vector2.zero;
        txt_4 = chiCon.Find("txt_4").GetComponent<Text>();
        txt_5 = chiCon.Find("txt_5").GetComponent<Text>();
        // Slider root whose Image children include the handle img_value and the fill img_bg;
        // RenderBGM greys all of its Images together.
        sld_bgmValue = chiCon.Find("sld_bgmValue") as RectTransform;
        img_bgmValue = sld_bgmValue.Find("img_value").GetComponent<Image>();
        img_bgmBg = sld_bgmValue.Find("img_bg").GetComponent<Image>();

        //effect
        chiCon = con.Find("effectCon");
        tog_effect = FenvovelToggleUI.GetNewEntity();
        tog_effect.SetParent(chiCon.Find("tog_effect"));
        tog_effect.transfrom.anchoredPosition = Vector2.zero;
        txt_6 = chiCon.Find("txt_6").GetComponent<Text>();
        txt_7 = chiCon.Find("txt_7").GetComponent<Text>();
        sld_effectValue = chiCon.Find("sld_effectValue") as RectTransform;
        img_effectValue = sld_effectValue.Find("img_value").GetComponent<Image>();
        img_effectBg = sld_effectValue.Find("img_bg").GetComponent<Image>();

        //language
        chiCon = con.Find("languageCon");
        languageCon = chiCon.gameObject;
        txt_8 = chiCon.Find("txt_8").GetComponent<Text>();
        chiCon = chiCon.Find("CommonPageUI");

        btn_nextPage = chiCon.Find("btn_nextPage").GetComponent<Button>();
        btn_prePage = chiCon.Find("btn_prePage").GetComponent<Button>();
        txt_lang = chiCon.Find("txt_lang").GetComponent<Text>();

        //游戏设置
        chiCon = con.Find("gameSetCon");
        txt_9 = chiCon.Find("txt_9").GetComponent<Text>();
        tog_game1 = FenvovelToggleUI.GetNewEntity();
        tog_game1.SetParent(chiCon.Find("tog_game1"));
        tog_game1.transfrom.anchoredPosition = Vector2.zero;

        // One runner serves both sliders; which slider it moves depends on what runnerFun holds
        // when the runner calls back.
        pointDownRunner = new GameRunner(OnPointDownRunnerHandle);

        langList = new List<string>(LanguageManager.GetInstance().langTitleDic.Keys);
        musicMgr = MusicManager.GetInstance();
    }

    /// <summary>
    /// Fills the labels from configMgr.gameTextDic by key, so it has to run again after the
    /// language changes, as RefreshLanguage does.
    /// </summary>
    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["22_69"];
        txt_2.text = configMgr.gameTextDic["22_70"];
        txt_3.text = configMgr.gameTextDic["22_71"];
        txt_4.text = configMgr.gameTextDic["22_72"];
        txt_5.text = configMgr.gameTextDic["22_73"];
        txt_6.text = configMgr.gameTextDic["22_74"];
        txt_7.text = configMgr.gameTextDic["22_75"];
        txt_8.text = configMgr.gameTextDic["22_100"];
        txt_9.text = "售罄后自动下架商品";
        btn_mainMenu.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["22_76"];
        btn_maker.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["22_77"];
        btn_initGameData.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["22_78"];
    }

    /// <summary>
    /// Order matters: controls are set from the stored values first, and AddListener runs last so
    /// these assignments happen while this panel's handlers are detached.
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        RenderUIScreenMode();
        RenderBGM();
        RenderBGMValue();
        RenderEffect();
        RenderEffectValue();

        RenderLanguage();
        tog_game1.IsOn = GameSettingManager.GetInstance().GameSetting1;

        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    /// <summary>
    /// Calls RemoveListener first because UnityEvent.AddListener does not skip duplicates; without
    /// it a second ShowUI would make each click run its handler twice. The slider handles use
    /// UIEventListener delegates, which are assigned rather than added, so they are simply
    /// overwritten.
    /// </summary>
    protected override void AddListener()
    {
        RemoveListener();

        btn_mainMenu.onClick.AddListener(OnBtnMainMenuClickHandle);
        scMode1.onValueChanged.AddListener(OnScMode1ChangeHandle);
        scMode2.onValueChanged.AddListener(OnScMode2ChangeHandle);
        tog_bgm.OnValueChange.AddListener(OnTogBgmChangeHandle);
        tog_effect.OnValueChange.AddListener(OnTogEffectChangeHandle);
        btn_createPropsCombo.onClick.AddListener(OnBtnCPBClickHandle);

        btn_initGameData.onClick.AddListener(OnBtnInitGameDataClickHandle);
        btn_maker.onClick.AddListener(OnBtnMakerClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_upload.onClick.AddListener(OnBtnUploadClickHandle);
        tog_game1.OnValueChange.AddListener(OnTogGame1ChangeHandle);

        UIEventListener.Get(img_bgmValue.gameObject).onDownHandler = OnBGMTargetDownHandle;
        UIEventListener.Get(img_bgmValue.gameObject).onUpHandler = OnBGMTargetUpHandle;
        UIEventListener.Get(img_effectValue.gameObject).onDownHandler = OnEffectTargetDownHandle;
        UIEventListener.Get(img_effectValue.gameObject).onUpHandler = OnEffectTargetUpHandle;
    }

    protected override void RemoveListener()
    {
        btn_mainMenu.onClick.RemoveListener(OnBtnMainMenuClickHandle);
        scMode1.onValueChanged.RemoveListener(OnScMode1ChangeHandle);
        scMode2.onValueChanged.RemoveListener(OnScMode2ChangeHandle);
        tog_bgm.OnValueChange.RemoveListener(OnTogBgmChangeHandle);
        tog_effect.OnValueChange.RemoveListener(OnTogEffectChangeHandle);
        btn_createPropsCombo.onClick.RemoveListener(OnBtnCPBClickHandle);

        btn_initGameData.onClick.RemoveListener(OnBtnInitGameDataClickHandle);
        btn_maker.onClick.RemoveListener(OnBtnMakerClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_upload.onClick.RemoveListener(OnBtnUploadClickHandle);
        tog_game1.OnValueChange.RemoveListener(OnTogGame1ChangeHandle);

        // Assigning null clears the press and release callbacks, so the handles cannot start a
        // drag while the panel is hidden.
        UIEventListener.Get(img_bgmValue.gameObject).onDownHandler = null;
        UIEventListener.Get(img_bgmValue.gameObject).onUpHandler = null;
        UIEventListener.Get(img_effectValue.gameObject).onDownHandler = null;
        UIEventListener.Get(img_effectValue.gameObject).onUpHandler = null;
    }

    //上传游戏档
    private void OnBtnUploadClickHandle()
    {
        GameManager.GetInstance().UploadGame();
    }

    private void OnBtnMakerClickHandle()
    {
        UITools.PlayBtnClickSFX();
        UIManager.GetInstance().ShowUI("MakerUI", UITools.BlackScreenLayer);
    }

    //初始化游戏档
    private void OnBtnInitGameDataClickHandle()
    {
        DialogUI.ShowDialog(configMgr.gameTextDic["c_16"], configMgr.gameTextDic["22_79"], (DialogUIResult obj) =>
        {
            // Only a Confirm result sends INIT_GAME_DATA; any other dialog result does nothing.
            if (obj == DialogUIResult.Confirm)
            {
                eventMgr.Send("INIT_GAME_DATA");
            }
        }, true, false);
    }

    //道具组合生成
    private void OnBtnCPBClickHandle()
    {
        configMgr.CreatePropsComboUtility();
        DialogUI.ShowDialog("生成组合成功。");
    }

    private void OnEffectTargetDownHandle(UIEventData e)
    {
        // Records the pointer x as the drag origin and points runnerFun at the effect handler
        // before starting the runner, so the first step measures movement from the press position.
        downX = Input.mousePosition.x;
        runnerFun = OnEffectTargetDown;
        pointDownRunner.Start();
    }

    private void OnEffectTargetUpHandle(UIEventData e)
    {
        // Clearing runnerFun is enough to end the drag: the next runner callback sees null and
        // stops the runner.
        runnerFun = null;
        UITools.PlayBtnClickSFX();
    }

    private void OnBGMTargetDownHandle(UIEventData e)
    {
        downX = Input.mousePosition.x;
        runnerFun = OnBGMTargetDown;
        pointDownRunner.Start();
    }

    private void OnBGMTargetUpHandle(UIEventData e)
    {
        runnerFun = null;
    }

    private void OnEffectTargetDown()
    {
        // Converts the pointer's horizontal movement since the last step into a 720-unit-wide
        // reference; on a 1440-pixel screen a 100-pixel move shifts the handle 50 units. downX is
        // reset right after, so each step adds only the new movement.
        float delta = (Input.mousePosition.x - downX) * (720f / Screen.width);
        downX = Input.mousePosition.x;
        Vector2 pos = img_effectValue.rectTransform.anchoredPosition;
        delta += pos.x;
        // The handle travels between x = 25 and x = 400, a 375-unit track.
        delta = Mathf.Clamp(delta, 25f, 400f);
        pos.x = delta;
        img_effectValue.rectTransform.anchoredPosition = pos;

        // Maps the handle position to 0..1: x = 212.5 gives (212.5 - 25) / 375 = 0.5, used both as
        // the fill amount and as the effect volume.
        float fill = (pos.x - 25f) / (400f - 25f);
        img_effectBg.fillAmount = fill;

        musicMgr.SoundEffectVolume = fill;

        // Dragging fully left switches sound effects off; RenderEffect then greys the slider and
        // disables raycasts on the handle, and clearing runnerFun ends the drag.
        if (fill == 0f)
        {
            musicMgr.IsPlaySoundEffect = false;
            RenderEffect();
            runnerFun = null;
        }
    }

    /// <summary>
    /// Same steps as the effect drag, applied to the music handle, its fill and BGMVolume.
    /// </summary>
    private void OnBGMTargetDown()
    {
        float delta = (Input.mousePosition.x - downX) * (720f / Screen.width);
        downX = Input.mousePosition.x;
        Vector2 pos = img_bgmValue.rectTransform.anchoredPosition;
        delta += pos.x;
        delta = Mathf.Clamp(delta, 25f, 400f);
        pos.x = delta;
        img_bgmValue.rectTransform.anchoredPosition = pos;

        float fill = (pos.x - 25f) / (400f - 25f);
        img_bgmBg.fillAmount = fill;

        musicMgr.BGMVolume = fill;

        // At zero volume the music is switched off and the drag ends, as for sound effects.
        if (fill == 0f)
        {
            musicMgr.IsPlayBGM = false;
            RenderBGM();
            runnerFun = null;
        }
    }

    /// <summary>
    /// The time argument is not used. It keeps calling the current drag function until runnerFun is
    /// cleared, then stops the runner.
    /// </summary>
    private void OnPointDownRunnerHandle(float t)
    {
        if (runnerFun != null)
        {
            runnerFun();
        }
        else
        {
            pointDownRunner.Stop();
        }
    }

    private void OnTogGame1ChangeHandle(EventData eda)
    {
        UITools.PlayBtnClickSFX();
        GameSettingManager.GetInstance().GameSetting1 = tog_game1.IsOn;
    }

    /// <summary>
    /// Applies the toggle to MusicManager; turning music on while its volume is 0 raises it to 0.5
    /// and moves the handle to x = 212.5, so the switch is audible and the slider usable again.
    /// RenderBGM runs last to restore the colours, material and handle raycasts for the new state.
    /// </summary>
    private void OnTogBgmChangeHandle(EventData eda)
    {
        UITools.PlayBtnClickSFX();
        musicMgr.IsPlayBGM = tog_bgm.IsOn;
        if (tog_bgm.IsOn && musicMgr.BGMVolume == 0f)
        {
            musicMgr.BGMVolume = 0.5f;
            RenderBGMValue();
        }
        RenderBGM();
    }

    /// <summary>
    /// Same rule as the music toggle, applied to sound effects and their slider.
    /// </summary>
    private void OnTogEffectChangeHandle(EventData eda)
    {
        UITools.PlayBtnClickSFX();
        musicMgr.IsPlaySoundEffect = tog_effect.IsOn;
        if (tog_effect.IsOn && musicMgr.SoundEffectVolume == 0f)
        {
            musicMgr.SoundEffectVolume = 0.5f;
            RenderEffectValue();
        }
        RenderEffect();
    }

    /// <summary>
    /// Both toggles report changes, including when one turns off; only the toggle turning on
    /// applies its screen mode, though each change plays the click sound.
    /// </summary>
    private void OnScMode1ChangeHandle(bool boo)
    {
        UITools.PlayBtnClickSFX();
        if (boo)
        {
            UITools.SetUIScreenMode(UIScreenMode.Smooth);
        }
    }

    private void OnScMode2ChangeHandle(bool boo)
    {
        UITools.PlayBtnClickSFX();
        if (boo)
        {
            UITools.SetUIScreenMode(UIScreenMode.Fringe);
        }
    }

    #region 返回主菜单

    /// <summary>
    /// 返回主菜单按钮点击事件
    /// </summary>
    private void OnBtnMainMenuClickHandle()
    {
        UITools.PlayBtnClickSFX();
        DialogUI.ShowDialog(configMgr.gameTextDic["c_16"], configMgr.gameTextDic["22_80"], (DialogUIResult obj) =>
        {
            // On Confirm, SaveFilesProcessinsUI is hidden before STOP_GAME_BACK_MAINMENU is sent.
            if (obj == DialogUIResult.Confirm)
            {
                UIManager.GetInstance().HideUI("SaveFilesProcessinsUI");
                EventManager.GetInstance().Send("STOP_GAME_BACK_MAINMENU");
            }
        }, true, false);
    }

    #endregion

    #region 背景音乐和音效

    private void RenderUIScreenMode()
    {
        // A missing key reads as 0; any stored value other than Fringe selects scMode1, the Smooth
        // option.
        UIScreenMode mode = (UIScreenMode)PlayerPrefs.GetInt("UIScreenMode");
        if (mode == UIScreenMode.Fringe)
        {
            scMode2.isOn = true;
        }
        else
        {
            scMode1.isOn = true;
        }

        // The mode options are interactive, with white labels, only when UITools reports a fringe
        // screen; otherwise they are grey and locked.
        if (UITools.IsFringeScreen)
        {
            scMode1.interactable = scMode2.interactable = true;
            txt_2.color = txt_3.color = Color.white;
            txt_1.color = Color.white;
        }
        else
        {
            scMode1.interactable = scMode2.interactable = false;
            txt_2.color = txt_3.color = Color.gray;
            txt_1.color = Color.gray;
        }
    }

    /// <summary>
    /// Reflects IsPlayBGM: when off, every Image under the slider gets the DefaultGray material
    /// from Resources and the handle stops receiving raycasts, so it cannot be dragged; when on,
    /// the material is set back to null, the default.
    /// </summary>
    private void RenderBGM()
    {
        bool isPlay = musicMgr.IsPlayBGM;
        tog_bgm.IsOn = isPlay;
        Image[] list = sld_bgmValue.GetComponentsInChildren<Image>();
        Material mm;
        if (isPlay)
        {
            txt_5.color = Color.white;
            mm = null;
            img_bgmValue.raycastTarget = true;
        }
        else
        {
            txt_5.color = Color.gray;
            mm = Resources.Load<Material>("Shader/DefaultGray");
            img_bgmValue.raycastTarget = false;
        }
        foreach (Image item in list)
        {
            item.material = mm;
        }
    }

    /// <summary>
    /// Inverse of the drag mapping: volume 0.5 puts the handle at 375 * 0.5 + 25 = 212.5 and fills
    /// half the bar.
    /// </summary>
    private void RenderBGMValue()
    {
        float value = musicMgr.BGMVolume;
        Vector2 pos = img_bgmValue.rectTransform.anchoredPosition;
        pos.x = (400f - 25f) * value + 25f;
        img_bgmValue.rectTransform.anchoredPosition = pos;
        img_bgmBg.fillAmount = value;
    }

    /// <summary>
    /// Same greying as RenderBGM, for the sound effect slider and its label txt_7.
    /// </summary>
    private void RenderEffect()
    {
        bool isPlay = musicMgr.IsPlaySoundEffect;
        tog_effect.IsOn = isPlay;
        Image[] list = sld_effectValue.GetComponentsInChildren<Image>();
        Material mm;
        if (isPlay)
        {
            txt_7.color = Color.white;
            mm = null;
            img_effectValue.raycastTarget = true;
        }
        else
        {
            txt_7.color = Color.gray;
            mm = Resources.Load<Material>("Shader/DefaultGray");
            img_effectValue.raycastTarget = false;
        }
        foreach (Image item in list)
        {
            item.material = mm;
        }
    }

    private void RenderEffectValue()
    {
        float value = musicMgr.SoundEffectVolume;
        Vector2 pos = img_effectValue.rectTransform.anchoredPosition;
        pos.x = (400f - 25f) * value + 25f;
        img_effectValue.rectTransform.anchoredPosition = pos;
        img_effectBg.fillAmount = value;
    }

    #endregion

    /// <summary>
    /// Looks up the active language in langList; the current language has to be one of
    /// langTitleDic's keys, since SetLanguage indexes langList with the result.
    /// </summary>
    private void RenderLanguage()
    {
        currLangIndex = langList.IndexOf(LanguageManager.GetInstance().currLang);
        SetLanguage();
    }

    /// <summary>
    /// Shows the title for currLangIndex, disables the previous button at the first entry and the
    /// next button at the last, which keeps the pager handlers from stepping outside the list.
    /// </summary>
    private void SetLanguage()
    {
        txt_lang.text = LanguageManager.GetInstance().langTitleDic[langList[currLangIndex]];

        if (currLangIndex <= 0)
        {
            btn_prePage.interactable = false;
        }
        else
        {
            btn_prePage.interactable = true;
        }

        if (currLangIndex >= langList.Count - 1)
        {
            btn_nextPage.interactable = false;
        }
        else
        {
            btn_nextPage.interactable = true;
        }
    }

    /// <summary>
    /// Steps back one language and applies it at once, with no confirmation.
    /// </summary>
    private void OnBtnPrePageClickHandle()
    {
        currLangIndex--;
        SetLanguage();

        RefreshLanguage();
    }

    private void OnBtnNextPageClickHandle()
    {
        currLangIndex++;
        SetLanguage();

        RefreshLanguage();
    }

    /// <summary>
    /// Order matters: the language is set before configMgr.RefreshConfig, and RenderUIText runs
    /// last so the labels read the refreshed gameTextDic.
    /// </summary>
    private void RefreshLanguage()
    {
        LanguageManager.GetInstance().Language = langList[currLangIndex];
        configMgr.RefreshConfig();
        RenderUIText();
    }

    #region private fields

    public Button btn_mainMenu;
    public Button btn_initGameData;
    public Button btn_maker;
    private Button btn_createPropsCombo;

    public Button btn_upload;

    private Text txt_1;

    private Image img_scMode;
    private Toggle scMode1, scMode2;
    private Text txt_2, txt_3;



    private FenvovelToggleUI tog_bgm;

    private Text txt_4, txt_5;

    private RectTransform sld_bgmValue;

    private Image img_bgmValue, img_bgmBg;

    private FenvovelToggleUI tog_effect;

    private Text txt_6, txt_7;

    private RectTransform sld_effectValue;

    private Image img_effectValue, img_effectBg;

    public GameObject languageCon;
    private Text txt_lang;

    //界面翻页 -- 下一页
    private Button btn_nextPage;
    //界面翻页 -- 上一页
    private Button btn_prePage;

    private Text txt_8;


    private FenvovelToggleUI tog_game1;
    private Text txt_9;

    private float downX;//单击按下点x
    private float delayTime;//长按时间
    private GameRunner pointDownRunner;//按下按钮更改值的运行器
    private Action runnerFun;//运行时候执行的方法

    /// <summary>
    /// Language keys in pager order; currLangIndex is a position in this list.
    /// </summary>
    private List<string> langList;
    private int currLangIndex;

    private MusicManager musicMgr;

    #endregion
}
