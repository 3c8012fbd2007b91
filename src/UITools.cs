/*
 * Holds the shared UI layer references, the screen-mode layout and a per-name pool of UI panels.
 * InitUITools must run once before anything else here. It registers CreateUI with UIManager,
 * caches and orders the layers, restores or picks a screen mode and prepares the click sound.
 * GetUIEntity and RecoveryUIEntity work as a pair, pooling panels by GameObject name under the
 * inactive PoolLayer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class UITools{
	
	/// <summary>
	/// 背景层
	/// </summary>
	public static RectTransform SceneLayer;
	
	/// <summary>
	/// 功能层
	/// </summary>
	public static RectTransform UILayer;
	
	/// <summary>
	/// 通知层
	/// </summary>
	public static RectTransform TipsLayer;
	
	/// <summary>
	/// 黑屏层
	/// </summary>
	public static RectTransform BlackScreenLayer;
	
	/// <summary>
	/// 对象池层
	/// </summary>
	public static RectTransform PoolLayer;
	
	public static RectTransform PopLayer;
	
	/// <summary>
	/// 刘海全屏
	/// </summary>
	public static RectTransform FringeUI;
	public static RectTransform FringeHUI;
	
	public static UIScreenMode ScreenMode;
	
	public static void InitUITools() {
		
		UIManager uiMgr = BaseSingle<UIManager>.GetInstance();
		
		uiMgr.RegisteredUICreateDelegate(CreateUI);
		
		SceneLayer = uiMgr.GetLayer("SceneLayer");
		
		// Sibling order sets draw order, and later siblings draw on top. PoolLayer ends up first,
		// BlackScreenLayer sits above TipsLayer, and the two fringe overlays, added last, sit
		// above both.
		SceneLayer.SetAsFirstSibling();
		
		TipsLayer = uiMgr.GetLayer("TipsLayer");
		
		TipsLayer.SetAsLastSibling();
		
		BlackScreenLayer = uiMgr.GetLayer("BlackScreenLayer");
		
		BlackScreenLayer.SetAsLastSibling();
		
		PoolLayer = uiMgr.GetLayer("PoolLayer");
		
		PoolLayer.SetAsFirstSibling();

		// Inactive, so pooled panels parented here are not drawn.
		PoolLayer.gameObject.SetActive(false);

		PopLayer = uiMgr.PopLayer;

		UILayer = uiMgr.UILayer;

		FringeUI = MonoBehaviour.Instantiate(Resources.Load<GameObject>("UI/FringeUI"), UILayer.parent).transform as RectTransform;

		FringeUI.SetAsLastSibling();

		FringeHUI = MonoBehaviour.Instantiate(Resources.Load<GameObject>("UI/FringeHUI"), UILayer.parent).transform as RectTransform;

		FringeHUI.SetAsLastSibling();

		if(PlayerPrefs.HasKey("UIScreenMode")) {
			UIScreenMode lastMode = (UIScreenMode)PlayerPrefs.GetInt("UIScreenMode");
			// A saved Fringe mode is downgraded to Smooth on a screen that is not tall enough to
			// count as a fringe screen.
			if(lastMode == UIScreenMode.Fringe && !IsFringeScreen) {
				lastMode = UIScreenMode.Smooth;
			}
			SetUIScreenMode(lastMode);
		}
		else {
			if(IsFringeScreen) {
				SetUIScreenMode(UIScreenMode.Fringe);
			}
			else {
				SetUIScreenMode(UIScreenMode.Smooth);
			}
		}
		NormalBtnClickSFX = BaseSingle<MusicManager>.GetInstance().GetSoundEffect("sfx_click");
		NormalBtnClickSFX.name = "NormalBtnClickSFX";
		NormalBtnClickSFX.loop = false;
		NormalBtnClickSFX.Stop();

		MusicManager.OnSoundEffectVolumeChange.AddListener( (e)=>{
			NormalBtnClickSFX.volume = BaseSingle<MusicManager>.GetInstance().SoundEffectVolume;
		} );
	}

	private static AudioSource NormalBtnClickSFX;
	public static void PlayBtnClickSFX() {
		if(BaseSingle<MusicManager>.GetInstance().IsPlaySoundEffect) {
			NormalBtnClickSFX.Play();
		}
	}

	public static void SetUIScreenMode(UIScreenMode mode) {

		ScreenMode = mode;

		Vector2 pos = Vector2.zero;
		Vector2 size = Vector4.zero;
		// Fringe moves the listed layers down 24 units and makes them 88 units shorter than their
		// parent. Smooth resets both values to zero. PoolLayer and FringeHUI are not changed.
		if(mode == UIScreenMode.Fringe) {
			pos.y = -24;
			size.y = -88;
		}
		SceneLayer.anchoredPosition = pos;
		SceneLayer.sizeDelta = size;

		TipsLayer.anchoredPosition = pos;
		TipsLayer.sizeDelta = size;

		BlackScreenLayer.anchoredPosition = pos;
		BlackScreenLayer.sizeDelta = size;

		PopLayer.anchoredPosition = pos;
		PopLayer.sizeDelta = size;

		UILayer.anchoredPosition = pos;
		UILayer.sizeDelta = size;

		FringeUI.anchoredPosition = pos;
		FringeUI.sizeDelta = size;
		
		// Saved so that InitUITools restores the choice on the next launch.
		PlayerPrefs.SetInt("UIScreenMode", (int)mode);
	}
	
	/// <summary>
	/// 是否是刘海屏
	/// </summary>
	public static bool IsFringeScreen{
		get{
			// A width-to-height ratio below 0.5 counts as a fringe screen. 1125 by 2436 gives
			// about 0.46 and qualifies; 1080 by 1920 gives 0.5625 and does not.
			if((float)Screen.width/Screen.height < 0.5f){
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// 是否是pad屏幕
	/// </summary>
	public static bool IsPadScreen{
		
		get{
			// A ratio wider than 9:16 (0.5625) counts as a pad. For example, 1536 by 2048 gives
			// 0.75.
			if((float)Screen.width/Screen.height > (float)9/16){
				return true;
			}
			return false;
		}
	}

	public static BaseUI CreateUI(string name) {
		GameObject asset = MonoBehaviour.Instantiate(Resources.Load<GameObject>("UI/" + name));
		if(asset == null){
			throw new Exception("UI Error : No Assets \"UI/" + name + "\"");
		}
		// The prefab name doubles as the class name, and that class needs a constructor that takes
		// the instantiated GameObject.
		return Activator.CreateInstance(Type.GetType(name), new object[] { asset } ) as BaseUI;
	}

	private static Dictionary<string, Queue<BaseUI>> uiEntityDic = new Dictionary<string, Queue<BaseUI>>();
	
	public static T GetUIEntity<T>(string str) where T : BaseUI
	{
		
		if (!uiEntityDic.TryGetValue(str, out Queue<BaseUI> queue)) {
			queue = new Queue<BaseUI>();
			uiEntityDic.Add(str, queue);
		}
		
		BaseUI ui;
		
		if (queue.Count > 0) {
			ui = queue.Dequeue();
		}
		else {
			ui = CreateUI(str);
			// Renaming drops the Instantiate clone suffix so that RecoveryUIEntity can find this
			// queue by name.
			ui.gameObject.name = str;
		}
		// Every returned entity, pooled or new, has ShowUI called on it.
		ui.ShowUI();
		return ui as T;
	}
	
	public static void RecoveryUIEntity(BaseUI ui)
	{
		string str = ui.gameObject.name;
		
		if (!uiEntityDic.TryGetValue(str, out Queue<BaseUI> queue)) {
			queue = new Queue<BaseUI>();
			uiEntityDic.Add(str, queue);
		}

		ui.HideUI();
		
		ui.SetParent(PoolLayer);
		
		// Scale and rotation are reset so the next user gets a neutral transform.
		ui.transfrom.localScale = Vector3.one;
		
		ui.transfrom.localEulerAngles = Vector3.zero;
		
		queue.Enqueue(ui);
	}
}
