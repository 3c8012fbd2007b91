/*
 * Shows a pop-up tip for one product config, setting its category label, name and description. The
 * lazily created shared instance is filled by SetData, which picks fields by the object's runtime
 * type, and HideUI moves it back to the pool layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelTipsProductUI : BaseUI
{
    public PanelTipsProductUI(GameObject _assets) : base(_assets) { }
    private static PanelTipsProductUI _Instance;
    public static PanelTipsProductUI Instance {
        get {
            if (_Instance == null) {
                _Instance = new PanelTipsProductUI(Object.Instantiate(Resources.Load<GameObject>("UI/PanelTipsProductUI")));
                _Instance.SetParent(UITools.PopLayer);
            }
            return _Instance;
        }
    }
    private Text txt_desc;
    private Text txt_name;
    private Text txt_type;
    protected override void InitUI()
    {
        base.InitUI();
        // The name and description live under the skill node, and the category lives under label.
        RectTransform skill_tf = GetComponentByChild<RectTransform>("skill");
        txt_desc = skill_tf.Find("txt_desc").GetComponent<Text>();
        txt_name = skill_tf.Find("txt_name").GetComponent<Text>();

        RectTransform labelTf = GetComponentByChild<RectTransform>("label");
        txt_type = labelTf.Find("txt_type").GetComponent<Text>();
    }
    public override void HideUI()
    {
        base.HideUI();
        SetParent(UITools.PoolLayer);
    }
    public void SetData(BaseVO vo)
    {
        // Four product types are handled, each with its own title id for the category label; any
        // other type leaves all three texts as the previous call set them.
        if (vo is TextbookVO)
        {
            TextbookVO tVo = vo as TextbookVO;
            txt_type.text = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(31).name;
            txt_name.text = tVo.ColorName;
            txt_desc.text = tVo.GetEffectDesc();
        }
        else if(vo is CaseBlueprintVO)
        {
            CaseBlueprintVO cVo = vo as CaseBlueprintVO;
            txt_type.text = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(33).name;
            txt_name.text = cVo.ColorName;
            txt_desc.text = cVo.desc;
        }
        else if(vo is FloorThemeVO)
        {
            FloorThemeVO fVo = vo as FloorThemeVO;
            txt_type.text = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(32).name;
            // Floor themes use the plain name and productDesc rather than a colored name and desc.
            txt_name.text = fVo.name;
            txt_desc.text = fVo.productDesc;
        }
        else if(vo is IdeaVO)
        {
            IdeaVO iVo = vo as IdeaVO;
            txt_type.text = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(34).name;
            txt_name.text = iVo.ColorName;
            txt_desc.text = iVo.desc;
        }
    }
}
