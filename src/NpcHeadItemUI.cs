/*
 * A reusable head card for one character, which can be a visitor, supplier, scene NPC, case
 * supplier or clerk. SetData(BaseVO) checks the runtime type and calls the matching overload. Each
 * overload fills in the icon, name and frame sprites, loading them from Resources paths built from
 * a level number. The clerk overloads also borrow a ClerkImageUI from the pool and create a star
 * prefab. The OnClick getter wires up the button the first time it is read. HideUI puts the card
 * back to a neutral state, and the Enable property greys out every image it owns and blocks
 * clicks.
 */
using UnityEngine;


using UnityEngine.UI;



public class NpcHeadItemUI : BaseCustomUI

{

    public static NpcHeadItemUI GetNewEntity()

    {

        return UITools.GetUIEntity<NpcHeadItemUI>("NpcHeadItemUI");

    }



    /// <summary>
    /// Created only when OnClick is first read, so a card nobody listens to never registers a
    /// button listener.
    /// </summary>
    private EventDispatcher<EventData> onClickDispatcher;



    /// <summary>
    /// Payload sent with every click; its "item" parameter is this card, so listeners can tell
    /// which card was clicked.
    /// </summary>
    private EventData eda;



    private Button btn;



    public Image img_bg;

    public Image img_banner;

    public Text txt_nickname;

    public Image img_icon;

    public Image img_visitor;

    public RectTransform clerkCon;



    public ClerkImageUI clerkUI;



    public GameObject starUI;



    public GameObject redDotObj;

    /// <summary>
    /// The "new" marker is created once by SetNew and only deactivated after that, never destroyed
    /// here.
    /// </summary>
    private GameObject newObj;



    private TalkUI talkUI;



    /// <summary>
    /// The value object last passed to a SetData overload; it is cleared on hide and on cleanup.
    /// </summary>
    public BaseVO data;



    /// <summary>
    /// Backing field for Enable; InitUI sets it directly to true, so the first Enable = false does
    /// the full grey-out.
    /// </summary>
    private bool enable;



    /// <summary>
    /// The null check lets the button listener and the shared payload be created once, however many
    /// times the property is read.
    /// </summary>
    public EventDispatcher<EventData> OnClick

    {

        get

        {

            if (onClickDispatcher == null)

            {

                btn.onClick.AddListener(OnClickHandle);

                onClickDispatcher = new EventDispatcher<EventData>();



                eda = new EventData();

                eda.SetParameter("item", this);

            }

            return onClickDispatcher;

        }

    }



    public NpcHeadItemUI(GameObject _assets) : base(_assets)

    {



    }



    protected override void InitUI()

    {

        base.InitUI();



        btn = gameObject.GetComponent<Button>();

        img_bg = gameObject.GetComponent<Image>();

        img_banner = GetComponentByChild<Image>("img_banner");

        txt_nickname = GetComponentByChild<Text>("txt_nickname");

        img_icon = GetComponentByChild<Image>("img_icon");

        img_visitor = GetComponentByChild<Image>("img_visitor");

        // The clerk portrait container is found by its child name, and the clerk overloads parent
        // their pooled ClerkImageUI under it.
        clerkCon = transfrom.Find("ClerkImageUI") as RectTransform;



        // The visitor badge starts hidden; only SetData(VisitorVO) turns it on.
        img_visitor.gameObject.SetActive(false);

        enable = true;

    }



    public override void HideUI()

    {

        // Each step below undoes something a setter did, so the next owner of this pooled card
        // starts clean.
        base.HideUI();



        img_visitor.gameObject.SetActive(false);



        if (clerkUI != null)

        {

            UITools.RecoveryUIEntity(clerkUI);

            clerkUI = null;

        }



        if (newObj != null)

        {

            newObj.SetActive(false);

        }



        data = null;



        if (onClickDispatcher != null)

        {

            onClickDispatcher.RemoveAllListener();

        }



        if (starUI != null)

        {

            // Destroy removes the object at the end of the frame; starUI keeps its reference.
            GameObject.Destroy(starUI);

        }



        if (redDotObj != null)

        {

            redDotObj.SetActive(false);

        }



        if (talkUI != null)

        {

            UITools.RecoveryUIEntity(talkUI);

            talkUI = null;

        }



        // Setting the property, not the field, also removes any grey material and turns click
        // raycasts back on if the card was disabled.
        Enable = true;

    }



