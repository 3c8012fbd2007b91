/*
 * Shows one guide line of text. The line width is fitted to the text, and a strike line underneath
 * appears when the step is completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideItemUI : BaseUI
{
    private Text txt_content;
    private GameObject slot;
    private RectTransform img_line;

    static public GuideItemUI GetNewEntity()
    {
        GameObject assets = Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/GuideItemUI"));
        return new GuideItemUI(assets);
    }

    public GuideItemUI(GameObject _assets) : base(_assets)
    {
    }

    #region →合成方法

    protected override void InitUI()
    {
        base.InitUI();

        txt_content = GetComponentByChild<Text>("txt_content");

        RectTransform _slot = GetComponentByChild<RectTransform>("slot");
        slot = _slot.gameObject;

        img_line = _slot.GetComponentByChild<RectTransform>("img_line");

    }

    public void SetContent(string str)
    {
        txt_content.text = str;

        // The text box is widened to the text's preferred width plus 10. The line is 3 high and
        // 80% of that width. Example: a preferred width of 190 gives a 200-wide box and a 160 by 3
        // line.
        Vector2 size = txt_content.rectTransform.sizeDelta;
        size.x = txt_content.preferredWidth+10;
        txt_content.rectTransform.sizeDelta = size;

        size.y = 3;
        size.x *= 0.8f;
        img_line.sizeDelta = size;
    }

    public void SetComplete(bool boo)
    {
        // Completed steps turn grey and show the slot that holds the line. Open steps are green
        // with the slot hidden.
        if (boo)
        {
            txt_content.color = Color.gray;
            slot.SetActive(true);
        }
        else
        {
            txt_content.color = Color.green;
            slot.SetActive(false);
        }
    }

    public float GetWidth()
    {
        // The result depends on SetContent having sized the line. Using the example above, it
        // returns 160 + 60 = 220.
        return img_line.sizeDelta.x + 60;
    }
    #endregion
}
