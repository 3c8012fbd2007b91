using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 顾客反馈经验条: a pooled bar shown over a visitor while a feedback is added. It fills from the
/// old share of the level-up amount to the new one; the visitor polls ComfirmAmount every frame
/// and hands the bar back with Recovery once it answers true.
/// </summary>
public class VisitorExpSliderUI : BaseUI
{
    public static VisitorExpSliderUI GetEntity()
    {
        return UITools.GetUIEntity<VisitorExpSliderUI>("VisitorExpSliderUI");
    }

    public static void Recovery(VisitorExpSliderUI ui)
    {
        UITools.RecoveryUIEntity(ui);
    }

    /// <summary>
    /// True when the new value reaches a full bar, i.e. the visitor levels up.
    /// </summary>
    public bool IsLevelUp;

    private Image img_progress;
    private GameObject img_levelUp;

    private float currValue;
    private float endValue;
    private float holdTime;

    /// <summary>
    /// Fill speed in bar lengths per second, and how long the bar stays once filled.
    /// </summary>
    private const float FillSpeed = 1f;
    private const float HoldTime = 0.5f;

    public VisitorExpSliderUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();
        img_progress = GetComponentByChild<Image>("img_progress");
        img_levelUp = transfrom.Find("img_levelUp").gameObject;
    }

    /// <summary>
    /// Values are shares of the level-up amount (0..1); an end of 1 or more means a level-up.
    /// </summary>
    public void InitExp(float start, float end)
    {
        currValue = Mathf.Clamp01(start);
        endValue = Mathf.Clamp01(end);
        IsLevelUp = end >= 1;
        holdTime = HoldTime;
        img_progress.fillAmount = currValue;
        img_levelUp.SetActive(false);
    }

    /// <summary>
    /// Advances the fill by this frame's game time; true once the bar has reached its end value
    /// and been held there for a moment.
    /// </summary>
    public bool ComfirmAmount()
    {
        if (currValue < endValue)
        {
            currValue = Mathf.Min(currValue + FillSpeed * Time.deltaTime, endValue);
            img_progress.fillAmount = currValue;
            return false;
        }

        if (IsLevelUp)
        {
            img_levelUp.SetActive(true);
        }

        holdTime -= Time.deltaTime;
        return holdTime <= 0;
    }
}
