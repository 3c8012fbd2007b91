/*
 * Shows a project's goal in one of two layouts. SetData writes the target line, then uses the
 * sales layout for ProjectType.销售目标 and the theme layout for any other type, switching the two
 * roots. In the sales layout, each condition entry (prop id to required sale count) fills one of
 * the prebuilt ProjectSellPropsItem rows in order, and the leftover rows are hidden. The theme
 * layout reads only the first condition entry. InitUI must run before SetData because it builds
 * the rows and finds the widgets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProjectTaskInfoUI : BaseCustomUI
{
    private Text txt_taskTarget;
    #region 销售项目
    private GameObject sellProject;
    private List<ProjectSellPropsItem> sellPropsItemList;
    #endregion
    #region 主题项目
    private GameObject themeProject;
    private Image img_themeFrame;
    private Text txt_themeName;
    private Text txt_effect;
    private Text txt_done;
    #endregion
    private ProjectInfoVO piVO;
    public ProjectTaskInfoUI(GameObject _assets) : base(_assets)
    {
    }
    protected override void InitUI()
    {
        base.InitUI();
        txt_taskTarget = GetComponentByChild<Text>("txt_taskTarget");

        RectTransform rt = GetComponentByChild<RectTransform>("sellProject");
        sellProject = rt.gameObject;
        sellPropsItemList = new List<ProjectSellPropsItem>();
        // The row count is fixed at three, from the children sellPropsItem1 to sellPropsItem3.
        // RenderSellProject indexes this list by the position of each condition entry.
        for (int i = 1; i <= 3; i++)
        {
            sellPropsItemList.Add(new ProjectSellPropsItem(rt.Find("sellPropsItem" + i).gameObject));
        }

        rt = GetComponentByChild<RectTransform>("themeProject");
        themeProject = rt.gameObject;
        img_themeFrame = rt.GetComponentByChild<Image>("img_themeFrame");
        txt_themeName = rt.GetComponentByChild<Text>("txt_themeName");
        txt_effect = rt.GetComponentByChild<Text>("txt_effect");
        txt_done = rt.GetComponentByChild<Text>("txt_done");
    }

    public override void HideUI()
    {
        base.HideUI();
        piVO = null;
    }

    public void SetData(ProjectInfoVO _piVO)
    {
        piVO = _piVO;
        // A localized label from gameTextDic is put before the project's own target text.
        txt_taskTarget.text = configMgr.gameTextDic["20_58"] + piVO.targetText;

        if (piVO.type == ProjectType.销售目标)
        {
            sellProject.SetActive(true);
            themeProject.SetActive(false);
            RenderSellProject();
        }
        else
        {
            sellProject.SetActive(false);
            themeProject.SetActive(true);
            RenderThemeProject();
        }
    }

    private void RenderSellProject()
    {
        var gameManager = BaseSingle<GameManager>.GetInstance();
        StorePropsInfoData spiDA;
        Dictionary<int, int> dic = piVO.condition;
        // i counts the rows filled so far. The second loop hides rows i to the end, so two
        // conditions fill rows 0 and 1 and hide row 2.
        int i = 0;
        foreach (int key in dic.Keys)
        {
            spiDA = gameManager.GetStorePropsInfoData(key);
            ProjectSellPropsItem item = sellPropsItemList[i];
            // Data is assigned before ShowUI, so the row's click handler already has a
            // StorePropsInfoData when it goes live.
            item.SetData(spiDA, dic[key]);
            item.ShowUI();
            i++;
        }
        for (int j = i; j < sellPropsItemList.Count; j++)
        {
            sellPropsItemList[j].HideUI();
        }
    }

    private void RenderThemeProject()
    {
        Dictionary<int, int> dic = piVO.condition;
        // Because of the break below, only the first key in dictionary enumeration order is shown,
        // even when the condition holds several themes.
        foreach (int key in dic.Keys)
        {
            FloorThemeVO tVO = BaseSingle<ConfigManager>.GetInstance().GetFloorThemeVO(key);
            img_themeFrame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/" + tVO.assets);
            txt_themeName.text = "<color=#ffffff>" + tVO.name + "</color>";
            txt_effect.text = tVO.effText;
            int count = BaseSingle<MyStoreManager>.GetInstance().GetFloorThemeReachCount(key);
            // The reached count turns green when it meets the requirement and red otherwise. For
            // example, 2 reached of 3 required gives a red "2/3".
            if (count >= dic[key])
            {
                txt_done.text = configMgr.gameTextDic["20_59"] + "<color=#00ff00>" + count + "</color>/" + dic[key];
            }
            else
            {
                txt_done.text = configMgr.gameTextDic["20_59"] + "<color=#ff0000>" + count + "</color>/" + dic[key];
            }
            break;
        }
    }
}
