/*
 * Runs the city scene: it builds the city prefab, places configured buildings, lets the player
 * drag the camera within computed limits and shifts background layers for parallax.
 * TrainComeInMovice and CitySC each keep a `fun` event of per-tick steps, driven by a GameRunner.
 * Each step removes itself when done, and the runner stops once `fun` is empty. The train intro
 * slides the train in, waits, pans the camera and then raises OnComplete. EnterScene chains that
 * intro into fades and opening the store, or shows the city directly. ExitScene undoes what
 * entering started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// Intro in which the train slides in from x = -11 while the camera waits 1.5 s and then pans
/// right; both run as concurrent steps on `fun`.
/// </summary>
public class TrainComeInMovice {
	/// <summary>
	/// Created on first read of OnComplete; WaitFun dispatches through this field directly, so
	/// OnComplete must have been read before the intro finishes.
	/// </summary>
	private EventDispatcher<EventData> onCompleteDispatcher;
	public EventDispatcher<EventData> OnComplete {
		get {
			if (onCompleteDispatcher == null) {
				onCompleteDispatcher = new EventDispatcher<EventData>();
			}
			return onCompleteDispatcher;
		}
	}
	/// <summary>
	/// Steps run on every runner tick; a step unsubscribes itself to finish, and an empty event
	/// stops the runner in OnRunnerHandle.
	/// </summary>
	private event System.Action fun;

	private CitySC sc;
	private GameRunner runner;
	/// <summary>
	/// Countdown reused twice: 1.5 s before the camera pan, then 0.5 s after it before completion.
	/// </summary>
	private float camWaitTIme;
	private float tarPos;

	private List<Animator> wheelAniList;
	private List<Animator> denglongAniList;

	/// <summary>
	/// Collects nine wheel animators (ani_wheel_s0..8) and fifteen ani_denglong0..14 animators
	/// under trainLayer so they can be switched between moving and stop states together.
	/// </summary>
	public TrainComeInMovice (CitySC _sc) {
		sc = _sc;
		runner = new GameRunner (OnRunnerHandle);

		Transform tf = sc.trainLayer;
		wheelAniList = new List<Animator> ();
		for (int i = 0; i <= 8; i++) {
			wheelAniList.Add (tf.Find ("ani_wheel_s" + i).GetComponent<Animator> ());
		}
		denglongAniList = new List<Animator> ();
		for (int i = 0; i <= 14; i++) {
			denglongAniList.Add (tf.Find ("ani_denglong" + i).GetComponent<Animator> ());
		}
	}

	/// <summary>
	/// Resets train and camera, subscribes both steps and starts animations; e.g. with rangeX = 1.5
	/// the camera starts at x = -1.5 and pans to tarPos = 1.5.
	/// </summary>
	public void TrainComeIn (float rangeX) {
		Vector3 v3 = sc.trainLayer.localPosition;
		v3.x = -11;
		sc.trainLayer.localPosition = v3;
		fun += TrainComeInFun;
		camWaitTIme = 1.5f;
		v3 = Camera.main.transform.localPosition;
		v3.x = Mathf.Clamp (-2.3f, -rangeX, rangeX);
		tarPos = Mathf.Clamp (2.3f, -rangeX, rangeX);
		v3.y = -1.3f;
		Camera.main.transform.localPosition = v3;
		sc.AlignmentBgLayer (v3);
		fun += CameraMoveFun;
		runner.Start ();

		foreach (Animator ani in wheelAniList) {
			ani.Play ("ani_wheel_s");
		}
		foreach (Animator ani in denglongAniList) {
			ani.Play ("ani_denglong");
		}
	}

	private void OnRunnerHandle(float t) {
		if (fun == null) {
			runner.Stop ();
			return;
		}
		fun ();
	}

	private void TrainComeInFun () {
		Vector3 v3 = sc.trainLayer.localPosition;
		// Speed falls with distance to 0: at x = -11 it is 11/11*5 = 5 units/s, near -0.85 about
		// 0.39, so the train eases out; the -0.85 threshold lets it finish instead of approaching
		// 0 forever.
		float ratio = (0 - v3.x) / 11 * 5;
		v3.x += ratio * Time.unscaledDeltaTime;
		if (v3.x >= -0.85f) {
			v3.x = -0.85f;
			fun -= TrainComeInFun;
			foreach (Animator ani in wheelAniList) {
				ani.Play ("ani_wheel_s_stop");
			}
			foreach (Animator ani in denglongAniList) {
				ani.Play ("ani_denglong_stop");
			}
		}
		sc.trainLayer.localPosition = v3;
	}

	private void CameraMoveFun () {
		// Unscaled time keeps the waits and movement going even when Time.timeScale is 0.
		if (camWaitTIme >= 0) {
			camWaitTIme -= Time.unscaledDeltaTime;
			return;
		}
		Vector3 v3 = Camera.main.transform.localPosition;
		// Constant 1 unit/s, so an unclamped pan from -2.3 to 2.3 takes 4.6 s after the wait.
		float ratio = 1;
		v3.x += ratio * Time.unscaledDeltaTime;
		sc.AlignmentBgLayer (v3);
		// Snaps to the target and hands over to WaitFun with a 0.5 s countdown.
		if (v3.x >= tarPos) {
			v3.x = tarPos;
			fun -= CameraMoveFun;
			fun += WaitFun;
			camWaitTIme = 0.5f;
		}
		Camera.main.transform.localPosition = v3;
	}

	private void WaitFun () {
		if (camWaitTIme >= 0) {
			camWaitTIme -= Time.unscaledDeltaTime;
			return;
		}
		// Once this step leaves, `fun` is empty, so the next tick stops the runner; listeners
		// receive null data.
		fun -= WaitFun;
		onCompleteDispatcher.Dispatcher (null);
	}

	/// <summary>
	/// Puts every animator in its stop state without moving anything; used when the scene is
	/// entered without the intro.
	/// </summary>
	public void SetTranStop () {
		foreach (Animator ani in wheelAniList) {
			ani.Play ("ani_wheel_s_stop");
		}
		foreach (Animator ani in denglongAniList) {
			ani.Play ("ani_denglong_stop");
		}
	}
}

public class CitySC :BaseScene {
	public const string SceneName = "City";
	/// <summary>
	/// Read by EnterScene and reset to false there, so the intro plays on only one entry after
	/// being set.
	/// </summary>
	public static bool IsNewGame = false;
	private GameObject city;
	private Transform skyLayer;
	private SpriteRenderer nightMask;
	private Transform moonLayer;
	private SpriteRenderer starLayer;
	private Transform mainLayer;
	public Transform trainLayer;
	/// <summary>
	/// Per parallax layer: x is the horizontal shift at full camera range, y is the world y
	/// captured at construction.
	/// </summary>
	private Dictionary<Transform, Vector2> layerDic;
	private GameObject nightMianLayer;
	private TextMesh txt_time;

	private List<TramEntity> tramList;
	private List<BridEntity> bridList;
	private Dictionary<int, BuildingEntity> buildingDic;
	private TrainComeInMovice trainMovic;
	private GameRunner inputRunner;
	private GameRunner dateRunner;
	private GameManager gameMgr;

	private float rangeX;
	private float rangeY;
	private Vector3 lastTouchPosition;
	private bool IsCenterDown;

	/// <summary>
	/// Orthographic size given to the camera, i.e. half the visible height in world units.
	/// </summary>
	private float ozY = 6.4f;

	private DayTimeType dtType;
	private GameRunner dayTypeRunner;
	private float startTime;
	private Color maskPreColor;
	private Color maskTarColor;

	public CitySC ():base () {
		city = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/City"));
		skyLayer = city.transform.Find("skyLayer");
		nightMask = city.transform.Find ("nightMask").GetComponent<SpriteRenderer> ();
		moonLayer = city.transform.Find ("moonLayer"); 
		starLayer = city.transform.Find ("starLayer").GetComponent<SpriteRenderer> ();
		mainLayer = city.transform.Find ("mainLayer");
		trainLayer = city.transform.Find ("train");
		nightMianLayer = mainLayer.Find ("nightMianLayer").gameObject;
		city.SetActive (false);
		txt_time = mainLayer.Find ("txt_time").GetComponent<TextMesh> ();

		gameMgr = GameManager.GetInstance ();

		buildingDic = new Dictionary<int, BuildingEntity>();
		RenderBuilding ();

		SpriteRenderer spr = mainLayer.GetComponent<SpriteRenderer> ();
		// The 0.01 factor treats 100 texture pixels as one world unit; e.g. a 4096-pixel-wide main
		// sprite gives a half-width of 20.48.
		float curRangeX = spr.sprite.texture.width*0.5f*0.01f;
		float curRangeY = spr.sprite.texture.height*0.5f*0.01f;
		rangeY = curRangeY - ozY;
		rangeY = rangeY < 0 ? 0 : rangeY;
		// Half the visible width; on a 16:9 screen 6.4*16/9 ≈ 11.38, so rangeX = 20.48 - 11.38 ≈
		// 9.1, and it becomes 0 if the view is wider than the sprite.
		float rangeXDelta = ozY*Screen.width/Screen.height;
		rangeX = curRangeX - rangeXDelta;
		rangeX = rangeX < 0 ? 0 : rangeX;

		layerDic = new Dictionary<Transform, Vector2> ();
		spr = mainLayer.GetComponent<SpriteRenderer> ();
		float bgXWidth = spr.sprite.texture.width;
		for (int i = 1; i <= 6; i++) {
			Transform tf = city.transform.Find ("bgLayer" + i);
			spr = tf.GetComponent<SpriteRenderer> ();
			float ld = 1;
			// rangeXDelta*200 is the visible width in pixels; only layers wider than that get a
			// shift of half their width difference from the main sprite, e.g. (4096 -
			// 3000)*0.5*0.01 = 5.48, while narrower ones keep 1.
			if (spr.sprite.texture.width > rangeXDelta*200) {
				ld = (bgXWidth - spr.sprite.texture.width)*0.5f*0.01f;
				if (ld < 0) {
					ld = 0;
				}
			}
			layerDic.Add (tf, new Vector2 (ld, tf.transform.position.y));
		}
		// Moon and star layers share one range, computed from the star sprite.
		spr = starLayer.GetComponent<SpriteRenderer> ();
		float moonRangeX = 1;
		if (spr.sprite.texture.width > rangeXDelta*200) {
			moonRangeX = (bgXWidth - spr.sprite.texture.width)*0.5f*0.01f;
			if (moonRangeX < 0) {
				moonRangeX = 0;
			}
		}
		layerDic.Add (moonLayer, new Vector2 (moonRangeX, moonLayer.transform.position.y));
		layerDic.Add (starLayer.transform, new Vector2 (moonRangeX, starLayer.transform.position.y));

		tramList = new List<TramEntity> ();
		tramList.Add (new TramEntity (city.transform.Find ("bgLayer1").Find ("tram"), 16));
		tramList.Add (new TramEntity (city.transform.Find ("bgLayer2").Find ("tram"), 16));

		bridList = new List<BridEntity> ();
		bridList.Add (new BridEntity (city.transform.Find ("bgLayer1").Find ("brid"), 16));
		bridList.Add (new BridEntity (city.transform.Find ("bgLayer5").Find ("brid"), 16));

		inputRunner = new GameRunner (InputRunnerHandle);
		dayTypeRunner = new GameRunner (OnDayTypeRunnerHandle);
		dateRunner = new GameRunner (OnDateRunnerHandle, 0, 1);
		trainMovic = new TrainComeInMovice (this);

		Vector2 size = skyLayer.localScale;
		// Stretches sky and night mask horizontally to the screen's aspect ratio while keeping
		// their height scale.
		size.x = size.y * ((float)Screen.width / (float)Screen.height);
		skyLayer.localScale = size;
		nightMask.transform.localScale = size;
	}

	/// <summary>
	/// SetDayTimeType runs first so the sky matches game time before anything fades in.
	/// </summary>
	public override void EnterScene () {
		city.SetActive (true);
		SetDayTimeType ();
		BlackUI.SetDefaultColor (Color.black);
		Camera.main.orthographicSize = ozY;
		if (IsNewGame == true) {
			BaseSingle<UIManager>.GetInstance ().HideUI ("MainUI");
			IsNewGame = false;
			trainMovic.TrainComeIn (rangeX);
			// Each callback clears all listeners on its dispatcher before adding the next, so
			// every stage fires once: fade to black, switch to StoreSC and open the store, fade
			// back, then the story-mode guide.
			trainMovic.OnComplete.AddListener ((e) => {
				trainMovic.OnComplete.RemoveAllListener ();
				BlackUI.FadeIn (1);
				BlackUI.OnFadeComplete.AddListener ((eda3) => {
					BlackUI.OnFadeComplete.RemoveAllListener ();
					BaseSingle<UIManager>.GetInstance().ShowUI("MainUI", UITools.TipsLayer);
					EventData ed = new EventData ("ENTER_SCENE");
					ed.SetParameter ("name", "StoreSC");
					ed.Send ();
					ed.CleanUp ();
					(BaseSingle<UIManager>.GetInstance ().GetUIByName("StoreUI") as StoreUI).InitStoreData();
					(BaseSingle<UIManager>.GetInstance ().GetUIByName("StoreUI") as StoreUI).OpenStore();
					BlackUI.SetDefaultColor (Color.black);
					BlackUI.FadeOut (1);
					BlackUI.OnFadeComplete.AddListener ((eda4) => {
						BlackUI.OnFadeComplete.RemoveAllListener ();
						BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
						if (gameMgr.GameMode == GameModeType.StoryMode && gameMgr.HasGamePrefs ("passGuide") == false) {
							BaseSingle<NoviceManager>.GetInstance ().ShowNoviceConvSP (1);
							new GameFunctionBufferEventData(){
								// The step receives a continuation; it is invoked only after the
								// guide is confirmed, which holds back the next buffered step
								// until then.
								buffFun = (System.Action fun) => {
									ShowStartGuideUI.ShowShowStartGuideUI();
									ShowStartGuideUI.OnConfirm.AddListener((e2)=>{
										ShowStartGuideUI.OnConfirm.RemoveAllListener();
										fun.Invoke();
									});
								},
								buffName = "CitySC line:144"
							}.Send();
							new GameFunctionBufferEventData(){
								buffFun = (System.Action fun) => {
									BaseSingle<NoviceManager>.GetInstance().ShowGuideTip();
									fun.Invoke();
								},
								buffName = "CitySC line:152"
							}.Send();
						}
					});
				});
			});
			BlackUI.FadeOut (0.5f);
		} else {
			RenderCityInfo ();
			BlackUI.FadeOut (0.25f);
			Vector3 tfPos = trainLayer.localPosition;
			// On weekday 1 in daytime the train is parked at x = 0; otherwise it sits at the
			// intro's start position, -11.
			if (gameMgr.GetCurrWeekDay () == 1 && dtType == DayTimeType.dayTime) {
				tfPos.x = 0;
			} else {
				tfPos.x = -11;
			}
			trainLayer.localPosition = tfPos;
			trainMovic.SetTranStop ();
		}
		// Hides BlackUI after the next fade completes, whichever branch started it.
		BlackUI.OnFadeComplete.AddListener ((eda3) => {
			BlackUI.OnFadeComplete.RemoveAllListener ();
			BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
		});
		foreach(TramEntity tram in tramList){
			tram.EnterCity();
		}
		// Birds only enter outside night.
		if (dtType != DayTimeType.night) {
			foreach (BridEntity brid in bridList) {
				brid.EnterCity();
			}
		}
	}

	/// <summary>
	/// Stops input, the clock and the game-time listener that RenderCityInfo started, and hides
	/// buildings and moving entities.
	/// </summary>
	public override void ExitScene () {
		city.SetActive (false);
		inputRunner.Stop ();
		foreach (BuildingEntity b in buildingDic.Values) {
			b.Hide ();
		}
		foreach(TramEntity tram in tramList){
			tram.ExitCity();
		}
		foreach (BridEntity brid in bridList) {
			brid.ExitCity ();
		}
		RemoveListener ();
	}

	private void AddListener () {
		gameMgr.onGameTimeChange.AddListener (OnGameTimeChangeHandle);
		dateRunner.Start ();
	}

	private void RemoveListener () {
		gameMgr.onGameTimeChange.RemoveListener (OnGameTimeChangeHandle);
		dateRunner.Stop ();
	}

	/// <summary>
	/// Shows the device's real clock time, not game time.
	/// </summary>
	private void OnDateRunnerHandle (float t) {
		System.DateTime dt = System.DateTime.Now;
		txt_time.text = dt.ToString ("HH:mm:ss");
	}

	private void OnGameTimeChangeHandle(EventData e) {
		// Acts only on a phase change; assigning with `=` drops any steps still pending from an
		// earlier transition and queues the matching ToX.
		DayTimeType _dtType = DateTimeUtility.FormatMorningEvening (gameMgr.GamePassTime);
		if (_dtType != dtType) {
			dtType = _dtType;
			if (dtType == DayTimeType.night) {
				fun = ToNight;
			} else if (dtType == DayTimeType.dawn) {
				fun = ToDawn;
			} else if (dtType == DayTimeType.dayTime) {
				fun = ToDayTime;
			} else if (dtType == DayTimeType.dusk) {
				fun = ToDusk;
			}
			dayTypeRunner.Start ();
		}
	}

	/// <summary>
	/// Shows buildings, places the camera at (2.3, 1.3) clamped to the pan range, and starts input
	/// and time listeners.
	/// </summary>
	private void RenderCityInfo () {
		foreach (BuildingEntity bd in buildingDic.Values) {
			bd.Show ();
		}
		Vector3 pos = new Vector3 (2.3f, 1.3f);
		pos.x = Mathf.Clamp (pos.x, -rangeX, rangeX);
		pos.y = Mathf.Clamp (pos.y, -rangeY, rangeY);
		CameraUtility.AdjustCameraPosition (pos, Camera.main);
		AlignmentBgLayer (pos);
		inputRunner.Start ();
		AddListener ();
	}

	private void RenderBuilding () {
		CleanBuilding ();
		Dictionary<int, SceneVO> _sceneDic = ConfigManager.GetInstance ().sceneDic;
		Transform tf;
		BuildingEntity bd;
		Dictionary<string, Transform> tfDic = new Dictionary<string, Transform> ();
		// Maps child names to transforms, keeping the first when names repeat; a vo.pos with no
		// matching child throws KeyNotFoundException, and a repeated vo.id throws on Add.
		foreach (Transform t in city.GetComponentsInChildren<Transform>()) {
			if (tfDic.ContainsKey (t.name) == false) {
				tfDic.Add (t.name, t);
			}
		}

		foreach (SceneVO vo in _sceneDic.Values) {
			tf = tfDic [vo.pos];
			bd = new BuildingEntity (vo);
			bd.transform.SetParent (tf);
			bd.transform.localPosition = Vector3.zero;
			bd.transform.localEulerAngles = Vector3.zero;
			buildingDic.Add (vo.id, bd);
		}
	}

	private void CleanBuilding () {
		foreach (BuildingEntity item in buildingDic.Values) {
			item.CleanUp ();
		}
		buildingDic.Clear ();
	}

	/// <summary>
	/// A press over UI cancels any drag so it doesn't also move the camera.
	/// </summary>
	private void InputRunnerHandle (float t) {
		if (!EventSystem.current.IsPointerOverGameObject ()) {
			OnMouseCenterHandle ();
		} else {
			IsCenterDown = false;
		}
	}

	private void OnMouseCenterHandle(){
		if (IsCenterDown == true) {
			if (lastTouchPosition != Input.mousePosition) {
				Vector2 s = CameraUtility.GetCameraPointToWorldPoint2D (Input.mousePosition, Camera.main);
				Vector2 d = CameraUtility.GetCameraPointToWorldPoint2D (lastTouchPosition, Camera.main);
				// The world delta between the current and previous pointer positions is subtracted
				// from the camera, so the ground point under the pointer stays under it; the
				// result is clamped to the pan range.
				Vector3 offset = s - d;
				lastTouchPosition = Input.mousePosition;
				Vector3 pos = Camera.main.transform.position - new Vector3 (offset.x, offset.y, 0);
				pos.x = Mathf.Clamp (pos.x, -rangeX, rangeX);
				pos.y = Mathf.Clamp (pos.y, -rangeY, rangeY);
				Camera.main.transform.position = pos;
				AlignmentBgLayer (pos);
			}
			if (Input.GetMouseButtonUp (0) == true) {
				IsCenterDown = false;
			}
			if (Input.GetMouseButton (0) == false) {
				IsCenterDown = false;
			}
		} else {
			// A drag starts only on a fresh press, recording the start point.
			if (Input.GetMouseButtonDown (0) == true) {
				IsCenterDown = true;
				lastTouchPosition = Input.mousePosition;
			}
		}
	}

	/// <summary>
	/// Layer x is that fraction times its range; e.g. rangeX 9.1 and camera x 4.55 give 0.5, so a
	/// layer with range 5.48 sits at 2.74. Vertical shift is at most ±0.3, and sky and mask follow
	/// the camera exactly, with z set to 0.
	/// </summary>
	public void AlignmentBgLayer (Vector2 pos) {
		// posX and posY are the camera position as a fraction of its range, from -1 to 1. If
		// rangeX or rangeY is 0, that fraction is taken as 0.
		float posX = rangeX > 0 ? pos.x/rangeX : 0;
		float posY = rangeY > 0 ? pos.y/rangeY : 0;
		foreach(Transform tf in layerDic.Keys){
			Vector3 tfPos = tf.position;
			tfPos.x = posX * layerDic [tf].x;
			tfPos.y = (layerDic [tf].y) + (posY * 0.3f);
			tf.position = tfPos;
		}
		skyLayer.position = pos;
		nightMask.transform.position = pos;
	}

	/// <summary>
	/// Day-phase transition steps, separate from the train intro's steps.
	/// </summary>
	private event System.Action fun;

	public void OnDayTypeRunnerHandle(float t){
		if (fun != null) {
			fun ();
		} else {
			dayTypeRunner.Stop ();
		}
		// Calls EnterCity on the birds on every tick outside night, not only once.
		if (dtType != DayTimeType.night) {
			foreach (BridEntity brid in bridList) {
				brid.EnterCity ();
			}
		}
	}

	/// <summary>
	/// Each ToX unsubscribes itself so it runs once, records startTime for ChangeMask and queues
	/// its fades; dawn fades stars in, tints the mask toward dawnColor and turns the moon away.
	/// </summary>
	private void ToDawn () {
		fun -= ToDawn;
		startTime = Time.time;
		if (starLayer.gameObject.activeSelf == false) {
			starLayer.color = new Color (1, 1, 1, 0);
			starLayer.gameObject.SetActive (true);
		}
		fun += ShowStar;
		if (nightMask.gameObject.activeSelf == false) {
			nightMask.gameObject.SetActive (true);
			nightMask.color = Color.clear;
		}
		maskPreColor = nightMask.color;
		maskTarColor = GameConst.dawnColor;
		fun += ChangeMask;
		fun += HideMoon;
	}

	/// <summary>
	/// Only fades out what is currently active: stars, and a mask that is cleared to transparent.
	/// </summary>
	private void ToDayTime () {
		fun -= ToDayTime;
		startTime = Time.time;
		if (starLayer.gameObject.activeSelf == true) {
			fun += HideStar;
		}
		if (nightMask.gameObject.activeSelf == true) {
			maskPreColor = nightMask.color;
			maskTarColor = Color.clear;
			fun += ChangeMask;
		}
		fun += HideMoon;
	}

	/// <summary>
	/// A hidden mask is shown fully transparent first so the tint fades in from clear.
	/// </summary>
	private void ToDusk () {
		fun -= ToDusk;
		startTime = Time.time;
		if (starLayer.gameObject.activeSelf == true) {
			fun += HideStar;
		}
		if (nightMask.gameObject.activeSelf == false) {
			nightMask.gameObject.SetActive (true);
			nightMask.color = Color.clear;
		}
		maskPreColor = nightMask.color;
		maskTarColor = GameConst.duskColor;
		fun += ChangeMask;
		fun += HideMoon;
	}

	private void ToNight () {
		fun -= ToNight;
		startTime = Time.time;
		if (starLayer.gameObject.activeSelf == false) {
			starLayer.color = new Color (1, 1, 1, 0);
			starLayer.gameObject.SetActive (true);
		}
		fun += ShowStar;
		if (nightMask.gameObject.activeSelf == false) {
			nightMask.gameObject.SetActive (true);
			nightMask.color = Color.clear;
		}
		maskPreColor = nightMask.color;
		maskTarColor = GameConst.nightColor;
		fun += ChangeMask;
		// Starts the moon at 180° so ShowMoon turns it to 0° at 90°/s, taking 2 s.
		moonLayer.gameObject.SetActive (true);
		moonLayer.eulerAngles = new Vector3 (0, 0, 180);
		fun += ShowMoon;
	}

	private void ShowStar () {
		Color c = starLayer.color;
		if (c.a < 0.6f) {
			// Alpha rises by 0.5 per second and stops at 0.6, so a fade from 0 takes 1.2 s.
			c.a += Time.deltaTime * 0.5f;
			if (c.a > 0.6f) {
				c.a = 0.6f;
			}
			starLayer.color = c;
		}
		if (c.a >= 0.6f) {
			fun -= ShowStar;
		}
	}

	private void HideStar () {
		Color c = starLayer.color;
		if (c.a > 0f) {
			c.a -= Time.deltaTime * 0.5f;
			if (c.a < 0f) {
				c.a = 0f;
			}
			starLayer.color = c;
		}
		if (c.a <= 0f) {
			fun -= HideStar;
			// The layer is hidden once fully transparent, which lets later transitions check
			// activeSelf.
			starLayer.gameObject.SetActive (false);
		}
	}

	private void ShowMoon () {
		Vector3 v3 = moonLayer.eulerAngles;
		if (v3.z > 0) {
			v3.z -= Time.deltaTime * 90;
			if (v3.z < 0) {
				v3.z = 0;
			}
			moonLayer.eulerAngles = v3;
		}
		if (v3.z <= 0) {
			fun -= ShowMoon;
		}
	}

	private void HideMoon () {
		Vector3 v3 = moonLayer.eulerAngles;
		// eulerAngles reads back in 0..360, so values above 180 are shifted by -360 to keep the
		// count moving down toward -180.
		if (v3.z > 180) {
			v3.z -= 360;
		}
		if (v3.z > -180) {
			v3.z -= Time.deltaTime * 90;
			if (v3.z < -180) {
				v3.z = -180;
			}
			moonLayer.eulerAngles = v3;
		}
		if (v3.z <= -180) {
			fun -= HideMoon;
			// Resets to 180° so the next ShowMoon starts from the hidden angle.
			moonLayer.eulerAngles = new Vector3 (0, 0, 180);
			moonLayer.gameObject.SetActive (false);
		}
	}

	private void ChangeMask () {
		// Color.Lerp clamps its factor, so after 0.5 s the colour equals the target exactly and
		// the equality test ends the step.
		Color c = Color.Lerp (maskPreColor, maskTarColor, (Time.time - startTime) / 0.5f);
		nightMask.color = c;
		if (c == maskTarColor) {
			fun -= ChangeMask;
			// A fully transparent target also hides the mask, matching the activeSelf checks in
			// the ToX methods.
			if (c.a == 0) {
				nightMask.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Applies the current phase instantly, without animation, so the scene is correct when
	/// entered.
	/// </summary>
	private void SetDayTimeType () {
		dtType = DateTimeUtility.FormatMorningEvening (gameMgr.GamePassTime);
		if (dtType == DayTimeType.night) {
			moonLayer.eulerAngles = Vector3.zero;
			moonLayer.gameObject.SetActive (true);
			nightMask.color = GameConst.nightColor;
			nightMask.gameObject.SetActive (true);
			starLayer.color = new Color (1, 1, 1, 0.6f);
			starLayer.gameObject.SetActive (true);
			nightMianLayer.SetActive (true);
		} else if (dtType == DayTimeType.dayTime) {
			moonLayer.eulerAngles = new Vector3 (0, 0, 180);
			moonLayer.gameObject.SetActive (false);
			nightMask.color = new Color (1, 1, 1, 0);
			nightMask.gameObject.SetActive (false);
			starLayer.color = new Color (1, 1, 1, 0);
			starLayer.gameObject.SetActive (false);
			nightMianLayer.SetActive (false);
		} else if (dtType == DayTimeType.dawn) {
			moonLayer.eulerAngles = new Vector3 (0, 0, 180);
			moonLayer.gameObject.SetActive (false);
			nightMask.color = GameConst.dawnColor;
			nightMask.gameObject.SetActive (true);
			starLayer.color = new Color (1, 1, 1, 0.6f);
			starLayer.gameObject.SetActive (true);
			nightMianLayer.SetActive (false);
		} else if (dtType == DayTimeType.dusk) {
			moonLayer.eulerAngles = new Vector3 (0, 0, 180);
			moonLayer.gameObject.SetActive (false);
			nightMask.color = GameConst.duskColor;
			nightMask.gameObject.SetActive (true);
			starLayer.color = new Color (1, 1, 1, 0);
			starLayer.gameObject.SetActive (false);
			nightMianLayer.SetActive (false);
		}
	}

	private IEnumerator CameraMove (Vector3 pos, System.Action fun) {
		Vector3 currPos = Camera.main.transform.position;
		float time = Time.time;
		while (true) {
			// Vector3.Lerp clamps its factor, so after 0.75 s v equals pos, the loop ends and the
			// callback runs.
			Vector3 v = Vector3.Lerp (currPos, pos, (Time.time - time) / 0.75f);
			Camera.main.transform.position = v;
			AlignmentBgLayer (v);
			if (pos == v) {
				break;
			}
			yield return new WaitForEndOfFrame ();
		}
		if (fun != null) {
			fun ();
		}
	}
}
