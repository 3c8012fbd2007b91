using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面基类：包住一个 GameObject（通常是 Resources 里 "UI/类名" 预制体的实例）。
/// 构造时取得 gameObject/transfrom 并调用 InitUI；ShowUI/HideUI 显示隐藏，
/// 子类在自己的 ShowUI/HideUI 里调用 AddListener/RemoveListener；CleanUp 销毁对象。
/// 管理器字段是静态的（各管理器都是单例），静态方法里也可以用。
/// </summary>
public class BaseUI
{
    public GameObject gameObject;

    /// <summary>
    /// The object's RectTransform (the name's spelling is the code's own).
    /// </summary>
    public RectTransform transfrom;

    public bool isShow;

    protected static EventManager eventMgr
    {
        get { return BaseSingle<EventManager>.GetInstance(); }
    }

    protected static UIManager uiMgr
    {
        get { return BaseSingle<UIManager>.GetInstance(); }
    }

    protected static UIManager uiMng
    {
        get { return BaseSingle<UIManager>.GetInstance(); }
    }

    protected static ConfigManager configMgr
    {
        get { return BaseSingle<ConfigManager>.GetInstance(); }
    }

    protected static GameManager gameMgr
    {
        get { return BaseSingle<GameManager>.GetInstance(); }
    }

    protected static MusicManager musicMgr
    {
        get { return BaseSingle<MusicManager>.GetInstance(); }
    }

    protected static NoviceManager noviceMgr
    {
        get { return BaseSingle<NoviceManager>.GetInstance(); }
    }

    public BaseUI(GameObject _assets)
    {
        if (_assets == null)
        {
            throw new ArgumentNullException("_assets", "UI Error : " + GetType().Name + " has no GameObject");
        }
        gameObject = _assets;
        transfrom = _assets.transform as RectTransform;
        if (transfrom == null)
        {
            transfrom = _assets.GetComponent<RectTransform>();
        }
        isShow = _assets.activeSelf;
        InitUI();
    }

    /// <summary>
    /// The transform this UI hangs under.
    /// </summary>
    public Transform parent
    {
        get { return transfrom != null ? transfrom.parent : gameObject.transform.parent; }
    }

    //初始化（构造时调用一次，子类在这里取控件）
    protected virtual void InitUI()
    {
    }

    //添加监听（子类重写，子类的 ShowUI 里调用）
    protected virtual void AddListener()
    {
    }

    //移除监听（子类重写，子类的 HideUI 里调用）
    protected virtual void RemoveListener()
    {
    }

    public virtual void ShowUI()
    {
        isShow = true;
        gameObject.SetActive(true);
    }

    public virtual void HideUI()
    {
        isShow = false;
        gameObject.SetActive(false);
    }

    //销毁
    public virtual void CleanUp()
    {
        isShow = false;
        if (gameObject != null)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Hangs this UI under p, keeping its local position, rotation and scale.
    /// </summary>
    public void SetParent(Transform p)
    {
        Transform t = transfrom != null ? (Transform)transfrom : gameObject.transform;
        t.SetParent(p, false);
    }

    public T GetComponentByChild<T>(string path) where T : Component
    {
        Transform t = transfrom != null ? (Transform)transfrom : gameObject.transform;
        return t.GetComponentByChild<T>(path);
    }

    protected static GameObject Instantiate(GameObject original)
    {
        return UnityEngine.Object.Instantiate(original);
    }
}
