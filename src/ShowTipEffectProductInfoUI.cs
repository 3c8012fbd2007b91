/*
 * Fills a product tooltip for several kinds of value object. SetData checks the runtime type of
 * the given BaseVO and, for the first type that matches, sets the category and purchase texts from
 * fixed game-title entries and the description from that type's own text. Labels that do not
 * depend on the item are written once in RenderUIText.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowTipEffectProductInfoUI : BaseCustomUI
{
    private Text txt_1;
    private Text txt_2;
    // 类型
    private Text txt_ctype;
    // 购买力
    private Text txt_purchase;

    private Text txt_desc;

    public ShowTipEffectProductInfoUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform rtf_ctype = GetComponentByChild<RectTransform>("ctype");
        txt_1 = rtf_ctype.Find("txt_1").GetComponent<Text>();
        txt_ctype = rtf_ctype.GetComponentByChild<Text>("txt_ctype");
        RectTransform rtf_purchase = GetComponentByChild<RectTransform>("purchase");
        txt_2 = rtf_purchase.Find("txt_2").GetComponent<Text>();
        txt_purchase = rtf_purchase.GetComponentByChild<Text>("txt_purchase");
        txt_desc = GetComponentByChild<Text>("txt_desc");
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["20_98"];
        txt_2.text = configMgr.gameTextDic["20_99"];
    }

    /// <summary>
    /// Branches are tested in order and only the first match runs. A VO of any other type, or null,
    /// matches none, so the three texts keep whatever the previous call wrote.
    /// </summary>
    public void SetData(BaseVO vo)
    {
        if (vo is TextbookVO)
        {
            TextbookVO dataVO = vo as TextbookVO;
            // Each type uses its own pair of title ids, one for the category and one for the
            // purchase text, and shows the name of each returned entry.
            txt_ctype.text = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(31).name;
            txt_purchase.text = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(41).name;
            // Textbooks build their description through GetEffectDesc rather than from a stored
            // desc field.
            txt_desc.text = dataVO.GetEffectDesc();
        }
        else if (vo is CaseBlueprintVO)
        {
            CaseBlueprintVO dataVO = vo as CaseBlueprintVO;
            txt_ctype.text = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(33).name;
            txt_purchase.text = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(43).name;
            txt_desc.text = dataVO.desc;
        }
        else if (vo is FloorThemeVO)
        {
            FloorThemeVO dataVO = vo as FloorThemeVO;
            txt_ctype.text = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(32).name;
            txt_purchase.text = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(42).name;
            // Floor themes use productDesc, not desc.
            txt_desc.text = dataVO.productDesc;
        }
        else if (vo is FinanceCardVO)
        {
            FinanceCardVO dataVO = vo as FinanceCardVO;
            txt_ctype.text = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(35).name;
            txt_purchase.text = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(45).name;
            txt_desc.text = dataVO.desc;
        }
        else if (vo is IdeaVO)
        {
            IdeaVO dataVO = vo as IdeaVO;
            txt_ctype.text = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(34).name;
            txt_purchase.text = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(44).name;
            txt_desc.text = dataVO.desc;
        }
    }

}
