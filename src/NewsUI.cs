/*
 * Shows a news popup whose lines are typed out one character at a time with a looping sound, and
 * pauses the game while it is open. ShowNewsUI opens the UI, stores optional placeholder
 * replacements and loads the lines. Each button click runs clickFun, which first completes the
 * current line and then advances to the next. When no lines remain, the UI hides itself, resumes
 * the game and fires OnComplete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NewsUI : BaseUI
{
    private static NewsUI Instance;
    private static EventDispatcher<EventData> onCompleteDispatcher;

    public new const string UIName = "NewsUI";

    //text
    private Text txt_title;

    private Text txt_next;
    private Text txt_content;
    private Image img_newVisitor;

    //button
    private Button btn;

    private List<string> talkList;
    private GameRunner runner;
    private int strIndex;
    private string currStr;
    private float strInterval;
    private Action clickFun;
    private Dictionary<string, string> replaceStr;
    private MusicManager musicMgr;
    private AudioSource sfx;

    public static void ShowNewsUI(NewsVO data, Dictionary<string, string> replaceStr = null)
    {
        // Shows the UI before touching Instance, which InitUI assigns.
        UIManager.GetInstance().ShowUI(UIName, UITools.PopLayer);
        // Must be set before SetData, since SetTalkContent applies the replacements while copying
        // the lines.
        Instance.replaceStr = replaceStr;
        Instance.SetData(data);
    }

    public static void SetVisitorImage(string str)
    {
        Instance.img_newVisitor.gameObject.SetActive(true);
        Instance.img_newVisitor.sprite = Resources.Load<Sprite>("Image/Npc/" + str);
        Instance.img_newVisitor.SetNativeSize();
    }

    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            if (onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    public NewsUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_content = GetComponentByChild<Text>("txt_content");
        txt_title = GetComponentByChild<Text>("txt_title");
        txt_next = GetComponentByChild<Text>("txt_next");
        img_newVisitor = GetComponentByChild<Image>("img_newVisitor");
        btn = GetComponentByChild<Button>("btn");
        btn.gameObject.SetActive(true);

        runner = new GameRunner(OnRunnerHnalde, 0, 0);

        musicMgr = MusicManager.GetInstance();
        sfx = musicMgr.GetSoundEffect("sfx_shortDu");
        // Looped so that one Play covers the whole typing of a line; ShowAllStr stops it.
        sfx.loop = true;
        sfx.Stop();
        MusicManager.OnSoundEffectVolumeChange.AddListener(e =>
        {
            sfx.volume = musicMgr.SoundEffectVolume;
        });

        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        sfx.volume = musicMgr.SoundEffectVolume;
        // Asks listeners to pause the game while the news is open; HideUI sends PLAY_GAME with the
        // same ui parameter.
        EventData data = new EventData(EventConst.PAUSE_GAME);
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        // Clears clickFun so a click after hiding does nothing, and drops replacements so the next
        // ShowNewsUI starts without old ones.
        clickFun = null;
        replaceStr = null;
        img_newVisitor.gameObject.SetActive(false);

        EventData data = new EventData(EventConst.PLAY_GAME);
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    protected override void AddListener()
    {
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
    }

    private void OnBtnClickHandle()
    {
        if (clickFun != null)
        {
            clickFun();
        }
    }

    private void SetData(NewsVO vo)
    {
        txt_title.text = vo.title;
        SetTalkContent(vo.contentList);
    }

    public void SetTalkContent(List<string> tl)
    {
        // Copied because lines are removed as they are shown; each replacement key is replaced
        // everywhere in every line.
        talkList = new List<string>(tl);
        if (replaceStr != null)
        {
            string content;
            for (int i = 0; i < talkList.Count; i++)
            {
                content = talkList[i];
                foreach (var item in replaceStr.Keys)
                {
                    content = content.Replace(item, replaceStr[item]);
                }
                talkList[i] = content;
            }
        }

        SetNextTalkString();
    }

    private void SetNextTalkString()
    {
        // With no lines left, hides the UI and dispatches OnComplete with null data, if anything
        // has accessed OnComplete.
        if (talkList.Count <= 0)
        {
            UIManager.GetInstance().HideUI(UIName);
            if (onCompleteDispatcher != null)
            {
                onCompleteDispatcher.Dispatcher(null);
            }
            return;
        }

        currStr = talkList[0];
        talkList.RemoveAt(0);

        strIndex = 0;
        runner.Start();
        // While typing, a click shows the whole line instead of advancing.
        clickFun = ShowAllStr;

        txt_content.text = "";
        txt_next.gameObject.SetActive(false);
        if (musicMgr.IsPlaySoundEffect)
        {
            sfx.Play();
        }
    }

    private void ShowAllStr()
    {
        txt_content.text = currStr;
        runner.Stop();
        // Once the line is complete, the next click moves to the following line.
        clickFun = SetNextTalkString;

        txt_next.gameObject.SetActive(true);
        sfx.Stop();
    }

    private void OnRunnerHnalde(float t)
    {
        // Reveals at most one more character per tick, once the 0.01 s interval has elapsed.
        strInterval -= Time.unscaledDeltaTime;
        if (strInterval <= 0)
        {
            strInterval = 0.01f;
            strIndex++;
            if (strIndex >= currStr.Length)
            {
                ShowAllStr();
                return;
            }
            else if (currStr.Substring(strIndex, 1) == "<")
            {
                int num = 2;
                while (num > 0)
                {
                    if (currStr.Substring(strIndex, 1) == ">")
                    {
                        num--;
                    }
                    strIndex++;
                    if (strIndex >= currStr.Length)
                    {
                        ShowAllStr();
                        return;
                    }
                }
            }

            // Shows the characters before strIndex; the one at strIndex appears on the next step.
            string info = currStr.Substring(0, strIndex);
            txt_content.text = info;
        }
    }
}
