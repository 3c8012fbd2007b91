/*
 * Props summary panel that counts partnered suppliers, signed props, total stock and combos on
 * active shelf cases from GameManager data and writes them into three template texts. It also owns
 * an embedded list UI built from the "List" child, which is shown and hidden together with the
 * panel; the counts are recomputed on every ShowUI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class StoreInfoPropsUI : BaseCustomUI
{
    // Text
    private Text supplierPropsInfo;
    private Text comboInfo;
    private Text storageInfo;

    StoreInfoPropsListUI listUI;

    #region Init
    public static StoreInfoPropsUI GetNewEntity()
    {
        return UITools.GetUIEntity<StoreInfoPropsUI>("StoreInfoPropsUI");
    }

    public StoreInfoPropsUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform propsCon = GetComponentByChild<RectTransform>("Props");
        RectTransform itemCon = propsCon.GetComponentByChild<RectTransform>("itemCon");

        supplierPropsInfo = itemCon.Find("supplierPropsInfo").Find("txt_content").GetComponent<Text>();
        comboInfo = itemCon.Find("comboInfo").Find("txt_content").GetComponent<Text>();
        storageInfo = itemCon.Find("storageInfo").Find("txt_content").GetComponent<Text>();

        // The list UI wraps the existing "List" child, so it is created once here and reused on
        // every show.
        listUI = new StoreInfoPropsListUI((transfrom as Transform).Find("List").gameObject);
    }
    #endregion

    #region View
    public override void ShowUI()
    {
        base.ShowUI();
        // The list is shown and fills its own data before the summary counts are rendered.
        listUI.ShowUI();
        RenderPanel();
    }
    public override void HideUI()
    {
        base.HideUI();
        listUI.HideUI();
    }

    private void RenderPanel()
    {
        GameManager gm = GameManager.GetInstance();
        int clerkCount = gm.GetClerkDic().Count;
        int corpCount = 0;
        int signCount = 0;
        int storageCount = 0;
        int comboCount = 0;
        string str;

        foreach (SupplierData sd in gm.GetSupplierDic().Values)
        {
            if (sd.IsCorp)
                corpCount++;
        }
        foreach (StorePropsInfoData spid in gm.GetStorePropsInfoDic().Values)
        {
            if (spid.IsSign)
                signCount++;
            // Only positive stock is added, so a zero or negative count never lowers the total.
            if (spid.storeCount > 0)
                storageCount += spid.storeCount;
        }
        // Floors are not filtered by IsBuilding here, so cases on every floor count, while the
        // floor panel hides floors that are being built.
        foreach (StoreFloorEntityData sfed in gm.GetStoreFloorEtyList())
        {
            foreach (StoreInsideCaseEntityData sicee in sfed.caseEtyList)
            {
                // A case contributes its combos only when it is both IsActivity and IsShelf; two
                // such cases with 2 and 3 combos give 5.
                if (sicee.IsActivity && sicee.IsShelf)
                    comboCount += sicee.propsComboList.Count;
            }
        }

        str = configMgr.gameTextDic["22_66"];
        str = str.Replace("[count1]", corpCount.ToString());
        str = str.Replace("[count2]", signCount.ToString());
        supplierPropsInfo.text = str;

        str = configMgr.gameTextDic["22_67"];
        // The store capacity from MyStoreManager fills [count2] and the summed stock fills
        // [count1].
        str = str.Replace("[count2]", MyStoreManager.GetInstance().StoreCapacity.ToString());
        str = str.Replace("[count1]", storageCount.ToString());
        storageInfo.text = str;


        str = configMgr.gameTextDic["22_68"];
        str = str.Replace("[count]", comboCount.ToString());
        comboInfo.text = str;
    }
    #endregion
}
