/*
 * Shows a clerk's description text with two sub-panels, one for abilities and one for skills, and
 * SetData passes the same ClerkData to both.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowTipEffectClerkInfoUI : BaseCustomUI
{
    private Text txt_desc;

    private CommonClerkAbilityUI abilityUI;
    private CommonClerkSkillUI skillUI;

    public ShowTipEffectClerkInfoUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        txt_desc = transfrom.Find("txt_desc").GetComponent<Text>();
        RectTransform rtf_ability = GetComponentByChild<RectTransform>("CommonClerkAbilityUI");
        abilityUI = CommonClerkAbilityUI.GetNewEntity();
        abilityUI.SetParent(rtf_ability);
        abilityUI.transfrom.anchoredPosition = Vector2.zero;

        // 技能
        RectTransform rtf_skills = GetComponentByChild<RectTransform>("skills") as RectTransform;
        // The ability panel is a freshly created entity, but the skill panel wraps the existing
        // content object inside skills.
        skillUI = new CommonClerkSkillUI(rtf_skills.Find("content").gameObject);
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_desc.text = configMgr.gameTextDic["20_97"];
    }

    /// <summary>
    /// Only the ability panel receives these show and hide calls; the skill panel is not forwarded
    /// them.
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        abilityUI.ShowUI();
    }
    public override void HideUI()
    {
        base.HideUI();
        abilityUI.HideUI();
    }
    public void SetData(ClerkData clerkDA)
    {
        abilityUI.SetData(clerkDA);

        skillUI.SetData(clerkDA);
    }
}
