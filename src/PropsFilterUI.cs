/*
 * Collects store prop filter settings in three sub-panels (supplier, sale state and visitor) and
 * tests store props against them. Each sub-panel loads its saved choices from PlayerPrefs when
 * shown and writes them back when hidden; the supplier panel also rebuilds its list of checked
 * suppliers only then. AccordWithFilter goes through the static Instance and passes a prop only if
 * all three MatchCondition checks accept it, returning false at the first rejection. Confirm asks
 * UIManager to hide the UI and then fires OnConfirm once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropsFilterUI : BaseCustomUI
{
    /// <summary>
    /// Set at the end of InitUI. AccordWithFilter reads it, so filtering depends on the UI having
    /// been initialised.
    /// </summary>
    static PropsFilterUI Instance;
    static EventDispatcher<EventData> onConfigmDispatcher;
    static EventDispatcher<EventData> onHideDispatcher;
    public const string UIName = "PropsFilterUI";

    PropsFilterSupperUI supperUI;
    PropsFilterStateUI stateUI;
    PropsFilterVisitorUI visitorUI;
    Button btn_confirm;

    public static void ShowPropsFilterUI()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
    }

    public static bool AccordWithFilter(StorePropsInfoData spiDA)
    {
        return Instance.MatchCondition(spiDA);
    }

    public static EventDispatcher<EventData> OnConfirm
    {
        get
        {
            if (onConfigmDispatcher == null)
            {
                onConfigmDispatcher = new EventDispatcher<EventData>();
            }
            return onConfigmDispatcher;
        }
    }

    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    public PropsFilterUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        Transform infoCon = transfrom.Find("panel").Find("infoCon");

        supperUI = new PropsFilterSupperUI(infoCon.Find("supperCon").gameObject);
        stateUI = new PropsFilterStateUI(infoCon.Find("stateCon").gameObject);
        visitorUI = new PropsFilterVisitorUI(infoCon.Find("visitorCon").gameObject);

        btn_confirm = transfrom.Find("panel").Find("btn_confirm").GetComponent<Button>();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);

        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();

        supperUI.ShowUI();
        stateUI.ShowUI();
        visitorUI.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();

        supperUI.HideUI();
        stateUI.HideUI();
        visitorUI.HideUI();
    }

    void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);

        // Listeners run with a null payload after the hide request and are then all removed, so
        // each subscription answers one confirm.
        if (onConfigmDispatcher != null)
        {
            onConfigmDispatcher.Dispatcher(null);
            onConfigmDispatcher.RemoveAllListener();
        }
    }

    bool MatchCondition(StorePropsInfoData spiDA)
    {
        if (!supperUI.MatchCondition(spiDA))
        {
            return false;
        }

        if (!stateUI.MatchCondition(spiDA))
        {
            return false;
        }

        if (!visitorUI.MatchCondition(spiDA))
        {
            return false;
        }

        return true;
    }
}

public class PropsFilterSupperUI : BaseUI
{
    public Text txt_1;
    public Toggle tog_all;
    /// <summary>
    /// Template toggle, hidden in InitUI and cloned by GetToggle for supplier entries.
    /// </summary>
    Toggle tog;
    Transform itemCon;
    System.Collections.Generic.List<Toggle> list;
    /// <summary>
    /// Supplier ids that were checked at the last HideUI; MatchCondition reads only this list, not
    /// the live toggles.
    /// </summary>
    System.Collections.Generic.List<int> signList;

    public PropsFilterSupperUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        txt_1 = GetComponentByChild<Text>("txt_1");
        tog_all = GetComponentByChild<Toggle>("tog_all");

        itemCon = transfrom.Find("itemCon");
        tog = itemCon.Find("supper").GetComponent<Toggle>();
        tog.gameObject.SetActive(false);

        list = new System.Collections.Generic.List<Toggle>();
        signList = new System.Collections.Generic.List<int>();

        tog_all.onValueChanged.AddListener(OnTogAllChangeHandle);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // Clearing tog_all before RenderPanel matters. If the value changes, its handler unchecks
        // the live toggles, and RenderPanel then restores each one from PlayerPrefs.
        tog_all.isOn = false;
        RenderPanel();
    }

    public override void HideUI()
    {
        base.HideUI();
        signList.Clear();

        foreach (Toggle temp in list)
        {
            if (temp.interactable)
            {
                // Each live toggle's name holds its supplier id, as written by RenderItem.
                int sID = int.Parse(temp.name);
                SetPFSupper(sID, temp.isOn);

                if (temp.isOn)
                {
                    signList.Add(sID);
                }
            }
        }
    }

    void RenderPanel()
    {
        var supplierDataDic = BaseSingle<GameManager>.GetInstance().GetSupplierDic();

        int index = 0;
        // Only open suppliers get a toggle, packed from index 0 in dictionary order.
        foreach (SupplierData temp in supplierDataDic.Values)
        {
            if (temp.IsOpen)
            {
                Toggle _tog = GetToggle(index);
                RenderItem(_tog, temp.id);

                index++;
            }
        }

        // One extra toggle with supplier id 0 always follows the open suppliers.
        Toggle tog_other = GetToggle(index);
        RenderItem(tog_other, 0);
        index++;

        // Leftover pooled toggles are hidden and made non-interactable. The interactable flag
        // marks the entries that HideUI saves and that tog_all changes.
        for (int i = index; i < list.Count; i++)
        {
            list[i].gameObject.SetActive(false);
            list[i].interactable = false;
        }
    }

    void OnTogAllChangeHandle(bool boo)
    {
        foreach (Toggle temp in list)
        {
            if (temp.interactable)
            {
                temp.isOn = boo;
            }
        }
    }

    void RenderItem(Toggle t, int sID)
    {
        t.name = sID.ToString();
        t.gameObject.SetActive(true);
        t.interactable = true;
        t.isOn = GetPFSupper(sID);

        Image img = t.transform.Find("iconCon").Find("img").GetComponent<Image>();
        img.sprite = Resources.Load<Sprite>("Image/Npc/" + BaseSingle<ConfigManager>.GetInstance().GetSupplierVO(sID).icon);
        img.SetNativeSize();
    }

    Toggle GetToggle(int index)
    {
        Toggle res;
        // An index at the pool size clones the template under itemCon and grows the pool by one.
        // RenderPanel asks for indexes in order, so the pool grows one at a time.
        if (index >= list.Count)
        {
            res = GameObject.Instantiate(tog, itemCon);
            list.Add(res);
        }
        else
        {
            res = list[index];
        }
        return res;
    }

    bool GetPFSupper(int id)
    {
        // A supplier with no saved key counts as checked; otherwise only a stored 1 does.
        return !PlayerPrefs.HasKey("PF_supper" + id) || PlayerPrefs.GetInt("PF_supper" + id) == 1;
    }

    void SetPFSupper(int id, bool boo)
    {
        if (boo)
        {
            PlayerPrefs.SetInt("PF_supper" + id, 1);
        }
        else
        {
            PlayerPrefs.SetInt("PF_supper" + id, 0);
        }
    }

    public bool MatchCondition(StorePropsInfoData spiDA)
    {
        return signList.Contains(spiDA.Supplier);
    }
}

public class PropsFilterStateUI : BaseUI
{
    public Text txt_2;
    public Toggle tog_all;
    public Toggle tog_onsale;
    public Toggle tog_unsale;
    /// <summary>
    /// Shown only while tog_onsale is on and never saved to PlayerPrefs; turning on-sale off also
    /// unchecks it.
    /// </summary>
    public Toggle tog_floor;

    public PropsFilterStateUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        txt_2 = GetComponentByChild<Text>("txt_2");
        tog_all = GetComponentByChild<Toggle>("tog_all");
        tog_onsale = GetComponentByChild<Toggle>("tog_onsale");
        tog_unsale = GetComponentByChild<Toggle>("tog_unsale");
        tog_floor = GetComponentByChild<Toggle>("tog_floor");

        tog_all.onValueChanged.AddListener(OnTogAllChangeHandle);
        tog_onsale.onValueChanged.AddListener(OnTogOnSaleChangeHandle);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        tog_all.isOn = false;
        RenderPanel();
    }

    public override void HideUI()
    {
        base.HideUI();

        SetPFSaleState("PF_onsale", tog_onsale.isOn);
        SetPFSaleState("PF_unsale", tog_unsale.isOn);
    }

    void RenderPanel()
    {
        tog_onsale.isOn = GetPFSaleState("PF_onsale");
        tog_unsale.isOn = GetPFSaleState("PF_unsale");

        // Setting tog_onsale above fires its handler only when the value changes, so the floor
        // toggle's visibility is applied here as well.
        if (tog_onsale.isOn)
        {
            tog_floor.gameObject.SetActive(true);
        }
        else
        {
            tog_floor.isOn = false;
            tog_floor.gameObject.SetActive(false);
        }
    }

    void OnTogAllChangeHandle(bool boo)
    {
        tog_onsale.isOn = boo;
        tog_unsale.isOn = boo;
    }

    void OnTogOnSaleChangeHandle(bool boo)
    {
        if (boo)
        {
            tog_floor.gameObject.SetActive(true);
        }
        else
        {
            tog_floor.isOn = false;
            tog_floor.gameObject.SetActive(false);
        }
    }

    bool GetPFSaleState(string str)
    {
        return !PlayerPrefs.HasKey(str) || PlayerPrefs.GetInt(str) == 1;
    }

    void SetPFSaleState(string str, bool boo)
    {
        if (boo)
        {
            PlayerPrefs.SetInt(str, 1);
        }
        else
        {
            PlayerPrefs.SetInt(str, 0);
        }
    }

    public bool MatchCondition(StorePropsInfoData spiDA)
    {
        if (spiDA.IsOnSell)
        {
            // An item on sale passes when on-sale is checked and, if the floor toggle is on, it
            // sells on a floor other than the current one. With CurrFloorIndex 2 and the floor
            // toggle on, an item on floor 2 fails and one on floor 1 passes.
            return tog_onsale.isOn && (!tog_floor.isOn || spiDA.SellFloorIndex != BaseSingle<MyStoreManager>.GetInstance().CurrFloorIndex);
        }
        else
        {
            // Items not on sale depend only on the not-on-sale toggle.
            return tog_unsale.isOn;
        }
    }
}
