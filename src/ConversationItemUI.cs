/*
 * One option row of the conversation dialog, built from a prefab. Clicking its button raises
 * OnSelect with no payload. The owner tracks which row is chosen through index and SetSelect, and
 * SetContent widens the button to fit its text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ConversationItemUI : BaseUI{
	
	public static ConversationItemUI GetNewEntity(){
		
		return new ConversationItemUI(MonoBehaviour.Instantiate(Resources.Load<GameObject>("UI/ConversationItemUI")));
	}

	/// <summary>
	/// Created on first access of OnSelect. Until then a click is ignored.
	/// </summary>
	private EventDispatcher<EventData> onSelectDispatcher;
	public EventDispatcher<EventData> OnSelect{
		
		get{
			
			if(onSelectDispatcher == null){
				
				onSelectDispatcher = new EventDispatcher<EventData>();
			}

			return onSelectDispatcher;
		}
	}

	private Button btn;
	private Text txt_content;
	private GameObject img_icon;

	/// <summary>
	/// Position of this row in the option list. The owner assigns it and uses it to look up the
	/// matching next conversation id.
	/// </summary>
	public int index;
	
	public ConversationItemUI(GameObject _assets) : base(_assets) {
		
	}
	
	protected override void InitUI(){
		
		base.InitUI();
		
		btn = GetComponentByChild<Button>("btn");

		txt_content = UIUtility.GetComponentByChild<Text>(btn.transform, "txt_content");

		img_icon = btn.transform.Find("img_icon").gameObject;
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
		
		// Removing first keeps repeated ShowUI calls from stacking the same click handler.
		RemoveListener();
		
		btn.onClick.AddListener(OnBtnClickHandle);
	}
	
	protected override void RemoveListener(){
		
		btn.onClick.RemoveListener(OnBtnClickHandle);
	}
	
	private void OnBtnClickHandle(){
		
		if(onSelectDispatcher != null){
			
			onSelectDispatcher.Dispatcher(null);
		}
	}
	
	public void SetContent(string str){

		txt_content.text = str;
		
		// Only the width follows the text's preferred width; the height in sizeDelta is kept.
		Vector2 size = (btn.transform as RectTransform).sizeDelta;
		
		size.x = txt_content.preferredWidth;
		
		(btn.transform as RectTransform).sizeDelta = size;
	}

	public void SetSelect(bool boo){

		img_icon.SetActive(boo);
	}
	
}
