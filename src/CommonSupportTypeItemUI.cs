/*
 * Binds the three widgets of one audience type row (a score text, a progress bar and a feedback
 * text) as public fields that the owning panel writes directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 通用的支持观众类型Item组件
/// </summary>
public class CommonSupportTypeItemUI : BaseUI
{
    public CommonSupportTypeItemUI(GameObject _assets) : base(_assets) { }

    public Text txt_score;//分数文本
    public Image img_progress;//进度条
    public Text txt_feedback;//反馈值文本
    protected override void InitUI()
    {
        base.InitUI();

        txt_score = GetComponentByChild<Text>("txt_score");
        img_progress = GetComponentByChild<Image>("img_progress");
        txt_feedback = GetComponentByChild<Text>("txt_feedback");
    }
}
