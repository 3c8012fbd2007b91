/*
 * Credits screen. InitUI looks up five text fields and a link button that opens a fixed web page
 * through the SDK manager. ShowUI plays the credits music and creates a shared option bar, whose
 * back action hides this screen, only when it is missing. HideUI stops the music and returns the
 * bar through UITools.RecoveryUIEntity, clearing the field so the next ShowUI builds a fresh one.
 */
using UnityEngine;
using UnityEngine.UI;
public class MakerUI : BaseCustomUI
{
    public const string UIName = "MakerUI";
    /// 制作人员名单
    UnityEngine.UI.Text txt_1;//Text
    /// 制作人员名单
    UnityEngine.UI.Text txt_2;//Text
    /// 制作人员名单
    UnityEngine.UI.Text txt_3;//Text
    /// 制作人员名单
    UnityEngine.UI.Text txt_4;//Text
    /// 制作人员名单
    UnityEngine.UI.Text txt_5;//Text

    Button wb;
    CommonOptionBarUI opBarUI;
    public MakerUI(GameObject _assets) : base(_assets)
    {

    }
    protected override void InitUI()
    {
        base.InitUI();
        var panel = transfrom.Find("panel");
        txt_1 = panel.Find("txt_1").GetComponent<Text>();
        txt_2 = panel.Find("txt_2").GetComponent<Text>();
        txt_3 = panel.Find("txt_3").GetComponent<Text>();
        txt_4 = panel.Find("txt_4").GetComponent<Text>();
        txt_5 = panel.Find("txt_5").GetComponent<Text>();
        wb = panel.Find("wb").GetComponent<Button>();
        // The click handler is added once here in InitUI, not in AddListener, so it is not removed
        // on hide.
        wb.onClick.AddListener(()=> {
            BaseSingle<SDKManager>.GetInstance().OpenURL("https://social.example/u/studio");
        });
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        BaseSingle<MusicManager>.GetInstance().PlayBacksound("bgm_15_creaditsTheme", true);
        // The bar is created only when none exists; HideUI nulls it, so each showing gets its own
        // bar.
        if(opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            // Made the last sibling so it draws above the rest of the panel.
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = new Vector2(0, 0);
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetBackHandle(()=> {
                OnBtnBackClickHandle();
            });
        }

    }
    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        BaseSingle<MusicManager>.GetInstance().StopBacksound("bgm_15_creaditsTheme");

        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            // Cleared after recovery so this screen no longer holds the returned entity.
            opBarUI = null;
        }
    }
    #region 按钮事件
    private void OnBtnBackClickHandle()//返回
    {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(MakerUI.UIName);
    }
    #endregion
}
