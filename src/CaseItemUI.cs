/*
 * Displays a case card made of an icon, a level frame, a name label and a star row, all filled by
 * SetData from a CaseVO. Enable switches a gray material onto the frame and icon and zeroes the
 * lit stars. The level is kept in lv, so turning the card back on restores the stars without
 * needing the CaseVO again. OnClick creates its dispatcher lazily, and CleanUp releases that
 * dispatcher together with the star row.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaseItemUI : BaseUI
{
    private EventDispatcher<EventData> onClickDispatcher;
    public Image img_frame;
    public Image img_icon;
    private Text txt_name;
    private StarsConUI starUI;
    private bool enable;
    private int lv = 0;

    public static CaseItemUI GetNewEntity()
    {
        return UITools.GetUIEntity<CaseItemUI>("CaseItemUI");
    }
    /// <summary>
    /// The dispatcher is created on first access, so cards that nobody subscribes to never allocate
    /// one; CleanUp releases it only if it exists.
    /// </summary>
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
    public CaseItemUI(GameObject _assets) :
        base(_assets)
    {

    }
    protected override void InitUI()
    {
        base.InitUI();
        img_frame = GetComponentByChild<Image>("img_frame");
        img_icon = GetComponentByChild<Image>("img_icon");
        txt_name = GetComponentByChild<Text>("txt_name");
        starUI = new StarsConUI(transfrom.Find("starCon").gameObject);
        // Cards start enabled, so setting Enable to true before any change has no effect because
        // of the equality check in the setter.
        enable = true;
    }
    public void SetData(CaseVO caseVO)
    {
        img_icon.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("Image/CaseMini/" + caseVO.assets);
        img_icon.SetNativeSize();

        img_frame.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("Image/Frame/caseFrame" + caseVO.level);
        img_frame.SetNativeSize();

        txt_name.text = caseVO.LevelName;
        // Widens the name's rect to the text's preferred width so the label box fits the string;
        // the height is kept as it is.
        Vector2 sizeData = txt_name.rectTransform.sizeDelta;
        sizeData.x = txt_name.preferredWidth;
        txt_name.rectTransform.sizeDelta = sizeData;

        lv = caseVO.level;
        starUI.SetStarsCount(lv);
        // A disabled card still gets its star count, but with zero lit stars, which matches what
        // the Enable setter does.
        if (enable)
        {
            starUI.SetStarsLevel(lv);
        }
        else
        {
            starUI.SetStarsLevel(0);
        }
        starUI.SetStarImage(UnityEngine.Resources.Load<UnityEngine.Sprite>("Image/Frame/star" + lv));
    }
    public bool Enable
    {
        set
        {
            // Equal values are skipped so the material is not reloaded; a null material returns
            // both images to Unity's default UI material.
            if (enable != value)
            {
                enable = value;
                Material mat = null;
                if (!enable)
                {
                    mat = UnityEngine.Resources.Load<UnityEngine.Material>("Shader/DefaultGray");
                    starUI.SetStarsLevel(0);
                }
                else
                {
                    starUI.SetStarsLevel(lv);
                }

                img_frame.material = mat;
                img_icon.material = mat;
            }
        }
        get
        {
            return enable;
        }
    }
    public override void CleanUp()
    {
        starUI.CleanUp();
        starUI = null;

        base.CleanUp();
        if (onClickDispatcher != null)
        {
            onClickDispatcher.CleanUp();
            onClickDispatcher = null;
        }
    }
}
