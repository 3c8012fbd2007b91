/*
 * Shows one purchasable item in a free-mode purchase list and lets the player set how many to buy
 * with plus, minus and stop controls. SetData binds a StorePropsInfoData and fills name, cost,
 * popularity, daily sales and stock. Pressing plus or minus changes spiDA.purchaseCount at once.
 * Holding the button keeps stepping it through a GameRunner whose per-tick action is swapped
 * between a start delay and a repeat step. Every change is sent through the OnChange dispatcher
 * and redrawn by RefreshPurchaseState. The outside list decides which of five mutually exclusive
 * panels is visible by calling one of the Set* methods.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class FreeModePurchaseListItemUI: BaseCustomUI
{
    /// <summary>
    /// Instantiates the prefab from Resources and wraps it, so each call yields a separate item.
    /// </summary>
    public static FreeModePurchaseListItemUI GetNewEntity()
    {
        return new FreeModePurchaseListItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/FreeModePurchaseListItemUI")));
    }
    private EventDispatcher<EventData> onChangeDispatcher;
    /// <summary>
    /// Created lazily. The handlers below dispatch through the backing field, so it exists only
    /// after this getter has been read once.
    /// </summary>
    public EventDispatcher<EventData> OnChange
    {
        get
        {
            if (onChangeDispatcher == null) {
                onChangeDispatcher = new EventDispatcher<EventData>();
            }
            return onChangeDispatcher;
        }
    }
    private Text txt_name;
    private Text txt_cost;
    private Image img_icon;
    private GameObject soldout;
    private Text txt_stock;
    private GameObject img_nosupply;
    private Button btn_Minus;
    public Button btn_Plus;
    private Button btn_Stop;
    private PopProcessUI popUI;
    private Image img_tips;
    private Text txt_sellNum;
    private Text txt_afterCount;
    private Text txt_curCount;
    private GameObject ctrlCon;
    private GameObject stopCon;
    private GameObject suppStopCon;
    private GameObject desCon;
    private GameObject obsoleteCon;	
    public StorePropsInfoData spiDA;
    bool isStopSupplierPre;
    bool isStopSupplier;
    bool isPop;
    /// <summary>
    /// Direction of the current hold: +1 for plus and -1 for minus. OnPurchaseCountChange reads it.
    /// </summary>
    float downX;
    /// <summary>
    /// Countdown in seconds before the next hold step, reduced by unscaled frame time.
    /// </summary>
    float delayTime;
    MusicManager musicMgr;
    AudioSource sfx;
    public FreeModePurchaseListItemUI(GameObject _assets) : base(_assets)
    {
    }	
    protected override void InitUI()
    {
        base.InitUI();
        RectTransform infoTr = GetComponentByChild<RectTransform>("itemInfo");
        txt_name = UIUtility.GetComponentByChild<Text>(infoTr, "txt_name");
        txt_cost = UIUtility.GetComponentByChild<Text>(infoTr, "txt_cost");
        txt_sellNum = UIUtility.GetComponentByChild<Text>(infoTr, "txt_sellNum");

        RectTransform iconTr = GetComponentByChild<RectTransform>("item");
        img_icon = UIUtility.GetComponentByChild<Image>(iconTr, "img_icon");
        soldout = iconTr.Find("soldout").gameObject;
        img_nosupply = iconTr.Find("img_nosupply").gameObject;
        txt_stock = iconTr.Find("txt_stock").GetComponent<Text>();
        
        RectTransform ctrlConTr = GetComponentByChild<RectTransform>("ctrlCon");
        ctrlCon = ctrlConTr.gameObject;
        btn_Minus = ctrlConTr.Find("btn_Minus").GetComponent<Button>();
        btn_Plus = ctrlConTr.Find("btn_Plus").GetComponent<Button>();
        btn_Stop = ctrlConTr.Find("btn_Stop").GetComponent<Button>();
        txt_afterCount = ctrlConTr.Find("txt_afterCount").GetComponent<Text>();
        txt_curCount = ctrlConTr.Find("txt_curCount").GetComponent<Text>();		
        popUI = new PopProcessUI(transfrom.Find("PopProcessUI").gameObject);
        img_tips = GetComponentByChild<Image>("img_tips");

        stopCon = transfrom.Find("stopCon").gameObject;
        suppStopCon = transfrom.Find("suppStopCon").gameObject;
        desCon = transfrom.Find("desCon").gameObject;
        obsoleteCon = transfrom.Find("obsoleteCon").gameObject;

        musicMgr = BaseSingle<MusicManager>.GetInstance();

        //按住按钮时按钮增加和减少的音效
        sfx = musicMgr.GetSoundEffect("sfx_shortDu");
        sfx.loop = true;
        sfx.Stop();
        // Keeps the looping effect's volume in step with later sound-effect volume changes.
        MusicManager.OnSoundEffectVolumeChange.AddListener((e) => 
        {
            sfx.volume = musicMgr.SoundEffectVolume;
        });
        pointDownRunner = new GameRunner(OnPointDownRunnerHandle, 0, 0);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        spiDA = null;
        runnerFun = null;
    }

    protected override void AddListener()
    {
        // Clearing first means repeated ShowUI calls don't add the stop-button click listener more
        // than once.
        RemoveListener();
        btn_Stop.onClick.AddListener(OnBtnStopClickHandle);
        //按住了减少的按钮
        UIEventListener.Get(btn_Minus.gameObject).onDownHandler = OnMinusDownHandle;
        //松开了减少的按钮
        UIEventListener.Get(btn_Minus.gameObject).onUpHandler = OnMinusUpHandle;
        //按住了增加的按钮
        UIEventListener.Get(btn_Plus.gameObject).onDownHandler = OnPlusDownHandle;
        //松开了增加的按钮
        UIEventListener.Get(btn_Plus.gameObject).onUpHandler = OnPlusUpHandle;

    }

    protected override void RemoveListener()
    {
        btn_Stop.onClick.RemoveListener(OnBtnStopClickHandle);
        UIEventListener.Get(btn_Minus.gameObject).onDownHandler = null;
        UIEventListener.Get(btn_Minus.gameObject).onUpHandler = null;
        UIEventListener.Get(btn_Plus.gameObject).onDownHandler = null;
        UIEventListener.Get(btn_Plus.gameObject).onUpHandler = null;
    }

	GameRunner pointDownRunner;
	System.Action runnerFun;
	/// <summary>
	/// Runs every tick while the runner is active and calls whatever hold action is current. Once
	/// runnerFun is cleared by a release, HideUI or an exception, the runner stops itself on the
	/// next tick.
	/// </summary>
	void OnPointDownRunnerHandle(float t)
	{
		if(runnerFun != null)
		{
			runnerFun();
		}
		else
		{
			pointDownRunner.Stop();
		}
	}

	void OnMinusDownHandle(UIEventData e)
    {
        if(btn_Minus.interactable == false)
        {
            return;
        }
		// Minus never goes below the stored count. Example: with storeCount 3 and purchaseCount 5,
		// one press gives 4. Since 4 is still above 3, the hold repeat starts. A press at 4 gives
		// 3 and no repeat.
		if (spiDA.purchaseCount > spiDA.storeCount)
		{
		    spiDA.purchaseCount --;
			onChangeDispatcher.Dispatcher(null);
			RefreshPurchaseState();
			//在库存数上长按减少了
			if (spiDA.purchaseCount > spiDA.storeCount)
			{
                downX = -1;
                delayTime = 0.5f;
                runnerFun = OnBtnDown;
                pointDownRunner.Start();
            }
            UITools.PlayBtnClickSFX();
		}
    }
    void OnMinusUpHandle(UIEventData e)
    {
        runnerFun = null;
        sfx.Stop();
    }
    void OnPlusDownHandle(UIEventData e)
    {
        if(btn_Plus.interactable == false)
        {
            return;
        }
		// Plus has no upper bound here; SetMaxStorage disables the button from outside when a
		// limit is reached.
		int tempCount = spiDA.purchaseCount;
		{
			tempCount = spiDA.purchaseCount + 1;
		}
		spiDA.purchaseCount=tempCount;
		onChangeDispatcher.Dispatcher(null);
		RefreshPurchaseState();

        // Plus always arms the repeat, unlike minus, which arms it only while it can still step
        // down.
        downX = 1;
        delayTime = 0.5f;
        runnerFun = OnBtnDown;
        pointDownRunner.Start();

        UITools.PlayBtnClickSFX();
    }
    void OnPlusUpHandle(UIEventData e)
    {
        runnerFun = null;
        sfx.Stop();
    }
    /// <summary>
    /// First phase of a hold, with the 0.5 s delay set by the down handler. When it expires, the
    /// loop sound starts if effects are enabled, and the runner switches to the repeat step.
    /// Because delayTime is already at or below zero, the first repeat step happens on the next
    /// tick.
    /// </summary>
    void OnBtnDown()
    {
        delayTime -= Time.unscaledDeltaTime;
        if (delayTime <= 0)
        {
            if (musicMgr.IsPlaySoundEffect)
            {
                sfx.Play();
            }
            runnerFun = OnPurchaseCountChange;
        }
    }
    /// <summary>
    /// Repeat phase: one step every 0.05 s. Example: holding minus with storeCount 3 and
    /// purchaseCount 4 steps to 3. Later ticks compute tempCount 0 and change nothing until
    /// release. Any exception ends the hold by clearing runnerFun.
    /// </summary>
    void OnPurchaseCountChange()
    {
        try
        {
            delayTime -= Time.unscaledDeltaTime;
            if (delayTime > 0)
            {
                return;
            }
            int tempCount = 0;
            if(downX > 0)
            {
                tempCount = spiDA.purchaseCount + 1;
            }
            else if(spiDA.purchaseCount > spiDA.storeCount)
            {
                tempCount = spiDA.purchaseCount - 1;
            }
            if(tempCount != 0)
            {
		        spiDA.purchaseCount = tempCount;
				onChangeDispatcher.Dispatcher(null);
				RefreshPurchaseState();
            }
            delayTime = 0.05f;
        }
        catch(System.Exception)
        {
            runnerFun = null;
        }
    }
    void OnBtnStopClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // A purchaseCount of -1 marks the item as stopped. RefreshPurchaseState treats it like any
        // count at or below stock.
        spiDA.purchaseCount = -1;
        onChangeDispatcher.Dispatcher(null);
        RefreshPurchaseState();
    }
    public void SetData(StorePropsInfoData _spiDA)
    {
        spiDA = _spiDA;
        PropsVO propsVO = spiDA.pVO;
        txt_name.text = propsVO.ColorName;
        txt_cost.text = spiDA.Cost + "";
        img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + propsVO.icon);
        img_icon.SetNativeSize();

        int popValue;
        // On-sale items take heat from their case box after refreshing it. Others add the
        // NewsManager value for this supplier to the base heat.
        if (spiDA.IsOnSell)
        {
            StoreCaseBoxEntityData e = BaseSingle<MyStoreManager>.GetInstance().GetStoreCaseBoxEtyData(spiDA.caseBoxPos);
            e.RefershValue();
            popValue = e.Heat;
        }
        else
        {
            popValue = spiDA.pVO.heat + BaseSingle<NewsManager>.GetInstance().Get供应商流行热度(spiDA.Supplier);
        }
        popUI.SetPop(popValue);
        
        img_tips.gameObject.SetActive(false);
        img_nosupply.gameObject.SetActive(false);

        // Tip flags reset on every bind so a recycled item doesn't keep the previous item's tips.
        // SetStopProvidePre and SetPop can set them again afterwards.
        isStopSupplierPre = false;
        isPop = false;

        isStopSupplier = false;

        if (spiDA.IsOnSell)
        {
            if (spiDA.oneDaySaleCount > 0)
            {
                txt_sellNum.text = configMgr.gameTextDic["22_17"] + " <color=#00ff00>" + spiDA.oneDaySaleCount + "</color>";
            }
            else
            {
                txt_sellNum.text = "<color=#aaaaaa>" + configMgr.gameTextDic["22_17"] + " " +  spiDA.oneDaySaleCount + "</color>";
            }
        }
        else
        {
            txt_sellNum.text = "<color=#aaaaaa>未上架</color>";
        }
        // A stock of zero shows the sold-out mark instead of a number.
        if (spiDA.storeCount == 0)
        {
            soldout.SetActive(true);
            txt_stock.text = "";
        }
        else
        {
            soldout.SetActive(false);
            txt_stock.text = spiDA.storeCount + "";
        }
        
        // The purchase counters are redrawn here only for items where IsSign is true.
        if(spiDA.IsSign)
        {			
            RefreshPurchaseState();
        }
    }
    public void SetStopProvidePre()
    {
        isStopSupplierPre = true;
        RefreshTextTips();
    }

    /// <summary>
    /// When the limit is hit during a plus hold (downX &gt; 0), the hold is ended and its sound
    /// stopped, in addition to disabling plus. A minus hold is left running.
    /// </summary>
    public void SetMaxStorage(bool boo)
    {
        if(boo && runnerFun != null && downX > 0)
        {
            runnerFun = null;
            sfx.Stop();
        }
        btn_Plus.interactable = !boo;
    }

    public void SetPop()
    {
        isPop = true;
        RefreshTextTips();
    }

    /// <summary>
    /// Minus is enabled only while the order exceeds stock. Example: storeCount 3, purchaseCount 3
    /// or -1 gives minus disabled and a grey 3. purchaseCount 6 gives minus enabled and a green 6.
    /// The stop button is hidden on every refresh.
    /// </summary>
    void RefreshPurchaseState()
    {
        btn_Stop.gameObject.SetActive(false);
        string afterCnt = "";
        if (spiDA.purchaseCount <= spiDA.storeCount)
        {
            btn_Minus.interactable = false;
            afterCnt = "<color=#666666>" + spiDA.storeCount + "</color>";
        }
        else
        {
            btn_Minus.interactable = true;
            afterCnt = "<color=#00ff00>" + spiDA.purchaseCount + "</color>";
        }
        txt_curCount.text = spiDA.storeCount+"";
        txt_afterCount.text = afterCnt;
        RefreshTextTips();
    }	
    void RefreshTextTips()
    {
        // The next-day no-supply tip takes priority over the popularity tip. With neither flag
        // set, the tip image is hidden.
        string tipsName = "";
        if(isStopSupplierPre)
        {
            tipsName = "Image/Icon/tips_nosupplynextdayText";
        }
        else if(isPop)
        {
            tipsName = "Image/Icon/tips_popText";
        }
        if(tipsName != "")
        {
            img_tips.sprite = Resources.Load<Sprite>(tipsName);
            img_tips.SetNativeSize();					
            img_tips.gameObject.SetActive(true);
        }
        else
        {
            img_tips.gameObject.SetActive(false);			
        }
    }	

    /// <summary>
    /// This method and the four below each activate exactly one of the five state panels and
    /// deactivate the rest, so the last call decides what is shown.
    /// </summary>
    public void SetStopPurchase()
    {
        stopCon.SetActive(true);
        ctrlCon.SetActive(false);
        desCon.SetActive(false);
        suppStopCon.SetActive(false);
        obsoleteCon.SetActive(false);
    }
    public void SetDesStoage()
    {        		
        stopCon.SetActive(false);
        ctrlCon.SetActive(false);
        desCon.SetActive(true);
        suppStopCon.SetActive(false);
        obsoleteCon.SetActive(false);
    }
    public void SetCtrlPurchase()
    {        
        stopCon.SetActive(false);
        ctrlCon.SetActive(true);
        desCon.SetActive(false);
        suppStopCon.SetActive(false);
        obsoleteCon.SetActive(false);
    }

    public void SetStopProvide()
    {        
        stopCon.SetActive(false);
        ctrlCon.SetActive(false);
        desCon.SetActive(false);
        suppStopCon.SetActive(true);
        obsoleteCon.SetActive(false);
    }
    public void SetObsolete()
    {        
        obsoleteCon.SetActive(true);
        stopCon.SetActive(false);
        ctrlCon.SetActive(false);
        desCon.SetActive(false);
        suppStopCon.SetActive(false);
    }
}
