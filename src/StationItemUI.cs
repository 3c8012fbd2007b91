/*
 * Drives one station entry in a list. SetData fills the frame, train name and destination from a
 * StationInfoData, builds a line showing the stay and the remaining tickets, and enables the
 * button only while tickets remain. The click dispatcher is created lazily and wires the button on
 * first access. ShowUI starts a looping coroutine that toggles an arrival animation. HideUI stops
 * that coroutine, clears siDA and hides the animation. CleanInfo resets the visuals to a blank
 * state but leaves siDA as it is.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StationItemUI : BaseCustomUI
{
    private EventDispatcher<EventData> onClickDispatcher;
    public EventDispatcher<EventData> OnClick
    {
        get
        {
            // Returns null while btn is unset, so callers must null-check before subscribing.
            if (btn == null)
            {
                return null;
            }
            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
                // Reading OnClick re-enables the button even though InitUI disabled it; a later
                // SetData or CleanInfo can switch it off again.
                btn.interactable = true;
                // The listener sits inside the lazy-creation branch, so it is added once and
                // repeated reads of OnClick do not stack handlers.
                btn.onClick.AddListener(() =>
                {
                    onClickDispatcher.Dispatcher(null);
                });
            }
            return onClickDispatcher;
        }
    }

    //------------------------------
    private Image img_frame;
    private Text txt_trainType;
    private Text txt_destination;
    private Text txt_leftDay;
    private GameObject select;
    private Button btn;
    private GameObject ani_trainArriveInStation;
    private GameObject objStory;
    /// <summary>
    /// Built once in InitUI and reused for every ShowUI/HideUI cycle, so a later ShowUI resumes the
    /// same enumerator rather than starting a fresh loop.
    /// </summary>
    private IEnumerator trainMoveCoroutine;

    //------------------------------
    public StationInfoData siDA;

    //------------------------------
    public StationItemUI(GameObject _assets) : base(_assets)
    {

    }
    protected override void InitUI()
    {
        base.InitUI();
        img_frame = transfrom.Find("img_frame").GetComponent<Image>();
        txt_trainType = GetComponentByChild<Text>("txt_trainType");
        txt_destination = GetComponentByChild<Text>("txt_destination");
        txt_leftDay = GetComponentByChild<Text>("txt_leftDay");
        select = transfrom.Find("select").gameObject;
        ani_trainArriveInStation = transfrom.Find("ani_trainArriveInStation").gameObject;
        btn = GetComponentByChild<Button>("btn");
        btn.interactable = false;
        objStory = transfrom.Find("ani_story").gameObject;
        select.SetActive(false);
        objStory.SetActive(false);
        // Calling Moveic here only builds the enumerator; none of its body runs until ShowUI
        // passes it to StartCoroutine.
        trainMoveCoroutine = Moveic();
    }
    public override void ShowUI()
    {
        base.ShowUI();
        // The coroutine runs on the shared main runner rather than on this object, so HideUI has
        // to stop it explicitly.
        GameRunner.CurrMainRunner.StartCoroutine(this.trainMoveCoroutine);
    }
    public override void HideUI()
    {
        base.HideUI();
        siDA = null;
        GameRunner.CurrMainRunner.StopCoroutine(this.trainMoveCoroutine);
        ani_trainArriveInStation.SetActive(false);
    }

    //------------------------------

    public void SetSelect(bool boo)
    {
        select.SetActive(boo);
    }

    /// <summary>
    /// 设置车站数据
    /// </summary>
    /// <param name="_siDA"></param>
    public void SetData(StationInfoData _siDA)
    {
        siDA = _siDA;
        // The sprite path ends with the station type's icon value, e.g. icon 3 loads
        // Image/Frame/stationFrame3.
        img_frame.sprite = Resources.Load<Sprite>("Image/Frame/stationFrame" + siDA.stiVO.icon);
        img_frame.SetNativeSize();
        this.txt_trainType.text = siDA.TrainName;
        txt_destination.text = configMgr.gameTextDic["21_2"] + " " + siDA.siVO.destinationName;
        string str = "";
        int stayDay = siDA.StayDay;
        // A stay of 1 or 2 uses a fixed green or white text. Any other value, including 0 or a
        // negative, shows the number followed by text 21_5, e.g. 4 gives "4" plus 21_5.
        if (stayDay == 1)
        {
            str = "<color=#00ff00>" + configMgr.gameTextDic["21_3"] + "</color>";           
        }
        else if (stayDay == 2)
        {
            str = "<color=#ffffff>" + configMgr.gameTextDic["21_4"] + "</color>";
        }
        else
        {
            str = stayDay + configMgr.gameTextDic["21_5"];
        }

        int count = siDA.SurplusTicketCount;

        // For the ticket suffix, 0 uses text 21_6, 1 to 10 is red and more than 10 is green. A
        // negative count falls into the red branch, e.g. -2 shows "(-2" plus 21_7 in red.
        if (count == 0)
        {
            str += configMgr.gameTextDic["21_6"];
        }
        else if (count <= 10)
        {
            str += "<color=#ff0000>(" + count + configMgr.gameTextDic["21_7"] + ")</color>";
        }
        else
        {
            str += "<color=#00ff00>(" + count + configMgr.gameTextDic["21_7"] + ")</color>";
        }

        txt_leftDay.text = str;

        // Uses <= 0, so a negative count also disables the button, the same as the 0 case.
        if (count <= 0)
        {
            btn.interactable = false;
        }
        else
        {
            btn.interactable = true;
        }

        objStory.SetActive(siDA.IsStory);
    }
    public void CleanInfo()
    {
        btn.interactable = false;
        // Leaves siDA, the selection highlight and the story marker in their last state.
        this.txt_leftDay.text = this.txt_trainType.text = this.txt_destination.text = "";
        // Loads the index-0 frame sprite as the cleared look.
        img_frame.sprite = Resources.Load<Sprite>("Image/Frame/stationFrame0");
        img_frame.SetNativeSize();
    }

    private IEnumerator Moveic()
    {
        // Loops forever: the animation is hidden for a random 5 to 10 seconds, then shown for 5
        // seconds. Realtime waits keep the loop running even when Time.timeScale is 0.
        while (true)
        {
            ani_trainArriveInStation.SetActive(false);

            yield return new WaitForSecondsRealtime(Random.Range(5f, 10f));

            ani_trainArriveInStation.SetActive(true);

            yield return new WaitForSecondsRealtime(5f);
        }

    }
}
