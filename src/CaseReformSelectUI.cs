/*
 * Screen for choosing a case to reform, paged by store floor. ShowUI builds the option bar once,
 * attaches listeners and calls InitData, which fills the manager skill text, keeps only floors
 * that are not under construction and renders page 0. Each page fills the ten item slots from that
 * floor's case list. Clicking an active slot selects it and enables the info button, and clicking
 * the selected slot again opens CaseSetModUI; when that UI hides, this screen refreshes the slot
 * and shows itself again. HideUI clears the selection, recycles the option bar and removes the
 * listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 药剂改造选择场景
/// </summary>
public class CaseReformSelectUI : BaseCustomUI
{
    public const string UIName = "CaseReformSelectUI";

    private Text txt_mgr;
    private Text txt_title;
    private Text txt_floorIndex;
    private Text txt_desc;

    private Button btn_nextPage;
    private Button btn_prePage;
    private Text txt_page;

    private List<CaseReformSelectItemUI> itemList;

    /// <summary>
    /// Maps an option bar button label to its handler; the label text is the key that
    /// SetButtonActive later uses to find the button.
    /// </summary>
    Dictionary<string, System.Action> opBarHandleDic;
    private CommonOptionBarUI opBarUI;

    private CaseReformSelectItemUI selectItem;

    private int currIndex;//当前索引

    private List<StoreFloorEntityData> sfEtyList;
    private StoreFloorEntityData sfEtyDA;


    private ClerkData mgrCDA = null;
    private string panelText1, listText1, btnText1;
    public CaseReformSelectUI(GameObject _assets) :
        base(_assets)
    {

    }
    protected override void InitUI()
    {
        base.InitUI();
        Transform panelTran, youhuiConTran;
        GameObject objClone;
        panelTran = transfrom.Find("panel");
        txt_title = panelTran.Find("txt_title").GetComponent<Text>();
        txt_desc = panelTran.Find("descCon").Find("txt_desc").GetComponent<Text>();
        txt_mgr = panelTran.Find("managerCon").Find("txt_content").GetComponent<Text>();
        btn_nextPage = panelTran.Find("pageCon").Find("btn_nextPage").GetComponent<Button>();
        btn_prePage = panelTran.Find("pageCon").Find("btn_prePage").GetComponent<Button>();
        txt_page = panelTran.Find("pageCon").Find("txt_page").GetComponent<Text>();

        youhuiConTran = panelTran.Find("infoCon");
        txt_floorIndex = youhuiConTran.Find("txt_floorIndex").GetComponent<Text>();

        youhuiConTran = youhuiConTran.Find("CaseCon") ;
        itemList = new List<CaseReformSelectItemUI>();
        // The prefab has item1 to item10 under CaseCon, and RenderPanel reads the floor's case
        // list at the same ten indices.
        for (int i = 1; i <= 10; i++)
        {
            objClone = youhuiConTran.Find("item" + i).gameObject;
            itemList.Add(new CaseReformSelectItemUI(objClone));
        }
        opBarHandleDic = new Dictionary<string, System.Action>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["1_1"];
        txt_floorIndex.text = configMgr.gameTextDic["1_2"];
        txt_desc.text = configMgr.gameTextDic["1_3"];

        panelText1 = configMgr.gameTextDic["c_1"];
        listText1= configMgr.gameTextDic["1_4"];
        btnText1= configMgr.gameTextDic["b_1"];

        // Cleared first so that rendering the texts again does not make Dictionary.Add throw on a
        // duplicate label.
        opBarHandleDic.Clear();
        opBarHandleDic.Add(btnText1, OnBtnInfoClickHandle);

    }

    public override void ShowUI()
    {
        base.ShowUI();
        // The bar is built only when none exists, using listText1 and opBarHandleDic that
        // RenderUIText filled; HideUI recycles it and nulls the field, so the next show builds a
        // fresh one.
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetTip(listText1);
            opBarUI.SetButtonHandle(opBarHandleDic);
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
            opBarUI.SetButtonActive(btnText1, false);
        }
        AddListener();
        InitData();
    }

    public override void HideUI()
    {
        base.HideUI();
        // Runs while opBarUI still exists, because clearing a real selection calls
        // opBarUI.SetButtonActive.
        SetSelectItem(null);

        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }
        RemoveListener();
    }

    protected override void AddListener()
    {
        // Removing first keeps repeated shows from stacking duplicate handlers on the same
        // buttons.
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        foreach (CaseReformSelectItemUI item in itemList)
        {
            AddCaseItemListener(item);
        }
    }

    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        foreach (CaseReformSelectItemUI item in itemList)
        {
            // The slot handlers are anonymous closures that cannot be removed by reference, so
            // every listener on each slot button is removed instead.
            item.btn.onClick.RemoveAllListeners();
        }
    }
    private void AddCaseItemListener(CaseReformSelectItemUI item)
    {
        // Clicks on slots whose case is not IsActivity are ignored, which covers locked and
        // building slots only if they report IsActivity as false.
        item.btn.onClick.AddListener(delegate ()
        {
            if (item.sicEtyDA.IsActivity)
            {
                SetSelectItem(item);
            }
        });
    }
    private void OnBtnInfoClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (selectItem != null)
        {
            StoreCaseInfoUI.ShowStoreCaseInfoUI(selectItem.sicEtyDA, false);
        }
    }
    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }
    /// <summary>
    /// Only this screen's GameObject is deactivated, not closed through UIManager, so the current
    /// page and selectItem survive; the OnHide callback redraws the slot to show the mod changes
    /// and reactivates the screen.
    /// </summary>
    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (selectItem != null)
        {
            gameObject.SetActive(false);
            CaseSetModUI.ShowStoreCaseSetModUI(selectItem.sicEtyDA);
            CaseSetModUI.OnHide.AddListener((EventData e) =>
            {
                selectItem.SetData(selectItem.sicEtyDA);
                gameObject.SetActive(true);
            });
        }

    }
    private void OnBtnNextPageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // The bounds checks keep currIndex within 0 to Count-1; the incremented value is both
        // stored and passed to SetCurrIndex.
        if (currIndex < sfEtyList.Count - 1)
        {
            SetCurrIndex(++currIndex);
        }
    }
    private void OnBtnPrePageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (currIndex > 0)
        {
            SetCurrIndex(--currIndex);
        }
    }
    private void InitData()
    {
        BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席设计师, out mgrCDA);
        // The skill text shows in normal color only when its effect targets the ClerkJobType.首席设计师
        // office; otherwise it is grayed with a rich-text color tag, and with no manager skill the
        // fallback panelText1 is shown.
        if (mgrCDA != null && mgrCDA.HasMgrSkill())
        {
            ManagerSkillVO managerSkillVO = BaseSingle<ConfigManager>.GetInstance().GetManagerSkillVO(mgrCDA.mgrSkill);
            if ((managerSkillVO.effect.effectValue as ManagerEffectValueData).officeType == ClerkJobType.首席设计师)
            {
                txt_mgr.text = managerSkillVO.desc;
            }
            else
                txt_mgr.text = "<color=#aaaaaa>" + managerSkillVO.desc + "</color>";
        }
        else
        {
            txt_mgr.text = this.panelText1;
        }

        // The list is copied first so removing floors here leaves the list returned by GameManager
        // untouched; iterating backwards lets RemoveAt run without skipping the element that
        // shifts into the removed index.
        sfEtyList = new List<StoreFloorEntityData>(BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList()); //所有楼层
        for (int i = sfEtyList.Count - 1; i >= 0; i--)
        {
            if (sfEtyList[i].IsBuilding)
            {
                sfEtyList.RemoveAt(i);
            }
        }
        SetCurrIndex(0);
    }
    private void SetCurrIndex(int index)
    {
        currIndex = index;
        sfEtyDA = sfEtyList[currIndex];
        RenderPanel();
        // The page buttons only appear when there is more than one floor; for example, with 3
        // floors, index 0 disables prev and index 2 disables next.
        if (sfEtyList.Count > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);
            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;
            if (currIndex <= 0)			//首页
            {
                btn_prePage.interactable = false;
            }
            if (currIndex >= sfEtyList.Count - 1)    //结尾页
            {
                btn_nextPage.interactable = false;
            }
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 刷新当前页
    /// </summary>
    private void RenderPanel()
    {
        // The selection is cleared first because the slots are about to show another floor's
        // cases.
        SetSelectItem(null);
        // floorIndex is zero-based, so floor 0 is labelled "1F".
        int value = sfEtyDA.floorIndex + 1;
        txt_page.text = value +"F"; 

        List<StoreInsideCaseEntityData> caseList = sfEtyDA.caseEtyList;
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].SetData(caseList[i]);
        }
    }
    private void SetSelectItem(CaseReformSelectItemUI item)
    {
        // Clicking the already selected slot acts as a confirm, while passing null with nothing
        // selected does nothing.
        if (selectItem == item)
        {
            if (selectItem != null)
            {
                OnBtnConfirmClickHandle();
            }
            return;
        }
        if (selectItem != null)
        {
            selectItem.SetSelect(false);
        }
        selectItem = item;
        if (selectItem != null)
        {
            // Moves the marker off the slot onto the screen root, keeping its on-screen position,
            // and enables the info button.
            selectItem.SetSelect(true, transfrom);
            opBarUI.SetButtonActive(btnText1, true);
        }
        else
        {
            opBarUI.SetButtonActive(btnText1, false);
        }
    }
}
