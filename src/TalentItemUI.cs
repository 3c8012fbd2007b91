using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 天赋节点: one talent of the development-route map in StoreOfficeTalentUI, also shown alone in
/// the begin/done pop-ups. Each talent type has its own prefab "UI/TalentItemUI" + type.
/// </summary>
public class TalentItemUI : BaseUI
{
    public static TalentItemUI GetNewEntity(int type)
    {
        return new TalentItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/TalentItemUI" + type)));
    }

    private EventDispatcher<EventData> onClickDispatcher;
    public EventDispatcher<EventData> OnClick
    {
        get
        {
            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
            }
            return onClickDispatcher;
        }
    }

    /// <summary>
    /// The talent shown on the map; null when the node only shows a TalentVO.
    /// </summary>
    public TalentData tDA;

    private Button btn;
    private Image img_icon;
    private GameObject img_select;
    private GameObject img_lock;
    private GameObject img_doing;
    private GameObject img_done;

    public TalentItemUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();
        img_icon = GetComponentByChild<Image>("img_icon");
        img_select = transfrom.Find("img_select").gameObject;
        img_lock = transfrom.Find("img_lock").gameObject;
        img_doing = transfrom.Find("img_doing").gameObject;
        img_done = transfrom.Find("img_done").gameObject;

        // The click is wired once for the node's life; the map adds its listener through OnClick.
        btn = gameObject.GetComponent<Button>();
        btn.onClick.AddListener(OnBtnClickHandle);

        img_select.SetActive(false);
    }

    private void OnBtnClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (onClickDispatcher != null)
        {
            onClickDispatcher.Dispatcher(null);
        }
    }

    /// <summary>
    /// Map node: locked until opened, greyed until researched, marked while it is the talent
    /// under research.
    /// </summary>
    public void SetData(TalentData da)
    {
        tDA = da;
        RenderIcon(da.tVO);

        bool isDoing = GameManager.GetInstance().CurrTalentData == da;
        img_lock.SetActive(!da.isOpen);
        img_doing.SetActive(isDoing);
        img_done.SetActive(da.isActivity);
        img_icon.material = da.isActivity ? null : AssetsManager.DefaultGray;
    }

    /// <summary>
    /// Pop-up node: the talent's icon only, in full colour.
    /// </summary>
    public void SetData(TalentVO vo)
    {
        tDA = null;
        RenderIcon(vo);

        img_lock.SetActive(false);
        img_doing.SetActive(false);
        img_done.SetActive(false);
        img_icon.material = null;
    }

    public void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }

    private void RenderIcon(TalentVO vo)
    {
        img_icon.sprite = Resources.Load<Sprite>("Image/Icon/" + vo.icon);
        img_icon.SetNativeSize();
    }
}