    private void OnClickHandle()

    {

        // If nobody has read OnClick, no listener was added, so in practice this runs only after
        // the dispatcher exists.
        if (onClickDispatcher != null)

        {

            onClickDispatcher.Dispatcher(eda);

        }

    }



    /// <summary>
    /// Types are checked in order, and the first match wins. A StoreVisitorInfoData is unwrapped,
    /// so data ends up holding its inner vVO, not the wrapper. A null value or an unlisted type
    /// matches no branch and changes nothing.
    /// </summary>
    public void SetData(BaseVO vo)

    {

        if (vo is VisitorVO)

        {

            SetData(vo as VisitorVO);

        }

        else if (vo is StoreVisitorInfoData)

        {

            SetData((vo as StoreVisitorInfoData).vVO);

        }

        else if (vo is SupplierVO)

        {

            SetData(vo as SupplierVO);

        }

        else if (vo is SceneNpcVO)

        {

            SetData(vo as SceneNpcVO);

        }

        else if (vo is CaseSupplierVO)

        {

            SetData(vo as CaseSupplierVO);

        }

        else if (vo is ClerkData)

        {

            SetData(vo as ClerkData);

        }

        else if (vo is ClerkSPInfoVO)

        {

            SetData(vo as ClerkSPInfoVO);

        }

    }



    public void SetData(VisitorVO vVO)

    {

        data = vVO;



        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + vVO.icon);

        img_icon.gameObject.SetActive(true);

        img_icon.SetNativeSize();



        // Frame sprites follow the purchase level; for example, purchaseLv 3 loads
        // "Image/Frame/clerkFrame3" and "Image/Frame/clerkFrameBottom3".
        img_bg.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrame" + vVO.purchaseLv);

        img_banner.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrameBottom" + vVO.purchaseLv);



        // Visitors show no name; the level badge below stands in for it.
        txt_nickname.text = "";

        img_visitor.sprite = Resources.Load<Sprite>("Image/Icon/visitor_pLv" + vVO.purchaseLv);

        img_visitor.gameObject.SetActive(true);

