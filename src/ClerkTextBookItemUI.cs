/*
 * Builds one selectable textbook row for the clerk training list from a prefab under Resources.
 * SetData fills the row's name, icon, owned count, effect description and success rate for a given
 * clerk. The description gets extra localized text depending on the effect type, using the 首席人才官
 * manager's bonus where relevant. Button clicks are forwarded through a lazily created OnClick
 * dispatcher. The listener is added in ShowUI and removed in HideUI, which also clears tbVO, so
 * rows can be pooled and reused.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClerkTextBookItemUI : BaseCustomUI
{
    /// <summary>
    /// Created on first access of OnClick, so clicks before anyone subscribes dispatch nothing.
    /// </summary>
    private EventDispatcher<EventData> onClickDispatcher;
    Button btn;
    GameObject img_select;
    Image icon_textbook;
    Text txt_count, txt_name, txt_rate, txt_effDesc;
    /// <summary>
    /// Public so the owning panel can read which textbook a selected row stands for; it is null
    /// while the row is hidden.
    /// </summary>
    public TextbookVO tbVO;

    public static ClerkTextBookItemUI GetNewEntity()
    {
        GameObject obj = Resources.Load<GameObject>("UI/ClerkTextBookItemUI");
        GameObject go = GameObject.Instantiate(obj) as GameObject;
        return new ClerkTextBookItemUI(go);
    }

    public EventDispatcher<EventData> OnClick
    {
        get
        {
            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
            }
            return onClickDispatcher;
        }
    }

    public ClerkTextBookItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        btn = gameObject.GetComponent<Button>();
        img_select = transfrom.Find("img_select").gameObject;
        txt_name = GetComponentByChild<Text>("txt_name");

        txt_effDesc = GetComponentByChild<Text>("txt_effDesc");

        txt_rate = GetComponentByChild<Text>("txt_rate");

        RectTransform trans = GetComponentByChild<RectTransform>("item");
        // The icon and count sit under the "item" child rather than directly under the row root.
        icon_textbook = UIUtility.GetComponentByChild<Image>(trans, "icon_textbook");
        txt_count = UIUtility.GetComponentByChild<Text>(trans, "txt_count");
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
        // Clearing tbVO marks a pooled row as empty until SetData runs again.
        tbVO = null;
    }

    protected override void AddListener()
    {
        // Removing first means repeated ShowUI calls never register OnBtnClickHandle twice on the
        // button.
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
    }

    private void OnBtnClickHandle()
    {
        if (onClickDispatcher != null)
        {
            onClickDispatcher.Dispatcher(null);
        }
    }

    public void SetData(TextbookVO data,ClerkData clerkDA)
    {
        tbVO = data;
        txt_name.text = tbVO.ColorName; 
        icon_textbook.sprite = Resources.Load<Sprite>("Image/ProductIcon/Textbook/" + tbVO.icon);
        // The count comes live from OfficeManager, so it reflects textbooks already consumed.
        txt_count.text = BaseSingle<OfficeManager>.GetInstance().GetTextbookCount(tbVO.id) + "";

        txt_effDesc.text = data.GetEffectDesc();
        // For experience or stamina textbooks, extra text is appended when the clerk cannot gain
        // experience or is already at max HP.
        if (data.effect.type == StoreEffectType.教材Textbook_增加经验)
        {
            if (!clerkDA.CanAddExp())
            {
                txt_effDesc.text += configMgr.gameTextDic["8_4"];
            }
        }
        else if (data.effect.type == StoreEffectType.教材Textbook_恢复体力)
        {
            if (clerkDA.IsMaxHp)
            {
                txt_effDesc.text += configMgr.gameTextDic["8_4"];
            }
        }
        else if (data.effect.type == StoreEffectType.教材Textbook_员工属性改变)
        {
            ClerkData mgrCDA = null;
            // mgrCDA stays null when TryGetStoreMgr finds no 首席人才官 manager; the formula receives
            // it as is.
            BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席人才官, out mgrCDA);
            int addValue = ClerkFormulaUtility.Get经理培训加成(mgrCDA);
            // The bonus note is appended only for a positive bonus; with a bonus of 3, "[value]"
            // in the template becomes "3".
            if (addValue > 0)
            {
                txt_effDesc.text += configMgr.gameTextDic["8_5"].Replace("[value]", addValue + "");
            }
        }
        else if (data.effect.type == StoreEffectType.教材Textbook_员工属性上限改变)
        {
            ClerkData mgrCDA = null;
            BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席人才官, out mgrCDA);
            int addValue = ClerkFormulaUtility.Get经理培训加成(mgrCDA);
            if (addValue > 0)
            {
                txt_effDesc.text += configMgr.gameTextDic["8_6"].Replace("[value]", addValue + "");
            }
        }
         
        // The rate shown here uses the same formula that the confirm handler in ClerkTrainUI rolls
        // against.
        txt_rate.text = configMgr.gameTextDic["8_7"].Replace("[value]", ClerkFormulaUtility.Get培训成功机率(clerkDA, tbVO) + "");
    }

    public void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }  
}
