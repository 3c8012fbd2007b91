/*
 * Runtime object for one store visitor. It builds the image and talk bubble from the visitor data
 * and owns one current behavior at a time. That behavior's Update is chained into the behaviorFun
 * multicast delegate alongside the talk and feedback timers, and Update must be called each frame
 * to drive them all. Behaviors call back through ChangeBehavior, ChangeLayer, the position helpers
 * and ShowTalk, while the manager handles layers and recovery. CleanUp tears down the behavior, UI
 * and data.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

//来访者实体类
public class StoreVisitorEntity {
	public StoreVisitorMgr mgr;
	public VisitorImageUI assets;
	TalkUI talkUI;
	//visitorExp
	private VisitorExpSliderUI fbSld;

	public StoreVisitorEntityData svEtyDA;

	private Vector2 currPos;
	private float talkTime;

	private BaseStoreVisitorBehavior currBehavior;
	public int visitorType;

	/// <summary>
	/// Holds the behavior's Update, plus WaitTalkOver and WaitAddFeedback while they are active.
	/// </summary>
	private Action behaviorFun;

	//速度
	private float _moveSpeed = 200;
	/// <summary>
	/// While true, moveSpeed reads 0; it is set for the duration of the feedback slider.
	/// </summary>
	private bool isMoveStop = false;

	//构造方法
	public StoreVisitorEntity(StoreVisitorEntityData _data, StoreVisitorMgr _mgr) {
		svEtyDA = _data;
		mgr = _mgr;

		VisitorVO vVO = svEtyDA.sviDA.vVO;

		//美术资源
		assets = VisitorImageUI.GetNewEntity();
		assets.SetImage(vVO.icon);
		assets.btn.onClick.AddListener(OnVisitorClickHandle);
		//talk资源
		talkUI = TalkUI.GetNewEntity();
		talkUI.SetParent(assets.transfrom);
		talkUI.transfrom.localScale = Vector3.one;
		talkUI.transfrom.anchoredPosition = new Vector2(-50, 130);
		talkUI.HideUI();

		visitorType = vVO.type;
	}

	public void ChangeBehavior(StoreVisitorBehaviorType type) {
		if(currBehavior != null) {
			// Asking for the current type does nothing, so the running behavior is not restarted.
			if (currBehavior.type == type) {
				return;
			}
			// Unsubscribed before exit and recovery so a pooled behavior stops getting updates.
			behaviorFun -= currBehavior.Update;
			currBehavior.ExitBehavior();
			BaseStoreVisitorBehavior.RecoveryBehavior(currBehavior);
		}
		currBehavior = BaseStoreVisitorBehavior.GetBehavior(type);
		
		// Subscribed before EnterBehavior, because Enter may itself call ChangeBehavior, which
		// then unsubscribes it.
		behaviorFun += currBehavior.Update;
		currBehavior.EnterBehavior(this);
	}

	public void ChangeLayer(int _floor, int _layer) {
		mgr.SetVisitorLayer(this, _floor, _layer);
	}

	public BaseStoreVisitorBehavior GetBehavior() {
		return currBehavior;
	}

	public float GetPropsPosX(StoreCaseBoxEntityData boxEtyDA) {
		float propsPosX = boxEtyDA.itemUI.transfrom.anchoredPosition.x;

		// Example: a box at x 500 with caseIndex 2 gives 170.
		if(boxEtyDA.caseIndex % 2 == 0) {
			//偶数货架左偏330
			propsPosX -= 330;
		}
		return propsPosX;
	}

	public float GetCasePosX(int caseIndex) {
		// Even case indexes stand at -150 and odd ones at 150.
		if(caseIndex % 2 == 0) {
			return -150;
		}
		else {
			return 150;
		}
	}

	//设置水平翻转
	public void SetFlipX(bool boo) {
		Vector3 _scale = assets.img_icon.transform.localScale;
		if (boo) {
			// Only the sign of the x scale changes; its size is kept.
			_scale.x = -Mathf.Abs(_scale.x);
		}
		else {
			_scale.x = Mathf.Abs(_scale.x);
		}
		assets.img_icon.transform.localScale = _scale;
	}

	public void Recovery() {
		mgr.RecoveryVisitor(this);
	}

	public void Update() {
		behaviorFun?.Invoke();
	}

	public void ShowTalk(int type) {
		//设置在视野内
		if (IsShowLayer) {
			string talkStr = StoreEntityTalkUtility.GetStoreTalk(type);
			// A talk string of "0" means there is no text to show.
			if (talkStr != "0") {
				ShowTalk(talkStr);
			}
		}
	}

	private void ShowTalk(string str) {
		talkUI.SetTalkString(str);
		talkUI.ShowUI();
		talkTime = 1;
		// Removed before being added so repeated talks keep one handler; each talk restarts the
		// 1-second timer.
		behaviorFun -= WaitTalkOver;
		behaviorFun += WaitTalkOver;
	}

	private void WaitTalkOver() {
		talkTime -= Time.deltaTime;
		if (talkTime <= 0) {
			behaviorFun -= WaitTalkOver;
			if (talkUI != null) {
				talkUI.HideUI();
			}
		}
	}

	//设置在父级
	public void SetParent(RectTransform parent) {
		assets.SetParent(parent);
		assets.transfrom.localScale = new Vector3(0.8f, 0.8f, 0.8f);
	}

 //反馈声望
public void ComfirmFeedback(int fb) {
		//可以添加
		if (svEtyDA.sviDA.CanAddFeedback()) {
			// Example: Feedback 30 with LevelUpFeedacck 100 starts the bar at 0.3.
			float startFB = (float)svEtyDA.sviDA.Feedback / svEtyDA.sviDA.LevelUpFeedacck;
			float endFB;
			// A true result counts as a level-up, so the bar ends full.
			if (svEtyDA.sviDA.AddFeedback(fb)) {
				endFB = 1;
				NoviceManager.GetInstance().ShowNoviceConv(181, svEtyDA.sviDA.vVO);
				NoviceManager.GetInstance().ShowNoviceConv(182);
			}
			else {
				endFB = (float)svEtyDA.sviDA.Feedback / svEtyDA.sviDA.LevelUpFeedacck;
			}
			fbSld = VisitorExpSliderUI.GetEntity();
			fbSld.SetParent(assets.transfrom);
			fbSld.transfrom.anchoredPosition = new Vector2(0, 100);
			fbSld.ShowUI();
			fbSld.InitExp(startFB, endFB);
			behaviorFun += WaitAddFeedback;
			isMoveStop = true;
		}
	}

	private void WaitAddFeedback() {
		// Nothing finishes until the slider reports the amount is done.
		if (fbSld.ComfirmAmount()) {
			if (fbSld.IsLevelUp) {
				if (svEtyDA.sviDA.IsMaxLevel) {
					ShowVisitorMaxLevelUI.ShowShowVisitorMaxLevelUI(svEtyDA.sviDA.vVO);
					NoviceManager.GetInstance().ShowNoviceConv(167);
				}
				else {
					Vector2 endPos = currPos;
					endPos.y += 50;
					RectTransform ratingTips = StoreEntityTipsUI.GetTipEntity("TipsVisitorPurchaseUP");
					ratingTips.SetParent(assets.transfrom.parent);
					ratingTips.anchoredPosition = endPos;
					ratingTips.localScale = Vector3.one;
					StoreEntityTipsUI.RecoveryTipEntity(ratingTips, 2);
					//播放音效
					MusicManager.GetInstance().PlayOneShotSoundEffect("sfx_popUp");
				}
			}
			behaviorFun -= WaitAddFeedback;
			VisitorExpSliderUI.Recovery(fbSld);
			fbSld = null;
			isMoveStop = false;
			// Assigning the property to itself runs the setter, which refreshes the behavior's
			// speed now that isMoveStop is false.
			moveSpeed = moveSpeed;
		}
	}
	//属性访问器
	public bool IsShowLayer {
		get {
			int floorIndex = svEtyDA.floorIndex;
			// Floor -1 is always visible; otherwise the visitor must be on the current floor.
			return floorIndex == -1 || floorIndex == MyStoreManager.GetInstance().CurrFloorIndex;
		}
	}
	public RectTransform transform {
		get {
			return assets.transfrom;
		}
	}
	//移动速度属性访问器
	public float moveSpeed {
		get {
			if (isMoveStop) {
				return 0;
			}
			return _moveSpeed;
		}
		set { 
			_moveSpeed = value;
			if (currBehavior != null) {
				currBehavior.RefreshMoveSpeed();
			}
		}
	}
	//位置
	public void SetCurrPosition(Vector2 pos) {
		currPos = pos;
	}
	public Vector2 GetCurrPosition() {
		return currPos;
	}
	public void ConfirmPositionToAssets() {
		// currPos reaches the UI only through this call.
		assets.transfrom.anchoredPosition = currPos;
	}

	private void OnVisitorClickHandle() {
		EventData e = new EventData("SHOW_STORE_ENTITY_INFO");
		e.SetParameter("data", svEtyDA);
		e.Send();
		e.CleanUp();
	}

	public void CleanUp() {
		if(currBehavior != null) {
			// The behavior exits and is pooled here; behaviorFun is cleared further down instead
			// of being unsubscribed.
			currBehavior.ExitBehavior();
			BaseStoreVisitorBehavior.RecoveryBehavior(currBehavior);
			currBehavior = null;
		}
		UITools.RecoveryUIEntity(talkUI);
		talkUI = null;

		UITools.RecoveryUIEntity(assets);
		assets.btn.onClick.RemoveListener(OnVisitorClickHandle);
		assets = null;
		mgr = null;
		svEtyDA.CleanUp();
		svEtyDA = null;
		behaviorFun = null;
		if (fbSld != null) {
			VisitorExpSliderUI.Recovery(fbSld);
			fbSld = null;
		}
	}
}
