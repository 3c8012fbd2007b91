/*
 * Renders one floor theme entry from a FloorThemeVO. Revealed themes get their own frame sprite,
 * floor image and effect text, with materials cleared. Hidden ones get the frame sprite named 0
 * and their own floor image, with the DefaultGray material on both.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameIllustrationsThemeItemUI : GameIllustrationsListItemUI
{
    private Image themeFrame;
    private Text txt_themeName;

    private Image img_floorSkin;
    private Text txt_effect;

    public GameIllustrationsThemeItemUI(GameObject _assets) : base(_assets)
    {

    }
    protected override void InitUI()
    {
        base.InitUI();
        themeFrame = transfrom.Find("themeFrame").GetComponent<Image>();
        txt_themeName = themeFrame.transform.Find("txt_themeName").GetComponent<Text>();

        img_floorSkin = transfrom.Find("themeSkin").Find("img_floorSkin").GetComponent<Image>();
        txt_effect = transfrom.Find("themeInfo").Find("txt_effect").GetComponent<Text>();
    }

    public override void SetData(BaseVO vo)
    {
        FloorThemeVO uVO = vo as FloorThemeVO;
        
        if (GameConst.IsOpenIll || GlobalDataManager.GetInstance().HasFloorThemeIllustrations(uVO.id))
        {
            // Theme id 999 shows an empty name instead of its coloured name.
            if (uVO.id == 999)
            {
                txt_themeName.text = "";
            }
            else
            {
                txt_themeName.text = "<color=#ffcc00>" + uVO.name + "</color>";
            }
            themeFrame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/" + uVO.assets);
            // Clearing the material undoes the grey applied when this reused entity last rendered
            // a hidden theme.
            themeFrame.material = null;

            img_floorSkin.sprite = Resources.Load<Sprite>("Image/ThemeFloorView/floor/" + uVO.assets);
            img_floorSkin.material = null;
            txt_effect.text = configMgr.gameTextDic["24_6"]+ "：<color=#ffcc00>"+uVO.effText+"</color>";
        }
        else
        {
            txt_themeName.text = "<color=#aaaaaa>???</color>";
            themeFrame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/0");
            themeFrame.material = AssetsManager.DefaultGray;
            // The hidden floor image still uses the theme's own asset, only greyed.
            img_floorSkin.sprite = Resources.Load<Sprite>("Image/ThemeFloorView/floor/" + uVO.assets);
            img_floorSkin.material = AssetsManager.DefaultGray;
            txt_effect.text = configMgr.gameTextDic["24_6"] + "：<color=#aaaaaa>???</color>";
        }


    }
}
