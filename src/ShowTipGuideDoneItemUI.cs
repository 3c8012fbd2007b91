/*
 * Wraps one instantiated copy of the ShowTipGuideDoneItemUI prefab as a single line in the guide
 * completion list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShowTipGuideDoneItemUI : BaseUI
{
    /// <summary>
    /// Public so the owning list can write its line directly.
    /// </summary>
    public Text txt_content;

    public static ShowTipGuideDoneItemUI GetNewEntity()
    {
        return new ShowTipGuideDoneItemUI(UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/ShowTipGuideDoneItemUI")));
    }

    public ShowTipGuideDoneItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        txt_content = GetComponentByChild<Text>("txt_content");
    }
}
