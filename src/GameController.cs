/*
 * Reacts to game-flow events: starting a new game, continuing a saved one, entering a building,
 * going back to the main menu and resetting data. Each handler calls manager singletons and then
 * sends an ENTER_SCENE event whose "name" parameter picks the scene for the scene controller.
 * Screen transitions use BlackUI fades, and every completion callback clears all OnFadeComplete
 * listeners so that it fires once. Listeners are registered in the constructor, so an instance
 * must exist before these events are sent.
 */
using UnityEngine;

/// <summary>
/// 游戏基本数据控制器
/// </summary>
public class GameController : BaseController<GameController>
{
    //----------------------------------------构造方法-----------------------------------------
    public GameController()
    {
        AddListener();
    }



    //----------------------------------------Add Listener-----------------------------------------
    protected override void AddListener()
    {
        //start new game
        eventMgr.AddListener("START_NEW_GAME", new EventDelegate(OnStartNewGamehandle));
        //continue game
        eventMgr.AddListener("CONTINUE_GAME", new EventDelegate(OnContinueGameHandle));
        //进入建筑物
        eventMgr.AddListener("ENTER_BUILDING", new EventDelegate(OnEnterBuildingHandle));
        //回到主菜单
        eventMgr.AddListener("STOP_GAME_BACK_MAINMENU", new EventDelegate(OnStopGameBackMainMenuHandle));
        // Like the registrations above, this listens by string literal, so it must stay equal to
        // the matching EventConst value that senders use.
        eventMgr.AddListener("INIT_GAME_DATA", new EventDelegate(OnInitGameDataHandle));


    }


    //-----------------------------------------处理消息-----------------------------------------
    private void OnInitGameDataHandle(EventData e)
    {
        BaseSingle<GameDataManager>.GetInstance().CleanAndInitGameData();
        BaseSingle<GlobalDataManager>.GetInstance().CleanAndInitGlobalData();
    }

    //回到主菜单
    private void OnStopGameBackMainMenuHandle(EventData e)
    {
        //初始化游戏系统
        eventMgr.Send("INIT_GAME_FUNCTION_BUFFER");
        // Clearing the function buffer first drops queued functions and stops its runner, so none
        // of them runs during data cleanup.
        eventMgr.Send("CLEAN_GAME_DATA");
        BaseSingle<NoviceManager>.GetInstance().UnRegisterStoreGuide();
        BaseSingle<GameManager>.GetInstance().OverGame();
        BaseSingle<UIManager>.GetInstance().HideAllUI();
        // Once all UI is hidden, a forced collection followed by UnloadUnusedAssets lets Unity
        // free assets the ended game no longer references.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        //进入登录场景
        EventData evt = new EventData(EventConst.ENTER_SCENE);
        evt.SetParameter<string>("name", "Login");
        evt.Send();
        evt.CleanUp();
    }

    private void OnStartNewGamehandle(EventData e)
    {
        BaseSingle<GameManager>.GetInstance().StartNewGame(e);

        // Set before the City scene is requested, so the flag is already in place when that scene
        // is entered.
        CitySC.IsNewGame = true;
        //进入城市场景
        EventData evt = new EventData(EventConst.ENTER_SCENE);
        evt.SetParameter<string>("name", "City");
        evt.Send();
        evt.CleanUp();

        //转场
        BlackUI.SetDefaultColor(Color.black);
        // Fades the black overlay out over half a second, then hides BlackUI.
        BlackUI.FadeOut(0.5f);
        BlackUI.OnFadeComplete.AddListener((EventData eda3) =>
        {
            BlackUI.OnFadeComplete.RemoveAllListener();
            BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
        });
    }

    private void OnContinueGameHandle(EventData e)
    {
        // The save slot comes from the event's "index" parameter and goes straight to LoadGame.
        int index = e.GetParameter<int>("index");
        BaseSingle<GameManager>.GetInstance().LoadGame(index);

        // The scene switch and store setup wait until this one-second fade has completed.
        BlackUI.FadeIn(1f);
        BlackUI.OnFadeComplete.AddListener((EventData e2) =>
          {
              BlackUI.OnFadeComplete.RemoveAllListener();
              BaseSingle<UIManager>.GetInstance().ShowUI("MainUI", UITools.TipsLayer);

              EventData evtd = new EventData(EventConst.ENTER_SCENE);
              evtd.SetParameter<string>("name", "StoreSC");
              evtd.Send();
              evtd.CleanUp();
              (BaseSingle<UIManager>.GetInstance().GetUIByName("StoreUI") as StoreUI).InitStoreData();
              (BaseSingle<UIManager>.GetInstance().GetUIByName("StoreUI") as StoreUI).ContinueStore();

              // All listeners were cleared at the top of this callback, so the new listener below
              // survives; registering it before that RemoveAllListener call would erase it.
              BlackUI.SetDefaultColor(Color.black);
              BlackUI.FadeOut(3f);
              BlackUI.OnFadeComplete.AddListener((EventData eda4) =>
              {
                  BlackUI.OnFadeComplete.RemoveAllListener();
                  BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
              });
          });
    }

    private void OnEnterBuildingHandle(EventData e)
    {
        // Picks the target from the current SceneVO type: 1 gives StoreSC, 5 gives StationSC, and
        // any other value gives Street.
        SceneVO svo = BaseSingle<SceneController>.GetInstance().currSceneVO;
        string enterName = "";
        switch (svo.type)
        {
            case 1:
                enterName = "StoreSC";
                break;
            case 5: //车站
                enterName = "StationSC";
                break;
            default:
                enterName = "Street";
                break;
        }
        if (enterName != "")
        {
            EventData evt = new EventData(EventConst.ENTER_SCENE);
            evt.SetParameter<string>("name", enterName);
            evt.Send();
        }
    }
}
