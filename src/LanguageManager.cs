/*
 * Holds the language code in PlayerPrefs under "Language" and a table of loaded language
 * AssetBundles keyed by name. AddLangPack registers a bundle together with its display title.
 * GetLangPack returns the bundle for the stored language, or the "chs" bundle when that language
 * has none.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager : BaseSingle<LanguageManager>
{
    public Dictionary<string, string> langTitleDic;
    public Dictionary<string, AssetBundle> langAssetsDic;
    public string currLang;

    public LanguageManager()
    {
        if (!PlayerPrefs.HasKey("Language"))
        {
            PlayerPrefs.SetString("Language", "chs");
        }
        PlayerPrefs.SetString("Language", "chs");
        currLang = this.Language;
        langTitleDic = new Dictionary<string, string>();
        langAssetsDic = new Dictionary<string, AssetBundle>();
    }

    public string Language
    {
        get
        {
            return PlayerPrefs.GetString("Language");
        }
        // Setting writes PlayerPrefs and keeps currLang in step.
        set
        {
            PlayerPrefs.SetString("Language", value);
            currLang = value;
        }
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if a pack with the same name is added twice.
    /// </summary>
    public void AddLangPack(string name, string title, AssetBundle pack)
    {
        langTitleDic.Add(name, title);
        langAssetsDic.Add(name, pack);
    }

    /// <summary>
    /// Reads the language from PlayerPrefs each time rather than from currLang. If neither that
    /// language nor "chs" has a pack, the indexer throws KeyNotFoundException.
    /// </summary>
    public AssetBundle GetLangPack()
    {
        if (langAssetsDic.ContainsKey(Language))
        {
            return langAssetsDic[Language];
        }
        //找不到对应的语言包则优先返回中文版本
        return langAssetsDic["chs"];
    }

}
