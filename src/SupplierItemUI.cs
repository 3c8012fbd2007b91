/*
 * One selectable props cell for the supplier lists. SetData shows either the props' name, icon and
 * sign cost, in red when the player's copper coins can't cover it, or a locked placeholder with
 * the relation level needed to unlock it. The button stays disabled until something reads OnClick,
 * which then enables it and forwards each click to a lazily created dispatcher. SetSelect and
 * SetNew toggle the selection frame and the new-item animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class SupplierItemUI : BaseCustomUI
{
    new public static SupplierItemUI GetNewEntity()
    {
        return UITools.GetUIEntity<SupplierItemUI>("SupplierItemUI");
    }

    private EventDispatcher<EventData> onClickDispatcher;
    public EventDispatcher<EventData> OnClick
    {
        get
        {
            // Returns null before InitUI has found the button. The first later read creates the
            // dispatcher and hooks the button once, and every read after that returns the same
            // dispatcher.
            if (btn == null) return null;

            if(onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
                btn.interactable = true;
                btn.onClick.AddListener(() => { onClickDispatcher.Dispatcher(null); });
            }

            return onClickDispatcher;
        }
    }
    private GameObject img_select;
    private Image img_icon;
    private Text txt_name;
    private Text txt_price;

    private Image star;
    private Text txt_star;
    
    private Button btn;

    private GameObject ani_new;

    private Text txt_unlockTips;
    public PropsVO pVO;

    public bool isOpen;
    /// <summary>
    /// 初始化UI组件及相关事件
    /// </summary>
	public SupplierItemUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        img_select = transfrom.Find("img_select").gameObject;

        ani_new = transfrom.Find("ani_new").gameObject;
        // Instantiates the shared animation prefab under ani_new, which then stays hidden until
        // SetNew(true).
        GameObject.Instantiate(Resources.Load<GameObject>("UI/ani_new"), ani_new.transform);

        txt_name = GetComponentByChild<Text>("txt_name");
        txt_price = GetComponentByChild<Text>("txt_price");

        star = GetComponentByChild<Image>("star");
        txt_star = UIUtility.GetComponentByChild<Text>(star.transform, "txt_star");

        txt_unlockTips = GetComponentByChild<Text>("txt_unlockTips");


        img_icon = GetComponentByChild<Image>("img_icon");

        btn = gameObject.GetComponent<Button>();
        btn.interactable = false;

        ani_new.SetActive(false);
    }


    public void SetData(PropsVO _pVO, bool _isOpen)
    {
        pVO = _pVO;
        isOpen = _isOpen;

        if (isOpen)
        {
            img_icon.gameObject.SetActive(true);
            txt_price.gameObject.SetActive(true);

            star.gameObject.SetActive(false);
            txt_unlockTips.gameObject.SetActive(false);

            // Price and affordability come from the store data looked up by this props ID, not
            // from pVO itself.
            StorePropsInfoData sVO = GameManager.GetInstance().GetStorePropsInfoData(pVO.id);
            txt_name.text = pVO.ColorName;
            txt_price.text = sVO.SignCost + "";

            if (GameManager.GetInstance().HasStoreCurrency(StoreCurrencyType.铜钱, sVO.SignCost))
            {
                txt_price.color = Color.white;
            }
            else
            {
                txt_price.color = Color.red;
            }

            // The sprite is loaded from Resources at Image/Props/ plus the icon name and sized to
            // its native pixels.
            img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + pVO.icon);
            img_icon.SetNativeSize();
        }
        else
        {
            txt_name.text = "<color=#aaaaaa>？？？？？</color>";

            img_icon.gameObject.SetActive(false);
            txt_price.gameObject.SetActive(false);

            star.gameObject.SetActive(true);
            txt_star.text = pVO.relation + "";

            txt_unlockTips.gameObject.SetActive(true);

            // Relation 0 uses text 25_37 as is; otherwise text 25_38 has [value] replaced by the
            // level, so relation 3 inserts "3".
            if(pVO.relation == 0)
            {
                txt_unlockTips.text = configMgr.gameTextDic["25_37"];
            }
            else
            {
                txt_unlockTips.text = configMgr.gameTextDic["25_38"].Replace("[value]",pVO.relation + "");
            }

            

        }
    }

    public void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }

    public void SetNew(bool boo)
    {
        ani_new.SetActive(boo);
    }
}
