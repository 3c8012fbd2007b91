/*
 * Shows one region entry on the PR map: a selection highlight, the region name, an icon and an
 * info line. SetData looks up the region config for advDA.RegionId, colours the name and loads the
 * icon "Image/Icon/region" plus the region id. The info line shows the Get发现潜在客户机率 percentage
 * while the entry still has unfound visitors; otherwise it shows text "23_55". HideUI drops the
 * data reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficePRRegionMapItemUI : BaseCustomUI
{
    GameObject img_select;

    Image img_icon;

    Text txt_name;

    Text txt_info;

    public Button btn;

    public StoreOfficeAdvData advDA;


    public StoreOfficePRRegionMapItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        img_select = transfrom.Find("img_select").gameObject;

        txt_name = transfrom.Find("txt_name").GetComponent<Text>();

        // The icon is a child of the name label, not of the item root.
        img_icon = txt_name.transform.Find("img_icon").GetComponent<Image>();

        txt_info = transfrom.Find("txt_info").GetComponent<Text>();

        // Public so the owning region panel can attach click listeners.
        btn = gameObject.GetComponent<Button>();
    }

    public override void HideUI()
    {
        base.HideUI();
        advDA = null;
    }

    public void SetData(StoreOfficeAdvData _advDA, ClerkData mgrCDA)
    {
        advDA = _advDA;

        RegionVO regionVO = BaseSingle<ConfigManager>.GetInstance().GetRegionVO(advDA.RegionId);
        txt_name.text = "<color=#ffcc00>" + regionVO.name + "</color>";

        img_icon.sprite = Resources.Load<Sprite>("Image/Icon/region" + regionVO.id);
        if(advDA.GetUnFindVisitorList().Count > 0)
        {
            txt_info.text = configMgr.gameTextDic["23_38"] + ":" + ClerkFormulaUtility.Get发现潜在客户机率(mgrCDA, advDA) + "%";
        }
        else
        {
            txt_info.text = configMgr.gameTextDic["23_55"];
        }

    }

    public void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }
}
