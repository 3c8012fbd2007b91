/*
 * Runs a memory mini-game in two phases: nine tiles appear in random order with icons, some on two
 * tiles and some on one, while a preview bar drains over preTime. The board is then hidden, and
 * each round asks the player to pick one of three icons under a randomly chosen rule. One
 * GameRunner drives everything by calling the step stored in runnerFun, and each step hands over
 * by reassigning it: ShowTileFun, RunningFun1, RunningFun2, and WaitResult after a click.
 * iconList, pairIconList and signIconList record the board so that each round can build its right
 * and wrong choices from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
///翻牌
/// </summary>
public class MiniGameUI_type5 : BaseMiniGameUI
{
    public static MiniGameUI_type5 Instance;
    public new const string UIName = "MiniGameUI_type5";

    //button
    private Button btn_1;
    private Button btn_2;
    private Button btn_3;

    //slider
    private RectTransform sld_time;

    private GameObject part1;
    /// <summary>
    /// Maps each of the nine board tiles to the image that shows its icon; keys are toggled
    /// visible, values receive sprites.
    /// </summary>
    private Dictionary<GameObject, Image> tileDic;
    /// <summary>
    /// Working list of tiles still to handle; InitTileItem empties it while assigning icons, and
    /// ShowTileFun empties it again while revealing.
    /// </summary>
    private List<GameObject> tileList;
    private Image sld_part1;

    private GameObject part2;
    private Text txt_title;
    private Text txt_desc;
    /// <summary>
    /// The three answer slots; resultDic maps the same slots to their right/wrong mark image, whose
    /// parent stays hidden until a pick is made.
    /// </summary>
    private Dictionary<GameObject, Image> itemDic;
    private Dictionary<GameObject, Image> resultDic;

    private GameRunner runner;

    /// <summary>
    /// Every distinct icon placed on the board; pairIconList holds those placed on two tiles,
    /// signIconList those placed on one.
    /// </summary>
    private List<string> iconList;
    private List<string> pairIconList;
    private List<string> signIconList;

    public int gameType;

    private int gameMode;

    public int targetID;
    /// <summary>
    /// Rounds answered correctly; a wrong pick sets it to -1 as a failure marker that WaitResult
    /// checks.
    /// </summary>
    private int score;
    public int targetScore;

    private float preTime;
    /// <summary>
    /// Shared timer reused by each phase (reveal spacing, preview countdown, overall time limit)
    /// and reset at each phase change.
    /// </summary>
    private float passTime = 0;
    private float waitTime = 0;
    private float lifeTime = 10;

    /// <summary>
    /// Current phase step; RunnerHandle calls it on every runner tick and stops the runner when it
    /// is null.
    /// </summary>
    private Action runnerFun;

    public MiniGameUI_type5(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        var panel = GetComponentByChild<RectTransform>("Panel");
        sld_time = UIUtility.GetComponentByChild<RectTransform>(panel, "sld_time");
        // The outer slider is only used to find its img_progress child; the field ends up holding
        // that child, whose x scale shows the remaining time.
        sld_time = UIUtility.GetComponentByChild<RectTransform>(sld_time, "img_progress");

        panel = UIUtility.GetComponentByChild<RectTransform>(panel, "Panel");
        btn_1 = UIUtility.GetComponentByChild<Button>(panel, "btn_1");
        btn_2 = UIUtility.GetComponentByChild<Button>(panel, "btn_2");
        btn_3 = UIUtility.GetComponentByChild<Button>(panel, "btn_3");

        RectTransform part = UIUtility.GetComponentByChild<RectTransform>(panel, "part1");
        part1 = part.gameObject;

        tileDic = new Dictionary<GameObject, Image>();
        RectTransform tileCon = UIUtility.GetComponentByChild<RectTransform>(part, "tileCon");
        RectTransform item;
        // Looks up miniGame5Item1 to miniGame5Item9; InitTileItem fills exactly this many tiles.
        for (int i = 1; i <= 9; i++)
        {
            item = UIUtility.GetComponentByChild<RectTransform>(tileCon, "miniGame5Item" + i);
            tileDic.Add(item.gameObject, UIUtility.GetComponentByChild<Image>(UIUtility.GetComponentByChild<RectTransform>(item, "obj"), "img_icon"));
        }
        tileCon = UIUtility.GetComponentByChild<RectTransform>(part, "sld_bg");
        sld_part1 = UIUtility.GetComponentByChild<Image>(tileCon, "sld");

        part = UIUtility.GetComponentByChild<RectTransform>(panel, "part2");
        part2 = part.gameObject;
        txt_desc = UIUtility.GetComponentByChild<Text>(part, "txt_desc");
        tileCon = UIUtility.GetComponentByChild<RectTransform>(part, "mask");
        txt_title = UIUtility.GetComponentByChild<Text>(tileCon, "txt_title");
        itemDic = new Dictionary<GameObject, Image>();
        resultDic = new Dictionary<GameObject, Image>();
        for (int i = 1; i <= 3; i++)
        {
            item = UIUtility.GetComponentByChild<RectTransform>(part, "miniGame5Item" + i);
            itemDic.Add(item.gameObject, UIUtility.GetComponentByChild<Image>(UIUtility.GetComponentByChild<RectTransform>(item, "obj"), "img_icon"));
            resultDic.Add(item.gameObject, UIUtility.GetComponentByChild<Image>(UIUtility.GetComponentByChild<RectTransform>(item, "resultMark"), "img_icon"));
        }

        // Built with the handler but not started; RunningGame or PlayGame starts it.
        runner = new GameRunner(RunnerHandle, 0, 0);

        iconList = new List<string>();
        pairIconList = new List<string>();
        signIconList = new List<string>();

        miniGameType = MiniGameType.翻牌;
        Instance = this;
    }

    public override void InitGame(EventData data)
    {
        base.InitGame(data);
        // Clears listeners left from a previous run; they return only when the game runs.
        RemoveListener();

        MiniGameSettingData_type5 d = data as MiniGameSettingData_type5;
        gameType = d.gameType;
        preTime = d.preTime;
        lifeTime = d.limitTime;
        // Integer Random.Range excludes the maximum, so roundRangeMin 2 and roundRangeMax 4 give 2
        // or 3 rounds.
        targetScore = UnityEngine.Random.Range(d.roundRangeMin, d.roundRangeMax);

        score = 0;
        passTime = 0;
        part1.SetActive(true);
        sld_part1.fillAmount = 1;
        foreach (var item in tileDic.Keys)
        {
            item.SetActive(false);
        }
        part2.SetActive(false);

        // Answer buttons stay disabled through the preview; RandomGameMode enables them once a
        // round is shown.
        btn_1.interactable = btn_2.interactable = btn_3.interactable = false;

        txt_title.text = "ROUND " + (score + 1) + "/" + targetScore;

        InitTileItem();
        // InitTileItem consumed tileList, so it is rebuilt here to give ShowTileFun all nine tiles
        // to reveal.
        tileList = new List<GameObject>(tileDic.Keys);

        runnerFun = ShowTileFun;
        Vector3 pos = sld_time.localScale;
        pos.x = 1;
        sld_time.localScale = pos;
    }

    protected override void RunningGame()
    {
        base.RunningGame();
        AddListener();
        runner.Start();
    }

    /// <summary>
    /// Resumes after PauseGame without calling the base, re-attaching listeners and restarting the
    /// runner at whatever step runnerFun holds.
    /// </summary>
    protected override void PlayGame()
    {
        AddListener();
        runner.Start();
    }

    protected override void PauseGame()
    {
        RemoveListener();
        runner.Stop();
    }

    protected override string GetUIName()
    {
        return UIName;
    }

    protected override void AddListener()
    {
        // Removing first keeps repeated calls from attaching each handler twice.
        RemoveListener();

        btn_1.onClick.AddListener(OnBtn1ClickHandle);
        btn_2.onClick.AddListener(OnBtn2ClickHandle);
        btn_3.onClick.AddListener(OnBtn3ClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_1.onClick.RemoveListener(OnBtn1ClickHandle);
        btn_2.onClick.RemoveListener(OnBtn2ClickHandle);
        btn_3.onClick.RemoveListener(OnBtn3ClickHandle);
    }

    private void OnBtn1ClickHandle()
    {
        UITools.PlayBtnClickSFX();
        OnClick(0);

    }
    private void OnBtn2ClickHandle()
    {
        UITools.PlayBtnClickSFX();
        OnClick(1);
    }

    private void OnBtn3ClickHandle()
    {
        UITools.PlayBtnClickSFX();
        OnClick(2);
    }

    private void OnClick(int i)
    {
        // Button indexes 0 to 2 select by position in this key list, the same enumeration the
        // RenderGameMode methods used to fill the slots.
        List<GameObject> keys = new List<GameObject>(itemDic.Keys);
        foreach (var item in keys)
        {
            resultDic[item].transform.parent.gameObject.SetActive(true);
        }

        // The picked slot's mark sprite decides the outcome; every slot except matchIndex was
        // given the "wrong" sprite.
        if (resultDic[keys[i]].sprite.name == "wrong")
        {
            score = -1;
        }
        else
        {
            score++;
        }

        // Blocks further picks until WaitResult starts the next round.
        btn_1.interactable = btn_2.interactable = btn_3.interactable = false;

        runnerFun = WaitResult;
        waitTime = 0;
    }

    private void RunnerHandle(float t)
    {
        if (runnerFun == null)
        {
            runner.Stop();
            return;
        }

        runnerFun();
    }

    private void InitTileItem()
    {
        tileList = new List<GameObject>(tileDic.Keys);
        iconList.Clear();
        pairIconList.Clear();
        signIconList.Clear();
        // Gives 1 to 3 pairs. With 3 pairs, 6 tiles are paired and the other 3 get single icons;
        // with 1 pair, 2 tiles are paired and 7 are singles.
        int pairNumber = UnityEngine.Random.Range(1, 4);
        string icon;
        GameObject item;
        while (tileList.Count > 0)
        {
            // GetIcon skips icons already in iconList, so each pair and each single uses a
            // different icon.
            icon = GetIcon();
            iconList.Add(icon);
            if (pairNumber > 0)
            {
                pairNumber--;
                pairIconList.Add(icon);
                // Each pair takes two random remaining tiles; pairs are placed first and use at
                // most six of the nine tiles, so two tiles are always left for a pair.
                item = tileList[UnityEngine.Random.Range(0, tileList.Count)];
                tileList.Remove(item);
                SetIcon(icon, tileDic[item]);
                item = tileList[UnityEngine.Random.Range(0, tileList.Count)];
                tileList.Remove(item);
                SetIcon(icon, tileDic[item]);
            }
            else
            {
                signIconList.Add(icon);
                item = tileList[UnityEngine.Random.Range(0, tileList.Count)];
                tileList.Remove(item);
                SetIcon(icon, tileDic[item]);
            }
        }
    }


    /// <summary>
    /// Icons load from the Npc folder when gameType is 1, otherwise from Props; SetNativeSize then
    /// resizes the image to the sprite.
    /// </summary>
    private void SetIcon(string icon, Image img)
    {
        if (gameType == 1)
        {
            img.sprite = Resources.Load<Sprite>("Image/Npc/" + icon);
        }
        else
        {
            img.sprite = Resources.Load<Sprite>("Image/Props/" + icon);
        }
        img.SetNativeSize();
    }

    /// <summary>
    /// Draws random icons from the matching config list until one is not in iconList, so the list
    /// must hold an unused icon. The result is not added to iconList here.
    /// </summary>
    private string GetIcon()
    {
        List<string> iconsList;
        if (gameType == 1)
        {
            iconsList = BaseSingle<ConfigManager>.GetInstance().NPCIconList;
        }
        else
        {
            iconsList = BaseSingle<ConfigManager>.GetInstance().PropsIconList;
        }

        string icon;
        do
        {
            icon = iconsList[UnityEngine.Random.Range(0, iconsList.Count)];

        } while (iconList.Contains(icon));

        return icon;
    }

    private void ShowTileFun()
    {
        if (tileList.Count > 0)
        {
            passTime += Time.unscaledDeltaTime;
            // The first tile appears once passTime reaches 0.1 s; subtracting 0.2 then leaves
            // about -0.1, so later tiles appear roughly 0.2 s apart.
            if (passTime >= 0.1f)
            {
                GameObject item = tileList[UnityEngine.Random.Range(0, tileList.Count)];
                item.SetActive(true);
                tileList.Remove(item);
                passTime -= 0.2f;
            }


        }
        else
        {
            // Once every tile is visible, the preview countdown starts from zero.
            runnerFun = RunningFun1;
            passTime = 0;
        }
    }

    private void RunningFun1()
    {
        passTime += Time.unscaledDeltaTime;

        // Fill drains from 1 to 0; preTime 3 with passTime 1.5 gives 0.5.
        sld_part1.fillAmount = (preTime - passTime) / preTime;

        if (passTime >= preTime)
        {
            part1.SetActive(false);
            part2.SetActive(true);
            RandomGameMode();
            runnerFun = RunningFun2;
            // Starts the overall time limit; it is not reset between rounds.
            passTime = 0;
        }
    }

    private void RandomGameMode()
    {

        // Hides the slots and their marks so a new round starts with no result shown.
        foreach (var item in itemDic.Keys)
        {
            item.SetActive(false);
            resultDic[item].transform.parent.gameObject.SetActive(false);
        }
        // Picks mode 1, 2 or 3 with equal chance; each mode sets its description text and fills
        // the slots.
        gameMode = UnityEngine.Random.Range(1, 4);
        switch (gameMode)
        {
            case 1:
                txt_desc.text = configMgr.gameTextDic["17_15"];
                RenderGameMode1();
                break;
            case 2:
                txt_desc.text = configMgr.gameTextDic["17_16"];
                RenderGameMode2();
                break;
            case 3:
                txt_desc.text = configMgr.gameTextDic["17_17"];
                RenderGameMode3();
                break;
        }

        btn_1.interactable = btn_2.interactable = btn_3.interactable = true;
    }

    /// <summary>
    /// Mode 1: the right slot shows an icon that was on the board, and the wrong slots show icons
    /// from GetIcon that were not.
    /// </summary>
    private void RenderGameMode1()
    {
        int matchIndex = UnityEngine.Random.Range(0, 3);
        List<GameObject> keys = new List<GameObject>(itemDic.Keys);
        for (int i = 0; i < 3; i++)
        {
            GameObject item = keys[i];
            if (i == matchIndex)
            {
                SetIcon(iconList[UnityEngine.Random.Range(0, iconList.Count)], itemDic[item]);
                resultDic[item].sprite = Resources.Load<Sprite>("Image/Icon/right");
            }
            else
            {
                SetIcon(GetIcon(), itemDic[item]);
                resultDic[item].sprite = Resources.Load<Sprite>("Image/Icon/wrong");
            }
            item.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Mode 2 reverses mode 1: the right slot shows an icon absent from the board, and the wrong
    /// slots show board icons, which may repeat each other.
    /// </summary>
    private void RenderGameMode2()
    {
        int matchIndex = UnityEngine.Random.Range(0, 3);
        List<GameObject> keys = new List<GameObject>(itemDic.Keys);
        for (int i = 0; i < 3; i++)
        {
            GameObject item = keys[i];
            if (i == matchIndex)
            {
                SetIcon(GetIcon(), itemDic[item]);
                resultDic[item].sprite = Resources.Load<Sprite>("Image/Icon/right");
            }
            else
            {
                SetIcon(iconList[UnityEngine.Random.Range(0, iconList.Count)], itemDic[item]);
                resultDic[item].sprite = Resources.Load<Sprite>("Image/Icon/wrong");
            }
            item.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Mode 3: the right slot shows an icon from two tiles and the wrong slots show icons from one
    /// tile; at least three tiles always hold singles, so signIconList is never empty.
    /// </summary>
    private void RenderGameMode3()
    {
        int matchIndex = UnityEngine.Random.Range(0, 3);
        List<GameObject> keys = new List<GameObject>(itemDic.Keys);
        for (int i = 0; i < 3; i++)
        {
            GameObject item = keys[i];
            if (i == matchIndex)
            {
                SetIcon(pairIconList[UnityEngine.Random.Range(0, pairIconList.Count)], itemDic[item]);
                resultDic[item].sprite = Resources.Load<Sprite>("Image/Icon/right");
            }
            else
            {
                SetIcon(signIconList[UnityEngine.Random.Range(0, signIconList.Count)], itemDic[item]);
                resultDic[item].sprite = Resources.Load<Sprite>("Image/Icon/wrong");
            }
            item.gameObject.SetActive(true);
        }
    }

    private void WaitResult()
    {
        // Gives a second to see the marks; the time limit does not advance meanwhile because
        // RunningFun2 is not running.
        waitTime += Time.unscaledDeltaTime;

        if (waitTime >= 1)
        {
            // Failure is checked first because score is -1 in that case.
            if (score == -1)
            {
                runner.Stop();
                ShowResult(ResultType.Fail);
                return;
            }
            else if (score >= targetScore)
            {
                // Shows the final count, for example "ROUND 3/3", rather than a next round number.
                txt_title.text = "ROUND " + score + "/" + targetScore;
                runner.Stop();
                ShowResult(ResultType.Success);
                return;
            }

            // With score 1 of 3 the title becomes "ROUND 2/3"; the time limit carries on from the
            // earlier rounds.
            txt_title.text = "ROUND " + (score + 1) + "/" + targetScore;
            RandomGameMode();
            runnerFun = RunningFun2;
        }
    }


    private void RunningFun2()
    {
        passTime += Time.unscaledDeltaTime;

        Vector3 pos = sld_time.localScale;
        // The bar shrinks from 1 to 0 across all rounds; lifeTime 10 with passTime 4 gives 0.6.
        pos.x = (lifeTime - passTime) / lifeTime;
        sld_time.localScale = pos;

        if (passTime >= lifeTime)
        {
            //time out
            runner.Stop();
            ShowResult(ResultType.Fail);
            return;
        }
    }
}
