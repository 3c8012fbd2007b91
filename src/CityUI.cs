/*
 * Shows a city panel that only caches its headCon child and registers no listeners.
 */
using UnityEngine;

public class CityUI : BaseUI
{
    public const string UIName = "CityUI";
    private RectTransform headCon;
    public CityUI(GameObject _assets) : base(_assets)
    {
    }
    protected override void InitUI()
    {
        base.InitUI();
        headCon = base.GetComponentByChild<RectTransform>("headCon");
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
    /// Keeps the clear-then-add pattern of the other panels, though both methods are empty.
    /// </summary>
    protected override void AddListener()
    {
        RemoveListener();
    }
    protected override void RemoveListener()
    {
    }
}
