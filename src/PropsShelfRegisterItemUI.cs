/*
 * Draws one entry of a shelf-registration list. When the data IsCreated, it shows three prop slots
 * and evaluates the same combos, slots 1+2, 2+3 and all three, hiding any indicator whose slots
 * are empty. Matched combos are collected and passed to each slot widget and to
 * RenderVisitorSupport, which fills the support-type widget. Uncreated data shows text "19_11"
 * instead. Entities come from a pool via GetNewEntity, clicks are forwarded through OnClick, and
 * HideUI clears the held data.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using System;

public class PropsShelfRegisterItemUI : BaseCustomUI
{
    /// <summary>
    /// Created lazily by the OnClick getter; a click is dispatched only if something has already
    /// read OnClick.
    /// </summary>
    EventDispatcher<EventData> onClickDispatcher;
    Button btn;

    GameObject infoCon;
    List<PropsShelfRegisterItemPropsUI> propsList;
    List<Image> effList;

    GameObject select;

    Text txt_tip;

    CommonSupportTypeUI supportTypeUI;

    /// <summary>
    /// Data currently drawn; HideUI sets it to null.
    /// </summary>
    public PropsShelfRegisterData psrDA;

    public static PropsShelfRegisterItemUI GetNewEntity()
    {
        return UITools.GetUIEntity<PropsShelfRegisterItemUI>("PropsShelfRegisterItemUI");
    }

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

    public PropsShelfRegisterItemUI(GameObject _assets) : base(_assets)
    {

    }
    protected override void InitUI()
    {
        base.InitUI();

        this.btn = this.gameObject.GetComponent<Button>();
        this.select = this.transfrom.Find("CommonSelect").gameObject;

        this.infoCon = this.transfrom.Find("infoCon").gameObject;
        this.txt_tip = this.transfrom.Find("txt_tip").GetComponent<Text>();

        propsList = new List<PropsShelfRegisterItemPropsUI>();
        effList = new List<Image>();

        this.select.SetActive(false);
        // The support-type widget is built once per InitUI and placed under the
        // "CommonSupportTypeUI" child of infoCon.
        supportTypeUI = CommonSupportTypeUI.GetNewEntity();
        supportTypeUI.SetParent(infoCon.transform.Find("CommonSupportTypeUI"));
        supportTypeUI.transfrom.anchoredPosition = Vector3.zero;

        // Children "item1".."item3" and "combo1".."combo3" map to indices 0..2, matching the
        // positions in psrDA.propsList.
        for (int i = 1; i <= 3; i++)
        {
            propsList.Add(new PropsShelfRegisterItemPropsUI(infoCon.transform.Find("item" + i).gameObject));
            effList.Add(infoCon.transform.Find("combo" + i).GetComponent<Image>());
        }
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        infoCon.transform.Find("CommonSupportTypeUI").Find("Image").Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["c_38"];
    }


    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        this.psrDA = null;
    }


    protected override void AddListener()
    {
        // Clearing first keeps a repeated ShowUI from adding the click handler twice.
        RemoveListener();

        this.btn.onClick.AddListener(OnBtnClickHandle);

    }

    protected override void RemoveListener()
    {
        this.btn.onClick.RemoveListener(OnBtnClickHandle);
    }

    private void OnBtnClickHandle()
    {
        if (onClickDispatcher != null)
        {
            onClickDispatcher.Dispatcher(null);
        }
    }

    public void SetData(PropsShelfRegisterData _psrDA)
    {
        this.psrDA = _psrDA;

        if (psrDA.IsCreated == true)
        {
            txt_tip.text = "";
            infoCon.SetActive(true);
            Image img;
            Text txt;
            // Matched combos in check order: pair 1+2, then pair 2+3, then the triple. They feed
            // both the slot widgets and the visitor totals.
            List<PropsComboVO> pcList = new List<PropsComboVO>();

            // All combos need the middle slot, so with it empty the else branch hides every
            // indicator.
            if (psrDA.propsList[1] != -1)
            {
                //第二个有物品时
                List<int> flag = new List<int>();
                img = effList[0];
                txt = img.transform.Find("txt_effect").GetComponent<Text>();
                PropsComboVO pc = null;

                if (psrDA.propsList[0] != -1)
                {
                    flag.Clear();
                    flag.Add(psrDA.propsList[0]);
                    flag.Add(psrDA.propsList[1]);
                    pc = GetPropsCombo(flag);

                    // Unlike the DIY panel, an indicator is shown only when all its slots are
                    // filled; a miss then shows combo0 rather than hiding it.
                    img.gameObject.SetActive(true);
                    if (pc == null)
                    {
                        img.sprite = Resources.Load<Sprite>("Image/Icon/combo0");
                        img.SetNativeSize();

                        img.transform.Find("icon_effType").gameObject.SetActive(false);
                        txt.gameObject.SetActive(false);
                    }
                    else
                    {
                        img.sprite = Resources.Load<Sprite>("Image/Icon/combo1");
                        img.SetNativeSize();

                        Image icon_effType = img.transform.Find("icon_effType").GetComponent<Image>();
                        icon_effType.gameObject.SetActive(true);
                        icon_effType.sprite = Resources.Load<Sprite>("Image/Icon/comboAni/" + pc.effect.GetComboEffectIcon());
                        icon_effType.SetNativeSize();

                        txt.gameObject.SetActive(true);
                        txt.text = "<color=#00ff00>" + pc.effect.GetComboEffectString() + "</color>";
                        // Only matches are recorded, so pcList may be empty when no combo applies.
                        pcList.Add(pc);
                    }
                }
                else
                {
                    //第一个位置没物品直接不出任何结果
                    img.gameObject.SetActive(false);
                }


                img = effList[1];
                txt = img.transform.Find("txt_effect").GetComponent<Text>();
                pc = null;
                if (psrDA.propsList[2] != -1)
                {
                    flag.Clear();
                    flag.Add(psrDA.propsList[1]);
                    flag.Add(psrDA.propsList[2]);
                    pc = GetPropsCombo(flag);

                    img.gameObject.SetActive(true);
                    if (pc == null)
                    {
                        img.sprite = Resources.Load<Sprite>("Image/Icon/combo0");
                        img.SetNativeSize();

                        img.transform.Find("icon_effType").gameObject.SetActive(false);
                        txt.gameObject.SetActive(false);
                    }
                    else
                    {
                        img.sprite = Resources.Load<Sprite>("Image/Icon/combo1");
                        img.SetNativeSize();

                        Image icon_effType = img.transform.Find("icon_effType").GetComponent<Image>();
                        icon_effType.gameObject.SetActive(true);
                        icon_effType.sprite = Resources.Load<Sprite>("Image/Icon/comboAni/" + pc.effect.GetComboEffectIcon());
                        icon_effType.SetNativeSize();

                        txt.gameObject.SetActive(true);
                        txt.text = "<color=#00ff00>" + pc.effect.GetComboEffectString() + "</color>";
                        pcList.Add(pc);
                    }
                }
                else
                {
                    //第三个位置没物品直接不出任何结果
                    img.gameObject.SetActive(false);
                }

                img = effList[2];
                txt = img.transform.Find("txt_effect").GetComponent<Text>();
                pc = null;
                // The middle slot is already known to be filled here, so this requires all three
                // slots.
                if (psrDA.propsList[2] != -1 && psrDA.propsList[0] != -1)
                {
                    flag.Clear();
                    flag.Add(psrDA.propsList[0]);
                    flag.Add(psrDA.propsList[1]);
                    flag.Add(psrDA.propsList[2]);
                    pc = GetPropsCombo(flag);

                    img.gameObject.SetActive(true);
                    if (pc == null)
                    {
                        img.sprite = Resources.Load<Sprite>("Image/Icon/combo0");
                        img.SetNativeSize();

                        img.transform.Find("icon_effType").gameObject.SetActive(false);
                        txt.gameObject.SetActive(false);
                    }
                    else
                    {
                        img.sprite = Resources.Load<Sprite>("Image/Icon/combo2");
                        img.SetNativeSize();

                        Image icon_effType = img.transform.Find("icon_effType").GetComponent<Image>();
                        icon_effType.gameObject.SetActive(true);
                        icon_effType.sprite = Resources.Load<Sprite>("Image/Icon/comboAni/" + pc.effect.GetComboEffectIcon());
                        icon_effType.SetNativeSize();

                        txt.gameObject.SetActive(true);
                        // The triple uses the combo2 sprite and gold text, apart from the green
                        // pair results.
                        txt.text = "<color=#FFCC00>" + pc.effect.GetComboEffectString() + "</color>";
                        pcList.Add(pc);
                    }
                }
                else
                {
                    //第一或第三个位置没物品直接不出任何结果
                    img.gameObject.SetActive(false);
                }
            }
            else
            {
                foreach (Image eff in effList)
                {
                    eff.gameObject.SetActive(false);
                }
            }
            // One slot widget per entry; there are three widgets, so propsList is expected to hold
            // at most three IDs.
            for (int i = 0; i < psrDA.propsList.Count; i++)
            {
                propsList[i].SetData(psrDA.propsList[i], pcList);
            }



            RenderVisitorSupport(pcList);
        }
        else
        {
            txt_tip.text = BaseSingle<ConfigManager>.GetInstance().gameTextDic["19_11"];
            infoCon.SetActive(false);
        }

    }


    /// <summary>
    /// The IDs are sorted in place so the flag string does not depend on slot order. The global
    /// combo table is searched first, then the DIY combo list by equal comboFlag. Null is returned
    /// when neither matches.
    /// </summary>
    PropsComboVO GetPropsCombo(List<int> list)
    {
        list.Sort();
        string flag = BaseVO.ListToString(list, ",");

        PropsComboVO pc = BaseSingle<PropsComboManager>.GetInstance().GetPropsComboWithFlag(flag);

        if (pc == null)
        {
            List<PropsComboVO> dpcList = BaseSingle<OfficeManager>.GetInstance().GetDiyPropsComboList();
            foreach (PropsComboVO pcVO in dpcList)
            {
                if (pcVO.comboFlag == flag)
                {
                    return pcVO;
                }
            }
        }
        return pc;
    }

    /// <summary>
    /// Builds an audience-type to support-value map. Each filled slot's prop gets adds and rates
    /// from the combos it belongs to. The results from all props are then merged type by type.
    /// </summary>
    void RenderVisitorSupport(List<PropsComboVO> pcList)
    {
        // Holds the merged value per audience type across all props.
        Dictionary<int, int> visitorAudDic = new Dictionary<int, int>();
        Dictionary<int, int> visitorAdd = new Dictionary<int, int>();
        Dictionary<int, float> visitorRate = new Dictionary<int, float>();

        foreach (int t in psrDA.propsList)
        {
            if (t != -1)
            {
                // Adds and rates are reset for types 1 to 4 for each prop, so one prop's bonuses
                // never carry over to the next. Audience types outside 1 to 4 have no entry here.
                for (int i = 1; i <= 4; i++)
                {
                    visitorAdd[i] = 0;
                    visitorRate[i] = 0;
                }

                StorePropsInfoData pd = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoData(t);
                foreach (PropsComboVO pc in pcList)
                {
                    // Only combos that contain this prop ID count towards its bonuses.
                    if (pc.comboIDList.Contains(t) == false)
                    {
                        continue;
                    }

                    BaseEffectData ed = pc.effect;

                    // Only this effect type adds to audience values; combos with other effects are
                    // ignored here.
                    if (ed.type == StoreEffectType.商品组合_商品喜爱度变化)
                    {
                        PropsComboEffectValueData_304 edata = ed.effectValue as PropsComboEffectValueData_304;
                        // visitorAudType 0 applies the bonus to all four types; any other value
                        // adds only to that type.
                        if (edata.visitorAudType == 0)
                        {
                            for (int i = 1; i <= 4; i++)
                            {
                                visitorAdd[i] += edata.value;
                                visitorRate[i] += edata.rate;
                            };
                        }
                        else
                        {
                            visitorAdd[edata.visitorAudType] += edata.value;
                            visitorRate[edata.visitorAudType] += edata.rate;
                        }
                    }
                }

                //按id来添加到访客喜爱度上
                foreach (int visitorAudID in pd.pVO.audience.Keys)
                {
                    int value = pd.pVO.audience[visitorAudID];
                    // The rate scales the base before the flat add, and the product is truncated
                    // toward zero. For example, base 40, rate 0.25 and add 5 give (int)(40*1.25)+5
                    // = 55.
                    value = (int)(value * (1f + visitorRate[visitorAudID])) + visitorAdd[visitorAudID];

                    if (visitorAudDic.TryGetValue(visitorAudID, out int value2))
                    {
                        // Each new prop is averaged with the value so far, so later props weigh
                        // more. For one type with values 40, 60 and 80, the result goes 40, then
                        // 50, then 65.
                        visitorAudDic[visitorAudID] = Mathf.RoundToInt((value2 + value) * 0.5f);
                    }
                    else
                    {
                        visitorAudDic[visitorAudID] = value;
                    }
                }
            }
        }
        // The support-type widget receives the merged map; audience types no prop listed are
        // absent from it.
        supportTypeUI.SetData(visitorAudDic);
    }

    public void SetSelect(bool boo)
    {
        select.SetActive(boo);
    }

}
