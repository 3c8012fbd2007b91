/*
 * A single shared tooltip panel for a clerk skill, created from its prefab on first access to
 * Instance. It shows the skill's coloured name and description, and its caption is set in
 * RenderUIText. Hiding moves it to the pool layer rather than destroying it.
 */
using UnityEngine;

using UnityEngine.UI;



public class PanelTipsClerkSkillsUI : BaseCustomUI

{

    private static PanelTipsClerkSkillsUI _Instance;

    private Text txt_name;

    private Text txt_desc;

    private Text txt_type;



    public static PanelTipsClerkSkillsUI Instance

    {

        get

        {

            if (_Instance == null)

            {

                _Instance = new PanelTipsClerkSkillsUI(GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/PanelTipsClerkSkillsUI")));

                // Placed on the pop layer only when first created.
                _Instance.SetParent(UITools.PopLayer);

            }

            return _Instance;

        }

    }



    public PanelTipsClerkSkillsUI(GameObject _assets) : base(_assets)

    {

    }



    protected override void InitUI()

    {

        base.InitUI();



        txt_name = transfrom.Find("txt_name").GetComponent<Text>();

        txt_desc = transfrom.Find("info").Find("txt_desc").GetComponent<Text>();

        txt_type = transfrom.Find("label").Find("txt_type").GetComponent<Text>();

    }



    protected override void RenderUIText()

    {

        base.RenderUIText();



        txt_type.text = configMgr.gameTextDic["18_9"];

    }



    public override void HideUI()

    {

        base.HideUI();



        // The panel is kept for reuse on the pool layer, not destroyed.
        SetParent(UITools.PoolLayer);

    }



    public void SetData(ClerkSkillsVO cpVO)

    {

        // Only the name and description change; the caption text stays as RenderUIText set it.
        txt_name.text = cpVO.ColorName;

        txt_desc.text = cpVO.desc;

    }
}
