/*
 * Holds a page indicator: InitUI binds the next and previous page buttons and the page text as
 * public fields, so the owner wires the paging and updates the text itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用的页码UI
/// </summary>
public class CommonPageUI : BaseUI
{
    #region 实例对象，初始化
    public static CommonPageUI GetNewEntity()
    {
        return UITools.GetUIEntity<CommonPageUI>("CommonPageUI");
    }

    public CommonPageUI(GameObject _assets) : base(_assets) { }
    #endregion

    public Button btn_nextPage;
    public Button btn_prePage;
    public Text txt_page;
    

    protected override void InitUI()
    {
        base.InitUI();
        btn_nextPage = GetComponentByChild<Button>("btn_nextPage");
        btn_prePage = GetComponentByChild<Button>("btn_prePage");
        txt_page = GetComponentByChild<Text>("txt_page");
    }
}
