/*
 * Renders one clerk row in a promotion list: job name, an experience widget and, when the clerk
 * can level up, the next title's name. The experience widget is created in InitUI and receives the
 * clerk in SetData. ShowUI and HideUI forward to it so it follows the row's visibility.
 * SetCompetence and SetFailText control a failure overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficeHRClerkListPromoItemUI : ClerkBaseListItemUI
{
    private Text txt_label;

    private CommonClerkExpUI expUI;

    private Text txt_promo;

    private GameObject img_promo;

    private GameObject failInvalid;

    private Text txt_unable;

    public StoreOfficeHRClerkListPromoItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        txt_label = GetComponentByChild<Text>("txt_label");
        txt_promo = GetComponentByChild<Text>("txt_promo");
        img_promo = transfrom.Find("img_promo").gameObject;

        expUI = CommonClerkExpUI.GetNewEntity();
        expUI.SetParent(transfrom.Find("exp"));

        failInvalid = transfrom.Find("failInvalid").gameObject;
        txt_unable = failInvalid.transform.Find("txt_unable").GetComponent<Text>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        // The caption is written to the child txt, so setting txt_promo's own text in SetData
        // keeps it intact.
        txt_promo.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["16_53"];

    }

    public override void ShowUI()
    {
        base.ShowUI();
        expUI.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
        expUI.HideUI();
    }

    public override void SetData(BaseVO data)
    {
        base.SetData(data);

        txt_label.text = clerkDA.JobName;
        expUI.SetData(clerkDA);

        // When CanLevelUp is true, txt_promo and img_promo appear, and the text shows the title
        // one level up: a clerk at lv 2 looks up GetGameTitleVO(3). Otherwise both are hidden and
        // no title is looked up.
        if (clerkDA.CanLevelUp())
        {
            txt_promo.gameObject.SetActive(true);
            img_promo.SetActive(true);
            txt_promo.text = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(clerkDA.lv + 1).name;
        }
        else
        {
            txt_promo.gameObject.SetActive(false);
            img_promo.SetActive(false);
        }
    }

    /// <summary>
    /// Passing false shows the failInvalid overlay and true hides it.
    /// </summary>
    public void SetCompetence(bool boo)
    {
        failInvalid.SetActive(!boo);
    }

    public void SetFailText(string str)
    {
        txt_unable.text = str;
    }
}