        img_visitor.SetNativeSize();

    }



    public void SetData(SupplierVO sVO)

    {

        data = sVO;



        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + sVO.icon);

        img_icon.gameObject.SetActive(true);

        img_icon.SetNativeSize();



        txt_nickname.text = configMgr.gameTextDic["c_37"];



        // Suppliers, scene NPCs and case suppliers always use the level-1 frame.
        img_bg.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrame1");

        img_banner.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrameBottom1");

    }

    public void SetData(SceneNpcVO sVO)

    {

        data = sVO;



        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + sVO.icon);

        img_icon.gameObject.SetActive(true);

        img_icon.SetNativeSize();



        txt_nickname.text = sVO.name;



        img_bg.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrame1");

        img_banner.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrameBottom1");

    }

    public void SetData(CaseSupplierVO csVO)

    {

        data = csVO;



        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + csVO.icon);

        img_icon.gameObject.SetActive(true);

        img_icon.SetNativeSize();



        txt_nickname.text = csVO.name;



        img_bg.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrame1");

        img_banner.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrameBottom1");

    }

    public void SetData(ClerkData da)

    {

        data = da;



        // The pooled portrait is reused while the card keeps it, and is returned in HideUI and
        // CleanUp.
        if (clerkUI == null)

        {

            clerkUI = ClerkImageUI.GetNewEntity();

            clerkUI.transfrom.SetParent(clerkCon);

            clerkUI.transfrom.localScale = Vector3.one;

            clerkUI.transfrom.anchoredPosition = Vector2.zero;

        }

        clerkUI.SetData(da);

        // The portrait is shown as a still image inside the card.
        clerkUI.StopAnima();



        // Clerks show their portrait instead of the plain NPC icon.
        img_icon.gameObject.SetActive(false);

        txt_nickname.text = da.JobName;



        img_bg.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrame" + da.EduLevel);

        img_banner.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrameBottom" + da.EduLevel);



        // DestroyImmediate removes the old star set at once, so only the new one is under the card
        // when it is built below.
        if (starUI != null)

        {

            GameObject.DestroyImmediate(starUI);

        }



        // The star prefab is chosen by clerk level; for example, lv 4 instantiates
        // "UI/StarCon/StarConLv4". EduLevel then picks the star and crown sprites.
        starUI = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StarCon/StarConLv" + da.lv));

        starUI.transform.SetParent(transfrom);

        (starUI.transform as RectTransform).anchoredPosition = new Vector2(0f, 66f);

        starUI.transform.localScale = Vector3.one;



        Image[] i = starUI.GetComponentsInChildren<Image>();

        Sprite star = Resources.Load<Sprite>("Image/Frame/star" + da.EduLevel);

        foreach (Image img in i)

        {

            // Child images are matched by exact name; images with any other name keep their prefab
            // sprite.
            if (img.name == "star")

            {

                img.sprite = star;

            }

            else if (img.name == "crown")

            {

                img.sprite = Resources.Load<Sprite>("Image/Frame/crown" + da.EduLevel);

            }

        }



        img_visitor.gameObject.SetActive(false);

    }



    public void SetData(ClerkSPInfoVO da)

    {

        data = da;



        if (clerkUI == null)

        {

            clerkUI = ClerkImageUI.GetNewEntity();

            clerkUI.transfrom.SetParent(clerkCon);

            clerkUI.transfrom.localScale = Vector3.one;

            clerkUI.transfrom.anchoredPosition = Vector2.zero;

        }

        clerkUI.SetData(da);

        clerkUI.StopAnima();



        // Frame, star and crown levels come from the education config looked up by defaultEdu, not
        // from fields on the value itself.
        ClerkEduVO ceVO = BaseSingle<ConfigManager>.GetInstance().GetClerkEduVO(da.defaultEdu);



        img_icon.gameObject.SetActive(false);

        txt_nickname.text = "<color=#ffcc00>"+configMgr.gameTextDic["c_51"]+"</color>";



        img_bg.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrame" + ceVO.level);

        img_banner.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrameBottom" + ceVO.level);



        if (starUI != null)

        {

            GameObject.DestroyImmediate(starUI);

        }



        // This variant always uses the six-star prefab, whatever the education level.
        starUI = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StarCon/StarConLv6"));

        starUI.transform.SetParent(transfrom);

        (starUI.transform as RectTransform).anchoredPosition = new Vector2(0f, 66f);

        starUI.transform.localScale = Vector3.one;



        Image[] i = starUI.GetComponentsInChildren<Image>();

        Sprite star = Resources.Load<Sprite>("Image/Frame/star" + ceVO.level);

        // A null material is Unity's default UI material, so the loop below greys the new stars
        // only when the card is disabled.
        Material mat = null;

        if (!enable)

        {

            mat = Resources.Load<Material>("Shader/DefaultGray");

        }

        foreach (Image img in i)

        {

            if (img.name == "star")

            {

                img.sprite = star;

            }

            else if (img.name == "crown")

            {

                img.sprite = Resources.Load<Sprite>("Image/Frame/crown" + ceVO.level);

            }

            img.material = mat;

        }



        img_visitor.gameObject.SetActive(false);

    }



    /// <summary>
    /// Overrides the name text after SetData, with no other change.
    /// </summary>
    public void SetName(string name)

    {

        txt_nickname.text = name;

    }



    /// <summary>
    /// Same icon loading and sizing as the non-clerk overloads, without touching data or the frame.
    /// </summary>
    public void SetIcon(string icon)

    {

        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + icon);

        img_icon.gameObject.SetActive(true);

        img_icon.SetNativeSize();

    }



    public void SetNew()

    {

        if (newObj == null)

        {

            // The prefab is created on the first call and reused on later calls; HideUI only
            // deactivates it.
            newObj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/ani_new"));

            newObj.transform.SetParent(transfrom);

            (newObj.transform as RectTransform).anchoredPosition = new Vector2(6f, 75f);

            newObj.transform.localScale = Vector3.one;

        }

        newObj.SetActive(true);

    }



    public void SetRedDotNum(int num)

    {

        // Zero hides the dot; any other value, negative included, shows it. For example, 5 shows
        // "5".
        if (num == 0)

        {

            if (redDotObj != null)

            {

                redDotObj.SetActive(false);

            }

        }

        else

        {

            if (redDotObj == null)

            {

                // The first non-zero count creates the dot, active from the prefab, so only later
                // calls need SetActive(true).
                redDotObj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/redDot"), transfrom);

                (redDotObj.transform as RectTransform).anchoredPosition = new Vector2(55f, 70f);

            }

            else

            {

                redDotObj.SetActive(true);

            }



            redDotObj.transform.GetComponentByChild<Text>("txt_num").text = "" + num;

        }

    }



    public void SetTalkString(string str)

    {

        if (talkUI == null)

        {

            // The bubble is taken from the UI pool and given back by HideTalk, HideUI or nothing
            // else.
            talkUI = UITools.GetUIEntity<TalkUI>("TalkUI");

            talkUI.transfrom.SetParent(transfrom);

            talkUI.transfrom.anchoredPosition = new Vector2(10, 90);

            talkUI.transfrom.localScale = Vector3.one;

            // As the first sibling it draws under the card's other children.
            talkUI.transfrom.SetAsFirstSibling();

        }

        // Repeated calls reuse the same bubble and only replace its text.
        talkUI.SetTalkString(str, 25, 17);

    }



    public void HideTalk()

    {

        if (talkUI != null)

        {

            UITools.RecoveryUIEntity(talkUI);

            talkUI = null;

        }

    }



    public bool Enable

    {

        get

        {

            return enable;

        }

        set

        {

            // Repeating the current value does nothing, which avoids reloading the material.
            if (enable != value)

            {

                enable = value;

                Material mat = null;

                if (!enable)

                {

                    // When enabling, mat stays null, so every image below goes back to the default
                    // material.
                    mat = Resources.Load<Material>("Shader/DefaultGray");

                }



                if (starUI != null)

                {

                    Image[] imgar = starUI.GetComponentsInChildren<Image>();

                    foreach (Image img in imgar)

                    {

                        img.material = mat;

                    }

                }



                if (clerkUI != null)

                {

                    clerkUI.img_sp.material = mat;

                    clerkUI.img_head.material = mat;

                    clerkUI.img_body.material = mat;

                }



                img_bg.material = mat;

                img_icon.material = mat;

                img_banner.material = mat;



                // With raycasts off on the button's image, clicks no longer reach the button, and
                // OnClick listeners stay silent while the card is disabled.
                btn.image.raycastTarget = enable;

            }

        }

    }



    public override void CleanUp()

    {

        base.CleanUp();

        data = null;



        // eda is created together with onClickDispatcher in the OnClick getter, so it is non-null
        // here too.
        if (onClickDispatcher != null)

        {

            onClickDispatcher.CleanUp();

            eda.CleanUp();

            onClickDispatcher = null;

            eda = null;

        }



        if (clerkUI != null)

        {

            UITools.RecoveryUIEntity(clerkUI);

            clerkUI = null;

        }



        // These references are only dropped here; the objects themselves are not destroyed.
        starUI = null;

        redDotObj = null;

    }

}
