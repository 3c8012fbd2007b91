/*
 * Office screen with one exit button, which plays the click sound and sends an ENTER_SCENE event
 * with name StoreSC.
 */
using UnityEngine;
using UnityEngine.UI;


public class StoreOfficeUI : BaseUI
{
    public const string UIName = "StoreOfficeUI";

    Button btn_out;

    public StoreOfficeUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        btn_out = GetComponentByChild<Button>("btn_out");

    }
  

    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();
    }



    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();
    }

    /// <summary>
    /// Removing the handler first keeps it registered only once, even if AddListener runs again.
    /// </summary>
    protected override void  AddListener()
    {
        // 移除监听
        RemoveListener();
        // 点击监听
        this.btn_out.onClick.AddListener(this.OnBtnBackClickHandle);
    }

    protected override void RemoveListener()
    {
        this.btn_out.onClick.RemoveListener(this.OnBtnBackClickHandle);
    }

    // 退出事件
    void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        EventData ed = new EventData("ENTER_SCENE");
        ed.SetParameter("name", "StoreSC");
        ed.Send();
    }

}
