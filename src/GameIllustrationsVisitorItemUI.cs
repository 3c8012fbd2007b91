/*
 * Fills one visitor entry in the list view. It shows the visitor's name, region, type, description
 * and head when the visitor is unlocked, or when GameConst.IsOpenIll is set, and grey "???"
 * placeholders with a disabled head otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameIllustrationsVisitorItemUI : GameIllustrationsListItemUI
{
    NpcHeadItemUI npcUI;

    Text txt_name;
    Text txt_type;
    Text txt_region;
    Text txt_desc;

    Text txt_1;
    Text txt_2;

    public GameIllustrationsVisitorItemUI(GameObject _assets) : base(_assets)
    {
    }

    #region →合成方法
    protected override void InitUI()
    {
        base.InitUI();

        RectTransform _info = GetComponentByChild<RectTransform>("info");

        txt_name = _info.GetComponentByChild<Text>("txt_name");

        txt_type = _info.GetComponentByChild<Text>("txt_type");
        // txt_1 and txt_2 are fixed caption labels nested under the region and type values. Only
        // RenderUIText sets them.
        txt_2 = txt_type.transform.Find("txt_2").GetComponent<Text>();

        txt_region = _info.GetComponentByChild<Text>("txt_region");
        txt_1 = txt_region.transform.Find("txt_1").GetComponent<Text>();

        txt_desc = _info.transform.Find("desc").Find("txt_content").GetComponent<Text>();

        // Each item owns its own head UI, placed in the "NpcHeadItemUI" slot of its own prefab.
        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.SetParent(transfrom.Find("NpcHeadItemUI"));
        npcUI.transfrom.anchoredPosition = Vector2.zero;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["14_12"];
        txt_2.text = configMgr.gameTextDic["14_13"];
    }

    public override void SetData(BaseVO vo)
    {
        VisitorVO _vo = vo as VisitorVO;

        // The head gets the data in both branches. Only its Enable state differs with the unlock
        // check.
        npcUI.SetData(_vo);

        if (GameConst.IsOpenIll || BaseSingle<GlobalDataManager>.GetInstance().HasVisitorIllustrations(_vo.id))
        {
            txt_name.text = _vo.ColorName;
            txt_region.text = "<color=#00ff00>" + _vo.RegionName + "</color>";
            txt_type.text = "<color=#00ff00>" + _vo.VisitorTypeName + "</color>";
            txt_desc.text = _vo.desc;
            npcUI.Enable = true;
        }
        else
        {
            txt_name.text = "<color=#aaaaaa>???</color>";
            txt_region.text = "<color=#aaaaaa>???</color>";
            txt_type.text = "<color=#aaaaaa>???</color>";
            txt_desc.text = "<color=#aaaaaa>???</color>";
            npcUI.Enable = false;
        }
    }
    #endregion
}
