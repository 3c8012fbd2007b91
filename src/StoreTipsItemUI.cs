/*
 * One pooled tip row: instances come from and return to the UI pool by name, and each is sized to
 * its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreTipsItemUI : BaseUI
{
    private Text txt;
    /// <summary>
    /// Seconds left on screen; StoreTipsUI counts this down and recycles the row at zero.
    /// </summary>
    public float endTime;
    public Vector2 tarPos;

    public static StoreTipsItemUI GetNewEntity()
    {
        return UITools.GetUIEntity<StoreTipsItemUI>("StoreTipsItemUI");
    }

    public static void RecoveryEntity(StoreTipsItemUI item)
    {
        UITools.RecoveryUIEntity(item);
    }

    public StoreTipsItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt = GetComponentByChild<Text>("txt");
    }

    public void SetTipsString(string str)
    {
        txt.text = str;
        // The width is the text's preferred width plus 65, and the height is fixed at 55.
        transfrom.sizeDelta = new Vector2(txt.preferredWidth + 65, 55);
    }
}
