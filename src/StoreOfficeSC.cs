/*
 * Runs the pannable office scene. The constructor sizes the camera from the main layer's texture,
 * records how far each background layer may shift, builds a door UI for each StoreOfficeType and
 * creates an input runner. EnterScene sets the day-time look and updates each door's lock, manager
 * tip and new badge; CheckNewOpenOffice then either pans to each newly opened door in
 * PlayNewOpenOfficeTip or shows StoreOfficeUI straight away, and input starts only after that.
 * While input runs, dragging outside UI moves the camera within ±rangeX, and each camera move goes
 * through AlignmentBgLayer, which offsets the layers in proportion and repositions the door UIs.
 * ExitScene stops input and hides everything again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class StoreOfficeSC : BaseScene
 {

    public const string SceneName = "StoreOffice";
    /// <summary>
    /// True while PlayNewOpenOfficeTip is panning to new doors, and false once StoreOfficeUI is
    /// shown. Because it is static, it can be read without this instance.
    /// </summary>
    public static bool IsPlayNewOffice = false;


    /// <summary>
    /// Half the visible width and height in world units. The constructor replaces both defaults
    /// using the main layer's texture and the screen aspect.
    /// </summary>
    float ozX = 6.4f;
    float ozY = 6.4f;

    GameObject storeOffice;
    Transform mainLayer;
    Transform skyLayer;
    SpriteRenderer nightMask;
    Transform moonLayer;
    SpriteRenderer starLayer;
    public Transform trainLayer;
    /// <summary>
    /// Maps each bgLayer transform to its largest x shift (x) and its starting world y (y).
    /// </summary>
    Dictionary<Transform, Vector2> layerDic;
    List<TramEntity> tramList;
    List<BridEntity> bridList;

    /// <summary>
    /// Both dictionaries are keyed by the enum value's name. doorUIDic has an entry for every
    /// StoreOfficeType, while doorStateDic holds only the six lockable GameFunctionType values.
    /// </summary>
    Dictionary<string, StoreOfficeDoorUI> doorUIDic;
    Dictionary<string, GameFunctionType> doorStateDic;
    GameRunner inputRunner;
    /// <summary>
    /// The camera's x and y may move within ±rangeX and ±rangeY. rangeY is set to 0, so vertical
    /// panning stays at 0.
    /// </summary>
    float rangeX;
    float rangeY;

    GameManager gameMgr;
    Vector3 lastTouchPosition;
    /// <summary>
    /// True between a left-button press outside UI and its release. lastTouchPosition is the screen
    /// position last used for the drag.
    /// </summary>
    bool IsCenterDown = false;

    DayTimeType dtType;

    public StoreOfficeSC() {
        storeOffice = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/StoreOffice"));
        mainLayer = storeOffice.transform.Find("mainLayer");
        skyLayer = storeOffice.transform.Find("skyLayer");
        nightMask = storeOffice.transform.Find("nightMask").GetComponent<SpriteRenderer>();
        moonLayer = storeOffice.transform.Find("moonLayer");
        starLayer = moonLayer.Find("starLayer").GetComponent<SpriteRenderer>();
        storeOffice.SetActive(false);

        SpriteRenderer layerRenderer = mainLayer.GetComponent<SpriteRenderer>();
        // Half the texture size, scaled by 0.01. A 2560x1280 main texture gives horizontal 12.8
        // and vertical 6.4, so ozY = 6.4; on a 16:9 screen ozX ≈ 11.38 and rangeX ≈ 1.42. A screen
        // wide enough to show the whole layer clamps rangeX to 0.
        float horizontal = layerRenderer.sprite.texture.width * 0.5f * 0.01f;
        float vertical = layerRenderer.sprite.texture.height * 0.5f * 0.01f;
        ozY = vertical;
        ozX = ozY * Screen.width / Screen.height;
        rangeX = horizontal - ozX;
        if (rangeX < 0) {
            rangeX = 0;
        }
        rangeY = 0;

        layerDic = new Dictionary<Transform, Vector2>();
        Transform tran;
        float deltaX;
        float maxX = layerRenderer.sprite.texture.width;
        for (int i = 1; i <= 6; i++) {
            tran = storeOffice.transform.Find("bgLayer" + i);
            layerRenderer = tran.GetComponent<SpriteRenderer>();
            // A layer's shift is (maxX minus twice the layer's texture width), halved and scaled
            // by 0.01. With maxX 2560 and a 1000-pixel layer this gives (2560 - 2000) * 0.5 * 0.01
            // = 2.8. A negative result is clamped to 0, so that layer stays put.
            deltaX = (maxX - layerRenderer.sprite.texture.width * 2) * 0.5f * 0.01f;
            if (deltaX < 0) {
                deltaX = 0;
            }
            layerDic.Add(tran, new Vector2(deltaX, tran.transform.position.y));
        }

        Vector3 vec3 = new Vector3(ozX, ozY, 1f);
        skyLayer.transform.localScale = vec3;
        nightMask.transform.localScale = vec3;

        tramList = new List<TramEntity>();
        tramList.Add(new TramEntity(storeOffice.transform.Find("bgLayer1/tram"), 16));
        tramList.Add(new TramEntity(storeOffice.transform.Find("bgLayer2/tram"), 16));

        bridList = new List<BridEntity>();
        bridList.Add(new BridEntity(storeOffice.transform.Find("bgLayer1/brid"), 16));
        bridList.Add(new BridEntity(storeOffice.transform.Find("bgLayer5/brid"), 16));

        gameMgr = BaseSingle<GameManager>.GetInstance();

        // Door UIs are built only after ozX and ozY are final, because their scale depends on
        // them. The input runner is created here but started only once CheckNewOpenOffice is done.
        InitOfficeDoor();
        inputRunner = new GameRunner(InputRunnerHandle);
    }

    public override void EnterScene ()
     {
        storeOffice.SetActive(true);

        BlackUI.SetDefaultColor (Color.black);
        BlackUI.FadeOut (0.25f);
        BlackUI.OnFadeComplete.AddListener(eda3 => {
            BlackUI.OnFadeComplete.RemoveAllListener();
            BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
        });

        // GuideUI is hidden while in the office, and ExitScene shows it again when HasGuide is
        // true.
        if(gameMgr.CurrGuideData != null) {
            BaseSingle<UIManager>.GetInstance().HideUI("GuideUI");
        }
        // SetDayTimeType must run before the door loop, because locked doors receive dtType.
        SetDayTimeType();

        foreach (var key in doorUIDic.Keys)
        {
            doorUIDic[key].ShowUI();
            // A door whose name matches a lockable function stays locked until gameMgr has that
            // function. Other doors are always unlocked.
            if (doorStateDic.ContainsKey(key))
            {
                if (!(gameMgr.HasGameFunction(doorStateDic[key])))
                {
                    doorUIDic[key].SetLock(true);
                    doorUIDic[key].SetDayTimeType(dtType);
                } else
                {
                    doorUIDic[key].SetLock(false);

                    if (doorStateDic[key] != GameFunctionType.经理室)
                    {
                        // Unlocked function doors other than 经理室 are cast to ClerkJobType, which
                        // relies on the two enums sharing numeric values. The manager tip shows
                        // when a "<job>_mgr" pref exists and ClerkManager has no store manager for
                        // that job.
                        ClerkJobType job = (ClerkJobType)doorStateDic[key];
                        if (gameMgr.HasGamePrefs(job.ToString() + "_mgr") && !BaseSingle<ClerkManager>.GetInstance().HasStoreMgr(job))
                        {
                            doorUIDic[key].SetMgrTip(true);
                        } else
                        {
                            doorUIDic[key].SetMgrTip(false);
                        }

                    }
                }
            } else
            {
                doorUIDic[key].SetLock(false);
            }

            // The new badge is set from "<name>_new" before CheckNewOpenOffice removes that pref,
            // so it shows on this visit only.
            if (gameMgr.HasGamePrefs(key + "_new"))
            {
                doorUIDic[key].SteNew(true);
            } else
            {
                doorUIDic[key].SteNew(false);
            }
        }

        foreach (var entity in tramList)
        {
            entity.EnterCity();
        }
        // Birds are entered only outside night, while ExitScene exits all of them either way.
        if (dtType != DayTimeType.night)
        {
            foreach (var entity in bridList)
            {
                entity.EnterCity();
            }
        }

        // Must run last, because it resets the camera and decides whether input starts now or
        // after the tip.
        CheckNewOpenOffice();
    }

    public override void ExitScene()
     {
        storeOffice.SetActive(false);
        // Stopping input and clearing IsCenterDown keeps a drag from carrying over into the next
        // visit.
        inputRunner.Stop();
        IsCenterDown = false;

        foreach (var entity in tramList)
        {
            entity.ExitCity();
        }
        foreach (var entity in bridList)
        {
            entity.ExitCity();
        }

        if (BaseSingle<GameManager>.GetInstance().HasGuide())
        {
            BaseSingle<UIManager>.GetInstance().ShowUI("GuideUI", UITools.PopLayer);
        }
        BaseSingle<UIManager>.GetInstance().HideUI("StoreOfficeUI");
        foreach (var key in doorUIDic.Keys)
        {
            doorUIDic[key].HideUI();
        }
    }

    /// <summary>
    /// Called by inputRunner while it runs. A pointer over any UI element cancels the drag, so UI
    /// can be used without moving the camera.
    /// </summary>
    void InputRunnerHandle(float t)
     {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            OnMouseCenterHandle();
        } else
        {
            IsCenterDown = false;
        }

    }

    /// <summary>
    /// Dragging pans the camera. Both screen points are converted with the current camera, so their
    /// difference is the pointer's world movement, and the camera moves the opposite way so the
    /// scene follows the pointer. For example, a pointer moving 0.5 units right moves the camera
    /// from 0 to -0.5, and the clamp then limits it to ±rangeX.
    /// </summary>
    void OnMouseCenterHandle()
    {
        if (IsCenterDown)
        {
            if (lastTouchPosition != Input.mousePosition)
            {
                Vector2 touchPos2d = CameraUtility.GetCameraPointToWorldPoint2D(Input.mousePosition, Camera.main, Camera2dAxis.XY);
                Vector2 lastPos2d = CameraUtility.GetCameraPointToWorldPoint2D(lastTouchPosition, Camera.main, Camera2dAxis.XY);
                Vector3 offset = (Vector3)(touchPos2d - lastPos2d);
                lastTouchPosition = Input.mousePosition;

                Vector3 pos = Camera.main.transform.position - new Vector3(offset.x, offset.y);
                pos.x = Mathf.Clamp(pos.x, -rangeX, rangeX);
                pos.y = Mathf.Clamp(pos.y, -rangeY, rangeY);
                Camera.main.transform.position = pos;
                AlignmentBgLayer(pos);
            }

            // Checking both the release frame and the held state also ends the drag if the release
            // frame itself was not seen here.
            if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
            {
                IsCenterDown = false;
            }
        } else if (Input.GetMouseButtonDown(0))
        {
            IsCenterDown = true;
            lastTouchPosition = Input.mousePosition;
        }
    }

    /// <summary>
    /// 初始化门UI
    /// </summary>
    void InitOfficeDoor() {
        // Door UI scale comes from the canvas reference resolution. On a non-pad screen, scale =
        // (refX·H)/(refY·W) · refY/(ozY·200), so a 1920x1080 reference on a 1920x1080 screen with
        // ozY 6.4 gives 1 · 1080/1280 = 0.84375. Pad screens swap the axes and use ozX instead.
        Vector2 size = BaseSingle<UIManager>.GetInstance().canvasScaler.referenceResolution;
        float scale;
        if (UITools.IsPadScreen)
        {
            scale = (size.y * Screen.width) / (size.x * Screen.height) * (size.x / (ozX * 200));
        }
        else
        {
            scale = (size.x * Screen.height) / (size.y * Screen.width) * (size.y / (ozY * 200));
        }
        Vector2 vec2 = Vector2.one * scale;

        doorUIDic = new Dictionary<string, StoreOfficeDoorUI>();
        // Every StoreOfficeType value needs a child of mainLayer with the same name, and its door
        // UI is keyed by that name.
        foreach (StoreOfficeType soType in Enum.GetValues(typeof(StoreOfficeType)))
        {
            string type = soType.ToString();
            StoreOfficeDoorUI vo = StoreOfficeDoorUI.GetNewEntity(mainLayer.Find(type));
            vo.SetParent(UITools.SceneLayer);
            vo.SetOfficeType(soType);
            doorUIDic.Add(type, vo);
            Transform tran = vo.transfrom;
            tran.localScale = vec2;
        }

        // Only these six names can be locked in EnterScene, so a StoreOfficeType whose name is not
        // among them is always open.
        doorStateDic = new Dictionary<string, GameFunctionType>();
        doorStateDic.Add(GameFunctionType.经理室.ToString(), GameFunctionType.经理室);
        doorStateDic.Add(GameFunctionType.人事部.ToString(), GameFunctionType.人事部);
        doorStateDic.Add(GameFunctionType.销售部.ToString(), GameFunctionType.销售部);
        doorStateDic.Add(GameFunctionType.设计部.ToString(), GameFunctionType.设计部);
        doorStateDic.Add(GameFunctionType.财务部.ToString(), GameFunctionType.财务部);
        doorStateDic.Add(GameFunctionType.公关部.ToString(), GameFunctionType.公关部);
    }

    void CheckNewOpenOffice() {
        Dictionary<StoreOfficeDoorUI, Vector3> posDic = new Dictionary<StoreOfficeDoorUI, Vector3>();
        Vector3 pos;
        string soType;
        foreach (StoreOfficeType soValue in Enum.GetValues(typeof(StoreOfficeType))) {
            soType = soValue.ToString();
            // Each "<name>_new" pref is consumed here. The door and its world position are
            // recorded, using the camera's z so the pan keeps its depth.
            if (gameMgr.HasGamePrefs(soType + "_new"))
            {
                gameMgr.RemoveGamePrefs(soType + "_new");
                pos = mainLayer.Find(soType).position;
                pos.z = Camera.main.transform.position.z;
                posDic.Add(doorUIDic[soType], pos);
            }
        }

        // The camera is reset to ozY at the origin on every entry, so a pan from an earlier visit
        // is not kept.
        Camera.main.orthographicSize = ozY;
        CameraUtility.AdjustCameraPosition(Vector3.zero, Camera.main, Vector3.zero);
        AlignmentBgLayer(Vector3.zero);

        if(posDic.Count > 0)
        {
            GameRunner.CurrMainRunner.StartCoroutine(PlayNewOpenOfficeTip(posDic));
        } else 
        {
            IsPlayNewOffice = false;
            BaseSingle<UIManager>.GetInstance().ShowUI("StoreOfficeUI", UITools.SceneLayer);
            inputRunner.Start();
        }
    }

    /// <summary>
    /// Uses unscaled time throughout, so it plays even when Time.timeScale is 0. After a 1 s pause,
    /// the camera lerps from its current position to each new door over 0.3 s, clamped like a drag,
    /// and then waits for that door's ShowBloom. Doors are visited in the dictionary's enumeration
    /// order.
    /// </summary>
    IEnumerator PlayNewOpenOfficeTip(Dictionary<StoreOfficeDoorUI, Vector3> posDic) {
        IsPlayNewOffice = true;
        yield return new WaitForSecondsRealtime(1f);
        foreach (var door in posDic.Keys) {
            float time = Time.unscaledTime;

            Vector3 tarPos = posDic[door];
            Vector3 camPos = Camera.main.transform.position;
            do {
                yield return new WaitForEndOfFrame();
                // Lerp clamps t to 1, and the loop condition is checked after the move, so the
                // final step always reaches the clamped target.
                Vector3 targetPos = Vector3.Lerp(camPos, tarPos, (Time.unscaledTime - time) / 0.3f);
                targetPos.x = Mathf.Clamp(targetPos.x, -rangeX, rangeX);
                targetPos.y = Mathf.Clamp(targetPos.y, -rangeY, rangeY);
                Camera.main.transform.position = targetPos;
                AlignmentBgLayer(targetPos);
            } while (Time.unscaledTime - time < 0.3f);
            yield return door.ShowBloom();
        }
        // Input starts only after every new door has been shown.
        IsPlayNewOffice = false;

        BaseSingle<UIManager>.GetInstance().ShowUI("StoreOfficeUI", UITools.SceneLayer);
        inputRunner.Start();
    }

    /// <summary>
    /// 根据镜头位置，调整背景层级的位置与UI的位置
    /// </summary>
    /// <param name="pos"></param>
    public void AlignmentBgLayer(Vector2 pos)
    {
        // scaleX is the camera's share of its range, which lies between -1 and 1 when pos is
        // clamped. With rangeX 1.42 and pos.x 0.71, scaleX is 0.5, so a layer with a shift of 2.8
        // moves to x 1.4. A zero range gives 0, which avoids dividing by zero.
        float scaleX;
        if (rangeX == 0)
        {
            scaleX = 0;
        } else
        {
            scaleX = pos.x / rangeX;
        }
        float scaleY;
        if (rangeY == 0)
        {
            scaleY = 0;
        }
        else
        {
            scaleY = pos.y / rangeY;
        }

        foreach (Transform key in layerDic.Keys)
        {
            Vector3 position = key.position;
            position.x = scaleX * layerDic[key].x;
            // Layers are placed absolutely from their stored base rather than moved by a delta, so
            // repeated calls do not drift.
            position.y = layerDic[key].y + scaleY * 0.5f;
            key.position = position;
        }
        // Sky, night mask and moon follow the camera exactly. Because pos is a Vector2, their z
        // becomes 0.
        skyLayer.position = pos;
        nightMask.transform.position = pos;

        moonLayer.position = pos;

        RefreshDoorUIPos();
    }

    void RefreshDoorUIPos()
    {
        // Passes a canvas-units-per-pixel factor to each door, using the height ratio on pad
        // screens and the width ratio otherwise. For example, a reference width of 1920 on a
        // 3840-pixel-wide screen gives 0.5.
        Vector2 size = BaseSingle<UIManager>.GetInstance().canvasScaler.referenceResolution;
        float scale;
        if (UITools.IsPadScreen)
        {
            scale = size.y / Screen.height;
        }
        else
        {
            scale = size.x / Screen.width;
        }
        foreach (var vo in doorUIDic.Values)
        {
            vo.RefreshPosition(scale);
        }
    }

    private void SetDayTimeType()
    {
        // Derives dtType from GamePassTime. Night shows the moon (rotation 0), the stars and the
        // night tint; daytime hides all three; dusk tints without moon or stars; any other value
        // uses the dawn tint with stars at 0.6 alpha.
        dtType = DateTimeUtility.FormatMorningEvening(BaseSingle<GameManager>.GetInstance().GamePassTime);
        if (dtType == DayTimeType.night)
        {
            moonLayer.eulerAngles = Vector3.zero;
            moonLayer.gameObject.SetActive(true);
            nightMask.color = GameConst.nightColor;
            nightMask.gameObject.SetActive(true);

            starLayer.color = new Color(1, 1, 1, 0.6f);
            starLayer.gameObject.SetActive(true);
        }
        else if (dtType == DayTimeType.dayTime) {
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
            nightMask.color = new Color(1, 1, 1, 0);
            nightMask.gameObject.SetActive(false);

            starLayer.color = new Color(1, 1, 1, 0);
            starLayer.gameObject.SetActive(false);
        }
        else if (dtType == DayTimeType.dusk) {
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
            nightMask.color = GameConst.duskColor;
            nightMask.gameObject.SetActive(true);

            starLayer.color = new Color(1, 1, 1, 0);
            starLayer.gameObject.SetActive(false);
        }
        else  {
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
            nightMask.color = GameConst.dawnColor;
            nightMask.gameObject.SetActive(true);

            starLayer.color = new Color(1, 1, 1, 0.6f);
            starLayer.gameObject.SetActive(true);
        }
    }
}
