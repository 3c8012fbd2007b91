/*
 * Fills one training-list row for a clerk with the clerk's job name, education, major and a clerk
 * hp bar, plus an overlay that marks the clerk as not qualified. The hp bar is a separate entity
 * created in InitUI, so ShowUI and HideUI pass their calls on to it as well. SetCompetence and
 * SetFailText drive the overlay independently of SetData.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficeHRClerkListTrainItemUI : ClerkBaseListItemUI
{

    private Text txt_label;
    /// <summary>
    /// 过渡条
    /// </summary>
    private CommonClerkHpUI hpUI;
    private Text txt_major;
    private Text txt_edu;

    private GameObject failInvalid;
    private Text txt_unable;

    public StoreOfficeHRClerkListTrainItemUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        txt_label = this.GetComponentByChild<Text>("txt_label");
        txt_edu = this.GetComponentByChild<Text>("txt_edu");
        txt_major = this.GetComponentByChild<Text>("txt_major");

		// Each row gets its own bar entity, placed under this row's child named "CommonClerkHpUI".
		hpUI = CommonClerkHpUI.GetNewEntity();
		hpUI.SetParent (transfrom.Find ("CommonClerkHpUI"));

        failInvalid = transfrom.Find("failInvalid").gameObject;
        txt_unable = failInvalid.transform.Find("txt_unable").GetComponent<Text>();

    }

	public override void ShowUI ()
	{
		base.ShowUI ();
		hpUI.ShowUI ();
	}

	public override void HideUI ()
	{
		base.HideUI ();
		hpUI.HideUI ();
	}

    public override void SetData(BaseVO data)
    {
        // The base SetData runs first, and the row is then filled from clerkDA.
        base.SetData(data);
        txt_label.text = clerkDA.JobName;
		hpUI.SetState (clerkDA);
        // The major text comes from the config entry keyed by the clerk's majorType, not from the
        // clerk data itself.
        ClerkAttribVO attribVO = BaseSingle<ConfigManager>.GetInstance().GetClerkAttribVO(clerkDA.majorType);
        txt_edu.text = clerkDA.EduName;
        txt_major.text = attribVO.major;
	}

    /// <summary>
    /// 资格是否通过
    /// </summary>
    /// <param name="boo"></param>
    public void SetCompetence(bool boo)
    {
        // The flag is inverted: passing true hides the failInvalid overlay and false shows it.
        failInvalid.SetActive(!boo);
    }

    /// <summary>
    /// 失效文本
    /// </summary>
    /// <param name="str"></param>
    public void SetFailText(string str)
    {
        txt_unable.text = str;
    }
}
