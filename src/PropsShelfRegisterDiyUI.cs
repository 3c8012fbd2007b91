/*
 * Popup for editing three prop slots, held as a list of IDs in which -1 means an empty slot.
 * ShowPropsShelfRegisterDiyUI shows the panel through UIManager and fills it through the static
 * Instance set in InitUI. Clicking an empty slot hides this panel and opens a selection list; the
 * chosen ID is written into that slot. RenderPanel then redraws the slots and three combo
 * indicators, for slots 1+2, 2+3 and all three. Confirm dispatches OnConfirm and hides; hiding
 * dispatches OnHide, drops its listeners, and callers read the result through GetDiyList.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using System;

public class PropsShelfRegisterDiyUI : BaseCustomUI
{
    /// <summary>
    /// Set by InitUI; every static member that touches instance data goes through it, so it must be
    /// assigned before ShowPropsShelfRegisterDiyUI calls SetData.
    /// </summary>
    private static PropsShelfRegisterDiyUI Instance;
    /// <summary>
    /// Created lazily by the OnConfirm and OnHide getters; the handlers dispatch only if a getter
    /// has already created them.
    /// </summary>
    private static EventDispatcher<EventData> onComfirmDispatcher;
    private static EventDispatcher<EventData> onHideDispatcher;
    public const string UIName = "PropsShelfRegisterDiyUI";

    Button btn_confirm;
    CommonOptionBarUI opBarUI;
    Text txt_title;
    Text txt_1;

    public Transform PanelTipsCon;

    List<PropsShelfRegisterDiyItemUI> propsList;
    List<Image> effList;

    PropsShelfRegisterDiyItemUI selectItem;

    /// <summary>
    /// Slot-ordered prop IDs, -1 for empty; position i belongs to propsList[i].
    /// </summary>
    List<int> diyList;
    /// <summary>
    /// SetData copies the entries into the panel's own list, so edits made in the popup never
    /// change the caller's list.
    /// </summary>
    public static void ShowPropsShelfRegisterDiyUI(List<int> diyList)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI("PropsShelfRegisterDiyUI", UITools.PopLayer);
        Instance.SetData(diyList);
    }

    public static EventDispatcher<EventData> OnConfirm
    {
        get
        {
            if (onComfirmDispatcher == null)
            {
                onComfirmDispatcher = new EventDispatcher<EventData>();
            }
            return onComfirmDispatcher;
        }
    }

    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    /// <summary>
    /// Returns the live internal list, not a copy, so it reflects every edit made so far, including
    /// ones made before confirm.
    /// </summary>
    public static List<int> GetDiyList()
    {
        return Instance.diyList;
    }

    public PropsShelfRegisterDiyUI(GameObject _assets) : base(_assets)
    {

    }
    protected override void InitUI()
    {
        base.InitUI();

        PanelTipsCon = transfrom.Find("PanelTipsCon");
        Transform panel = transfrom.Find("panel");
        txt_title = panel.Find("txt_title").GetComponent<Text>();
        btn_confirm = panel.Find("btn_confirm").GetComponent<Button>();
        Transform con = panel.Find("infoCon");
        txt_1 = con.Find("title").GetComponent<Text>();

        propsList = new List<PropsShelfRegisterDiyItemUI>();
        effList = new List<Image>();


        // Children "item1".."item3" become slot indices 0..2, and "combo1".."combo3" become the
        // three combo indicators in the same order.
        for (int i = 1; i <= 3; i++)
        {
            propsList.Add(new PropsShelfRegisterDiyItemUI(con.Find("item" + i).gameObject, i - 1));
            effList.Add(con.Find("combo" + i).GetComponent<Image>());
        }

        diyList = new List<int>();

        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["19_9"];
        txt_1.text = configMgr.gameTextDic["19_10"];
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
    }



    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();

        // The option bar exists only while the panel is shown; HideUI recycles it and nulls it, so
        // the next show builds a fresh one.
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        // Listeners are dispatched once and then removed, so each subscription to OnHide lasts
        // only one showing.
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
        // Also hides the shared tips panel, which may still be showing a selected slot.
        SetPanelTipsActive(false);
    }

    protected override void AddListener()
    {
        // Clearing first keeps a repeated ShowUI from attaching the handlers twice.
        RemoveListener();

        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);

        foreach (PropsShelfRegisterDiyItemUI item in propsList)
        {
            AddItemClickListener(item);
        }
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);

        foreach (PropsShelfRegisterDiyItemUI item in propsList)
        {
            // The item handlers are lambdas and can't be removed by reference, so all listeners on
            // those buttons are cleared.
            item.btn_cancel.onClick.RemoveAllListeners();
            item.btn.onClick.RemoveAllListeners();
        }
    }

    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(PropsShelfRegisterDiyUI.UIName);
    }

    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (onComfirmDispatcher != null)
        {
            onComfirmDispatcher.Dispatcher(null);
        }
        BaseSingle<UIManager>.GetInstance().HideUI(PropsShelfRegisterDiyUI.UIName);
    }

    private void AddItemClickListener(PropsShelfRegisterDiyItemUI item)
    {
        item.btn.onClick.AddListener(() =>
        {
            UITools.PlayBtnClickSFX();
            if (item.pID == -1)
            {
                //选择道具
                SetSelectItem(null);

                // This panel is hidden while the list is open; the list's OnHide listener turns it
                // back on.
                this.gameObject.SetActive(false);
                PropsShelfRegisterSelectPropsListUI.ShowPSRSelectPropsList(this.diyList, item.index);
                PropsShelfRegisterSelectPropsListUI.Instance.OnSelect.AddListener((EventData e)=>
                {
                    int selectPropsID = (PropsShelfRegisterSelectPropsListUI.Instance.GetSelectItem() as StorePropsListItemUI).pVO.id;
                    // Remove-then-insert keeps the list at three entries; e.g. [-1,5,-1] with 7
                    // chosen for slot 0 becomes [7,5,-1].
                    diyList.RemoveAt(item.index);
                    diyList.Insert(item.index, selectPropsID);
                    RenderPanel();

                    PropsShelfRegisterSelectPropsListUI.Instance.HideList();
                    // Runs after RenderPanel, which clears the selection, so the newly placed prop
                    // ends up selected and its tips are shown.
                    SetSelectItem(item);
                });

                PropsShelfRegisterSelectPropsListUI.Instance.OnHide.AddListener((EventData e2) =>
                {
                    this.gameObject.SetActive(true);
                });
            }
            else
            {
                //显示信息
                SetSelectItem(item);

            }
        });

        item.btn_cancel.onClick.AddListener(() =>
        {
            UITools.PlayBtnClickSFX();
            diyList.RemoveAt(item.index);
            // Cancel empties the slot in place, keeping the list length at three.
            diyList.Insert(item.index, -1);
            RenderPanel();
        });
    }

    private void SetData(List<int> _diyList)
    {
        // Any earlier content is discarded. An empty input becomes three empty slots; RenderPanel
        // reads indexes 0 to 2, so the list is expected to hold three entries.
        diyList.Clear();
        diyList.AddRange(_diyList);

        if (diyList.Count <= 0)
        {
            diyList.Add(-1);
            diyList.Add(-1);
            diyList.Add(-1);
        }

        RenderPanel();
    }

    private void RenderPanel()
    {
        // Confirm is enabled only when at least one slot holds a prop, so three -1 entries leave
        // it disabled.
        btn_confirm.interactable = false;

        for (int i = 0; i < diyList.Count; i++)
        {
            propsList[i].SetData(diyList[i]);

            if (diyList[i] != -1)
            {
                btn_confirm.interactable = true;
            }
        }

        //组合效果
        if(diyList[1] == -1)
        {
            // Every combo includes the middle slot, so with it empty all three indicators show the
            // combo0 sprite with no icon or text.
            for (int i = 0; i < effList.Count; i++)
            {
                effList[i].sprite = Resources.Load<Sprite>("Image/Icon/combo0");
                effList[i].SetNativeSize();

                effList[i].transform.Find("icon_effType").gameObject.SetActive(false);
                effList[i].transform.Find("txt_effect").GetComponent<Text>().gameObject.SetActive(false);
            }
        }
        else
        {

            // One scratch list is reused for each lookup; it is cleared before each fill because
            // GetPropsCombo sorts it in place.
            List<int> flag = new List<int>();
            Image img = effList[0];
            Text txt = img.transform.Find("txt_effect").GetComponent<Text>();
            PropsComboVO pc = null;


            // The 1+2 pair is looked up only when slot 0 is filled; otherwise pc stays null and
            // the indicator shows combo0.
            if (diyList[0] != -1)
            {
                flag.Clear();
                flag.Add(diyList[0]);
                flag.Add(diyList[1]);
                pc = GetPropsCombo(flag);
            }

            if (pc == null)
            {
                img.sprite = Resources.Load<Sprite>("Image/Icon/combo0");
                img.SetNativeSize();

                img.transform.Find("icon_effType").gameObject.SetActive(false);
                txt.gameObject.SetActive(false);
            }
            else
            {
                // A matched pair uses the combo1 sprite and green text; the triple further down
                // uses combo2 and gold text.
                img.sprite = Resources.Load<Sprite>("Image/Icon/combo1");
                img.SetNativeSize();

                Image icon_effType = img.transform.Find("icon_effType").GetComponent<Image>();
                icon_effType.gameObject.SetActive(true);
                icon_effType.sprite = Resources.Load<Sprite>("Image/Icon/comboAni/" + pc.effect.GetComboEffectIcon());
                icon_effType.SetNativeSize();

                txt.gameObject.SetActive(true);
                txt.text = "<color=#00ff00>" + pc.effect.GetComboEffectString() + "</color>";
            }

            img = effList[1];
            txt = img.transform.Find("txt_effect").GetComponent<Text>();
            pc = null;
            if (diyList[2] != -1)
            {
                flag.Clear();
                flag.Add(diyList[1]);
                flag.Add(diyList[2]);
                pc = GetPropsCombo(flag);
            }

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
            }

            img = effList[2];
            txt = img.transform.Find("txt_effect").GetComponent<Text>();
            pc = null;
            // The middle slot is known to be filled in this branch, so this check means all three
            // slots are filled.
            if (diyList[2] != -1 && diyList[0] != -1)
            {
                flag.Clear();
                flag.Add(diyList[0]);
                flag.Add(diyList[1]);
                flag.Add(diyList[2]);
                pc = GetPropsCombo(flag);
            }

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
                txt.text = "<color=#FFCC00>" + pc.effect.GetComboEffectString() + "</color>";
            }
        }
        // Each redraw ends with no slot selected and the tips panel hidden.
        SetSelectItem(null);
    }

    /// <summary>
    /// The IDs are sorted first, so the same set in any order produces the same flag string. The
    /// global combo table is searched first, then the DIY combo list is scanned for an equal
    /// comboFlag. Null is returned when neither matches.
    /// </summary>
    private PropsComboVO GetPropsCombo(List<int> list)
    {
        list.Sort();
        string flag = BaseVO.ListToString(list, ",");

        PropsComboVO pc = BaseSingle<PropsComboManager>.GetInstance().GetPropsComboWithFlag(flag);
        if(pc == null)
        {
            List<PropsComboVO> dpcList = BaseSingle<OfficeManager>.GetInstance().GetDiyPropsComboList();
            foreach (PropsComboVO pcVO in dpcList)
            {
                if(pcVO.comboFlag == flag)
                {
                    return pcVO;
                }
            }
        }
        return pc;
    }

    /// <summary>
    /// The previous slot's frame is switched off before the new one is stored. A null item hides
    /// the tips.
    /// </summary>
    private void SetSelectItem(PropsShelfRegisterDiyItemUI item)
    {
        if(selectItem != null)
        {
            selectItem.SetSelect(false);
        }
        this.selectItem = item;
        if(selectItem != null)
        {
            selectItem.SetSelect(true);
            SetPanelTipsActive(true);
        }
        else
        {
            SetPanelTipsActive(false);
        }
    }

    /// <summary>
    /// The tips panel is one shared instance and is moved under PanelTipsCon only when it has
    /// another parent. Showing it reads selectItem.pID, so selectItem must already be set, as
    /// SetSelectItem does before calling.
    /// </summary>
    private void SetPanelTipsActive(bool boo)
    {
        PanelTipsPropsUI panelTipsPropsUI = PanelTipsPropsUI.Instance;

        if (boo)
        {
            panelTipsPropsUI.ShowUI();
            if (panelTipsPropsUI.parent != PanelTipsCon)
            {
                panelTipsPropsUI.SetParent(PanelTipsCon);
                panelTipsPropsUI.transfrom.anchoredPosition = Vector2.zero;
            }
            StorePropsInfoData propsInfoData = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoData(selectItem.pID);
            panelTipsPropsUI.SetData(propsInfoData);
        }
        else
        {
            panelTipsPropsUI.HideUI();
        }
    }

}
