/*
 * Draws a progress track for the station's current team trip. A clerk marker moves between x = 20
 * and x = 680 as the trip progresses, event points are placed along the track, and an arrow
 * stretches from the marker toward the next target. OpenStore uses the trip's state to show the
 * track now, wait for START_TRAVEL, or stay hidden. While shown, each game-time change adds
 * elapsed time to the trip, redraws the points when the station manager reports a change, and
 * moves the marker. The time listener is dropped when the trip ends, and OVER_TRAVEL hides the
 * panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreTravelUI: BaseUI {

    private RectTransform arrow;
    private RectTransform clerkPoint;
    private Image img_clerkHead;
    private RectTransform eventCon;
    private Image img_checkPoint;
    private List<Image> eventPointItemList;
    private RectTransform endPoint;
    private RectTransform targetPoint;

    private GameManager gameMgr;
    private StationManager stationMgr;

    /// <summary>
    /// Track ends in local x. A point at fraction f of the trip sits at 20 + 660·f, so halfway is
    /// 350.
    /// </summary>
    private float startPos = 20;
    private float endPos = 680;

    public StoreTravelUI(GameObject _assets): base(_assets) {
    }

    protected override void InitUI() {
        base.InitUI();
        arrow = GetComponentByChild<RectTransform>("arrow");
        clerkPoint = GetComponentByChild<RectTransform>("clerkPoint");
        img_clerkHead = UIUtility.GetComponentByChild<Image>(clerkPoint, "img_clerkHead");

        eventCon = GetComponentByChild<RectTransform>("eventCon");
        img_checkPoint = UIUtility.GetComponentByChild<Image>(eventCon, "img_checkPoint");
        eventPointItemList = new List<Image>();
        endPoint = GetComponentByChild<RectTransform>("end");

        gameMgr = BaseSingle<GameManager>.GetInstance();
        stationMgr = BaseSingle<StationManager>.GetInstance();
    }

    public void OpenStore() {
        TeamtravelData travel = gameMgr.GameStation.travelDA;
        if (travel != null) {
            int day = travel.StayDay;
            // An ended trip stays hidden. A negative StayDay shows the track at once, zero waits
            // for START_TRAVEL, and a positive value keeps it hidden.
            if (travel.IsEndTravel) {
                HideUI();
            } else {
                if (day < 0) {
                    StartTravel();
                } else if (day == 0) {
                    HideUI();
                    // OnStartTravelHandle unsubscribes itself before starting, so this wait fires
                    // once.
                    eventMgr.AddListener("START_TRAVEL", OnStartTravelHandle);
                } else {
                    HideUI();
                }
            }
        } else {
            HideUI();
        }
    }

    /// <summary>
    /// Both this and StopStore only drop listeners; neither hides the panel.
    /// </summary>
    public void CloseStore() {
        RemoveListener();
    }

    public void StopStore() {
        RemoveListener();
    }

    protected override void RemoveListener() {
        gameMgr.onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
        eventMgr.RemoveListener("START_TRAVEL", OnStartTravelHandle);
        eventMgr.RemoveListener("OVER_TRAVEL", OnOverTravelHandle);
    }

    void OnGameTimeChangeHandle(EventData e) {
        // Points are redrawn only when AddTravelProgress returns true, while the marker moves on
        // every change.
        if (stationMgr.AddTravelProgress(gameMgr.AddTime)) {
            RenderEventPoint();
        }
        RefreshTravelPos();
    }

    void OnStartTravelHandle(EventData e) {
        eventMgr.RemoveListener("START_TRAVEL", OnStartTravelHandle);
        StartTravel();
    }

    void StartTravel() {
        ShowUI();
        gameMgr.onGameTimeChange.AddListener(OnGameTimeChangeHandle);
        eventMgr.AddListener("OVER_TRAVEL", OnOverTravelHandle);
        RenderEventPoint();
        RenderLeaderImage();
    }

    void OnOverTravelHandle(EventData e) {
        RemoveListener();
        HideUI();
    }

    void RenderEventPoint() {
        int index = 0;
        // Cleared so that when there are no upcoming points the arrow falls back to the end point.
        targetPoint = null;
        Image img;
        Vector2 temp;
        TeamtravelData data = gameMgr.GameStation.travelDA;
        // Upcoming points fill the pool first in full colour. The first one becomes the arrow's
        // target, and points for which IsSpEventPoint is true use star4, the rest star3.
        List<int> list = data.eventPointList;
        if (list.Count > 0) {
            foreach (int point in list) {
                img = GetEventPointItem(index);
                img.gameObject.SetActive(true);
                img.material = null;
                temp = img.rectTransform.anchoredPosition;
                // Point values share costTime's unit; point 30 with a costTime of 60 lands at 350.
                temp.x = (endPos - startPos) * ((float)point / (float)data.costTime) + startPos;
                img.rectTransform.anchoredPosition = temp;
                // 目标点
                if (index == 0) {
                    targetPoint = img.rectTransform;
                }
                if (data.IsSpEventPoint(point)) {
                    img.sprite = Resources.Load<Sprite>("Image/Frame/star4");
                } else {
                    img.sprite = Resources.Load<Sprite>("Image/Frame/star3");
                }
                index++;
            }
        }
        // Passed points continue the same index and are grayed with one shared material; their
        // sprite is whatever the pooled image already had.
        list = data.passEventPointList;
        if (list.Count > 0) {
            Material mat = Resources.Load<Material>("Shader/DefaultGray");
            foreach (int point in list) {
                img = GetEventPointItem(index);
                img.gameObject.SetActive(true);
                img.material = mat;
                temp = img.rectTransform.anchoredPosition;
                temp.x = (endPos - startPos) * ((float)point / (float)data.costTime) + startPos;
                img.rectTransform.anchoredPosition = temp;
                index++;
            }
        }
        // Unused pool images are hidden rather than destroyed, so the pool only grows.
        for (int i = index; i < eventPointItemList.Count; i++) {
            eventPointItemList[i].gameObject.SetActive(false);
        }
        // 如果没有事件点就指向终点
        if (targetPoint == null) {
            targetPoint = endPoint;
        }
    }

    void RenderLeaderImage() {
        TeamtravelData data = gameMgr.GameStation.travelDA;
        ClerkData clerk = gameMgr.GetClerk(data.leaderId);
        img_clerkHead.sprite = Resources.Load<Sprite>("Image/Clerk/" + clerk.headAssets);
        img_clerkHead.SetNativeSize();
    }

    /// <summary>
    /// Reuses pooled images by index and clones the template under eventCon when the pool is too
    /// short.
    /// </summary>
    private Image GetEventPointItem(int index) {
        Image img;
        if (index < eventPointItemList.Count) {
            img = eventPointItemList[index];
        } else {
            img = UnityEngine.Object.Instantiate(img_checkPoint.gameObject, eventCon).GetComponent<Image>();
            eventPointItemList.Add(img);
        }
        return img;
    }

    void RefreshTravelPos() {
        TeamtravelData data = gameMgr.GameStation.travelDA;
        Vector2 temp = clerkPoint.anchoredPosition;
        // Mapped like the event points, so a progress of 0.5 places the marker at 350.
        temp.x = (endPos - startPos) * data.TravelPropgress + startPos;
        clerkPoint.anchoredPosition = temp;

        temp = arrow.anchoredPosition;
        temp.x = clerkPoint.anchoredPosition.x;
        arrow.anchoredPosition = temp;
        temp = arrow.sizeDelta;
        // The arrow starts at the marker and stops 30 short of the target. targetPoint is set by
        // RenderEventPoint, which StartTravel runs before the time listener can fire.
        temp.x = targetPoint.anchoredPosition.x - clerkPoint.anchoredPosition.x - 30;
        arrow.sizeDelta = temp;

        // Only the time listener is removed here; OVER_TRAVEL is still what hides the panel.
        if (data.IsEndTravel) {
            gameMgr.onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
        }
    }
}
