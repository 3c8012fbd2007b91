/*
 * Plays chained story dialogue in a popup. The static entry point shows the UI through UIManager
 * and then calls SetData on the instance that InitUI stored in _this. Each StoryTalkVO picks the
 * left or right speaker item, and the button steps through its lines. After the last line the item
 * hides its bubble and signals back, and the next talk in the chain starts or OnComplete fires and
 * the popup closes. StoryTalkTalkItemUI sequences its animators with coroutines and short realtime
 * waits, then reports through its two dispatchers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class StoryTalkTalkUI : BaseUI
{
	private static StoryTalkTalkUI _this;

	public static void ShwoStoryTalkTalkUI (StoryTalkVO stVO)
	{
		BaseSingle<UIManager>.GetInstance ().ShowUI (StoryTalkTalkUI.UIName, UITools.PopLayer);
		// ShowUI runs first, so its hiding of both items happens before SetData chooses and shows
		// one.
		_this.SetData (stVO);
	}

	private static EventDispatcher<EventData> onCompleteDispatcher;

	/// <summary>
	/// Created lazily so callers can subscribe before the popup has ever been shown.
	/// </summary>
	public static EventDispatcher<EventData> OnComplete{
		get{
			if (onCompleteDispatcher == null) {
				onCompleteDispatcher = new EventDispatcher<EventData> ();
			}
			return onCompleteDispatcher;
		}
	}

	public const string UIName = "StoryTalkTalkUI";

	public StoryTalkTalkUI (GameObject _assets) : base (_assets)
	{
	}

	StoryTalkTalkItemUI leftItem;
	StoryTalkTalkItemUI rightItem;

	Button btn;

	protected override void InitUI ()
	{
		base.InitUI ();

		btn = transfrom.Find ("btn").GetComponent<Button> ();
		rightItem = new StoryTalkTalkItemUI (transfrom.Find ("targetRight").gameObject);
		leftItem = new StoryTalkTalkItemUI (transfrom.Find ("targetLeft").gameObject);
		_this = this;
	}

	public override void ShowUI ()
	{
		base.ShowUI ();
		AddListener ();

		leftItem.HideUI ();
		rightItem.HideUI ();

		BaseSingle<MusicManager>.GetInstance ().StopBacksound ();
		BaseSingle<MusicManager>.GetInstance ().PlayFadeBacksound ("bgm_06_stationOptionsAndAllEventTheme",true);
	}

	public override void HideUI ()
	{
		base.HideUI ();
		RemoveListener ();
		// Hiding clears the current talk, then picks background music by the current scene type.
		stVO = null;

		var currSceneType = (SceneType)BaseSingle<SceneController>.GetInstance ().currSceneVO.type;
		if (currSceneType == SceneType.store) {
			BaseSingle<SceneManager>.GetInstance ().PlayStoreBGM ();
		}
		else if(currSceneType == SceneType.station){
			BaseSingle<MusicManager>.GetInstance ().PlayFadeBacksound ("bgm_06_stationOptionsAndAllEventTheme", true);
		}else{
			BaseSingle<MusicManager>.GetInstance ().PlayFadeBacksound ("bgm_03_mapAndAllSceneTheme",true);
		}
	}

	#region event

	protected override void AddListener ()
	{
		RemoveListener ();
		btn.onClick.AddListener (OnBtnClickHandle);
		rightItem.onShowTalkComlete.AddListener (OnTalkCompleteHandle);
		leftItem.onShowTalkComlete.AddListener (OnTalkCompleteHandle);
		rightItem.onHideTalkComlete.AddListener (OnHideTalkCompleteHandle);
		leftItem.onHideTalkComlete.AddListener (OnHideTalkCompleteHandle);

		eventMgr.AddListener(EventConst.SKIP_STORY_TALK,OnSkipStoryTalkHandle);
	}

	protected override void RemoveListener ()
	{
		btn.onClick.RemoveListener (OnBtnClickHandle);
		rightItem.onShowTalkComlete.RemoveListener (OnTalkCompleteHandle);
		leftItem.onShowTalkComlete.RemoveListener (OnTalkCompleteHandle);
		rightItem.onHideTalkComlete.RemoveListener (OnHideTalkCompleteHandle);
		leftItem.onHideTalkComlete.RemoveListener (OnHideTalkCompleteHandle);
		eventMgr.RemoveListener (EventConst.SKIP_STORY_TALK, OnSkipStoryTalkHandle);
	}

	private void OnSkipStoryTalkHandle (EventData e){
		// Skipping reports completion and closes this popup and ShowdDagedaUI, and clears that
		// UI's listeners so its pending RenderTalkInfo callback never runs.
		onCompleteDispatcher.Dispatcher (null);
		BaseSingle<UIManager>.GetInstance ().HideUI (StoryTalkTalkUI.UIName);

		BaseSingle<UIManager>.GetInstance ().HideUI ("ShowdDagedaUI");
		ShowdDagedaUI.OnComplete.RemoveAllListener ();
	}

	void OnBtnClickHandle ()
	{
		// The button is active only after a line's show animation finishes, because PlayTalkString
		// hides it and OnTalkCompleteHandle re-shows it.
		talkIndex++;
		PlayTalkString ();
	}

	void OnTalkCompleteHandle (EventData e)
	{
		btn.gameObject.SetActive (true);
	}

	#endregion

	int talkIndex = 0;
	StoryTalkVO stVO;

	void SetData (StoryTalkVO _stVO)
	{
		stVO = _stVO;

		if (stVO.isDageda) {
			ShowdDagedaUI.ShowShowdDagedaUI ();
			// The listener clears its dispatcher before rendering, so it runs once per talk.
			ShowdDagedaUI.OnComplete.AddListener ((e2) => {
				ShowdDagedaUI.OnComplete.RemoveAllListener();
				RenderTalkInfo();
			});
		} else {
			RenderTalkInfo ();
		}
	}

	void RenderTalkInfo(){
		talkIndex = 0;
		// Side 1 uses the left item; every other value uses the right.
		if (stVO.side == 1) {
			currItem = leftItem;
		} else {
			currItem = rightItem;
		}
		currItem.SetAssets (stVO.assets);
		currItem.ShowUI ();

		PlayTalkString ();
	}

	StoryTalkTalkItemUI currItem;
	void PlayTalkString(){
		// With three lines, clicks show indices 1 and 2, and the third click reaches index 3,
		// which equals Count and hides the bubble. HideTalk acts only while the bubble is showing.
		if (talkIndex >= stVO.content.Count) {
			currItem.HideTalk (stVO.isHide);

		} else {
			currItem.SetTalkString (stVO.content [talkIndex]);
		}
		btn.gameObject.SetActive (false);
	}

	void OnHideTalkCompleteHandle(EventData e){
		if (stVO.nextId != -1) {
			SetData (BaseSingle<ConfigManager>.GetInstance ().GetStoryTalkVO (stVO.nextId));
		} else {
			onCompleteDispatcher.Dispatcher (null);
			BaseSingle<UIManager>.GetInstance ().HideUI (StoryTalkTalkUI.UIName);
		}
	}
}

public class StoryTalkTalkItemUI : BaseUI
{
	Image img_icon;
	TalkUI talkUI;

	Animator animHost;//上下箱子的动画
	Animator animTalk;//对话框的动画

	public EventDispatcher<EventData> onShowTalkComlete;

	public EventDispatcher<EventData> onHideTalkComlete;

	public StoryTalkTalkItemUI (GameObject _assets) : base (_assets)
	{
	}

	protected override void InitUI ()
	{
		base.InitUI ();
		img_icon = transfrom.Find ("img_icon").GetComponent<Image> ();
		talkUI = new TalkUI (transfrom.Find ("TalkUI").gameObject);

		animHost = gameObject.GetComponent<Animator> ();
		animTalk = talkUI.gameObject.GetComponent<Animator> ();
		onShowTalkComlete = new EventDispatcher<EventData> ();
		onHideTalkComlete = new EventDispatcher<EventData> ();
		talkUI.HideUI ();
	}

	public override void ShowUI ()
	{
		base.ShowUI ();
		animHost.Play ("ani_storyLeft_host_show");
	}

	public override void HideUI ()
	{
		base.HideUI ();
		talkUI.HideUI ();
	}

	public void SetAssets(string str){
		// The sprite is loaded by name from the Resources folder Image/Npc/Story and resized to
		// its native size.
		img_icon.sprite = Resources.Load<Sprite> ("Image/Npc/Story/" + str);
		img_icon.SetNativeSize ();

	}

	public void SetTalkString(string str){
		// An already visible bubble is closed and reopened with the new text via Show2; otherwise
		// the bubble is shown first and Show1 opens it.
		if (talkUI.isShow) {
			GameRunner.CurrMainRunner.StartCoroutine (Show2 (str));
		} else {
			talkUI.ShowUI ();
			GameRunner.CurrMainRunner.StartCoroutine (Show1 (str));
		}
	}

	public void HideTalk(bool isHide){
		if (talkUI.isShow) {
			GameRunner.CurrMainRunner.StartCoroutine (Hide1 (isHide));
		}
	}

	IEnumerator Show1(string str){
		talkUI.SetTalkString (str, 50, 20);
		animTalk.SetTrigger ("show");
		// The realtime waits let the animation finish even when the time scale is changed.
		yield return new WaitForSecondsRealtime (0.2f);
		onShowTalkComlete.Dispatcher (null);
	}

	IEnumerator Show2(string str){
		animTalk.SetTrigger ("hide");
		yield return new WaitForSecondsRealtime (0.2f);
		talkUI.SetTalkString (str, 50, 20);
		animTalk.SetTrigger ("show");
		yield return new WaitForSecondsRealtime (0.2f);
		onShowTalkComlete.Dispatcher (null);
	}

	/// <summary>
	/// With boo set, the host hide animation also plays and the whole item hides after the wait;
	/// the hide-complete signal is sent in both cases.
	/// </summary>
	IEnumerator Hide1(bool boo){
		animTalk.SetTrigger ("hide");
		if (boo) {
			animHost.Play ("ani_storyLeft_host_hide");
		}
		yield return new WaitForSecondsRealtime (0.2f);
		talkUI.HideUI ();
		if (boo) {
			HideUI ();
		}

		onHideTalkComlete.Dispatcher (null);
	}
}
