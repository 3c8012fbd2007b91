/*
 * Renders one clerk entry. InitUI finds the name, education and description texts and attaches a
 * pooled NpcHeadItemUI, and SetData fills them from a ClerkSPInfoVO: real data when the
 * illustration switch is on or the clerk is collected, grey placeholders otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameIllustrationsClerkItemUI : GameIllustrationsListItemUI
{
    private NpcHeadItemUI npcUI;
    private Text txt_name;
    private Text txt_edu;
    private Text txt_desc;

    public GameIllustrationsClerkItemUI(GameObject _assets) : base(_assets)
    {

    }
    protected override void InitUI()
    {
        base.InitUI();
        RectTransform info = GetComponentByChild<RectTransform>("info");
        txt_name = UIUtility.GetComponentByChild<Text>(info, "txt_name");
        txt_edu = UIUtility.GetComponentByChild<Text>(info, "txt_edu");
        txt_desc = info.Find("desc").Find("txt_content").GetComponent<Text>();

        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.SetParent(transfrom.Find("NpcHeadItemUI"));
        npcUI.transfrom.anchoredPosition = Vector2.zero;
    }

    public override void SetData(BaseVO vo)
    {
        ClerkSPInfoVO uVO = vo as ClerkSPInfoVO;
        npcUI.SetData(uVO);
        if (GameConst.IsOpenIll || GlobalDataManager.GetInstance().HasClerkIllustrations(uVO.id))
        {
            txt_name.text = "<color=#ff0000>" + uVO.name + "</color>";
            ClerkAttribVO attrib = ConfigManager.GetInstance().GetClerkAttribVO(uVO.defaultMajor);
            // Joins the education name looked up by defaultEdu and the major from the
            // ClerkAttribVO for defaultMajor, separated by two spaces.
            txt_edu.text = ConfigManager.GetInstance().clerkEduDic[uVO.defaultEdu].name + "  " + attrib.major;
            txt_desc.text = uVO.desc;

            npcUI.Enable = true;
        }
        else
        {
            txt_name.text = "<color=#aaaaaa>???</color>";
            txt_edu.text = "<color=#aaaaaa>???</color>";
            // Hidden clerks show their unlockDesc in grey in place of the description, not a plain
            // "???".
            txt_desc.text = "<color=#aaaaaa>" + uVO.unlockDesc + "</color>";
            npcUI.Enable = false;
        }
    }
}
