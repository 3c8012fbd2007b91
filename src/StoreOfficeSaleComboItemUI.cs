/*
 * One custom-combo slot button that shows exactly one of four states: create, set (showing a
 * combo), no ability or no manager. Each Set method turns on one state object, turns off the other
 * three, sets whether the button can be pressed and sets pcVO, which click listeners read to know
 * which combo the slot holds. SetComboData also draws the combo's item icons, its effect-type icon
 * and its effect value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 门店
/// </summary>
public class StoreOfficeSaleComboItemUI : BaseCustomUI
{
    #region 事件
    EventDispatcher<EventData> onClickDispatcher;
    /// <summary>
    /// Created on first access, and only then is the button wired to dispatch, so repeated reads
    /// share one dispatcher and one button listener.
    /// </summary>
    public EventDispatcher<EventData> onClick
    {
        get
        {
            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
                btn.onClick.AddListener(() => { onClickDispatcher.Dispatcher(null); });
            }
            return onClickDispatcher;
        }
    }
    #endregion
    private Button btn;
    private GameObject state_creat;
    private GameObject state_set;
    private GameObject state_noAbility;
    private GameObject state_noManager;
    private Image img_icon1;
    private Image img_icon2;
    private Image img_icon3;
    private Image icon_comboType;
    private Text txt_eff;
    public Text txt_title;
    private Text txt_desc;
    public PropsComboVO pcVO;

    public StoreOfficeSaleComboItemUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();
        txt_title = transfrom.Find("txt_title").GetComponent<Text>();
        txt_desc = transfrom.Find("txt_desc").GetComponent<Text>();
        btn = gameObject.GetComponent<Button>();
        state_creat = transfrom.Find("state_creat").gameObject;
        state_set = transfrom.Find("state_set").gameObject;
        state_noAbility = transfrom.Find("state_noAbility").gameObject;
        state_noManager = transfrom.Find("state_noManager").gameObject;
        Transform tf = state_set.transform;
        img_icon1 = UIUtility.GetComponentByChild<Image>(tf, "img_icon1");
        img_icon2 = UIUtility.GetComponentByChild<Image>(tf, "img_icon2");
        img_icon3 = UIUtility.GetComponentByChild<Image>(tf, "img_icon3");
        // tf now points to the "bottom" child inside state_set, where the effect icon and value
        // text live.
        tf = UIUtility.GetComponentByChild<Transform>(tf, "bottom");
        icon_comboType = UIUtility.GetComponentByChild<Image>(tf, "icon_comboType");
        txt_eff = UIUtility.GetComponentByChild<Text>(tf, "txt_eff");
    }

    /// <summary>
    /// 设置创建模式
    /// </summary>
    public void SetCreateMode()
    {
        btn.interactable = true;
        // pcVO is cleared, so a click in create mode passes null to the listeners.
        pcVO = null;
        state_creat.SetActive(true);
        state_set.SetActive(false);
        state_noAbility.SetActive(false);
        state_noManager.SetActive(false);
        txt_desc.text = configMgr.gameTextDic["23_44"];
    }

    public void SetNoAbilityMode()
    {
        btn.interactable = false;
        pcVO = null;
        state_creat.SetActive(false);
        state_set.SetActive(false);
        state_noAbility.SetActive(true);
        state_noManager.SetActive(false);
        txt_desc.text = configMgr.gameTextDic["23_20"];
    }

    public void SetNoManagerMode()
    {
        btn.interactable = false;
        pcVO = null;
        state_creat.SetActive(false);
        state_set.SetActive(false);
        state_noAbility.SetActive(false);
        state_noManager.SetActive(true);
        txt_desc.text = configMgr.gameTextDic["23_11"];
    }

    /// <summary>
    /// Needs at least two ids in comboIDList, and a third when comboLevel is 2.
    /// </summary>
    public void SetComboData(PropsComboVO _pcVO)
    {
        btn.interactable = true;
        pcVO = _pcVO;
        state_creat.SetActive(false);
        state_set.SetActive(true);
        state_noAbility.SetActive(false);
        state_noManager.SetActive(false);

        PropsVO pVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(pcVO.comboIDList[0]);
        img_icon1.sprite = Resources.Load<Sprite>("Image/Props/" + pVO.icon);
        img_icon1.SetNativeSize();

        pVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(pcVO.comboIDList[1]);
        img_icon2.sprite = Resources.Load<Sprite>("Image/Props/" + pVO.icon);
        img_icon2.SetNativeSize();

        // Level 2 combos show a third item icon, and every other level hides it.
        if(pcVO.comboLevel == 2)
        {
            img_icon3.gameObject.SetActive(true);
            pVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(pcVO.comboIDList[2]);
            img_icon3.sprite = Resources.Load<Sprite>("Image/Props/" + pVO.icon);
            img_icon3.SetNativeSize();
        }
        else
        {
            img_icon3.gameObject.SetActive(false);
        }

        string str = pcVO.effect.GetComboEffectIcon();
        icon_comboType.sprite = Resources.Load<Sprite>("Image/Icon/comboAni/" + str);
        icon_comboType.SetNativeSize();

        // A positive flat value is shown before any rate. Rates are fractions shown as
        // percentages, so 0.15 becomes "+15%" and -0.1 becomes "-10%". If both value and rate are
        // zero, the text keeps whatever it showed before.
        PropsComboEffectValueData pcedVO = pcVO.effect.effectValue as PropsComboEffectValueData;
        if(pcedVO.value > 0)
        {
            txt_eff.text = "+" + pcedVO.value;
        }
        else if(pcedVO.rate > 0)
        {
            txt_eff.text = "+" + pcedVO.rate * 100 + "%";
        }
        else if (pcedVO.rate < 0)
        {
            txt_eff.text = (pcedVO.rate * 100) + "%";
        }
        else if (pcedVO.value < 0)
        {
            txt_eff.text =String.Format("{0}" ,pcedVO.value);
        }

        // The description is emptied because the set state shows the combo itself.
        txt_desc.text = "";
    }
}
