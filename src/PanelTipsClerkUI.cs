/*
 * Fills a pop-up tip panel with one clerk's mood icon, HP, experience bar, salary, skills, ability
 * values and manager skill. A single shared instance is built lazily from a prefab. InitUI caches
 * the child widgets and builds the ability-to-label map, and RenderUIText sets the fixed captions.
 * SetData then writes a clerk's values into those cached widgets, so it relies on InitUI having
 * run. ShowUI and HideUI also show and hide the embedded HP widget, and hiding moves the panel to
 * the pool layer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelTipsClerkUI : BaseCustomUI
{
    private static  PanelTipsClerkUI _Instance;
    public static PanelTipsClerkUI Instance {
        get {
            // The instance is created on first access only, and later reads return the same
            // object; the pop layer parent is set only at creation.
            if (_Instance == null) {
                _Instance = new PanelTipsClerkUI(Object.Instantiate(Resources.Load<GameObject>("UI/PanelTipsClerkUI")));
                _Instance.SetParent(UITools.PopLayer);
            }
            return _Instance;
        }
    }
    public PanelTipsClerkUI(GameObject _assets) : base(_assets) { }
    private Image img_mood;
    private CommonClerkHpUI hpUI;

    private Image exp_progress;
    private Text txt_salary;
    private Text skill_content;
    private Text mgr_content;
    private Dictionary<ClerkAbilityType, Text> abilityDic;
    private Text txt_1;
    private Text txt_2;
    private Text txt_3;
    private Text txt_4;
    private Text txt_type;
    protected override void InitUI()
    {
        base.InitUI();
        RectTransform infoTf = GetComponentByChild<RectTransform>("info");
        img_mood = infoTf.Find("img_mood").GetComponent<Image>();
        // The HP widget is a separate entity placed under the info node, and ShowUI, HideUI and
        // SetData forward to it.
        hpUI = CommonClerkHpUI.GetNewEntity();
        hpUI.SetParent(infoTf.Find("CommonClerkHpUI"));
        exp_progress = infoTf.Find("exp").Find("img_progress").GetComponent<Image>();
        txt_1 = infoTf.Find("exp").Find("txt_1").GetComponent<Text>();
        txt_salary = infoTf.Find("txt_salary").GetComponent<Text>();
        txt_2 = txt_salary.transform.Find("txt_2").GetComponent<Text>();
        skill_content = infoTf.Find("skill").Find("txt_content").GetComponent<Text>();
        txt_3 = infoTf.Find("skill").Find("txt_3").GetComponent<Text>();
        mgr_content = infoTf.Find("mgrSkill").Find("txt_content").GetComponent<Text>();
        txt_4 = infoTf.Find("mgrSkill").Find("txt_4").GetComponent<Text>();

        txt_type = transfrom.Find("label").Find("txt_type").GetComponent<Text>();

        RectTransform abilityTf = GetComponentByChild<RectTransform>("ability");
        abilityDic = new Dictionary<ClerkAbilityType, Text>();
        // Each enum value looks for a child named txt_ plus its name, and values with no such
        // child are left out of the map, so SetData only writes abilities the prefab has labels
        // for.
        foreach (ClerkAbilityType a in System.Enum.GetValues(typeof(ClerkAbilityType)))
        {
            Transform temp = abilityTf.Find("txt_" + a.ToString());
            if (temp != null)
            {
                abilityDic.Add(a, temp.GetComponent<Text>());
            }
        }
    }
    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_type.text = configMgr.gameTextDic["18_10"];

        txt_1.text = configMgr.gameTextDic["c_11"];
        txt_2.text = configMgr.gameTextDic["c_31"];
        txt_3.text = configMgr.gameTextDic["c_9"];
        txt_4.text = configMgr.gameTextDic["c_32"];
    }
    public override void ShowUI()
    {
        base.ShowUI();
        hpUI.ShowUI();
    }
    public override void HideUI()
    {
        base.HideUI();
        this.SetParent(UITools.PoolLayer);
        hpUI.HideUI();
    }
    /// <summary>
    /// 设置职员数据
    /// </summary>
    public void SetData(ClerkData clerkDA)
    {
        img_mood.sprite = Resources.Load<Sprite>("Image/Icon/" + clerkDA.MoodIcon);
        hpUI.SetState(clerkDA);
        // At max level the bar is shown full; otherwise it is the float ratio, so exp 30 of MaxExp
        // 120 gives 0.25.
        if (clerkDA.IsMaxLevel)
            exp_progress.fillAmount = 1;
        else
            exp_progress.fillAmount = (float)clerkDA.exp / (float)clerkDA.MaxExp;
        txt_salary.text = ""+clerkDA.Salary;
        string str = "";
        // Each skill's colored name is followed by a space, so two skills give "A B " and no
        // skills give an empty line.
        for (int i = 0; i < clerkDA.skills.Count; i++)
            str += BaseSingle<ConfigManager>.GetInstance().GetClerkSkillsVO(clerkDA.skills[i]).ColorName+" ";
        skill_content.text = str;
        foreach (ClerkAbilityType key in abilityDic.Keys)
        {
            abilityDic[key].text = BaseSingle<ConfigManager>.GetInstance().GetClerkAbilityInfoVO((int)key).name + " " + clerkDA.GetAbility(key) ;
        }
        if (clerkDA.HasMgrSkill())
        {
            ManagerSkillVO mVo = BaseSingle<ConfigManager>.GetInstance().GetManagerSkillVO(clerkDA.mgrSkill);
            // The description is wrapped in a rich-text white color tag, while a clerk without a
            // manager skill gets a fixed text instead.
            mgr_content.text = "<color=#ffffff>" + mVo.desc + "</color>";
        }
        else
            mgr_content.text = configMgr.gameTextDic["5_7"];
    }
}
