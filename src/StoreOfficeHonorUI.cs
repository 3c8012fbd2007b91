/*
 * Shows the honor room panel, whose two buttons open the achievement panel and the staff-death
 * panel, plus a back bar created on show and recycled on hide. Going back hides this panel and
 * fades out the black overlay, then hides the overlay once the fade completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficeHonorUI : BaseCustomUI
{
    public const string UIName = "StoreOfficeHonorUI";

    /***参数组件***/
    private Text txt_department; //荣誉室
    private Button btn_Ach; //成就系统
    private Button btn_Dead; //员工死亡
    private CommonOptionBarUI opBarUI;

    /// <summary>
    /// 构造
    /// </summary>
    /// <param name="_assets"></param>
    public StoreOfficeHonorUI(GameObject _assets) : base(_assets)
    {
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        txt_department = GetComponentByChild<Text>("txt_department"); 
        btn_Ach = GetComponentByChild<Button>("btn_Ach");
        btn_Dead = GetComponentByChild<Button>("btn_Dead");
    }

    /// <summary>
    /// 显示
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();

        // A bar is created only when none exists, and HideUI recycles and clears it, so each show
        // owns one bar. Setting it as last sibling draws it above the panel's other children.
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }
    }

    /// <summary>
    /// 添加事件监听
    /// </summary>
    protected override void AddListener()
    {
        // Removing first keeps repeated shows from stacking duplicate button handlers.
        RemoveListener();
        btn_Ach.onClick.AddListener(OnBtnAchClickHandle);
        btn_Dead.onClick.AddListener(OnBtnDeadClickHandle);
    }

    /// <summary>
    /// 移除事件监听
    /// </summary>
    protected override void RemoveListener()
    {
        btn_Ach.onClick.RemoveListener(OnBtnAchClickHandle);
        btn_Dead.onClick.RemoveListener(OnBtnDeadClickHandle);
    }
    private void OnBtnDeadClickHandle()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI("StoreOfficeClerkDeadUI");
    }

    private void OnBtnAchClickHandle()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI("StoreAchievementUI");
    }

    /// <summary>
    /// 点击返回按钮
    /// </summary>
    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        BlackUI.SetDefaultColor(Color.black);
        BlackUI.FadeOut(0.25f);
        BlackUI.OnFadeComplete.AddListener(eda3 =>
        {
            // Clearing every fade listener first keeps this one-shot handler from running again on
            // a later fade.
            BlackUI.OnFadeComplete.RemoveAllListener();
            BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
        });
    }
}
