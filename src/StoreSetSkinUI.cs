/*
 * Lets the player page through every store skin in the config and pick one as the active skin.
 * ShowUI opens on the skin in use, wires the three buttons and attaches a back bar if none is
 * attached. Paging wraps at both ends, and SetIndex redraws the artwork, texts and lock state for
 * the chosen position. Choosing a skin writes its id to the game manager and closes the panel.
 * HideUI recycles the back bar, fires OnHide and then clears its listeners, so subscribers must
 * register again before each showing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreSetSkinUI : BaseCustomUI
{
    /// <summary>
    /// Created lazily by the OnHide getter; HideUI dispatches only if something has asked for it.
    /// </summary>
    static EventDispatcher<EventData> onHideDispatcher;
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

    public const string UIName = "StoreSetSkinUI";

    private RawImage assets_b;
    private RawImage assets_s;
    private GameObject txt_unknow;
    private Text txt_info;
    private Text txt_name;
    private Text txt_cond;
    private Button btn_set;
    private Button btn_nextPage;
    private Button btn_prePage;

    private Text txt_title;
    private Text txt;
    private CommonOptionBarUI opBarUI;

    /// <summary>
    /// Position in dataList of the skin on screen; it is only ever set through SetIndex.
    /// </summary>
    private int currIndex;
    /// <summary>
    /// Its order is the paging order used by the next and previous buttons.
    /// </summary>
    private List<StoreSkinVO> dataList;

    public StoreSetSkinUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        Transform trans = transfrom.Find("panel");
        txt_title = trans.Find("txt_title").GetComponent<Text>();
        btn_set = trans.Find("btn_set").GetComponent<Button>();
        btn_nextPage = trans.Find("btn_nextPage").GetComponent<Button>();
        btn_prePage = trans.Find("btn_prePage").GetComponent<Button>();

        trans = trans.Find("assetsCon");
        assets_b = trans.Find("assets_b").GetComponent<RawImage>();
        assets_s = trans.Find("assets_s").GetComponent<RawImage>();
        txt_unknow = trans.Find("txt_unknow").gameObject;

        trans = trans.parent.Find("infoCon");
        txt_info = trans.Find("txt_info").GetComponent<Text>();
        txt_name = trans.Find("title").Find("txt_name").GetComponent<Text>();
        txt_cond = trans.Find("condition").Find("txt_cond").GetComponent<Text>();
        txt = trans.Find("condition").Find("txt").GetComponent<Text>();

        // A one-time copy of the dictionary values in their enumeration order; it is not refreshed
        // on later shows.
        dataList = new List<StoreSkinVO>(configMgr.storeSkinDic.Values);
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["22_34"];
        txt.text = configMgr.gameTextDic["22_35"];
        btn_set.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_15"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        RenderPanel();
        AddListener();

        // After each hide the bar has been recycled and the field nulled, so the next show builds
        // a fresh one.
        if (opBarUI == null)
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
        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        // Dispatch, then clear: each OnHide subscriber is called for the next hide only.
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    protected override void AddListener()
    {
        // Removing first keeps a repeated ShowUI from stacking duplicate click handlers.
        RemoveListener();
        btn_set.onClick.AddListener(OnBtnSetClickHandle);
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_set.onClick.RemoveListener(OnBtnSetClickHandle);
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }

    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        uiMgr.HideUI(UIName);
    }

    private void OnBtnSetClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // SetIndex disables this button for locked or already-used skins, so only a selectable id
        // reaches this line.
        gameMgr.UseingStoreSkin = dataList[currIndex].id;
        uiMgr.HideUI(UIName);
    }

    private void OnBtnNextPageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Wraps forward: with 5 skins, Next from index 4 goes to 0.
        if (currIndex >= dataList.Count - 1)
        {
            SetIndex(0);
        }
        else
        {
            SetIndex(currIndex + 1);
        }
    }

    private void OnBtnPrePageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Wraps backward: with 5 skins, Previous from index 0 goes to 4.
        if (currIndex <= 0)
        {
            SetIndex(dataList.Count - 1);
        }
        else
        {
            SetIndex(currIndex - 1);
        }
    }

    private void RenderPanel()
    {
        // The in-use skin must be found in dataList, because SetIndex indexes the list directly
        // with whatever IndexOf returns.
        StoreSkinVO vo = configMgr.GetStoreSkinVO(gameMgr.UseingStoreSkin);
        int index = dataList.IndexOf(vo);
        SetIndex(index);
    }

    private void SetIndex(int index)
    {
        currIndex = index;
        StoreSkinVO vo = dataList[index];

        // Each skin has two textures named by its assets key with a b or s prefix in the same
        // folder; SetNativeSize resizes each image to its texture.
        assets_b.texture = Resources.Load<Texture>("Image/Storefront/b" + vo.assets);
        assets_b.SetNativeSize();
        assets_s.texture = Resources.Load<Texture>("Image/Storefront/s" + vo.assets);
        assets_s.SetNativeSize();

        txt_name.text = vo.name;
        txt_info.text = "<color=#ffcc00>" + vo.desc + "</color>";
        // Locked skins get the gray material, a dark tint, the unknown marker and red condition
        // text. Unlocked skins restore the default material, the white tint and white text.
        if (vo.IsLock)
        {
            assets_s.material = assets_b.material = Resources.Load<Material>("Shader/DefaultGray");
            assets_s.color = assets_b.color = new Color(0.2f, 0.2f, 0.2f);
            txt_unknow.SetActive(true);
            txt_cond.text = "<color=#ff0000>" + vo.conditionDesc + "</color>";
        }
        else
        {
            assets_s.material = assets_b.material = null;
            assets_s.color = assets_b.color = Color.white;
            txt_unknow.SetActive(false);
            txt_cond.text = "<color=#ffffff>" + vo.conditionDesc + "</color>";
        }

        // Setting is allowed only for an unlocked skin that is not already in use.
        if (vo.IsLock || vo.id == gameMgr.UseingStoreSkin)
        {
            btn_set.interactable = false;
        }
        else
        {
            btn_set.interactable = true;
        }
    }
}
