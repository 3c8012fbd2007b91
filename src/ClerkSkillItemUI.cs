/// <summary>
/// Shows one clerk skill as a clickable list entry with its coloured name, a selection highlight
/// and a "new" animation. Each GetNewEntity call loads and instantiates a fresh copy of the prefab.
/// InitUI binds the child objects and attaches the animation prefab. Callers then use setData,
/// SetSelect and SetNew, and they subscribe through OnClick.
/// </summary>
public class ClerkSkillItemUI : BaseUI {
	private EventDispatcher<EventData> onClickDispatcher;
	private UnityEngine.GameObject select;
	private UnityEngine.UI.Text txt_name;
	private UnityEngine.UI.Button btn;
	private UnityEngine.GameObject ani_new;
	public ClerkSkillsVO cpVO;

	public static ClerkSkillItemUI GetNewEntity() {
		return new ClerkSkillItemUI(UnityEngine.Object.Instantiate<UnityEngine.GameObject>(UnityEngine.Resources.Load<UnityEngine.GameObject>("UI/ClerkSkillItemUI")));
	}

	public ClerkSkillItemUI(UnityEngine.GameObject _assets) : base(_assets) {

	}

	/// <summary>
	/// 点击该技能时派发
	/// </summary>
	public EventDispatcher<EventData> OnClick {
		get {
			// Returns null until InitUI has found the button.
			if(btn == null) return null;
			// The button listener is added only when the dispatcher is first created, so reading
			// OnClick repeatedly does not stack listeners. Clicks dispatch with a null payload.
			if (onClickDispatcher == null) {
				onClickDispatcher = new EventDispatcher<EventData>();
				btn.interactable = true;
				btn.onClick.AddListener(delegate {
					onClickDispatcher.Dispatcher(null);
				});
			}
			return onClickDispatcher;
		}
	}
	protected override void InitUI() {
		base.InitUI();
		select = transfrom.Find("select").gameObject;
		txt_name = GetComponentByChild<UnityEngine.UI.Text>("txt_name");
		btn = transfrom.GetComponent<UnityEngine.UI.Button>();
		ani_new = transfrom.Find("ani_new").gameObject;

		// The animation prefab is placed under the ani_new holder, which SetNew then toggles.
		UnityEngine.Object.Instantiate<UnityEngine.GameObject>(UnityEngine.Resources.Load<UnityEngine.GameObject>("UI/ani_new"), ani_new.transform);
		ani_new.SetActive(false);
	}

	public override void HideUI() {
		base.HideUI();
		cpVO = null;
	}

	public void setData(ClerkSkillsVO _cpVO) {
		cpVO = _cpVO;
		txt_name.text = cpVO.ColorName;
		// Each new skill resets the "new" marker and re-enables the button.
		ani_new.SetActive(false);
		btn.interactable = true;
	}

	public void SetSelect(bool boo) {
		select.SetActive(boo);
	}

	public void SetNew(bool boo) {
		ani_new.SetActive(boo);
	}
}
