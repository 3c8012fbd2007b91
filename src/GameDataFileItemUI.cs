/*
 * Builds one save-slot row from a prefab loaded from Resources and fills its labels from a
 * GameData record through SetData. InitUI caches the child Text and GameObject references that
 * SetData later switches on and off, so SetData depends on InitUI having run first. A click on the
 * row's Button is forwarded with no payload through a dispatcher that is created on first use. The
 * listener reads the public gameDA and index fields to learn which slot was picked. HideUI clears
 * gameDA and detaches the button handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameDataFileItemUI : BaseCustomUI
{	
	private EventDispatcher<EventData> onClickDispatcher;
	/// <summary>
	/// Created on first access. OnBtnClickHandle skips dispatching if nothing has ever read this
	/// property.
	/// </summary>
	public EventDispatcher<EventData> OnClick{
		get   { 
			if(onClickDispatcher==null){
				onClickDispatcher = new EventDispatcher<EventData>();
			}
			return onClickDispatcher;
		}
	}
	
	/// <summary>
	/// index is stored as given and is not checked against any range here.
	/// </summary>
	public static GameDataFileItemUI GetNewEntity(int index){
		return new GameDataFileItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/GameDataFileItemUI")),index);
	}
	
	private Text txt_new;
	private GameObject dataCon;
	private Text txt_mode;
	private Text txt_money;
	private Text txt_coin;
	private Text txt_floorCount;
	private Text txt_day;
	private Button btn;
	private GameObject StoryMode;
	private GameObject FreeMode;
	
	public GameData gameDA;
	public int index;

	public GameDataFileItemUI (GameObject _assets,int _index) :base(_assets)
	{
		index = _index;
	}
	
	protected override void InitUI (){
		base.InitUI ();
		btn = this.gameObject.GetComponent<Button>();
		txt_new = GetComponentByChild<Text>("txt_new");
		RectTransform _con = GetComponentByChild<RectTransform>("dataCon");
		dataCon = _con.gameObject;
		txt_mode = UIUtility.GetComponentByChild<Text>(_con,"txt_mode");
		txt_money = UIUtility.GetComponentByChild<Text>(_con,"txt_money");
		txt_coin = UIUtility.GetComponentByChild<Text>(_con,"txt_coin");
		txt_floorCount = UIUtility.GetComponentByChild<Text>(_con,"txt_floorCount");
		txt_day = UIUtility.GetComponentByChild<Text>(_con,"txt_day");
		StoryMode = _con.Find("StoryMode").gameObject;
		FreeMode= _con.Find("FreeMode").gameObject;
		
	}

	public override void ShowUI ()
	{
		base.ShowUI ();
		AddListener ();
	}

	public override void HideUI ()
	{
		base.HideUI ();
		gameDA = null;
		RemoveListener ();
	}
	
	protected override void AddListener (){
		// Removing the handler first keeps a repeated ShowUI from attaching OnBtnClickHandle
		// twice, which would fire two dispatches per click.
		RemoveListener();
		this.btn.onClick.AddListener(OnBtnClickHandle);
	}
	
	protected override void RemoveListener (){
		this.btn.onClick.RemoveListener(OnBtnClickHandle);
	}
	
	void OnBtnClickHandle ()
	{
		if (onClickDispatcher != null) {
			onClickDispatcher.Dispatcher(null);
		}
	}
	
	public void SetData (GameData _gameDA)
	{
		gameDA = _gameDA;
        // There are three cases. Null shows the empty-slot text. An Error record shows its own
        // label wrapped in a red rich-text color tag. Anything else shows the data container with
        // txt_new hidden.
        if (gameDA == null)
        {
			dataCon.SetActive(false);
			txt_new.gameObject.SetActive(true);
			txt_new.text=configMgr.gameTextDic["13_22"];
            return;
        }
        else if (gameDA.Error) {
			dataCon.SetActive(false);
			txt_new.gameObject.SetActive(true);
			txt_new.text="<color=#ff0000>"+configMgr.gameTextDic["13_23"]+"</color>";
		} else {
			dataCon.SetActive(true);
			txt_new.gameObject.SetActive(false);
			if(gameDA.gameMode == GameModeType.StoryMode){
				txt_mode.text=configMgr.gameTextDic["c_96"];
				if(gameDA.storyDifficulty == StoryDifficultyType.轻松){
					txt_mode.text+="    "+configMgr.gameTextDic["13_25"];
				}else if(gameDA.storyDifficulty == StoryDifficultyType.普通){
					txt_mode.text+="    "+configMgr.gameTextDic["13_26"];
				}else if(gameDA.storyDifficulty == StoryDifficultyType.困难){
					txt_mode.text+="    "+configMgr.gameTextDic["13_27"];
				}
			}else{
				txt_mode.text=configMgr.gameTextDic["c_97"];
			}
			
			txt_floorCount.text=gameDA.storeFloorEtyList.Count+"F";
			// time is divided by 86400 and one is added, so 0 shows day 1 and 172800 shows day 3.
			// The result replaces the [day] token in the template.
			txt_day.text = configMgr.gameTextDic["13_13"].Replace("[day]",(gameDA.time/86400+1).ToString());
			txt_coin.text= gameDA.gameCurrency[StoreCurrencyType.铜钱]+"";
			txt_money.text=gameDA.gameCurrency[StoreCurrencyType.金钱]+"";
			// FreeMode is hidden in both branches. The StoryMode marker is shown only for story
			// saves whose gamePrefs hold the finGame key.
			if(gameDA.gameMode == GameModeType.StoryMode){
				FreeMode.SetActive(false);
				if(gameDA.gamePrefs.ContainsKey("finGame")){
					StoryMode.SetActive(true);
				}else{
					StoryMode.SetActive(false);
				}
			}else{
				StoryMode.SetActive(false);
				FreeMode.SetActive(false);
			}
		}
	}
	
}
