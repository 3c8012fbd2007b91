/*
 * Shows one honor entry as a single background Image: SetData chooses the sprite and tint from the
 * HonorVO's level and IsGet state, then resizes the image to fit the chosen sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 荣誉系统-单个item
/// </summary>
public class AchievementItemUI : BaseUI
{
    private Image bg;
    public static AchievementItemUI GetNewEntity()
    {
        return UITools.GetUIEntity<AchievementItemUI>("AchievementItemUI");
    }
    public AchievementItemUI(GameObject _assets) :
        base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        bg = gameObject.GetComponent<Image>();
    }

    public void SetData(HonorVO hVO)
    {
        // Level 4 entries always show their own icon, whether obtained or not, and only the tint
        // (white or black) tells whether it has been obtained.
        if (hVO.level == 4)
        {
            bg.sprite = Resources.Load<Sprite>("Image/Honor/" + hVO.icon);
            if (hVO.IsGet)
            {
                bg.color = Color.white;
            }
            else
            {
                bg.color = Color.black;
            }
        }
        else
        {
            if (hVO.IsGet)
            {
                bg.color = Color.white;
                bg.sprite = Resources.Load<Sprite>("Image/Honor/" + hVO.icon);
            }
            else
            {
                // Other levels hide the icon until it is obtained; for example, level 2 not yet
                // obtained loads "Image/Honor/lock2" tinted gray.
                bg.sprite = Resources.Load<Sprite>("Image/Honor/lock" + hVO.level);
                bg.color = Color.gray;
            }
        }

        bg.SetNativeSize();
    }
}
