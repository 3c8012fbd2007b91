/*
 * Store scene. On entry it makes the SceneVO with id 11 the SceneController's current one, shows
 * StoreUI and fades BlackUI out over a quarter second. Exit hides StoreUI.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店(超市)场景
/// </summary>
public class StoreSC: BaseScene
 {
    public const string SceneName = "StoreSC";

    public override void EnterScene ()
     {
        SceneVO sceneVO = BaseSingle<ConfigManager>.GetInstance().GetSceneVO(11);
        BaseSingle<SceneController>.GetInstance().currSceneVO = sceneVO;
        BaseSingle<UIManager>.GetInstance().ShowUI("StoreUI");

        BlackUI.SetDefaultColor(Color.black);
        BlackUI.FadeOut(0.25f);
        // The listener clears all fade listeners, itself included, before hiding BlackUI, so it
        // fires only once.
        BlackUI.OnFadeComplete.AddListener(eda3=>{
            BlackUI.OnFadeComplete.RemoveAllListener();
            BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
        });
    }

    public override void ExitScene ()
     {
        BaseSingle<UIManager>.GetInstance().HideUI("StoreUI");
    }
}
