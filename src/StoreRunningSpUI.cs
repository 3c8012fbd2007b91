/*
 * Lets the player pick the game speed with three buttons that set Unity's Time.timeScale to 1, 2
 * or 4, and keeps the button for the active speed disabled. ShowUI attaches the click handlers and
 * syncs the buttons with the current time scale, and HideUI detaches the handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class StoreRunningSpUI : BaseUI
{
    Button btn_1x;
    Button btn_3x;
    Button btn_6x;

    public StoreRunningSpUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        btn_1x = GetComponentByChild<Button>("btn_1x");
        btn_3x = GetComponentByChild<Button>("btn_3x");
        btn_6x = GetComponentByChild<Button>("btn_6x");
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        RenderSpeed();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener()
    {
        // Removing first prevents double registration if ShowUI runs twice.
        RemoveListener();
        btn_1x.onClick.AddListener(OnBtn1xClickHandle);
        btn_3x.onClick.AddListener(OnBtn3xClickHandle);
        btn_6x.onClick.AddListener(OnBtn6xClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_1x.onClick.RemoveListener(OnBtn1xClickHandle);
        btn_3x.onClick.RemoveListener(OnBtn3xClickHandle);
        btn_6x.onClick.RemoveListener(OnBtn6xClickHandle);
    }

    void OnBtn1xClickHandle()
    {
        // Each handler sets the time scale and then re-renders, so the chosen button becomes
        // non-interactable.
        Time.timeScale = 1;
        RenderSpeed();
    }

    void OnBtn3xClickHandle()
    {
        Time.timeScale = 2;
        RenderSpeed();
    }

    void OnBtn6xClickHandle()
    {
        Time.timeScale = 4;
        RenderSpeed();
    }

    void RenderSpeed()
    {
        // The comparison is exact, so only a time scale of exactly 2 or 4 matches; any other
        // value, including 1, disables btn_1x instead.
        if (Math.Abs(Time.timeScale - 2f) <= 0)
        {
            btn_1x.interactable = true;
            btn_3x.interactable = false;
            btn_6x.interactable = true;
        }
        else if (Math.Abs(Time.timeScale - 4f) <= 0)
        {
            btn_1x.interactable = true;
            btn_3x.interactable = true;
            btn_6x.interactable = false;
        }
        else
        {
            btn_1x.interactable = false;
            btn_3x.interactable = true;
            btn_6x.interactable = true;
        }
    }

}
