/*
 * Office panel for the manager job given to the base class, built from six custom-combo slots
 * named btn_combo1 to btn_combo6. RenderPanel fills the slots in order: saved custom combos first,
 * then create slots up to the count the manager allows, then no-manager or no-ability slots. The
 * second half of the slots is visible only when the game pref for extra custom slots is set.
 * Clicking a slot opens the combo editor, and confirming or cancelling there adds or removes a
 * combo before re-rendering.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class StoreOfficeSaleUI : StoreOfficeBaseUI
{

    public const string UIName = "StoreOfficeSaleUI";
    private Text txt_department;
    private List<StoreOfficeSaleComboItemUI> itemList;

    public StoreOfficeSaleUI(GameObject _assets) : base(_assets, ClerkJobType.首席市场官) { }

    #region 容器控件相关

    protected override void InitUI()
    {
        
        base.InitUI();
        txt_department = transfrom.Find("txt_department").GetComponent<Text>();
        RectTransform btnCon = GetComponentByChild<RectTransform>("btnCon");
        itemList = new List<StoreOfficeSaleComboItemUI>();
        // Slots are numbered from 1 to match the child names, and each is wired to a click
        // listener once here.
        for(int i = 1; i <= 6; i++)
        {
            StoreOfficeSaleComboItemUI item = new StoreOfficeSaleComboItemUI(btnCon.Find("btn_combo"+i).gameObject);
            itemList.Add(item);
            AddItemClickListener(item);
        }
        panelName = UIName;
    }


    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_department.text = configMgr.gameTextDic["23_42"];
        //渲染商品
        foreach (StoreOfficeSaleComboItemUI item in itemList)
        {
            item.txt_title.text = configMgr.gameTextDic["23_43"];
        }
    }

    public override void ShowUI()
    {
        base.ShowUI();
        RenderPanel();
    }

    public override void HideUI()
    {
        base.HideUI();
    }
    #endregion

    private void RenderPanel()
    {
        ClerkData mgrDA = null;
        BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(mgrType, out mgrDA);
        int canCombo = ClerkFormulaUtility.Get销售经理能组合商品的总数(mgrDA);
        List<PropsComboVO>propsComboList = BaseSingle<OfficeManager>.GetInstance().GetDiyPropsComboList();
        // Example: 2 saved combos and canCombo 4 fill slots 0–1 with combos and 2–3 with create.
        // Slots 4–5 show no-ability when a manager exists, or no-manager when none does.
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i < propsComboList.Count)
            {
                itemList[i].SetComboData(propsComboList[i]);
            }
            else if (i < canCombo)
            {
                itemList[i].SetCreateMode();
            }
            else if (mgrDA == null)
            {
                itemList[i].SetNoManagerMode();
            }
            else
            {
                itemList[i].SetNoAbilityMode();
            }
        }

        if(BaseSingle<GameManager>.GetInstance().HasGamePrefs(StoreEffectType.发展路线_增加自定义组合槽.ToString()))
        {
            // With six slots this covers indices 3 to 5, the slots unlocked by the extra-slot
            // pref.
            for (int i = itemList.Count / 2; i < itemList.Count; i++)
            {
                itemList[i].ShowUI();
            }
        }
        else
        {
            for (int i = itemList.Count / 2; i < itemList.Count; i++)
            {
                itemList[i].HideUI();
            }
        }
    }



    private void AddItemClickListener(StoreOfficeSaleComboItemUI item)
    {
        // Each click registers new confirm and cancel listeners on the editor. The OnHide handler
        // removes all of them, so they do not pile up across openings.
        item.onClick.AddListener((EventData e) =>
        {
            PropsSaleModComboUI.ShowPropsSaleModComboUI(item.pcVO);
            PropsSaleModComboUI.OnComfirnCombo.AddListener((EventData e2) =>
            {
                PropsComboVO pcVO = e2.GetParameter<PropsComboVO>("pcVO");
                BaseSingle<OfficeManager>.GetInstance().AddDiyPropsCombo(pcVO);
                RenderPanel();
            });
            PropsSaleModComboUI.OnCancelPropsCombo.AddListener((EventData e2) =>
            {
                // Cancel removes the combo this slot held, which is null for a create-mode slot.
                BaseSingle<OfficeManager>.GetInstance().RemoveDiyPropsCombo(item.pcVO);
                RenderPanel();
            });
            PropsSaleModComboUI.OnHide.AddListener((EventData e2) => {
                PropsSaleModComboUI.OnComfirnCombo.RemoveAllListener();
                PropsSaleModComboUI.OnCancelPropsCombo.RemoveAllListener();
            });
        });
    }

    /// <summary>
    /// 经理发生改变时 更新ui显示
    /// </summary>
    protected override void OnMgrChange()
    {
        base.OnMgrChange();

        ClerkData mgrDA = null;
        BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(mgrType, out mgrDA);
        int canCombo = ClerkFormulaUtility.Get销售经理能组合商品的总数(mgrDA);
        List<PropsComboVO> propsComboList = BaseSingle<OfficeManager>.GetInstance().GetDiyPropsComboList();

        // When a new manager allows fewer combos, the saved combos are removed from the end until
        // they fit. Example: 4 saved and canCombo 2 removes the last two.
        while (propsComboList.Count > canCombo)
        {
           BaseSingle<OfficeManager>.GetInstance().RemoveDiyPropsCombo(propsComboList[propsComboList.Count - 1]);
        }

        RenderPanel();
    }
}
