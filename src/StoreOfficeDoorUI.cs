/*
 * Drives one office door sign that floats over a scene object. It follows its host transform on
 * screen, shows either a lock icon or the office name, and opens the matching office panel when
 * clicked. SetOfficeType picks the lock art and the click target, SetLock switches between the
 * locked and unlocked looks, and RefreshPosition is called repeatedly to keep the sign over its
 * host. The click listener is attached in ShowUI and removed in HideUI, and ShowBloom plays a
 * door-open burst when run as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class StoreOfficeDoorUI : BaseUI
{
    private Text txt_name;       //门牌号
    private Image img_lock;
    private Button btn;
    private GameObject active;      //进入激活状态
    private GameObject newObj;
    private GameObject mgrTip;
    private Transform hostTran;
    private StoreOfficeType type;

    public static StoreOfficeDoorUI GetNewEntity(Transform _hostTran)
    {
        // Each call loads the door prefab from Resources and instantiates a fresh copy, then wraps
        // it with the host it will track.
        GameObject assets = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StoreOfficeDoorUI"));
        return new StoreOfficeDoorUI(assets, _hostTran);
    }

    public StoreOfficeDoorUI(GameObject _assets, Transform _hostTran) : base(_assets)
    {
        // The host is the world-space object whose projected screen point RefreshPosition follows.
        hostTran = _hostTran;
    }

    protected override void InitUI()
    {
        base.InitUI();
        mgrTip = transfrom.Find("mgrTip").gameObject;
        txt_name = GetComponentByChild<Text>("txt_name");
        img_lock = GetComponentByChild<Image>("img_lock");
        btn = gameObject.GetComponent<Button>();
        active = transfrom.Find("active").gameObject;
        // The "new" badge is created once per sign, placed 155 units above the sign's anchor at
        // double scale, and stays hidden until SteNew(true).
        newObj = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/ani_new"));
        newObj.transform.SetParent(transfrom);
        (newObj.transform as RectTransform).anchoredPosition = new Vector2(0, 155);
        newObj.transform.localScale = Vector3.one * 2f;
        newObj.SetActive(false);

    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        // Moving mgrTip to the door's parent, setting unit scale there, then moving it back while
        // keeping its world transform leaves it at the parent's scale. Any scale set on the door
        // itself therefore does not enlarge the tip.
        mgrTip.transform.SetParent(transfrom.parent);
        mgrTip.transform.localScale = Vector3.one;
        mgrTip.transform.SetParent(transfrom, true);
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener()
    {
        // Removing first keeps a second ShowUI from registering the click handler twice.
        RemoveListener();
        btn.onClick.AddListener(OnbtnClicHandle);
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnbtnClicHandle);
    }

    /// <summary>
    /// 设置上门牌提示
    /// </summary>
    public void SetOfficeType(StoreOfficeType _type)
    {
        type = _type;
        // The sign text is the enum member's name. A type with no case below, such as 荣誉室, keeps
        // whatever lock sprite and offset it already had.
        txt_name.text = type.ToString();
        /******必需要设置******/
        switch (type)
        {
            //经理
            case StoreOfficeType.经理室:
                img_lock.sprite = Resources.Load<Sprite>("Image/Icon/officeLock_4");
                img_lock.SetNativeSize();
                img_lock.rectTransform.anchoredPosition = new Vector2(9, -10);
                break;
            //人事
            case StoreOfficeType.人事部:
                img_lock.sprite = Resources.Load<Sprite>("Image/Icon/officeLock_3");
                img_lock.SetNativeSize();
                img_lock.rectTransform.anchoredPosition = new Vector2(17, -18);
                break;
            //销售,设计,财务,公关
            case StoreOfficeType.销售部:
            case StoreOfficeType.设计部:
            case StoreOfficeType.财务部:
            case StoreOfficeType.公关部:
                img_lock.sprite = Resources.Load<Sprite>("Image/Icon/officeLock_1");
                img_lock.SetNativeSize();
                img_lock.rectTransform.anchoredPosition = new Vector2(-5, -37);
                break;

        }



    }

    /// <summary>
    ///  刷新门牌位置
    /// </summary>
    public void RefreshPosition(float uiSld)
    {
        // The host position is projected to screen pixels with the main camera, then scaled by
        // uiSld and rounded. For example, screen point (540, 960) with uiSld 0.5 gives (270, 480),
        // or (270, 460) in Fringe mode.
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main, hostTran.position);
        pos.x = Mathf.RoundToInt(pos.x * uiSld);
        pos.y = Mathf.RoundToInt(pos.y * uiSld);
        if (UITools.ScreenMode == UIScreenMode.Fringe)
        {
            pos.y = pos.y - 20;
        }
        this.transfrom.anchoredPosition = pos;
    }

    /// <summary>
    /// 设置门牌解锁状态
    /// </summary>
    /// <param name="boo"></param>
    public void SetLock(bool boo)
    {
        if (boo)
        {
            txt_name.gameObject.SetActive(false);
            img_lock.gameObject.SetActive(true);
            btn.interactable = false;
            active.SetActive(false);
            // Locking also hides the manager tip, but unlocking leaves it untouched, so SetMgrTip
            // alone decides it for open doors.
            mgrTip.SetActive(false);
        }
        else
        {
            txt_name.gameObject.SetActive(true);
            img_lock.gameObject.SetActive(false);
            btn.interactable = true;
            active.SetActive(true);
        }

    }

    /// <summary>
    /// 门牌新功能解锁状态
    /// </summary>
    /// <param name="boo"></param>
    public void SteNew(bool boo)
    {
        newObj.SetActive(boo);
    }

    /// <summary>
    /// 设置门牌经理提示
    /// </summary>
    /// <param name="boo"></param>
    public void SetMgrTip(bool boo)
    {
        mgrTip.SetActive(boo);
    }

    public IEnumerator ShowBloom()
    {
        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_doorOpen");
        // The integer Random.Range excludes its upper bound, so this is always 5 and the loop
        // spawns five bursts.
        int count = UnityEngine.Random.Range(5, 6);
        while (count-- > 0)
        {
            GameObject obj = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/ani_bloom"));
            Animator ani = obj.GetComponent<Animator>();
            // Unscaled time keeps the burst animating even while timeScale is slowed or zero.
            ani.updateMode = AnimatorUpdateMode.UnscaledTime;
            obj.transform.SetParent(transfrom);
            (obj.transform as RectTransform).anchoredPosition = new Vector2(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(-100f, 100f));
            obj.transform.localScale = Vector3.one;
            // The destroy delay is 0.5 times the current timeScale, for example 0.5 at timeScale 1
            // and 1.0 at timeScale 2.
            UnityEngine.Object.Destroy(obj, 0.5f * Time.timeScale);
            // Waiting 0.3 to 0.4 real seconds keeps the spacing between bursts independent of
            // timeScale.
            yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(0.3f, 0.4f));
        }
    }
    #region 点击事件

    private void OnbtnClicHandle()
    {
        // While StoreOfficeSC.IsPlayNewOffice is true, clicks are ignored and no click sound
        // plays.
        if (StoreOfficeSC.IsPlayNewOffice)
        {
            return;
        }
        UITools.PlayBtnClickSFX();
        // Each office type maps to its own panel name. A type with no case here gets only the
        // click sound.
        switch (type)
        {
            //经理
            case StoreOfficeType.经理室:
                BaseSingle<UIManager>.GetInstance().ShowUI("StoreOfficeTalentUI");
                break;
            //销售
            case StoreOfficeType.销售部:
                BaseSingle<UIManager>.GetInstance().ShowUI("StoreOfficeSaleUI");
                break;
            //设计
            case StoreOfficeType.设计部:
                BaseSingle<UIManager>.GetInstance().ShowUI("StoreOfficeDesignUI");
                break;
            //财务
            case StoreOfficeType.财务部:
                BaseSingle<UIManager>.GetInstance().ShowUI(StoreOfficeFinanceUI.UIName);
                break;
            //人事
            case StoreOfficeType.人事部:
                BaseSingle<UIManager>.GetInstance().ShowUI("StoreOfficeHRUI");
                break;
            //公关
            case StoreOfficeType.公关部:
                BaseSingle<UIManager>.GetInstance().ShowUI("StoreOfficePRUI");
                break;
            case StoreOfficeType.荣誉室:
                BaseSingle<UIManager>.GetInstance().ShowUI(StoreOfficeHonorUI.UIName);
                break;
        }
    }

    public void SetDayTimeType(DayTimeType dtType)
    {
        // Only the lock icon is tinted for the time of day. A value not listed leaves the current
        // tint.
        if (dtType == DayTimeType.night)
        {
            img_lock.color = new Color(14 / 255f, 55 / 255f, 150 / 255f, 255 / 255f);
        }
        else if (dtType == DayTimeType.dayTime)
        {
            img_lock.color = Color.white;
        }
        else if (dtType == DayTimeType.dawn)
        {
            img_lock.color = new Color(128 / 255f, 209 / 255f, 255 / 255f, 255 / 255f);
        }
        else if (dtType == DayTimeType.dusk)
        {
            img_lock.color = new Color(178f / 255f, 148f / 255f, 69f / 255f, 255 / 255f);
        }
    }

    #endregion

}
