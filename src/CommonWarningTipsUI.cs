/*
 * Shows a single warning message: InitUI binds the child Text object named Text, and SetStrig
 * replaces its contents with the given string.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonWarningTipsUI : BaseUI
{
    #region 实例对象，初始化
    public static CommonWarningTipsUI GetNewEntity()
    {
        return UITools.GetUIEntity<CommonWarningTipsUI>("CommonWarningTipsUI");
    }

    public CommonWarningTipsUI(GameObject _assets) : base(_assets) { }
    #endregion

    private Text txt;

    protected override void InitUI()
    {
        base.InitUI();
        txt = transfrom.Find("Text").GetComponent<Text>();
    }

    public void SetStrig(string str)
    {
        txt.text = str;
    }
}
