/*
 * Holds two mode descriptions, each under its own child (mode1, mode2) with a title and an info
 * Text. InitUI only caches those four labels, and RenderUIText adds nothing beyond the base call.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeInfoUI : BaseCustomUI
{
    public const string UIName = "GameModeInfoUI";

    /// UI相关 Start
    private Text txt_title1;
    private Text txt_info1;
    private Text txt_title2;
    private Text txt_info2;
    /// UI相关 End

    /// <summary>
    /// 初始化
    /// </summary>
    public GameModeInfoUI (GameObject _assets) :base(_assets)
    {
    }

    /// <summary>
    /// 界面初始化
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        Transform _con = transfrom.Find("mode1");
        txt_title1 = _con.Find("txt_title1").GetComponent<Text>();
        txt_info1 = _con.Find("txt_info1").GetComponent<Text>();
        // _con is reused for the second container, so the lookups below search under mode2.
        _con = transfrom.Find("mode2");
        txt_title2 = _con.Find("txt_title2").GetComponent<Text>();
        txt_info2 = _con.Find("txt_info2").GetComponent<Text>();
    }
    protected override void RenderUIText()
    {
        base.RenderUIText();
    }
}
