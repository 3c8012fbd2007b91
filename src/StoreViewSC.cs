/*
 * Runs the store-view scene. The constructor builds the prefab once, finds its layers and works
 * out how far the camera may pan from the main sprite width and the screen aspect. It also gives
 * each of six background layers a parallax offset. EnterScene shows the scene, fades in, applies
 * the day-time look and starts trams, plus birds outside night. It then either plays a one-shot
 * building intro or shows the view UI and starts the drag runner. Dragging moves the camera within
 * its limits, and AlignmentBgLayer moves every layer to match; ExitScene undoes all of this.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// This is a class define of StoreViewSC
/// </summary>
public class StoreViewSC : BaseScene
{
    public const string SceneName = "StoreView";

    /// <summary>
    /// One-shot flag: EnterScene clears it as it reads it, so only the next entry plays the
    /// building intro.
    /// </summary>
    public static bool IsShowBuilding = false;

    private GameObject storeView;
    private Transform skyLayer;
    private SpriteRenderer nightMask;
    private Transform moonLayer;
    private SpriteRenderer starLayer;
    public Transform trainLayer;
    private Transform mainLayer;
    private Dictionary<Transform, Vector2> layerDic;
    private Transform viewPos;
    private List<TramEntity> tramList = null;
    private List<BridEntity> bridList = null;

    private GameRunner inputRunner;
    /// <summary>
    /// Serves as the camera's orthographic size, i.e. half the view height in world units.
    /// </summary>
    private float ozY = 6.4f;
    private float rangeX;
    private float rangeY;
    private Vector3 lastTouchPosition;
    private bool IsCenterDown;
    private DayTimeType dtType;


    /// <summary>
    /// 创建预制并赋予该名字为s。
    /// </summary>
    public StoreViewSC()
    {
        //创建预制并赋予该名字为s。
        storeView = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/StoreView"));
        skyLayer = storeView.transform.Find("skyLayer");
        nightMask = storeView.transform.Find("nightMask").GetComponent<SpriteRenderer>();
        moonLayer = storeView.transform.Find("moonLayer");
        starLayer = moonLayer.Find("starLayer").GetComponent<SpriteRenderer>();
        mainLayer = storeView.transform.Find("mainLayer");
        viewPos = mainLayer.Find("viewPos");
        storeView.SetActive(false);

        SpriteRenderer spr = mainLayer.GetComponent<SpriteRenderer>();
        // Half the main sprite width in world units; 0.01 turns pixels into units at 100 pixels
        // per unit.
        float mainW = spr.sprite.texture.width * 0.5f * 0.01f;

        // Half the view width is half-height times aspect; at 1920x1080 this is 6.4 * 1920 / 1080
        // ≈ 11.38.
        float w = ozY * Screen.width / Screen.height;
        //计算偏量
        rangeX = mainW - w;
        if (rangeX < 0)
        {
            rangeX = 0;
        }
        rangeY = 7f;

        layerDic = new Dictionary<Transform, Vector2>();
        float mainTexW = spr.sprite.texture.width;
        for (int i = 1; i <= 6; i++)
        {
            Transform bgLayer = storeView.transform.Find("bgLayer" + i);
            spr = bgLayer.GetComponent<SpriteRenderer>();
            // A layer's largest horizontal shift is half the width it lacks against the main
            // sprite; a 2000-pixel layer behind a 3000-pixel sprite gets 5. Layers at least as
            // wide get 0 and never shift. The layer's starting y is kept as its vertical base.
            float x = (mainTexW - spr.sprite.texture.width) * 0.5f * 0.01f;
            if (x < 0)
            {
                x = 0;
            }
            layerDic.Add(bgLayer, new Vector2(x, bgLayer.transform.position.y));
        }

        // The sky and night mask are scaled to the half-view extents and then follow the camera
        // exactly in AlignmentBgLayer.
        Vector3 scale = new Vector3(w, ozY, 1f);
        skyLayer.transform.localScale = scale;
        nightMask.transform.localScale = scale;

        tramList = new List<TramEntity>();
        TramEntity tram = new TramEntity(storeView.transform.Find("bgLayer1").Find("tram"), 16f);
        tramList.Add(tram);
        tram = new TramEntity(storeView.transform.Find("bgLayer2").Find("tram"), 16f);
        tramList.Add(tram);

        bridList = new List<BridEntity>();
        BridEntity brid = new BridEntity(storeView.transform.Find("bgLayer1").Find("brid"), 16f);
        bridList.Add(brid);
        brid = new BridEntity(storeView.transform.Find("bgLayer5").Find("brid"), 16f);
        bridList.Add(brid);
        // Created here but started only on EnterScene's normal path, so dragging is off during the
        // building intro.
        inputRunner = new GameRunner(InputRunnerHandle);
    }

    public override void EnterScene()
    {
        //把在Hierarchy上赋予物体s逻辑激活为true
        storeView.SetActive(true);
        BlackUI.SetDefaultColor(Color.black);
        BlackUI.FadeOut(0.25f);
        // The listener removes every fade listener, itself included, before hiding the overlay, so
        // it fires once.
        BlackUI.OnFadeComplete.AddListener(eda3 =>
        {
            BlackUI.OnFadeComplete.RemoveAllListener();
            BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
        });

        SetDayTimeType();

        foreach (TramEntity item in tramList)
        {
            item.EnterCity();
        }
        // Birds enter only outside night, though ExitScene calls ExitCity on all of them.
        if (dtType != DayTimeType.night)
        {
            foreach (BridEntity item in bridList)
            {
                item.EnterCity();
            }
        }
        BaseSingle<UIManager>.GetInstance().HideUI("MainUI");
		if (BaseSingle<GameManager>.GetInstance ().CurrGuideData != null) 
		{
			BaseSingle<UIManager>.GetInstance().HideUI("GuideUI");
		}

        if (IsShowBuilding)
        {
            IsShowBuilding = false;
            StoreViewUI.ShowStoreViewUI(false);
            GameRunner.CurrMainRunner.StartCoroutine(ShowNewGuideMovic());

        }
        else
        {
            StoreViewUI.ShowStoreViewUI(true);
            BaseSingle<UIManager>.GetInstance().ShowUI("StoreViewFloorUI", UITools.SceneLayer);
            inputRunner.Start();
        }

        // The size must equal ozY, because rangeX and the layer offsets were computed from it; the
        // layers are then aligned for a camera at the origin.
        Camera.main.orthographicSize = ozY;
        CameraUtility.AdjustCameraPosition(Vector3.zero, Camera.main);

        this.AlignmentBgLayer(Vector3.zero);

        StoreViewUI.RefreshPosition(this.viewPos.position);
	}


    private IEnumerator ShowNewGuideMovic()
    {
        StoreViewUI.ShowStartBuilding();
        // A realtime wait, so Time.timeScale does not affect it.
        yield return new WaitForSecondsRealtime(6f);

        new GameFunctionBufferEventData()
        {
            // fun is the continuation passed in with this buffered event; it is invoked only after
            // the conversation ends.
            buffFun = (Action fun) =>
            {
                // Whole days left on the floor build: remaining seconds divided by 86400,
                // truncated, so 200000 seconds gives 2.
                int day = (BaseSingle<MyStoreManager>.GetInstance().GetBuildingStoreFloorEtyData().buildTime - BaseSingle<GameManager>.GetInstance().GamePassTime) / 86400;

                Dictionary<string,string> paramDic = new Dictionary<string, string>();
                paramDic["[buildFloorTime]"] = day + "";
                ConversationUI.ShowConversationUI (null, 186,paramDic);
                ConversationUI.OnTalkComplete.AddListener (e => {
                    ConversationUI.OnTalkComplete.RemoveAllListener ();
                    // The current scene config is switched to entry 10 before ENTER_BUILDING is
                    // sent, so handlers of that event already see it.
                    BaseSingle<SceneController>.GetInstance ().currSceneVO=BaseSingle<ConfigManager>.GetInstance().GetSceneVO (10);

                    BaseSingle<EventManager>.GetInstance().Send("ENTER_BUILDING");
                    fun.Invoke();
                });

            },
            buffName = "StoreViewSC line:150"
        }.Send();
    }


    public override void ExitScene()
    {
		// 在Hierarchy上赋予物体s逻辑激活为false
    	storeView.SetActive(false);
        inputRunner.Stop();
        // Dropping the drag state keeps a press held at exit from continuing as a drag on the next
        // entry.
        IsCenterDown = false;
        foreach (TramEntity item in tramList)
        {
            item.ExitCity();
        }
        foreach (BridEntity item in bridList)
        {
            item.ExitCity();
        }

        BaseSingle<UIManager>.GetInstance().HideUI("StoreViewUI");
        BaseSingle<UIManager>.GetInstance().HideUI("StoreViewFloorUI");
        BaseSingle<UIManager>.GetInstance().ShowUI("MainUI", UITools.TipsLayer);

		if (BaseSingle<GameManager>.GetInstance().HasGuide()) 
		{
			BaseSingle<UIManager> .GetInstance().ShowUI("GuideUI",UITools.PopLayer);
		}
    }


    private void InputRunnerHandle(float t)
    {
        //判断当前是否点击在UI元素之上，如果没有 则执行其他相关逻辑
        if (EventSystem.current.IsPointerOverGameObject() == false)
        {
            // A pointer over any UI element cancels the drag, so UI taps do not pan the view.
            this.OnMouseCenterHandle();
        }
        else
        {
            IsCenterDown = false;
        }
    }


    /// <summary>
    /// 中心触摸事件处理
    /// </summary>
    private void OnMouseCenterHandle()
    {
        if (IsCenterDown == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                IsCenterDown = true;
                this.lastTouchPosition = Input.mousePosition;
            }
        }
        else
        {
            if (lastTouchPosition != Input.mousePosition)
            {
                // lastTouchPosition is updated after each move, so each frame applies only the
                // distance since the previous one.
                Vector2 start = CameraUtility.GetCameraPointToWorldPoint2D(Input.mousePosition, Camera.main, Camera2dAxis.UseZAxis);
                Vector2 end = CameraUtility.GetCameraPointToWorldPoint2D(lastTouchPosition, Camera.main, Camera2dAxis.UseZAxis);
                Vector3 outPos = end - start;
                this.lastTouchPosition = Input.mousePosition;

                // The camera shifts by the pointer's world movement in the same direction. A move
                // from x 1.0 to 1.5 gives outPos.x -0.5 and raises the camera x by 0.5. Then x is
                // clamped to ±rangeX and y to 0..rangeY, and z is kept.
                outPos = Camera.main.transform.position - new Vector3(outPos.x, outPos.y,0);
                outPos.x = Mathf.Clamp(outPos.x, -rangeX, rangeX);
                outPos.y = Mathf.Clamp(outPos.y, 0, rangeY);
                Camera.main.transform.position = outPos;
                this.AlignmentBgLayer(outPos);
                StoreViewUI.RefreshPosition(this.viewPos.position);
            }

            // Checked after the move so the last frame still counts; the second test also ends a
            // drag whose release was missed.
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButton(0) == false)
            {
                IsCenterDown = false;
            }

        }
    }

    public void AlignmentBgLayer(Vector2 pos)
    {
        float outPosX;
        // Normalises the camera position to -1..1 horizontally and 0..1 vertically; a zero range
        // gives 0 instead of dividing by zero.
        if (rangeX == 0)
        {
            outPosX = 0;
        }
        else
        {
            outPosX = pos.x / rangeX;
        }
        float outPosY;
        if (rangeY == 0)
        {
            outPosY = 0;
        }
        else
        {
            outPosY = pos.y / rangeY;
        }
        
        foreach (Transform item in this.layerDic.Keys)
        {
            Vector3 p = item.position;
            // At the pan limit a layer shifts by its full stored offset (5 in the example above),
            // and at the top of the range it sits 0.5 above its base y.
            p.x = outPosX * this.layerDic[item].x;
            p.y = this.layerDic[item].y + outPosY * 0.5f;
            item.position = p;
        }
        // Sky, mask and moon follow the camera exactly; converting from Vector2 sets their z to 0.
        this.skyLayer.position = pos;
        this.nightMask.transform.position = pos;
        this.moonLayer.position = pos;
    }

    private void SetDayTimeType(){
        // Applies the period's look at once, with no fade. The moon is upright and visible only at
        // night, and the stars sit at alpha 0.6 at night and dawn. The mask takes the GameConst
        // colour for night, dawn or dusk and is clear by day.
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
