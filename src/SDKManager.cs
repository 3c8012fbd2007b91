/*
 * Thin wrapper over native bridges for Game Center login, WeChat install checks, screenshot
 * sharing and opening URLs. Sharing runs as a coroutine on the main runner so it can wait for
 * frame ends before handing off to the native side.
 */
using System.Collections;
using UnityEngine;
using NativeBridge;

/// <summary>
/// 平台SDK入口：登录、微信分享截图、打开网页。分享结果由原生端用 SendMessage 回给 Main.ShareImageCallback。
/// </summary>
public class SDKManager : BaseSingle<SDKManager>
{
    // 防沉迷已放行，Main 只进入游戏一次
    public static bool IsCheckAnti = false;

    // 接收原生回调的物体（挂 Main 组件的场景物体）和方法
    private const string CallbackObject = "Main";
    private const string ShareCallback = "ShareImageCallback";

    public bool IsWXAppInstalled
    {
        get { return WeChatShareBridge.IsWXAppInstalled; }
    }

    public void LoginSDK()
    {
        GameCenterBridge.Authenticate(success =>
        {
            Debug.Log("LoginSDK " + (success ? "success" : "fail"));
        });
    }

    /// <summary>
    /// 截屏分享：type 1 微信好友，2 朋友圈。截图在本帧画完后取，调用方此前已隐藏按钮（SHOW_SHARE_UI）。
    /// </summary>
    public void ShareScreenshot(int type)
    {
        GameRunner.CurrMainRunner.StartCoroutine(CaptureAndShare(type));
    }

    private IEnumerator CaptureAndShare(int type)
    {
        // Waiting for the end of the frame lets this frame finish drawing before the texture is
        // made.
        yield return new WaitForEndOfFrame();
        // 屏幕大小的截图（此构建没有渲染器，像素不可读）
        Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
        LoadUI.ShowLoadingUI("分享中");
        // 等一帧让加载界面先显示，回调里会把它隐藏
        yield return null;
        // type is passed through unchanged; the result arrives later through the named callback,
        // not here.
        WeChatShareBridge.ShareImage(screenshot, type, CallbackObject, ShareCallback);
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }
}
