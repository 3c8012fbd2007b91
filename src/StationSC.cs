/*
 * Shows StationUI on entry and fades BlackUI out over a quarter second, then hides BlackUI and
 * clears its fade listeners when done. Leaving the scene hides StationUI.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 车站场景
/// </summary>
public class StationSC: BaseScene
 {

    public const string SceneName = "StationSC";

    public override void EnterScene ()
     {
        BaseSingle<UIManager>.GetInstance ().ShowUI ("StationUI");

        BlackUI.SetDefaultColor (Color.black);
        BlackUI.FadeOut (0.25f);
        BlackUI.OnFadeComplete.AddListener(eda3 => {
            BlackUI.OnFadeComplete.RemoveAllListener();
            BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
        });
    }

    public override void ExitScene ()
     {
        BaseSingle<UIManager>.GetInstance ().HideUI ("StationUI");
    }
}
