/*
 * Loads startup assets in one chain: two local sprite bundles one after another, then language
 * packs, then background music, and sets IsLoadAssets only when the music step ends. Each bundle
 * load starts from the callback of the one before it. The language and music steps run as
 * coroutines on GameRunner.CurrMainRunner, with LoadBGM nested inside LoadLanguage. Results go
 * into the static animDic, LanguageManager and MusicManager.
 */
using UnityEngine;
using System.Collections.Generic;
public class AssetsManager : BaseSingle<AssetsManager>
{
    public static Material DefaultGray = Resources.Load<Material>("Shader/DefaultGray");
    public static bool IsLoadAssets = false;
    AssetsLoad audioLoad;
    public static Dictionary<string, List<Sprite>> animDic;
    public static Dictionary<string, string> ruleDic;
    List<string> assList;

    public void LoadAssets()
    {
        // IsLoadAssets becomes true only at the end of LoadBGM, so this guard stops only calls
        // made after the whole chain has finished.
        if (IsLoadAssets) return;
        animDic = new Dictionary<string, List<Sprite>>();
        assList = new List<string>();
        assList.Add(GameConst.LOCAL_URL + "clerk1.assetbundle");
        assList.Add(GameConst.LOCAL_URL + "clerk2.assetbundle");
        LoadNextAssrts();
    }
    void LoadNextAssrts()
    {
        if (assList.Count <= 0)
        {
            GameRunner.CurrMainRunner.StartCoroutine(LoadLanguage());
            return;
        }
        // The queue is taken from the front, so bundles load in the order they were added.
        string url = assList[0];
        assList.RemoveAt(0);
        audioLoad = new AssetsLoad(url, LoadAssetsCallback);
        audioLoad.StartLoad();
    }
    // 动画集合 
    void LoadAssetsCallback(AssetsLoad obj)
    {
        AssetBundle assetBundle = obj.GetAssetBundle();
        string[] assetNames = assetBundle.GetAllAssetNames();
        List<Sprite> spirtes = new List<Sprite>();
        string currUrl = obj.url;
        foreach (string assetName in assetNames)
        {
            Sprite sp = assetBundle.LoadAsset<Sprite>(assetName);
            spirtes.Add(sp);
        }
        // Unload(false) frees the bundle but keeps the sprites just loaded. The key is the file
        // name up to its first dot, e.g. .../clerk1.assetbundle gives clerk1.
        assetBundle.Unload(false);
        string[] urlArr = currUrl.Split('/');
        string newUrl = urlArr[urlArr.Length - 1].Split('.')[0];

        animDic.Add(newUrl, spirtes);

        LoadNextAssrts();
    }
    // 背景音乐
    System.Collections.IEnumerator LoadBGM()
    {
        string[] bgmStr = BaseSingle<ConfigManager>.GetInstance().GetBgmList();
        foreach (string iconStr in bgmStr)
        {
            string path = "Music/BGM/" + iconStr;
            ResourceRequest rr = Resources.LoadAsync<AudioClip>(path);
            yield return rr;
            BaseSingle<MusicManager>.GetInstance().Add(path, rr.asset as AudioClip);
        }
        IsLoadAssets = true;
    }
    // 多语言
    System.Collections.IEnumerator LoadLanguage()
    {
        string[] bgmStr = BaseSingle<ConfigManager>.GetInstance().GetLanguageList();
        foreach (string iconStr in bgmStr)
        {
            string[] arr2 = iconStr.Split('=');
            WWW www = new WWW(GameConst.LOCAL_URL + arr2[1] + ".lang");
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                BaseSingle<LanguageManager>.GetInstance().AddLangPack(arr2[1], arr2[0], www.assetBundle);
            }
        }
        yield return LoadBGM();
    }
}
