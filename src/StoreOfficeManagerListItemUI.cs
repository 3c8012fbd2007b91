/*
 * Fills one manager-slot row. SetData shows either an empty-slot panel with the slot's own
 * description, or the clerk's head, name, job, level stars, selected abilities and mood icon. The
 * ManagerInfoVO decides which abilities are listed and what the empty text says. Separate setters
 * toggle the "now" label, medal, mood, selection highlight and the not-qualified overlay after the
 * data is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficeManagerListItemUI : ClerkBaseListItemUI
{
    /// <summary>
    /// 没有在岗
    /// </summary>
    private GameObject noMgr;

    /// <summary>
    /// 有在岗信息
    /// </summary>
    private GameObject infoCon;
    private Image img_medal;
    private Text txt_noMgrTips;
    private Text txt_label;
    private Text txt_ability;
    private Text txt_now;

    private GameObject failInvalid;
    private Text txt_unable;

    /// <summary>
    /// The asset is cast with as, so any argument that is not a GameObject reaches the base
    /// constructor as null.
    /// </summary>
    public StoreOfficeManagerListItemUI(object _assets) : base(_assets as GameObject)
    {
       
    }
    /// <summary>
    /// Looks up children in two groups: the empty-slot panel under noMgr, and the clerk details
    /// under infoCon, whose head image sits under its "item" child. It also assigns img_head,
    /// txt_name, starCon, img_select and img_mood, which this class does not declare.
    /// </summary>
    protected override void InitClerkItemUI()
    {
        RectTransform rect;

        rect = this.GetComponentByChild<RectTransform>("noMgr");
        noMgr = rect.gameObject;

        txt_noMgrTips = UIUtility.GetComponentByChild<Text>(rect, "txt_noMgrTips");

        rect = this.GetComponentByChild<RectTransform>("infoCon");
        infoCon = rect.gameObject;

        RectTransform rtform = UIUtility.GetComponentByChild<RectTransform>(rect, "item");
        img_head = UIUtility.GetComponentByChild<Image>(rtform, "img_head");
        txt_name = UIUtility.GetComponentByChild<Text>(rect, "txt_name");
		
        // The star container is a child of the name text, so its placement follows the name's
        // rect.
        starCon = UIUtility.GetComponentByChild<RectTransform>(txt_name.transform, "starCon");


        txt_label = UIUtility.GetComponentByChild<Text>(rect, "txt_label");
        txt_ability = UIUtility.GetComponentByChild<Text>(rect, "txt_ability");
        txt_now = UIUtility.GetComponentByChild<Text>(rect, "txt_now");

        failInvalid = transfrom.Find("failInvalid").gameObject;
        txt_unable = failInvalid.transform.Find("txt_unable").GetComponent<Text>();

        img_select = transfrom.Find("img_select").gameObject;
        img_medal = this.GetComponentByChild<Image>("img_medal");
        img_mood = this.GetComponentByChild<Image>("img_mood");
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_noMgrTips.transform.Find("txt_desc").GetComponent<Text>().text = configMgr.gameTextDic["16_68"];
        txt_now.text = configMgr.gameTextDic["16_69"];
    }


    /// <summary>
    /// 为了匹配vo
    /// </summary>
    /// <param name="data"></param>
    /// <param name="miVO"></param>
    public void SetData(BaseVO data, ManagerInfoVO miVO)
    {
        // When there is no clerk, clerkDA is cleared and only the empty panel is shown. miVO is
        // still read here, so it must not be null.
        if (data == null)
        {
            clerkDA = null;
            noMgr.SetActive(true);
            infoCon.SetActive(false);
            txt_noMgrTips.text = miVO.NoMgrDesc;
            return;
        }

        clerkDA = data as ClerkData;
        noMgr.SetActive(false);
        infoCon.SetActive(true);

        img_head.sprite = Resources.Load<Sprite>("Image/Clerk/" + clerkDA.headAssets);
        img_head.SetNativeSize();
        txt_name.text = clerkDA.ColorName;

        txt_label.text = clerkDA.JobName;

        //需要重置
        Vector2 nameSize = txt_name.rectTransform.sizeDelta;
        nameSize.x = txt_name.preferredWidth;
        txt_name.rectTransform.sizeDelta = nameSize;

		//设定星级
		if (clerkLvObj != null) {
			// The previous star object is destroyed before a new one is made, so each row holds
			// only one.
			Object.DestroyImmediate (clerkLvObj);
		}
		// The prefab is chosen by level; for example, lv 3 loads "UI/StarCon/StarConLv3_list".
		clerkLvObj = Object.Instantiate (Resources.Load<GameObject> ("UI/StarCon/StarConLv" + clerkDA.lv + "_list"));
		clerkLvObj.transform.SetParent (starCon);
		(clerkLvObj.transform as RectTransform).anchoredPosition = new Vector2 (0, 66);
		// SetParent keeps the world transform by default, so the scale is reset to one under
		// starCon.
		clerkLvObj.transform.localScale = Vector3.one;

		Image[] images = clerkLvObj.GetComponentsInChildren<Image> ();
		Sprite star = Resources.Load<Sprite>("Image/Frame/star"+clerkDA.EduLevel);
		// Images named "star" share one sprite that is loaded before the loop. Images named
		// "crown" load their sprite each time one is matched. All other images are left as they
		// are.
		foreach (Image img in images) {
			if (img.name == "star") {	
				img.sprite = star;
				continue;
			}
			if (img.name == "crown") {
				img.sprite = Resources.Load<Sprite>("Image/Frame/crown"+clerkDA.EduLevel);
				continue;
			}
 		}


        //设置特质
        string str = "";
        ClerkAbilityInfoVO abilityVO;
        // Each tendency adds its name, a space, the clerk's value and two spaces, so two types
        // give "nameA 5  nameB 3  ". An empty list leaves the text empty.
        foreach (int type in miVO.attribTendency)
        {
            abilityVO = BaseSingle<ConfigManager>.GetInstance().GetClerkAbilityInfoVO(type);

            str += abilityVO.name + " " + clerkDA.GetAbility((ClerkAbilityType)type)+"  ";
        }
        txt_ability.text = str;

		img_mood.sprite = Resources.Load<Sprite>("Image/Icon/"+clerkDA.MoodIcon);
    }

    /// <summary>
    /// 设置是否在工作中显示当前
    /// </summary>
    /// <param name="boo"></param>
    public void SetNow(bool boo)
    {
        txt_now.gameObject.SetActive(boo);
    }

    /// <summary>
    /// 是否凰冠
    /// </summary>
    /// <param name="boo"></param>
    public void SetMedal(bool boo)
    {
        // This toggles only the Image component, so the object stays active; SetNow instead
        // toggles the whole object.
        img_medal.enabled = boo;
    }

    /// <summary>
    /// 心情图片
    /// </summary>
    /// <param name="boo"></param>
    public void SetMood(bool boo)
    {
        img_mood.enabled = boo;
    }

    public override void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }

    /// <summary>
    /// 资格是否通过
    /// </summary>
    /// <param name="boo"></param>
    public void SetCompetence(bool boo)
    {
        // The flag is inverted: true hides the failInvalid overlay.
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
