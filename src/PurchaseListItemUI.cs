/*
 * Renders one row of a purchase list, showing an item's name, cost, icon, heat bubble, daily sales
 * and stock, and lets the player change how many to buy by tapping or holding plus and minus. Each
 * change writes spiDA.purchaseCount, dispatches OnChange and redraws the counts and tips. Holding
 * a button starts pointDownRunner, which calls whatever runnerFun holds on each tick: first
 * OnBtnDown to wait out a delay, then OnPurchaseCountChange to step the count, until a release
 * clears runnerFun. SetData must come before any press, because every handler reads spiDA. Outside
 * code sets tip state, the plus limit and which of four panels is visible.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseListItemUI : BaseCustomUI
{
    /// <summary>
    /// Builds a new row by cloning the prefab loaded from Resources; each call makes a separate
    /// GameObject.
    /// </summary>
    public static PurchaseListItemUI GetNewEntity()
    {
        return new PurchaseListItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/PurchaseListItemUI")));
    }

    private EventDispatcher<EventData> onChangeDispatcher;
    /// <summary>
    /// Creates the dispatcher on first access. The count handlers dispatch through the same field.
    /// </summary>
    public EventDispatcher<EventData> OnChange
    {
        get
        {
            if (onChangeDispatcher == null)
            {
                onChangeDispatcher = new EventDispatcher<EventData>();
            }
            return onChangeDispatcher;
        }
    }
    private Text txt_name;
    private Text txt_cost;
    private Image img_icon;
    private GameObject soldout;
    private GameObject img_nosupply; //进货全部增加后，供货商无供应商提示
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
    private GameObject desCon;
    private GameObject suppStopCon;

    /// <summary>
    /// Direction of the current hold: positive steps the count up, negative steps it down.
    /// </summary>
    private float downX;
    /// <summary>
    /// Seconds left before a hold starts auto-repeating, counted down in OnBtnDown.
    /// </summary>
    private float delayTime;
    private MusicManager musicMgr;
    private AudioSource sfx;

    public PurchaseListItemUI(GameObject _assets) : base(_assets)
    {
    }

    /// <summary>
    /// Looks up child widgets by fixed names, so renaming a child in the prefab breaks these
    /// lookups.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        RectTransform root = GetComponentByChild<RectTransform>("itemInfo");
        txt_name = UIUtility.GetComponentByChild<Text>(root, "txt_name");
        txt_cost = UIUtility.GetComponentByChild<Text>(root, "txt_cost");
        txt_sellNum = UIUtility.GetComponentByChild<Text>(root, "txt_sellNum");

        root = GetComponentByChild<RectTransform>("item");
        img_icon = UIUtility.GetComponentByChild<Image>(root, "img_icon");
        soldout = root.Find("soldout").gameObject;
        img_nosupply = root.Find("img_nosupply").gameObject;

        root = GetComponentByChild<RectTransform>("ctrlCon");
        ctrlCon = root.gameObject;
        btn_Minus = root.Find("btn_Minus").GetComponent<Button>();
        btn_Plus = root.Find("btn_Plus").GetComponent<Button>();
        btn_Stop = root.Find("btn_Stop").GetComponent<Button>();
        txt_afterCount = root.Find("txt_afterCount").GetComponent<Text>();
        txt_curCount = root.Find("txt_curCount").GetComponent<Text>();

        popUI = new PopProcessUI(transfrom.Find("PopProcessUI").gameObject);
        img_tips = GetComponentByChild<Image>("img_tips");

        stopCon = transfrom.Find("stopCon").gameObject;
        desCon = transfrom.Find("desCon").gameObject;
        suppStopCon = transfrom.Find("suppStopCon").gameObject;


        musicMgr = BaseSingle<MusicManager>.GetInstance();
        sfx = musicMgr.GetSoundEffect("sfx_shortDu");
        // The hold sound loops from the end of the delay until release, so it starts stopped here.
        sfx.loop = true;
        sfx.Stop();
        MusicManager.OnSoundEffectVolumeChange.AddListener((EventData e) =>
        {
            sfx.volume = musicMgr.SoundEffectVolume;
        });

        // The runner calls this handler on each tick; the handler stops the runner itself once
        // runnerFun is null.
        pointDownRunner = new GameRunner(OnPointDownRunnerHandle, 0f, 0f);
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
        // Clearing runnerFun makes any running hold stop on the runner's next tick.
        spiDA = null;
        runnerFun = null;
    }
    protected override void AddListener()
    {
        // Removing first keeps repeated ShowUI calls from stacking the Stop click handler; the
        // down and up handlers are plain assignments and are replaced anyway.
        RemoveListener();
        btn_Stop.onClick.AddListener(OnBtnStopClickHandle);
        UIEventListener.Get(btn_Minus.gameObject).onDownHandler = OnMinusDownHandle;
        UIEventListener.Get(btn_Minus.gameObject).onUpHandler = OnMinusUpHandle;
        UIEventListener.Get(btn_Plus.gameObject).onDownHandler = OnPlusDownHandle;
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

    private GameRunner pointDownRunner;
    /// <summary>
    /// Stopping the runner when runnerFun is null is how a release or an error ends a hold.
    /// </summary>
    private void OnPointDownRunnerHandle(float t)
    {
        if (runnerFun != null)
        {
            runnerFun();
        }
        else
        {
            pointDownRunner.Stop();
        }
    }
    private Action runnerFun;
    private void OnMinusDownHandle(UIEventData e)
    {
        if (btn_Minus.interactable == false)
        {
            return;
        }
        // The purchase count never drops below the stock count by this button. For example, with
        // stock 3 and count 5 it becomes 4, and the hold only starts because 4 is still above 3.
        if (spiDA.purchaseCount > spiDA.storeCount)
        {
            spiDA.purchaseCount--;
            onChangeDispatcher.Dispatcher(null);
            RefreshPurchaseState();
            if (spiDA.purchaseCount > spiDA.storeCount)
            {
                downX = -1f;
                delayTime = 0.5f;
                runnerFun = OnBtnDown;
                pointDownRunner.Start();
            }
            UITools.PlayBtnClickSFX();
        }
    }
    private void OnMinusUpHandle(UIEventData e)
    {
        runnerFun = null;
        sfx.Stop();
    }
    private void OnPlusDownHandle(UIEventData e)
    {
        if (btn_Plus.interactable == false)
        {
            return;
        }
        // There is no upper bound here. The limit comes from outside through SetMaxStorage, which
        // turns this button off.
        spiDA.purchaseCount = spiDA.purchaseCount + 1;
        onChangeDispatcher.Dispatcher(null);
        RefreshPurchaseState();
        downX = 1;
        delayTime = 0.5f;
        runnerFun = OnBtnDown;
        pointDownRunner.Start();
        UITools.PlayBtnClickSFX();
    }
    private void OnPlusUpHandle(UIEventData e)
    {
        runnerFun = null;
        sfx.Stop();
    }
    /// <summary>
    /// Uses unscaled time, so the 0.5 s delay still runs when timeScale is 0. Once it passes,
    /// runnerFun switches to OnPurchaseCountChange.
    /// </summary>
    private void OnBtnDown()
    {
        delayTime -= Time.unscaledDeltaTime;
        if (delayTime <= 0f)
        {
            if (musicMgr.IsPlaySoundEffect)
            {
                sfx.Play();
            }
            runnerFun = OnPurchaseCountChange;
        }
    }
    /// <summary>
    /// Moves the count one step per runner tick in the direction in downX. A downCount of 0 means
    /// no step, so a minus hold stops changing the count once it reaches the stock count. For
    /// example, with stock 3 and count 4 the count becomes 3, and later ticks leave it alone.
    /// </summary>
    private void OnPurchaseCountChange()
    {
        try
        {
            int downCount = 0;
            if (downX > 0)
            {
                downCount = spiDA.purchaseCount + 1;
            }
            else
            {
                if (spiDA.purchaseCount > spiDA.storeCount)
                {
                    downCount = spiDA.purchaseCount - 1;
                }
            }
            if (downCount != 0)
            {
                spiDA.purchaseCount = downCount;
                onChangeDispatcher.Dispatcher(null);
                RefreshPurchaseState();
            }
            delayTime = 0.05f;
        }
        catch (Exception)
        {
            runnerFun = null;
        }
    }
    private void OnBtnStopClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Sets the count to -1. Since -1 is not above the stock count, RefreshPurchaseState
        // disables minus and shows the stock count in grey.
        spiDA.purchaseCount = -1;
        onChangeDispatcher.Dispatcher(null);
        RefreshPurchaseState();
    }
    private StorePropsInfoData spiDA;
    public void SetData(StorePropsInfoData _spiDA)
    {
        spiDA = _spiDA;
        // Loads the icon by the item's icon name under Image/Props.
        PropsVO pVO = spiDA.pVO;

        txt_name.text = pVO.ColorName;
        txt_cost.text = spiDA.Cost + "";
        img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + pVO.icon);
        img_icon.SetNativeSize();

        int headValue = 0;
        // An item that is on sale takes its heat from its showcase box. Otherwise the item's own
        // heat is added to its supplier's trend value.
        if (spiDA.IsOnSell)//展示中的道具气泡读取展位的热度
        {
            StoreCaseBoxEntityData box = BaseSingle<MyStoreManager>.GetInstance().GetStoreCaseBoxEtyData(spiDA.caseBoxPos);
            box.RefershValue();
            headValue = box.Heat;
        }
        else//准备进货的道具气泡读取道具热度
        {
            headValue = pVO.heat + BaseSingle<NewsManager>.GetInstance().Get供应商流行热度(spiDA.Supplier);
        }

        popUI.SetPop(headValue);
        img_tips.gameObject.SetActive(false);
        img_nosupply.gameObject.SetActive(false);
        // Resets the tip flags for the new data, since rows are reused. Outside code sets them
        // again afterwards.
        isStopSupplierPre = false;
        isPop = false;
        isStopSupplier = false;
        RefreshPurchaseState();

        // Daily sales are shown in green when above zero and in grey otherwise.
        if (spiDA.oneDaySaleCount > 0)
        {
            txt_sellNum.text = configMgr.gameTextDic["22_17"] + " <color=#00ff00>" + spiDA.oneDaySaleCount + "</color>";
        }
        else
        {
            txt_sellNum.text = "<color=#aaaaaa>" + configMgr.gameTextDic["22_17"] + " " + spiDA.oneDaySaleCount + "</color>";
        }
        if (spiDA.storeCount == 0)
        {
            soldout.SetActive(true);
        }
        else
        {
            soldout.SetActive(false);
        }
    }

    private bool isStopSupplierPre = false; //正常阶段的停拿状态
    private bool isStopSupplier = false;
    public void SetStopProvidePre()
    {
        isStopSupplierPre = true;
        RefreshTextTips();
    }
    public void SetMaxStorage(bool boo)
    {
        // When the limit is reached during a plus hold, the hold ends at once. A minus hold keeps
        // running.
        if (boo && (runnerFun != null) && (downX > 0))
        {
            runnerFun = null;
            sfx.Stop();
        }
        btn_Plus.interactable = !boo;
    }
    private bool isPop = false; //临近爆品，请您暂停进货
    public void SetPop()
    {
        isPop = true;
        RefreshTextTips();
    }
    #region 改变进货数量
    /// <summary>
    /// The minus button is enabled only while the purchase count is above the stock count. The
    /// after-count field then shows the purchase count in green; otherwise it shows the stock count
    /// in grey.
    /// </summary>
    private void RefreshPurchaseState()
    {
        // The Stop button is hidden on every refresh.
        btn_Stop.gameObject.SetActive(false);
        string info = "";
        if (spiDA.purchaseCount <= spiDA.storeCount)
        {
            btn_Minus.interactable = false;
            info = "<color=#666666>" + spiDA.storeCount + "</color>";
        }
        else
        {
            btn_Minus.interactable = true;
            info = "<color=#00ff00>" + spiDA.purchaseCount + "</color>";
        }

        txt_curCount.text = spiDA.storeCount + "";
        txt_afterCount.text = info;

        RefreshTextTips();
    }
    /// <summary>
    /// Shows at most one tip image. The supplier-stops-next-day tip takes priority over the pop
    /// tip, and with neither flag set the tip is hidden.
    /// </summary>
    private void RefreshTextTips() //主刷新方法 在外部调用各种状态 【刷新并不能只在本页进行，所以应该从外部出发】
    {
        string pic = "";
        if (isStopSupplierPre) //供货商明天停拿
        {
            pic = "Image/Icon/tips_nosupplynextdayText";
        }
        else if (isPop)
        {
            pic = "Image/Icon/tips_popText";
        }
        if (pic != "")
        {
            img_tips.sprite = Resources.Load<Sprite>(pic);
            img_tips.SetNativeSize();
            img_tips.gameObject.SetActive(true);
            return;
        }
        img_tips.gameObject.SetActive(false);
    }
    #endregion 改变进货数量

    #region UI显示设置
    /// <summary>
    /// Each of these four layout methods turns on exactly one of stopCon, ctrlCon, desCon and
    /// suppStopCon and turns off the other three.
    /// </summary>
    public void SetStopPurchase()
    {
        stopCon.SetActive(true);
        ctrlCon.SetActive(false);
        desCon.SetActive(false);
        suppStopCon.SetActive(false);
    }
    public void SetDesStoage()
    {
        stopCon.SetActive(false);
        ctrlCon.SetActive(false);
        desCon.SetActive(true);
        suppStopCon.SetActive(false);
    }
    public void SetCtrlPurchase()
    {
        stopCon.SetActive(false);
        ctrlCon.SetActive(true);
        desCon.SetActive(false);
        suppStopCon.SetActive(false);
    }
    public void SetStopProvide()
    {
        stopCon.SetActive(false);
        ctrlCon.SetActive(false);
        desCon.SetActive(false);
        suppStopCon.SetActive(true);
    }
    #endregion
}
