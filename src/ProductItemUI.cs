/*
 * Displays a product's icon, loading the sprite from a folder chosen by the config type.
 * GetNewEntity builds a fresh instance from the prefab on every call, unlike the shared tip
 * panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductItemUI : BaseUI
{
    public Image img_icon;
    public static ProductItemUI GetNewEntity()
    {
        return new ProductItemUI(Object.Instantiate(Resources.Load<GameObject>("UI/ProductItemUI")));
    }

    public ProductItemUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();
        img_icon = base.GetComponentByChild<Image>("img_icon");
    }
    public void SetData(BaseVO vo)
    {
        // Five types are handled; floor themes use productIcon instead of icon, and any other type
        // keeps the current sprite.
        if (vo is TextbookVO)
        {
            TextbookVO tVo = vo as TextbookVO;
            img_icon.sprite = Resources.Load<Sprite>("Image/ProductIcon/Textbook/" + tVo.icon);
        }
        else if (vo is CaseBlueprintVO)
        {
            CaseBlueprintVO cVo = vo as CaseBlueprintVO;
            img_icon.sprite = Resources.Load<Sprite>("Image/ProductIcon/Blueprint/" + cVo.icon);
        }
        else if (vo is FloorThemeVO)
        {
            FloorThemeVO fVo = vo as FloorThemeVO;
            img_icon.sprite = Resources.Load<Sprite>("Image/ProductIcon/Theme/" + fVo.productIcon);
        }
        else if (vo is FinanceCardVO)
        {
            FinanceCardVO fVo = vo as FinanceCardVO;
            img_icon.sprite = Resources.Load<Sprite>("Image/ProductIcon/FinanceCard/" + fVo.icon);
        }
        else if(vo is IdeaVO)
        {
            IdeaVO iVo = vo as IdeaVO;
            img_icon.sprite = Resources.Load<Sprite>("Image/ProductIcon/Idea/" + iVo.icon);
        }
        // This runs after every branch, so the image is resized to whatever sprite it holds,
        // including an unchanged one.
        img_icon.SetNativeSize();
    }
}
