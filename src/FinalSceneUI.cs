/*
 * Full-screen view on the black-screen layer with a single button. Clicking the button hides the
 * view through UIManager and then raises the static OnComplete event. That event's dispatcher is
 * created lazily and is raised only if something has read OnComplete.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalSceneUI : BaseUI {
	private static FinalSceneUI Instance;
	public const string UIName = "FinalSceneUI";
	public static void ShowFinalSceneUI(){
		BaseSingle<UIManager>.GetInstance().ShowUI(UIName,UITools.BlackScreenLayer);
	}

	private static EventDispatcher<EventData> onCompleteDispatcher;
	public static EventDispatcher<EventData> OnComplete{
		get {
			if (onCompleteDispatcher == null)
			{
				onCompleteDispatcher = new EventDispatcher<EventData>();
			}
			return onCompleteDispatcher;
		}
	}

	private Button btn;

	public FinalSceneUI(GameObject _assets) : base(_assets){

	}

	protected override void InitUI(){
		base.InitUI();
		// The button is found at obj/btn under this view's transform.
		btn = transfrom.Find("obj").Find("btn").GetComponent<Button>();
	}

	public override void ShowUI(){
		base.ShowUI();
		AddListener();
	}
	public override void HideUI(){
		base.HideUI();
		RemoveListener();
	}

	protected override void AddListener(){
		// Removing first keeps a repeated ShowUI from adding the click handler twice.
		RemoveListener();
		btn.onClick.AddListener(OnBtnClickHandle);
	}
    protected override void RemoveListener(){
		btn.onClick.RemoveListener(OnBtnClickHandle);
    }

	private void OnBtnClickHandle(){
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		if(onCompleteDispatcher != null){
			onCompleteDispatcher.Dispatcher(null);
		}
	}
}
