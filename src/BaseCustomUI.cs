/*
 * Gives custom panels shared ConfigManager access and language-aware text. InitUI fetches the
 * ConfigManager and LanguageManager singletons before base setup. ShowUI calls the RenderUIText
 * hook only when currLang differs from the language last rendered.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseCustomUI : BaseUI
{
    protected ConfigManager configMgr;
    private LanguageManager langMgr;
    private string lang = "";

    public BaseCustomUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        configMgr = BaseSingle<ConfigManager>.GetInstance();
        langMgr = BaseSingle<LanguageManager>.GetInstance();
        base.InitUI();
    }

    public override void ShowUI()
    {
        base.ShowUI();
        if (lang != langMgr.currLang)
        {
            lang = langMgr.currLang;
            //多语言
            RenderUIText();
        }
    }

    protected virtual void RenderUIText()
    {
    }
}
