/*
 * Shows a supplier's portrait, name and slogan together with a star relation display, or a
 * no-supplier overlay when no supplier is given. InitUI creates the relation display, places it at
 * its holder's origin and shows it. SetData then looks the supplier up on the GameManager and
 * fills every part.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用的店铺供应商信息
/// </summary>
public class CommonSupplierInfoConUI : BaseUI
{
    #region 实例对象，初始化
    public static CommonSupplierInfoConUI GetNewEntity()
    {
        return UITools.GetUIEntity<CommonSupplierInfoConUI>("CommonSupplierInfoConUI");
    }

    public CommonSupplierInfoConUI(GameObject _assets) : base(_assets) { }
    #endregion

    private Image img_icon;
    private Text txt_name;
    private Text txt_slogan;
    private GameObject noSupplier;
    private CommonSupplierRelation1UI storyRelaUI;
    protected override void InitUI()
    {
        base.InitUI();

        img_icon = UIUtility.GetComponentByChild<Image>(GetComponentByChild<RectTransform>("iconCon"), "img_icon");
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_slogan = GetComponentByChild<Text>("txt_slogan");
        noSupplier = transfrom.Find("noSupplier").gameObject;

        storyRelaUI = CommonSupplierRelation1UI.GetNewEntity();
        storyRelaUI.SetParent(transfrom.Find("CommonSupplierRelationUI"));
        // Reset after reparenting so the child sits at its holder's origin at unit scale.
        storyRelaUI.transfrom.anchoredPosition = Vector2.zero;
        storyRelaUI.transfrom.localScale = Vector3.one;
        
        storyRelaUI.ShowUI();
    }

    public void SetData(int sID)
    {
        // Zero or negative ids show only the overlay; the fields from a previous supplier stay set
        // beneath it.
        if (sID > 0)
        {
            SupplierData suppDA = BaseSingle<GameManager>.GetInstance().GetSupplier(sID);
            img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + suppDA.sVO.icon);
            // Resizes the icon to the loaded sprite's own pixel size.
            img_icon.SetNativeSize();
            txt_name.text = suppDA.sVO.name;
            txt_slogan.text = suppDA.sVO.desc;
            storyRelaUI.SetData(suppDA);
            
            noSupplier.SetActive(false);
        }
        else{
            noSupplier.SetActive(true);
        }
    }
}
