/*
 * Entry component that boots the game: Start keeps the screen awake, caps the frame rate, creates
 * the controller singletons and UI tools, and waits for the splash screen. When the splash
 * completes, InitData loads assets, config, global data and save data in that order, then runs a
 * license check whose callback starts the anti-addiction check. The anti-addiction result callback
 * decides whether EnterGame runs, which logs into the SDK and sends the scene change to Login. The
 * network date helpers share checkCount as their retry budget.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 程序世界原点
/// </summary>
public class Main : MonoBehaviour
{
    /// <summary>
    /// Retry budget shared by CheckVersionIsExpire and GetRealTime. Starting at 5, a request gets
    /// one try plus five retries before the give-up branch runs.
    /// </summary>
    int checkCount = 5;
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
        InitController();

        UITools.InitUITools();

        SplashUI splash = SplashUI.GetSplashUIEntity();
        // The splash is cleaned up before loading begins, and InitData is started here rather than
        // in Start, so nothing loads until the splash finishes.
        splash.OnComplete.AddListener(e =>
        {
            splash.CleanUp();
            LoadUI.ShowLoadingUI("X○○X...");
            StartCoroutine(InitData());
        });

        gameObject.AddComponent<OCLog>();
    }

    void InitController()
    {
        //初始化控制器
        BaseSingle<SceneController>.GetInstance();
        BaseSingle<GameController>.GetInstance();
        BaseSingle<GameEventController>.GetInstance();
        BaseSingle<GameFunctionBufferExecuteController>.GetInstance();
        BaseSingle<ActivityController>.GetInstance();
        BaseSingle<MyStoreController>.GetInstance();
        BaseSingle<StoryController>.GetInstance();
    }

    IEnumerator CheckVersionIsExpire()
    {
        WWW www = new WWW("http://www.beijing-time.org");
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            XmlDocument xd = new XmlDocument();
            // With no resolver, the parser does not fetch external DTDs or entities referenced by
            // the response.
            xd.XmlResolver = null;
            xd.LoadXml(www.text);
            XmlNode xn = xd.DocumentElement;
            XmlElement xe = (XmlElement)xn["time"];

            // Each date field is compared against its own fixed limit independently. Any one over
            // its limit ends the coroutine with the expiry dialog instead of loading.
            if (int.Parse(xe["year"].InnerText) > 2018)
            {
                ShowExpire();
                yield break;
            }

            if (int.Parse(xe["month"].InnerText) > 11)
            {
                ShowExpire();
                yield break;
            }

            if (int.Parse(xe["day"].InnerText) > 23)
            {
                ShowExpire();
                yield break;
            } 

            yield return InitData();
        }
        else
        {
            if (checkCount <= 0)
            {
                LoadUI.HideLoadingUI();
                DialogUI.ShowDialog("提示", "初始化失败\n请确保网络已链接",
                      obj2 =>
                      {
                          Application.Quit();
                      }, false, false, "确认", "取消");
            }
            else
            {
                checkCount--;
                // Retries by recursing as a nested coroutine; e.g. the first failure drops
                // checkCount from 5 to 4, and a failure seen at 0 shows the quit dialog.
                yield return CheckVersionIsExpire();
            }
        }
    }

    IEnumerator GetRealTime()
    {
        WWW www = new WWW("http://www.time.ac.cn/timeflash.asp?user=flash");
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            DecodeDate1(www.text);
            yield return InitData();
        }
        else
        {
            if (checkCount <= 0)
            {
                // Once the retries run out, each real date field is set to -1 to mark it unknown,
                // and loading continues anyway.
                GameConst.realYear = -1;
                GameConst.realMonth = -1;
                GameConst.realDay = -1;
                yield return InitData();
            }
            else
            {
                checkCount--;
                yield return GetRealTime();
            }
        }
    }

    /// <summary>
    /// Expects a root element whose time child holds year, month and day elements. It throws if any
    /// of them is absent or not numeric.
    /// </summary>
    void DecodeDate1(string str)
    {
        XmlDocument xd = new XmlDocument();
        xd.XmlResolver = null;
        xd.LoadXml(str);
        XmlNode xn = xd.DocumentElement;
        XmlElement xe = (XmlElement)xn["time"];
        GameConst.realYear = int.Parse(xe["year"].InnerText);
        GameConst.realMonth = int.Parse(xe["month"].InnerText);
        GameConst.realDay = int.Parse(xe["day"].InnerText);
    }

    /// <summary>
    /// Reads semicolon-separated key=value pairs with line breaks removed; e.g. "nmonth=7;nday=3"
    /// sets realMonth 7 and realDay 3. Keys other than nyear, nmonth and nday are ignored.
    /// </summary>
    void DecodeDate2(string str)
    {
        string[] arr;
        foreach (var key in str.Split(';'))
        {
            arr = key.Replace("\r\n", "").Split('=');
            if (arr[0] == "nyear")
            {
                GameConst.realYear = int.Parse(arr[1]);
            }
            else if (arr[0] == "nmonth")
            {
                GameConst.realMonth = int.Parse(arr[1]);
            }
            else if (arr[0] == "nday")
            {
                GameConst.realDay = int.Parse(arr[1]);
            }
        }
    }

    IEnumerator InitData()
    {
        //加载资源
        BaseSingle<AssetsManager>.GetInstance().LoadAssets();
        // Polls once per frame until the asset manager reports loading finished, so the config and
        // data loads below run only after it.
        while (!AssetsManager.IsLoadAssets)
        {
            yield return new WaitForEndOfFrame();
        }

        //加载配置
        BaseSingle<ConfigManager>.GetInstance().InitConfig();
        LoadUI.ShowLoadingUI("初始化配置文件");

        StoreEntityTalkUtility.RegisterStoreEntityTalk();


        LoadUI.ShowLoadingUI("加载全局数据");
        //加载全局数据
        BaseSingle<GlobalDataManager>.GetInstance().LoadGlobalData();

        LoadUI.ShowLoadingUI("加载游戏数据");
        //加载游戏存档数据
        BaseSingle<GameDataManager>.GetInstance().LoadAllGameData();

        LoadUI.ShowLoadingUI("验证游戏中");
        // The coroutine ends here; everything afterwards continues through the license callback
        // and then the anti-addiction callback.
        com.taptap.license.v2.TapLicense.INSTANCE.checkLicense(CheckLicennseCallback);
    }

    void CheckLicennseCallback()
    {
        AntiAddiction.StandAlone.AntiAddiction.init(onAntiAddictionCallback);
        AntiAddiction.StandAlone.AntiAddiction.checkState();
    }

    void EnterGame()
    {
        BaseSingle<SDKManager>.GetInstance().LoginSDK();

        LoadUI.HideLoadingUI();

        EventData eData = new EventData("ENTER_SCENE");
        eData.SetParameter("name", "Login");
        eData.Send();
        eData.CleanUp();
    }

    private void ShowExpire()
    {
        LoadUI.HideLoadingUI();
        DialogUI.ShowDialog("提示", "本次测试已过期\n如有疑问请联系开发者也没用。",
               obj2 =>
               {
                   Application.Quit();
               }, false, false, "确认", "取消");
    }

    private void EvaluateAppReviewCallback()
    {
        BaseSingle<EventManager>.GetInstance().Send("EVALUATE_CONFIRM");
    }

    private void ShareImageCallback(string s)
    {
        BaseSingle<EventManager>.GetInstance().Send("SHARE_IMAGE_COMPLETE");
        LoadUI.HideLoadingUI();
        // The share result "1" means success; any other value, including null, reports failure.
        if (s == "1")
        {
            DialogUI.ShowDialog("分享成功");
        }
        else
        {
            DialogUI.ShowDialog("分享失败");
        }
    }

    private void onAntiAddictionCallback(int resultCode, string msg)
    {
        Debug.Log("onAntiAddictionHandler" + resultCode + " msg = " + msg);
        // Only three result codes get handling; any other code is just logged, and the loading
        // screen stays up.
        if (resultCode == 1040)
        {
            GameRunner.AddMainThreadRunner(() =>
            {
                int userType = AntiAddiction.StandAlone.AntiAddiction.getUserType();
                Debug.Log("onAntiAddictionHandler userType ====== " + userType);
                // IsCheckAnti is set before EnterGame is queued, so repeated results do not queue
                // it again while the flag stays set.
                if (!SDKManager.IsCheckAnti)
                {
                    SDKManager.IsCheckAnti = true;
                    GameRunner.AddMainThreadRunner(EnterGame);
                }
            });
        }
        else if (resultCode == 1030)
        {
            GameRunner.AddMainThreadRunner(() =>
            {
                DialogUI.ShowDialog("提示", "用户的游戏时间已经进入防沉迷限制", (res) =>
                {
                    Application.Quit();
                }, false, false, "", "");
            });
        }
        else if (resultCode == 1050)
        {
            GameRunner.AddMainThreadRunner(() =>
            {
                // The player must close this dialog before the game is entered; closing it goes
                // through the same IsCheckAnti guard as code 1040.
                DialogUI.ShowDialog("提示", "用户的游戏时间已经进入宵禁时段", (res) =>
                {
                    if (!SDKManager.IsCheckAnti)
                    {
                        SDKManager.IsCheckAnti = true;
                        GameRunner.AddMainThreadRunner(EnterGame);
                    }
                }, false, false, "", "");
            });
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            AntiAddiction.StandAlone.AntiAddiction.onStop();
        }
        else
        {
            AntiAddiction.StandAlone.AntiAddiction.onResume();
        }
    }
}
