/*
 * Shows the fair's progress bar with four store logos and moves a marker across it as game time
 * passes. InitFairData lays out the logos from FairManager.storeList and hides the panel.
 * StartFair hooks the logos and game-time events and shows the panel, and StopFair unhooks them.
 * Update calls updateFun, the shared per-frame hook that both this panel and its logos add steps
 * to.
 */
using System.Collections.Generic;
using UnityEngine;

public class FairRankUI : BaseUI
{
    private List<FairRankItemUI> logoList;
    private RectTransform progress;
    private float startPos = -180;
    /// <summary>
    /// enfPos is a distance added to startPos, so full progress puts the marker at 260.
    /// </summary>
    private float enfPos = 440;

    private int startFairGameTime;
    private int fairActivityTime;
    private float tarPos;

    private FairManager fairMgr;

    public System.Action updateFun;

    public FairRankUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        progress = GetComponentByChild<RectTransform>("progress");
        logoList = new List<FairRankItemUI>();
        RectTransform rectTrans;
        for (int i = 1; i < 5; i++)
        {
            rectTrans = UIUtility.GetComponentByChild<RectTransform>(progress, "icon" + i);
            logoList.Add(new FairRankItemUI(rectTrans.gameObject, this));
        }

        fairMgr = BaseSingle<FairManager>.GetInstance();

        // Both values use the same units as GamePassTime's time of day: the fair starts 32400 into
        // the day and runs for 43200.
        startFairGameTime = 32400;
        fairActivityTime = 43200;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    private void OnGameTimeChangeHandle(EventData e)
    {
        int pastTime = BaseSingle<GameManager>.GetInstance().GamePassTime;
        // Taking the remainder by 86400 keeps only the time within the current day; e.g. 54000
        // gives 21600 elapsed, progress 0.5 and tarPos -180 + 440 * 0.5 = 40.
        pastTime = pastTime % 86400 - startFairGameTime;

        float process = (float)pastTime / fairActivityTime;
        tarPos = startPos + enfPos * process;
    }

    public void InitFairData()
    {
        // storeList must hold at least four entries, one per logo.
        List<FairStoreEntityData> list = fairMgr.storeList;
        //渲染logo
        for (int i = 0; i < 4; i++)
        {
            logoList[i].InitFairData(list[i]);
        }

        Vector2 iconPos = progress.anchoredPosition;
        iconPos.x = startPos;
        progress.anchoredPosition = iconPos;
        gameObject.SetActive(false);
    }

    public void CleanFairData()
    {
        foreach (FairRankItemUI item in logoList)
        {
            item.CleanFairData();
        }
    }

    public void StartFair()
    {
        foreach (FairRankItemUI item in logoList)
        {
            item.StartFair();
        }

        BaseSingle<GameManager>.GetInstance().onGameTimeChange.AddListener(OnGameTimeChangeHandle);
        updateFun += ProgressMove;
        tarPos = startPos;
        gameObject.SetActive(true);
    }

    public void StopFair()
    {
        foreach (FairRankItemUI item in logoList)
        {
            item.StopFair();
        }

        // Clearing the delegate drops both the marker step and any logo moves still in progress.
        updateFun = null;
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
    }

    public void Update()
    {
        if (updateFun != null) { updateFun(); }
    }

    private void ProgressMove()
    {
        Vector2 pos = progress.anchoredPosition;
        // Using the frame time as the lerp factor closes that fraction of the remaining gap each
        // frame, about 1/60 at 60 frames per second, so the marker eases toward tarPos.
        pos.x = Mathf.Lerp(pos.x, tarPos, Time.unscaledDeltaTime);
        progress.anchoredPosition = pos;
    }
}
