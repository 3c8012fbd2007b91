/*
 * Wraps one WWW download in a coroutine: StartLoad resets the result fields and starts Load, which
 * waits for the request, stores either the bundle or the error text, marks isDone and then calls
 * the callback with this object.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 从 url 加载一个 AssetBundle，完成后回调（协程跑在 GameRunner.CurrMainRunner 上）。
/// 加载失败时 GetAssetBundle() 为 null，error 为错误信息，回调照样调用。
/// </summary>
public class AssetsLoad
{
    public string url;
    public string error;
    public bool isDone;

    private Action<AssetsLoad> callback;
    private AssetBundle assetBundle;

    public AssetsLoad(string url, Action<AssetsLoad> callback)
    {
        this.url = url;
        this.callback = callback;
    }

    public void StartLoad()
    {
        isDone = false;
        error = null;
        assetBundle = null;
        GameRunner.CurrMainRunner.StartCoroutine(Load());
    }

    private IEnumerator Load()
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            assetBundle = www.assetBundle;
        }
        else
        {
            error = www.error;
            Debug.Log("AssetsLoad Error : " + url + " " + www.error);
        }
        // isDone is set before the callback, so the callback and anyone polling see the same
        // finished state.
        isDone = true;
        if (callback != null)
        {
            callback(this);
        }
    }

    public AssetBundle GetAssetBundle()
    {
        return assetBundle;
    }
}
