/*
 * Pre-game dialog for story mode, where the player picks a difficulty and whether to keep the
 * guide, then confirms or backs out. The choices live in currDiff and tog_guide, and ShowUI resets
 * both to defaults on every show. The page buttons step currDiff one level at a time, and a
 * GameRunner slides the difficulty strip toward targrtPos while fading img toward targetColor.
 * Confirm sends both choices through the static OnConfirm dispatcher, and the option bar's back
 * button fires OnCancel. Both dispatchers are static and HideUI clears their listeners, so callers
 * must subscribe again before each show.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryModeSettingUI : BaseCustomUI
{
    public const string UIName = "StoryModeSettingUI";
	
    private static EventDispatcher<EventData> onConfirmDispatcher;
    /// <summary>
    /// Static, so it is shared by every instance. OnBtnConfirmClickHandle only builds an event once
    /// something has read this property.
    /// </summary>
    public static EventDispatcher<EventData> OnConfirm
    {
        get
        {
            if(onConfirmDispatcher == null)
            {
                onConfirmDispatcher = new EventDispatcher<EventData>();
            }
            return onConfirmDispatcher;
        }
    }
	
    private static EventDispatcher<EventData> onCancelDispatcher;
    public static EventDispatcher<EventData> OnCancel
    {
        get
        {
            if(onCancelDispatcher == null)
            {
                onCancelDispatcher = new EventDispatcher<EventData>();
            }
            return onCancelDispatcher;
        }
    }

    /// UI相关 Start
	
	private Text txt_title;

	/// <summary>
	/// Labels for the three difficulty pages. The first two pages have five lines and the third has
	/// seven, each filled from a fixed text key in RenderUIText.
	/// </summary>
	private Text d1_1;
	private Text d1_2;
	private Text d1_3;
	private Text d1_4;
	private Text d1_5;
	
	private Text d2_1;
	private Text d2_2;
	private Text d2_3;
	private Text d2_4;
	private Text d2_5;

	private Text d3_1;
	private Text d3_2;
	private Text d3_3;
	private Text d3_4;
	private Text d3_5;
	private Text d3_6;
	private Text d3_7;
	
	private RectTransform panel;
	private Button btn_confirm;
	
	/// <summary>
	/// 指导
	/// </summary>
	private GameObject guideCon;
	private Text txt_guide;
	private FenvovelToggleUI tog_guide;
	
	/// <summary>
	/// 剧本
	/// </summary>
	private Text txt_diff;
	private Image img;
	private Button  btn_nextPage;
	private Button btn_prePage;
	private RectTransform diff;
	
	private CommonOptionBarUI opBarUI;
	
	private Color targetColor;
	private StoryDifficultyType currDiff ;
	private GameRunner runner;
	/// <summary>
	/// X position the diff strip slides to: 0, -500 or -1000 for the three difficulties, one
	/// 500-unit page per step.
	/// </summary>
	private float targrtPos;
	private Color hardColor = new Color(1, 0.396f, 0.396f, 1);
    /// UI相关 End

    /// <summary>
    /// 初始化
    /// </summary>
    public StoryModeSettingUI (GameObject _assets) :base(_assets)
    {

    }

    /// <summary>
    /// 界面初始化
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
		
		panel = transfrom.Find("panel") as RectTransform;
		
		txt_title = panel.Find("txt_title").GetComponent<Text>();
		btn_confirm = panel.Find("btn_confirm").GetComponent<Button>();
		
		
		guideCon = panel.Find("guide").gameObject;
		txt_guide = guideCon.transform.Find("txt_guide").GetComponent<Text>();
		// The toggle comes from a factory rather than the prefab, so it is parented under guide
		// and placed at a hard-coded anchored position.
		tog_guide = FenvovelToggleUI.GetNewEntity();
		tog_guide.SetParent(panel.Find("guide"));
		tog_guide.transfrom.anchoredPosition = new Vector2(-219f,-20f);
		
		
		img = panel.Find("diffCon").Find("img").GetComponent<Image>();
		txt_diff = panel.Find("diffCon").Find("txt_diff").GetComponent<Text>();
		btn_nextPage = panel.Find("diffCon").Find("btn_nextPage").GetComponent<Button>();
		btn_prePage = panel.Find("diffCon").Find("btn_prePage").GetComponent<Button>();
		// diff holds all three pages side by side, and moving its anchoredPosition.x pages between
		// them.
		diff = panel.Find("diffCon").Find("content").Find("diff") as RectTransform;
		d1_1 = diff.Find("diff1").Find("txt_1").GetComponent<Text>();
		d1_2 = diff.Find("diff1").Find("txt_2").GetComponent<Text>();
		d1_3 = diff.Find("diff1").Find("txt_3").GetComponent<Text>();
		d1_4 = diff.Find("diff1").Find("txt_4").GetComponent<Text>();
		d1_5 = diff.Find("diff1").Find("txt_5").GetComponent<Text>();
		d2_1 = diff.Find("diff2").Find("txt_1").GetComponent<Text>();
		d2_2 = diff.Find("diff2").Find("txt_2").GetComponent<Text>();
		d2_3 = diff.Find("diff2").Find("txt_3").GetComponent<Text>();
		d2_4 = diff.Find("diff2").Find("txt_4").GetComponent<Text>();
		d2_5 = diff.Find("diff2").Find("txt_5").GetComponent<Text>();
		d3_1 = diff.Find("diff3").Find("txt_1").GetComponent<Text>();
		d3_2 = diff.Find("diff3").Find("txt_2").GetComponent<Text>();
		d3_3 = diff.Find("diff3").Find("txt_3").GetComponent<Text>();
		d3_4 = diff.Find("diff3").Find("txt_4").GetComponent<Text>();
		d3_5 = diff.Find("diff3").Find("txt_5").GetComponent<Text>();
		d3_6 = diff.Find("diff3").Find("txt_6").GetComponent<Text>();
		d3_7 = diff.Find("diff3").Find("txt_7").GetComponent<Text>();

		// Built once here. SetDiff starts it, and RunnerHandle or HideUI stops it. RunnerHandle
		// takes the t value the runner passes on each tick.
		runner = new GameRunner(RunnerHandle,0,0);
    }

    /// <summary>
    /// 渲染文本
    /// </summary>
    protected override void RenderUIText()
    {
        txt_title.text=configMgr.gameTextDic["13_3"];
        
		txt_guide.text=configMgr.gameTextDic["13_28"];
        guideCon.transform.Find("txt").GetComponent<Text>().text=configMgr.gameTextDic["13_29"];
        btn_confirm.transform.Find("Text").GetComponent<Text>().text=configMgr.gameTextDic["13_1"];
		
		d1_1.text = configMgr.gameTextDic["13_30"];
		d1_2.text = configMgr.gameTextDic["13_31"];
		d1_3.text = configMgr.gameTextDic["13_32"];
		d1_4.text = configMgr.gameTextDic["13_33"];
		d1_5.text = configMgr.gameTextDic["13_34"];
		d2_1.text = configMgr.gameTextDic["13_35"];
		d2_2.text = configMgr.gameTextDic["13_36"];
		d2_3.text = configMgr.gameTextDic["13_37"];
		d2_4.text = configMgr.gameTextDic["13_38"];
		d2_5.text = configMgr.gameTextDic["13_39"];
		d3_1.text = configMgr.gameTextDic["13_40"];
		d3_2.text = configMgr.gameTextDic["13_41"];
		d3_3.text = configMgr.gameTextDic["13_42"];
		d3_4.text = configMgr.gameTextDic["13_43"];
		d3_5.text = configMgr.gameTextDic["13_44"];
		d3_6.text = configMgr.gameTextDic["13_45"];
		d3_7.text = configMgr.gameTextDic["13_46"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        
        AddListener();

		//指导
		Vector2 _size = panel.sizeDelta;
		// The guide row appears only when the global passGuide pref exists. The panel grows to
		// height 780 to fit it, or shrinks to 680 with the row hidden.
		if (BaseSingle<GlobalDataManager>.GetInstance().HasGlobalPrefs("passGuide")) {
			_size.y = 780;
			guideCon.SetActive(true);
		} else {
			_size.y = 680;
			guideCon.SetActive(false);
		}
		panel.sizeDelta = _size;
		// The toggle defaults to on at each show. Confirm sends !IsOn as passGuide, so by default
		// it sends false even when the row is hidden.
		tog_guide.IsOn=true;
		txt_guide.color = Color.white;
		//剧本设置
		currDiff = StoryDifficultyType.轻松;
		txt_diff.text = configMgr.gameTextDic["13_25"];
		diff.anchoredPosition = new Vector2(0f,0f);
		
		btn_prePage.interactable = false;
		btn_nextPage.interactable = true;
		img.color = Color.white;
		
		// The option bar is returned in HideUI and set to null, so this check only guards against
		// ShowUI running twice without a hide.
		if(opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
			opBarUI.transfrom.SetAsLastSibling();
			opBarUI.transfrom.anchoredPosition = Vector2.zero;
			opBarUI.transfrom.localScale = Vector3.one;
			opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }
    }
	public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
		
		if(opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }
		
        // Halts any slide still in progress. The next ShowUI snaps position and color back anyway.
        runner.Stop();
        if (onConfirmDispatcher != null)
        {
            onConfirmDispatcher.RemoveAllListener();
        }
        if (onCancelDispatcher != null)
        {
            onCancelDispatcher.RemoveAllListener();
        }
    }

    protected override void AddListener()
    {
        // Same remove-then-add pattern as the other screens, keeping each handler attached exactly
        // once.
        RemoveListener();
        this.btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
        this.btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        this.btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
		tog_guide.OnValueChange.AddListener(OnTogGuideChangeHandle);
    }

    protected override void RemoveListener()
    {
        this.btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
        this.btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        this.btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
		tog_guide.OnValueChange.RemoveListener(OnTogGuideChangeHandle);

    }

	void OnTogGuideChangeHandle (EventData e)
	{
        if (tog_guide.IsOn) {
            txt_guide.color = Color.white;
        } else {
            txt_guide.color = Color.gray;
        }
	}
	
    void OnBtnConfirmClickHandle ()
    {
        UITools.PlayBtnClickSFX();

        if (onConfirmDispatcher != null)
        {
            EventData _evtDA = new EventData();
            _evtDA.SetParameter("diff", currDiff);
            // The event carries the StoryDifficultyType under diff and a bool under passGuide that
            // is the inverse of the toggle: guide on gives passGuide false.
            _evtDA.SetParameter("passGuide", !tog_guide.IsOn);
            onConfirmDispatcher.Dispatcher(_evtDA);
            // CleanUp runs right after dispatch, so listeners must read the parameters during the
            // call rather than keep the EventData.
            _evtDA.CleanUp();
        }
    }
    void OnBtnPrePageClickHandle ()
    {
        UITools.PlayBtnClickSFX();
		// Nothing happens from 轻松, where prePage is already disabled. Stepping down to 轻松 disables
		// prePage again, and leaving 困难 re-enables nextPage.
		if (currDiff == StoryDifficultyType.困难) {
			SetDiff(StoryDifficultyType.普通);
			btn_nextPage.interactable =true;
			targetColor = Color.white;
		} else if (currDiff == StoryDifficultyType.普通) {
			SetDiff(StoryDifficultyType.轻松);
			btn_prePage.interactable =false;
			targetColor = Color.white;
		}
    }
	void OnBtnNextPageClickHandle ()
    {
        UITools.PlayBtnClickSFX();
		// Mirror of the pre-page step. Reaching 困难 disables nextPage and sets targetColor to
		// hardColor, which RunnerHandle then fades img into.
		if (currDiff == StoryDifficultyType.轻松) {
			SetDiff(StoryDifficultyType.普通);
			btn_prePage.interactable =true;
			targetColor = Color.white;
		} else if (currDiff == StoryDifficultyType.普通) {
			SetDiff(StoryDifficultyType.困难);
			btn_nextPage.interactable =false;
			targetColor = hardColor;
		}
    }
	void OnBtnBackClickHandle(){
        UITools.PlayBtnClickSFX();
		if(onCancelDispatcher != null){
			onCancelDispatcher.Dispatcher(null);
		}
	}
	
	void SetDiff(StoryDifficultyType d){
		currDiff = d;
		if (currDiff == StoryDifficultyType.轻松) {
			targrtPos = 0;
			txt_diff.text = configMgr.gameTextDic["13_25"];
		} else if (currDiff == StoryDifficultyType.普通) {
			// For example, 普通 targets -500, so from 0 the strip slides left one page.
			targrtPos = -500;
			txt_diff.text = configMgr.gameTextDic["13_26"];
		} else if (currDiff == StoryDifficultyType.困难) {
			targrtPos = -500*2;
			txt_diff.text = configMgr.gameTextDic["13_27"];
		}
		// Start is called on every change, even while a slide is running. RunnerHandle moves from
		// the current position, so a second click redirects the slide mid-way.
		runner.Start();
	}
	
    void RunnerHandle (float t)
    {
        Vector2 _pos = diff.anchoredPosition;
        // The color eases with unscaled delta time times 6, independent of t, so it keeps moving
        // while Time.timeScale is zero.
        img.color=Color.Lerp(img.color,targetColor,Time.unscaledDeltaTime*6);
        // Moves 3000 units per unit of t toward targrtPos and clamps there. With t of 0.1 it moves
        // 300, so one 500-unit page takes two ticks. The else branch snaps the color and stops the
        // runner only when the position already equals the target, so a finished slide costs one
        // extra tick.
        if (_pos.x > targrtPos) {
            _pos.x -= t*3000f;
            if (_pos.x < targrtPos) {
                _pos.x = targrtPos;
            }
        } else if (_pos.x < targrtPos) {
            _pos.x += t*3000f;
            if (_pos.x > targrtPos) {
                _pos.x = targrtPos;
            }
        } else {
            img.color = targetColor;
            runner.Stop();
        }
        diff.anchoredPosition = _pos;
    }
}
