/*
 * Switches scenes in response to ENTER_SCENE events, whose "name" parameter picks the target.
 * Scene objects are built the first time their name is asked for and then cached, so each name
 * maps to one instance reused across visits. On a change it exits the current scene first, then
 * enters the new one. It shows the fringe HUD only for StoreSC, Street and StationSC.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneController : BaseController<SceneController>
{
    //当前的建筑物
    public SceneVO currSceneVO;

    /// <summary>
    /// Cache of scene objects keyed by the names that GetScene accepts.
    /// </summary>
    private Dictionary<string, BaseScene> sceneDic;
    private BaseScene currScene;



    //----------------------------------------构造方法-----------------------------------------
    public SceneController()
    {
        sceneDic = new Dictionary<string, BaseScene>();

        AddListener();
    }

    //----------------------------------------Add Listener-----------------------------------------
    protected override void AddListener()
    {
        eventMgr.AddListener(EventConst.ENTER_SCENE, new EventDelegate(OnEnterSceneHandle));
    }

    //-----------------------------------------处理消息-----------------------------------------
    private void OnEnterSceneHandle(EventData e)
    {
        string newName = e.GetParameter<string>("name");

        BaseScene newScene = GetScene(newName);
        // Asking for the active scene does nothing. An unknown name gives null: the current scene
        // is exited, currScene becomes null, and the HUD stays as it was.
        if (currScene!=newScene)
        {
            //离开当前场景
            if (currScene!=null)
            {
                currScene.ExitScene();
            }
            currScene = newScene;
            //进入新场景
            if (currScene !=null)
            {
                currScene.EnterScene();
                //进入城市菜单
                if(newName == "StoreSC" || newName == "Street" || newName == "StationSC")
                    UITools.FringeHUI.gameObject.SetActive(true);
                else
                    UITools.FringeHUI.gameObject.SetActive(false);
            }
        }
    }



    /// <summary>
    /// Names outside the switch return null and are not cached, so every later request for them
    /// also returns null.
    /// </summary>
    private BaseScene GetScene(string name)
    {
        BaseScene sc = null;
        if (!sceneDic.TryGetValue(name, out sc))
        {
            switch (name)
            {
                case "City":
                    sc = new CitySC();
                    break;
                case "Street":
                    sc = new StreetSC();
                    break;
                case "StoreSC":
                    sc = new StoreSC();
                    break;
                case "Login":
                    sc = new LoginSC();
                    break;
                case "StationSC":
                    sc = new StationSC();
                    break;
                case "StoreView":
                    sc = new StoreViewSC();
                    break;
                case "StoreOffice":
                    sc = new StoreOfficeSC();
                    break;
            }
            if (sc!=null)
            {
                sceneDic.Add(name, sc);
            }
        }
        return sc;
    }
}
