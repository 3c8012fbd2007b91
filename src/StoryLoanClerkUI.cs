/*
 * Presents the special clerk granted by the current story's reward. ShowUI takes a pooled NPC head
 * and a pooled ability widget only when it has none, parents them under their placeholders,
 * attaches listeners and renders. HideUI returns both widgets through UITools.RecoveryUIEntity and
 * cleans up the clerk data. RenderPanel parses the story reward string and builds the clerk from
 * it. It then fills the name, education, major and skills, and shows a no-skill text instead of
 * the skill list when the clerk has none.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoryLoanClerkUI : BaseCustomUI
{
    private Text txt_major;
    private Text txt_edu;
    private Text txt_name;
    private Text txt_noSkill;

    private Transform abiliryUICon;
    private Transform npcCon;
    private Text txt;

    private CommonClerkAbilityUI abiliryUI;
    private NpcHeadItemUI npcUI;
    private CommonClerkSkillUI skillUI;
    private ClerkData cDA;

    public StoryLoanClerkUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_major = ((Transform)transfrom).Find("txt_major").GetComponent<Text>();
        txt_edu = ((Transform)transfrom).Find("txt_edu").GetComponent<Text>();
        txt_name = ((Transform)transfrom).Find("txt_name").GetComponent<Text>();

        abiliryUICon = ((Transform)transfrom).Find("CommonClerkAbilityUI");
        npcCon = ((Transform)transfrom).Find("NpcHeadItemUI");
        // The skill widget wraps an existing child once here and is not pooled, unlike the head
        // and ability widgets.
        skillUI = new CommonClerkSkillUI(((Transform)transfrom).Find("skills").Find("content").gameObject);
        txt = ((Transform)transfrom).Find("skills").Find("txt").GetComponent<Text>();
        txt_noSkill = ((Transform)transfrom).Find("skills").Find("txt_noSkill").GetComponent<Text>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        // Static labels come from gameTextDic by key.
        txt.text = configMgr.gameTextDic["c_9"];
        txt_noSkill.text = configMgr.gameTextDic["c_8"];
    }

    public override void ShowUI()
    {
        base.ShowUI();

        // HideUI nulls npcUI after returning it, so each new showing fetches a fresh pooled
        // entity.
        if (npcUI == null)
        {
            npcUI = NpcHeadItemUI.GetNewEntity();
            npcUI.SetParent(npcCon);
            // Scale and position are reset after reparenting, so the pooled entity sits at the
            // placeholder's origin at normal size.
            npcUI.transfrom.localScale = Vector3.one;
            npcUI.transfrom.anchoredPosition = Vector3.zero;
        }

        if (abiliryUI == null)
        {
            abiliryUI = CommonClerkAbilityUI.GetNewEntity();
            abiliryUI.SetParent(abiliryUICon);
            abiliryUI.transfrom.localScale = Vector3.one;
            abiliryUI.transfrom.anchoredPosition = Vector3.zero;
        }

        
        AddListener();
        RenderPanel();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        if (npcUI != null)
        {
            UITools.RecoveryUIEntity(npcUI);
            npcUI = null;
        }

        if (abiliryUI != null)
        {
            UITools.RecoveryUIEntity(abiliryUI);
            abiliryUI = null;
        }

        if (cDA != null)
        {
            // CleanUp runs before the reference is dropped, because each render builds a new
            // clerk.
            cDA.CleanUp();
            cDA = null;
        }
    }


    private void RenderPanel()
    {

        string[] param;
        // Reward entries are separated by '|' and fields by ','. An entry whose first field is "4"
        // carries a clerk id in its second field, so "4,12" builds clerk 12. If several such
        // entries exist, the last one wins.
        foreach (var item in BaseSingle<GameManager>.GetInstance().GameStory.storyVO.reward.Split('|'))
        {
            param = item.Split(',');
            if (param[0] == "4")
            {
                cDA = ClerkFormulaUtility.Create特殊员工Data(int.Parse(param[1]));
            }
        }

        // cDA is used directly from here on, so the reward must contain at least one "4" entry.
        npcUI.SetData(cDA);
        npcUI.SetName(cDA.name);
        abiliryUI.SetData(cDA);

        txt_name.text = cDA.ColorName;

        // The major text comes from the attribute config keyed by the clerk's major type.
        ClerkAttribVO aVO = BaseSingle<ConfigManager>.GetInstance().GetClerkAttribVO(cDA.majorType);
        txt_edu.text = cDA.EduName;
        txt_major.text = aVO.major;

        // The skill list and the no-skill text are mutually exclusive. The list is shown before
        // SetData fills it.
        if (cDA.skills.Count > 0)
        {
            skillUI.ShowUI();
            skillUI.SetData(cDA);
            txt_noSkill.gameObject.SetActive(false);
        }
        else
        {
            skillUI.HideUI();
            txt_noSkill.gameObject.SetActive(true);
        }
    }

}
