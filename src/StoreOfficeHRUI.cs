/*
 * Builds the HR office panel for the 首席人才官 job type: InitUI finds the department label and five
 * buttons under "btnCon", and adds red-dot badges to the promote and fire buttons. RenderPanel
 * runs on show, on the "REFRESH_OFFICE_HR_STATE" event and on manager change. It switches the
 * train button between its normal and no-manager looks, then counts clerks that can level up and
 * clerks flagged IsRgn and shows those counts on the two badges. Each button plays the click sound
 * and opens its clerk list singleton. The fire button first asks ClerkManager whether any clerk
 * can be fired. AddListener and RemoveListener register and remove the same handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficeHRUI : StoreOfficeBaseUI
{
    public const string UIName = "StoreOfficeHRUI";

    UnityEngine.UI.Text txt_department;

    Button btn_Promo;

    Button btn_Duty;

    Button btn_Train;

    Button btn_Salary;

    Button btn_Fire;

    GameObject promoTips;

    GameObject fireTips;

    /// <summary>
    /// Passes ClerkJobType.首席人才官 to the base constructor along with the asset root.
    /// </summary>
    public StoreOfficeHRUI(GameObject _assets) : base(_assets, ClerkJobType.首席人才官)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_department = transfrom.Find("txt_department").GetComponent<UnityEngine.UI.Text>();

        RectTransform btnCon = GetComponentByChild<RectTransform>("btnCon");
        btn_Promo = UIUtility.GetComponentByChild<Button>(btnCon, "btn_Promo");
        btn_Duty = UIUtility.GetComponentByChild<Button>(btnCon, "btn_Duty");
        btn_Train = UIUtility.GetComponentByChild<Button>(btnCon, "btn_Train");
        btn_Salary = UIUtility.GetComponentByChild<Button>(btnCon, "btn_Salary");
        btn_Fire = UIUtility.GetComponentByChild<Button>(btnCon, "btn_Fire");

        // Each badge is a new instance of the "UI/redDot" prefab placed inside the button's own
        // "redDot" child. Its anchoredPosition is zeroed because SetParent keeps the world
        // position by default, which would leave the badge offset.
        promoTips = GameObject.Instantiate(Resources.Load<GameObject>("UI/redDot"));
        promoTips.transform.SetParent(btn_Promo.transform.Find("redDot"));
        ((RectTransform)promoTips.transform).anchoredPosition = Vector2.zero;

        fireTips = GameObject.Instantiate(Resources.Load<GameObject>("UI/redDot"));
        fireTips.transform.SetParent(btn_Fire.transform.Find("redDot"));
        ((RectTransform)fireTips.transform).anchoredPosition = Vector2.zero;

        // Sets panelName to UIName.
        panelName = UIName;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_department.text = configMgr.gameTextDic["23_24"];

        btn_Promo.transform.Find("txt_title").GetComponent<UnityEngine.UI.Text>().text = configMgr.gameTextDic["23_25"];
        btn_Duty.transform.Find("txt_title").GetComponent<UnityEngine.UI.Text>().text = configMgr.gameTextDic["23_26"];
        btn_Train.transform.Find("txt_title").GetComponent<UnityEngine.UI.Text>().text = configMgr.gameTextDic["23_27"];
        // The train button's description is shown only while there is no manager; RenderPanel
        // toggles its visibility.
        btn_Train.transform.Find("txt_desc").GetComponent<UnityEngine.UI.Text>().text = configMgr.gameTextDic["23_11"];
        btn_Salary.transform.Find("txt_title").GetComponent<UnityEngine.UI.Text>().text = configMgr.gameTextDic["23_28"];
        btn_Fire.transform.Find("txt_title").GetComponent<UnityEngine.UI.Text>().text = configMgr.gameTextDic["23_29"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // The fire button is re-enabled on every show, because the fire list's OnHide callback may
        // have disabled it on an earlier visit.
        btn_Fire.interactable = true;
        RenderPanel();
    }

    public override void HideUI()
    {
        base.HideUI();
    }

    protected override void AddListener()
    {
        base.AddListener();
        
        btn_Promo.onClick.AddListener(OnBtnPromoClickHadle);

        btn_Duty.onClick.AddListener(OnBtnDutyClickHadle);

        btn_Train.onClick.AddListener(OnBtnTrainClickHadle);

        btn_Salary.onClick.AddListener(OnBtnSalaryClickHadle);

        btn_Fire.onClick.AddListener(OnBtnFireClickHadle);

        // Lets other code ask this panel to recount its badges and refresh the train button. The
        // same handler is removed in RemoveListener.
        eventMgr.AddListener("REFRESH_OFFICE_HR_STATE", OnRefreshHrStateHandle);
    }

    protected override void RemoveListener()
    {
        base.RemoveListener();

        btn_Promo.onClick.RemoveListener(OnBtnPromoClickHadle);

        btn_Duty.onClick.RemoveListener(OnBtnDutyClickHadle);

        btn_Train.onClick.RemoveListener(OnBtnTrainClickHadle);

        btn_Salary.onClick.RemoveListener(OnBtnSalaryClickHadle);

        btn_Fire.onClick.RemoveListener(OnBtnFireClickHadle);

        eventMgr.RemoveListener("REFRESH_OFFICE_HR_STATE", OnRefreshHrStateHandle);
    }

    void OnRefreshHrStateHandle(EventData e)
    {
        RenderPanel();
    }

    void RenderPanel()
    {
        ClerkData mgrCDA;

        // With a manager present, the train button shows its normal look and accepts clicks;
        // otherwise it shows the no-manager look, becomes non-interactable and reveals its
        // description.
        if (BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(mgrType, out mgrCDA))
        {
            btn_Train.transform.Find("btn_normal").gameObject.SetActive(true);
            btn_Train.transform.Find("btn_noManager").gameObject.SetActive(false);
            btn_Train.interactable = true;
            btn_Train.transform.Find("txt_desc").gameObject.SetActive(false);
        }
        else
        {
            btn_Train.transform.Find("btn_normal").gameObject.SetActive(false);
            btn_Train.transform.Find("btn_noManager").gameObject.SetActive(true);
            btn_Train.interactable = false;
            btn_Train.transform.Find("txt_desc").gameObject.SetActive(true);
        }

        // countA counts clerks for which CanLevelUp is true and feeds the promote badge; countB
        // counts clerks with IsRgn set and feeds the fire badge. For example, five clerks with two
        // able to level up and one with IsRgn show "2" and "1".
        int countA = 0;
        int countB = 0;
        foreach(var item in BaseSingle<GameManager>.GetInstance().GetClerkDic().Values)
        {
            if (item.CanLevelUp()) countA++;
            if (item.IsRgn) countB++;
        }

        // A badge is hidden when its count is zero instead of showing "0".
        if (countA > 0)
        {
            promoTips.SetActive(true);
            UIUtility.GetComponentByChild<Text>(promoTips.transform, "txt_num").text = $"{countA}";
        }
        else
        {
            promoTips.SetActive(false);
        }

        if (countB > 0)
        {
            fireTips.SetActive(true);
            UIUtility.GetComponentByChild<Text>(fireTips.transform, "txt_num").text = $"{countB}";
        }
        else
        {
            fireTips.SetActive(false);
        }

    }

    void OnBtnPromoClickHadle()
    {
        UITools.PlayBtnClickSFX();
        StoreOfficeHRClerkListPromoUI.Instance.ShowList();
    }

    void OnBtnDutyClickHadle()
    {
        UITools.PlayBtnClickSFX();
        StoreOfficeHRClerkListDutyUI.Instance.ShowList();
    }

    void OnBtnTrainClickHadle()
    {
        UITools.PlayBtnClickSFX();
        StoreOfficeHRClerkListTrainUI.Instance.ShowList();
    }

    void OnBtnSalaryClickHadle()
    {
        UITools.PlayBtnClickSFX();
        StoreOfficeHRClerkListSalaryUI.Instance.ShowList();
    }

    void OnBtnFireClickHadle()
    {
        UITools.PlayBtnClickSFX();
        // The fire list opens only when ClerkManager reports that a clerk can be fired.
        if (BaseSingle<ClerkManager>.GetInstance().CheckCanFireClerk())
        {
            StoreOfficeHRClerkListFireUI.Instance.ShowList();

            // Once the fire list hides, the check is repeated, and the fire button is disabled if
            // no clerk can be fired any more.
            StoreOfficeHRClerkListFireUI.Instance.OnHide.AddListener((e) => {
                if (BaseSingle<ClerkManager>.GetInstance().CheckCanFireClerk())
                {
                    btn_Fire.interactable = true;
                }
                else
                {
                    btn_Fire.interactable = false;
                }
            });
        }
        else
        {
            // Otherwise a dialog with text "23_30" is shown, and the list is not opened.
            DialogUI.ShowDialog(configMgr.gameTextDic["23_30"]);
        }

    }

    /// <summary>
    /// Reruns RenderPanel so the train button follows a change of manager.
    /// </summary>
    protected override void OnMgrChange()
    {
        base.OnMgrChange();
        RenderPanel();
    }
}
