/*
 * A speech bubble whose text child can be sized to its content, with the bubble grown around it by
 * fixed margins.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 对话气泡：子对象 "Text" 显示文字。
/// SetTalkString(str) 只换文字；SetTalkString(str, w, h) 换文字后把气泡调成文字大小加左右各 w、上下各 h 的边距。
/// </summary>
public class TalkUI : BaseUI
{
    public static TalkUI GetNewEntity()
    {
        return UITools.GetUIEntity<TalkUI>("TalkUI");
    }

    private Text txt;

    public TalkUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt = GetComponentByChild<Text>("Text");
    }

    public void SetTalkString(string str)
    {
        txt.text = str;
    }

    public void SetTalkString(string str, int w, int h)
    {
        txt.text = str;
        Vector2 size = new Vector2(txt.preferredWidth, txt.preferredHeight);
        // The text rect is set to its preferred size first, then the bubble adds both margins:
        // text of 120 by 40 with w 10 and h 6 gives 140 by 52.
        txt.rectTransform.sizeDelta = size;
        size.x += w * 2;
        size.y += h * 2;
        transfrom.sizeDelta = size;
    }
}
