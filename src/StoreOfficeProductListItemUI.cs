/*
 * Fills one office list row for one of four item kinds: floor theme, case blueprint, textbook or
 * idea. SetData keeps the data in vo, picks the branch by runtime type and writes the name,
 * effect, a colored type label and a count. It also shows only that kind's icon and loads its
 * sprite. SetSelect toggles the highlight object found in InitUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficeProductListItemUI : CommonBaseListItemUI
{
    private GameObject img_select;

    private Image icon_textbook;
    private Image icon_blueprint;
    private Image icon_theme;
    private Image icon_idea;

    private Text txt_count;
    private Text txt_name;
    private Text txt_type;
    private Text txt_effect;
    public BaseVO vo;

    public StoreOfficeProductListItemUI(object _assets) : base(_assets as GameObject)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        img_select = transfrom.Find("img_select").gameObject;
        txt_name = this.GetComponentByChild<Text>("txt_name");
        txt_type = this.GetComponentByChild<Text>("txt_type");
        txt_effect = this.GetComponentByChild<Text>("txt_effect");

        RectTransform rtform = this.GetComponentByChild<RectTransform>("item");

        icon_theme = UIUtility.GetComponentByChild<Image>(rtform, "icon_theme");
        icon_textbook = UIUtility.GetComponentByChild<Image>(rtform, "icon_textbook");
        icon_blueprint = UIUtility.GetComponentByChild<Image>(rtform, "icon_blueprint");
        icon_idea = UIUtility.GetComponentByChild<Image>(rtform, "icon_idea");

        txt_count = UIUtility.GetComponentByChild<Text>(rtform, "txt_count");
    }

    public override void SetData(BaseVO data)
    {
        vo = data;
        // The kinds are checked in the order theme, blueprint, textbook, idea. Data of any other
        // kind is still stored in vo, but the row's texts and icons stay as they were.
        if (vo is FloorThemeVO)
        {
            FloorThemeVO ftVO = vo as FloorThemeVO;
            // Themes show no count; the other three kinds read their count from OfficeManager by
            // id.
            txt_count.text = "";
            txt_name.text = ftVO.productName;
            txt_effect.text = ftVO.productDesc;
            // The type label is wrapped in a color tag, so it renders in #ffcc00 when rich text is
            // enabled.
            txt_type.text = "<color=#ffcc00>" + configMgr.gameTextDic["16_4"] + "</color>";
            // Each branch shows its own icon and hides the other three, so a reused row never
            // shows two icons at once.
            icon_blueprint.gameObject.SetActive(false);
            icon_textbook.gameObject.SetActive(false);
            icon_theme.gameObject.SetActive(true);
            icon_idea.gameObject.SetActive(false);

			// Sprites come from one folder per kind under "Image/ProductIcon/", named by the
			// item's icon field.
			icon_theme.sprite	= Resources.Load<Sprite> ("Image/ProductIcon/Theme/" + ftVO.productIcon);
        }

        else if (vo is CaseBlueprintVO)
        {
            CaseBlueprintVO cbVO = vo as CaseBlueprintVO;
            // Concatenating with "" turns the count into text; for example, 4 becomes "4".
            txt_count.text = "" + BaseSingle<OfficeManager>.GetInstance().GetCaseBlueprintCount(cbVO.id);
            txt_name.text = cbVO.ColorName;
            txt_effect.text = cbVO.desc;
            txt_type.text = "<color=#ffcc00>" + configMgr.gameTextDic["16_5"] + "</color>";
            icon_blueprint.gameObject.SetActive(true);
            icon_textbook.gameObject.SetActive(false);
            icon_theme.gameObject.SetActive(false);
            icon_idea.gameObject.SetActive(false);

			icon_blueprint.sprite = Resources.Load<Sprite> ("Image/ProductIcon/Blueprint/" + cbVO.icon);
        }

        else if (vo is TextbookVO)
        {
            TextbookVO tVO = vo as TextbookVO;
            txt_count.text = "" + BaseSingle<OfficeManager>.GetInstance().GetTextbookCount(tVO.id);
            txt_name.text = tVO.ColorName;
            txt_effect.text = tVO.GetEffectDesc();
            txt_type.text = "<color=#ffcc00>" + configMgr.gameTextDic["16_6"] + "</color>";
            icon_blueprint.gameObject.SetActive(false);
            icon_textbook.gameObject.SetActive(true);
            icon_theme.gameObject.SetActive(false);
            icon_idea.gameObject.SetActive(false);

			icon_textbook.sprite = Resources.Load<Sprite> ("Image/ProductIcon/Textbook/" + tVO.icon);
        }


		else if (vo is IdeaVO)
		{ 
			IdeaVO iVO = vo as IdeaVO;
			txt_count.text = "" + BaseSingle<OfficeManager>.GetInstance().GetIdeaCount(iVO.id);
			txt_name.text = iVO.ColorName;
			txt_effect.text = iVO.desc;
			txt_type.text = "<color=#ffcc00>" + configMgr.gameTextDic["16_76"] + "</color>";
			icon_blueprint.gameObject.SetActive(false);
			icon_textbook.gameObject.SetActive(false);
			icon_theme.gameObject.SetActive(false);
			icon_idea.gameObject.SetActive(true);

			icon_idea.sprite = Resources.Load<Sprite> ("Image/ProductIcon/Idea/" + iVO.icon);
		}
       
    }

    public override void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }

}
