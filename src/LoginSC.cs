/*
 * Runs the login scene. The constructor instantiates the Login prefab once, keeps it hidden, and
 * collects its SpriteReelAmination, TramEntity and BridEntity objects and the train animator.
 * EnterScene shows the prefab, starts all of those objects, shows LoginUI, fades BlackUI out and
 * listens for LOGIN_NEW_GAME. ExitScene undoes each of those steps. When LOGIN_NEW_GAME arrives,
 * OnLoginNewGameHandle reads the chosen mode and its options and starts one of two StartGame
 * coroutines; in story mode this happens only after the player dismisses an intro panel. Each
 * coroutine drives the train off to the right, fades BlackUI in, and then sends START_NEW_GAME
 * carrying the same options.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

//场景_启动界面
public class LoginSC : BaseScene
 {
    public const string SceneName = "Login";

    GameObject assets;
    Transform skyLayer;
    Animator ani_train;

    /// <summary>
    /// Orthographic size that EnterScene gives the main camera, which is half the visible height in
    /// world units.
    /// </summary>
    float ozY = 6.4f;

    /// <summary>
    /// EnterScene starts everything in these lists and ExitScene stops it, so an entry added in the
    /// constructor needs no other wiring.
    /// </summary>
    List<TramEntity> tramList;
    List<BridEntity> bridList;
    List<SpriteReelAmination> reelList;

    public LoginSC()
    {
        // The prefab is instantiated once for each scene object and stays inactive until
        // EnterScene. Every child named by the Find calls below must exist in it, or the
        // constructor fails on use.
        assets = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Login"));
        assets.SetActive(false);
        ani_train = assets.transform.Find("ani_train").GetComponent<Animator>();
        skyLayer = assets.transform.Find("skyLayer");
        reelList = new List<SpriteReelAmination>();
        // Each reel wraps one named child of the prefab with its own pair of values. All first
        // values are negative, and layer1 is the only entry with a nonzero second value.
        reelList.Add(new SpriteReelAmination(assets.transform.Find("bgLayer0"),-0.4f,0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("bgLayer1"),-0.3f,0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("bgLayer2"),-0.2f,0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("bgLayer3"),-0.1f,0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("bgLayer4"),-0.1f,0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("bgLayer5"),-0.1f,0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("1"), -0.9f, 0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("2"), -0.7f, 0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("3"), -0.5f, 0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("9"),-1,0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("8"),-1,0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("4"),-1.5f,0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("7"), -1.3f, 0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("10"), -1.1f, 0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("layer1"), -2f, -0.001f));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("layer2"), -5f, 0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("layer3"), -4f, 0));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("layer4"), -6f, 0));

        tramList = new List<TramEntity>();
        tramList.Add(new TramEntity(assets.transform.Find("tram1"), 16));
        tramList.Add(new TramEntity(assets.transform.Find("tram2"), 16));

        bridList = new List<BridEntity>();
        bridList.Add(new BridEntity(assets.transform.Find("brid1"), 16));
        bridList.Add(new BridEntity(assets.transform.Find("brid2"), 16));

        // Stretches the sky horizontally to the screen's aspect ratio and keeps its y scale. With
        // y = 1 on a 1920x1080 screen, x becomes 1920/1080 ≈ 1.78.
        Vector2 vec2 = skyLayer.localScale;
        vec2.x = vec2.y * Screen.width / Screen.height;
        skyLayer.localScale = vec2;
    }

    public override void EnterScene()
     {
        assets.SetActive(true);
        // The camera size and position are reset on every entry, because StoreOfficeSC pans and
        // resizes the same main camera.
        Camera.main.orthographicSize = ozY;
        Camera.main.transform.position = new Vector3(0, 0, -10);
        foreach (var reel in reelList)
        {
            reel.Play();
        }
        foreach (var entity in tramList)
        {
            entity.EnterCity();
        }
        foreach (var entity in bridList)
        {
            entity.EnterCity();
        }

        ani_train.enabled = true;
        ani_train.Play("ani_login");

        BaseSingle<UIManager>.GetInstance().ShowUI("LoginUI");

        // Fades BlackUI out over two seconds. The completion listener hides BlackUI and clears
        // every OnFadeComplete listener, itself included, so it runs once and does not pile up on
        // later fades.
        BlackUI.SetDefaultColor (Color.black);
        BlackUI.FadeOut(2f);
        BlackUI.OnFadeComplete.AddListener(eventData => {
            BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
            BlackUI.OnFadeComplete.RemoveAllListener();
        });
        // Registered here and removed in ExitScene with the same method reference, which keeps the
        // pair balanced across visits.
        BaseSingle<EventManager>.GetInstance().AddListener("LOGIN_NEW_GAME", OnLoginNewGameHandle);
        BaseSingle<MusicManager>.GetInstance().PlayFadeBacksound("bgm_04_miniGameTheme", true);
    }

    public override void ExitScene()
     {
        assets.SetActive(false);
        BaseSingle<UIManager>.GetInstance().HideUI("LoginUI");
        foreach (var reel in reelList)
        {
            reel.Stop();
        }
        foreach (var entity in tramList)
        {
            entity.ExitCity();
        }
        foreach (var entity in bridList)
        {
            entity.ExitCity();
        }
        BaseSingle<EventManager>.GetInstance().RemoveListener("LOGIN_NEW_GAME", OnLoginNewGameHandle);
    }

    /// <summary>
    /// Receives the player's choice from LOGIN_NEW_GAME. index and mode are always read, and the
    /// other parameters depend on mode. The sender must supply diff and passGuide for StoryMode,
    /// and the seven free-mode flags and levels otherwise.
    /// </summary>
    private void OnLoginNewGameHandle(EventData e) {
        int index = e.GetParameter<int>("index");
        GameModeType gameMode = e.GetParameter<GameModeType>("mode");
        // The animator is switched off before either coroutine starts writing the train's position
        // by hand.
        ani_train.enabled = false;
        if(gameMode == GameModeType.StoryMode) {
            // Builds the intro panel under the pop layer and fills its five text children from
            // gameTextDic entries.
            GameObject storyObj = GameObject.Instantiate(Resources.Load<GameObject>("UI/ani_introDesc"), UITools.PopLayer);
            storyObj.transform.Find("txtCon/txt1").GetComponent<Text>().text = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_78"];
            storyObj.transform.Find("txtCon/txt2").GetComponent<Text>().text = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_79"];
            storyObj.transform.Find("txtCon/txt3").GetComponent<Text>().text = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_80"];
            storyObj.transform.Find("txtCon/txt4").GetComponent<Text>().text = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_81"];
            storyObj.transform.Find("txtCon/txt5").GetComponent<Text>().text = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_82"];

            // diff and passGuide are read now and captured by the click handler, so the game
            // starts with these values even though it waits for the button. The panel is destroyed
            // before the coroutine begins.
            StoryDifficultyType diff = e.GetParameter<StoryDifficultyType>("diff");
            bool passGuide = e.GetParameter<bool>("passGuide");
            UIUtility.GetComponentByChild<Button>(storyObj.transform, "btn").onClick.AddListener(() => {
                GameObject.Destroy(storyObj);
                GameRunner.CurrMainRunner.StartCoroutine(StartGame(index, diff, passGuide));
            });
        } else {
            bool isLostVisitor = e.GetParameter<bool>("isLostVisitor");
            bool isGetVisitor = e.GetParameter<bool>("isGetVisitor");
            int talentCount = e.GetParameter<int>("talentCount");
            int newsCountLevel = e.GetParameter<int>("newsCountLevel");
            int newsTimeLevel = e.GetParameter<int>("newsTimeLevel");
            bool isRandomPC = e.GetParameter<bool>("isRandomPC");
            bool isClerkDead = e.GetParameter<bool>("isClerkDead");
            GameRunner.CurrMainRunner.StartCoroutine(StartGame(index, isLostVisitor, isGetVisitor, talentCount
                , newsCountLevel, newsTimeLevel, isRandomPC, isClerkDead));
        }
    }

    /// <summary>
    /// Moves the train along x once per frame. Speed starts at -2, and the acceleration starts at 2
    /// and itself grows by 1 per second. The train therefore backs off to the left first, turns
    /// round after about 0.83 s (when -2 + 2t + t²/2 reaches 0), and then speeds off to the right
    /// until x reaches 15.
    /// </summary>
    IEnumerator StartGame(int index, StoryDifficultyType diff, bool passGuide) {
        Transform tran = ani_train.transform;
        Vector3 pos = tran.position;
        float speed = -2f;
        float addSP = 2f;
        float assSP2 = 1f;
        // The do-while moves the train for at least one frame even if it already starts at or past
        // x = 15. Scaling by Time.deltaTime keeps the motion independent of frame rate.
        do {
            pos.x += Time.deltaTime * speed;
            speed += Time.deltaTime * addSP;
            addSP += Time.deltaTime * assSP2;
            tran.position = pos;
            yield return new WaitForEndOfFrame();
        } while (pos.x < 15);
        // Once the train has left, BlackUI fades in over one second from a clear default colour.
        // On completion BlackUI is hidden, all fade listeners are cleared, and START_NEW_GAME is
        // sent with StoryMode, index, diff and passGuide.
        BlackUI.SetDefaultColor(Color.clear);
        BlackUI.FadeIn(1);
        BlackUI.OnFadeComplete.AddListener(eventData => {
            BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
            BlackUI.OnFadeComplete.RemoveAllListener();

            EventData newEvent = new EventData("START_NEW_GAME");
            newEvent.SetParameter("index", index);
            newEvent.SetParameter("mode", GameModeType.StoryMode);
            newEvent.SetParameter("diff", diff);
            newEvent.SetParameter("passGuide", passGuide);
            // CleanUp is called only after Send returns.
            newEvent.Send();
            newEvent.CleanUp();
       });
    }

    /// <summary>
    /// Same departure as the story overload. The event it sends carries FreeMode and the seven
    /// free-mode options instead of diff and passGuide, so the two bodies have to be kept in step
    /// by hand.
    /// </summary>
    IEnumerator StartGame(int index, bool isLostVisitor, bool isGetVisitor, int talentCount
                , int newsCountLevel, int newsTimeLevel, bool isRandomPC, bool isClerkDead) {
        Transform tran = ani_train.transform;
        Vector3 pos = tran.position;
        float speed = -2f;
        float addSP = 2f;
        float assSP2 = 1f;
        do {
            pos.x += Time.deltaTime * speed;
            speed += Time.deltaTime * addSP;
            addSP += Time.deltaTime * assSP2;
            tran.position = pos;
            yield return new WaitForEndOfFrame();
        } while (pos.x < 15);
        BlackUI.SetDefaultColor(Color.clear);
        BlackUI.FadeIn(1);
        BlackUI.OnFadeComplete.AddListener(eventData => {
            BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
            BlackUI.OnFadeComplete.RemoveAllListener();

            EventData newEvent = new EventData("START_NEW_GAME");
            newEvent.SetParameter("index", index);
            newEvent.SetParameter("mode", GameModeType.FreeMode);
            newEvent.SetParameter("isLostVisitor", isLostVisitor);
            newEvent.SetParameter("isGetVisitor", isGetVisitor);
            newEvent.SetParameter("talentCount", talentCount);
            newEvent.SetParameter("newsCountLevel", newsCountLevel);
            newEvent.SetParameter("newsTimeLevel", newsTimeLevel);
            newEvent.SetParameter("isRandomPC", isRandomPC);
            newEvent.SetParameter("isClerkDead", isClerkDead);
            newEvent.Send();
            newEvent.CleanUp();
       });
    }
}
