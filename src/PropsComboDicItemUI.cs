/*
 * Fills one row of the combo dictionary. It lists up to three member props of a combo, with the
 * host prop sorted first. Members that are neither the host nor signed in the store data are
 * greyed out, and the combo effect is tinted by whether every member is available. InitUI caches
 * the three slots and the effect widgets once. SetData then redraws everything from a PropsComboVO
 * and the host id, and ComparePropsList also reads that id while sorting, so hostID must be
 * assigned before the sort.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropsComboDicItemUI : BaseUI
{
    /// <summary>
    /// Slots comboItem1 to comboItem3 under itemCon, in that order; SetData indexes them 0 to 2.
    /// </summary>
    List<RectTransform> itemList;
    Image img_combo;
    Text txt_effect;
    Image icon_effType;
    RectTransform itemCon;
    RectTransform supperInfo;
    PropsComboVO pcVO;
    int hostID;
    public static PropsComboDicItemUI GetNewEntity()
    {
        GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("UI/PropsComboDicItemUI"));
        PropsComboDicItemUI temp = new PropsComboDicItemUI(go);
        return temp;
    }

    public PropsComboDicItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        itemList = new List<RectTransform>();
        itemCon = GetComponentByChild<RectTransform>("itemCon");
        // i runs from 1 to 3 to match the child names, so there are exactly three slots.
        for (int i = 1; i < 4; i++)
        {
            itemList.Add(UIUtility.GetComponentByChild<RectTransform>(itemCon, "comboItem" + i));
        }
        img_combo = GetComponentByChild<Image>("img_combo");
        txt_effect = img_combo.transform.Find("txt_effect").GetComponent<Text>();
        icon_effType = img_combo.transform.Find("icon_effType").GetComponent<Image>();
        supperInfo = GetComponentByChild<RectTransform>("supperInfo");
    }

    public override void HideUI()
    {
        base.HideUI();
        pcVO = null;
    }

    public void SetData(int _hostID, PropsComboVO _pcVO)
    {
        hostID = _hostID;
        pcVO = _pcVO;

        // Store data keyed by prop id. A prop missing from it falls back to its config PropsVO and
        // counts as unsigned unless it is the host.
        Dictionary<int, StorePropsInfoData> spiDic = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic();

        {
            // Copies the id list so the sort does not reorder the combo's own list. With hostID 7
            // and ids {9,7,3}, the sort yields {7,3,9}.
            List<int> pIDList = new List<int>(pcVO.comboIDList);
            pIDList.Sort(ComparePropsList);
            string color;
            // Two-member combos get the combo1 frame and green; any other count gets combo2 and
            // gold. The colour is used later for the effect text when the effect is active.
            if (pIDList.Count == 2)
            {
                img_combo.sprite = Resources.Load<Sprite>("Image/Icon/combo1");
                color = "00ff00";
            }
            else
            {
                img_combo.sprite = Resources.Load<Sprite>("Image/Icon/combo2");
                color = "FFCC00";
            }

            // Both flags start true and are only cleared inside the loop: effectTrue by any greyed
            // member, supperTrue by any member whose supplier differs from the host's.
            bool effectTrue = true;
            bool supperTrue = true;

            int sID;
            // The host's supplier comes from store data when present, else from config; each shown
            // member's supplier is compared with it.
            if (spiDic.ContainsKey(hostID))
            {
                sID = spiDic[hostID].Supplier;
            }
            else
            {
                sID = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(hostID).supplierID;
            }

            for (int i = 0; i < 3; i++)
            {
                Text txt_name = UIUtility.GetComponentByChild<Text>(itemList[i], "txt_name");
                // Slots past the member count are hidden; the txt_name lookup above still runs for
                // them.
                if (i >= pIDList.Count)
                {
                    itemList[i].gameObject.SetActive(false);
                }
                else
                {
                    itemList[i].gameObject.SetActive(true);
                    RectTransform item = UIUtility.GetComponentByChild<RectTransform>(itemList[i], "item");
                    int pID = pIDList[i];

                    item.Find("txt_unlock").gameObject.SetActive(false);
                    item.Find("icon_props").gameObject.SetActive(true);

                    PropsVO pVO;
                    Material mat;
                    int itemSID;
                    if (spiDic.TryGetValue(pID,out StorePropsInfoData spiDA))
                    {
                        pVO = spiDA.pVO;
                        // A member keeps its own colour when it is signed or is the host itself.
                        // Otherwise its name turns grey, its icon uses the grey material and the
                        // combo effect becomes inactive.
                        if (spiDA.IsSign || pID == hostID)
                        {
                            txt_name.text = spiDA.pVO.ColorName;
                            mat = null;
                        }
                        else
                        {
                            txt_name.text = "<color=#aaaaaa>" + pVO.name + "</color>";
                            mat = AssetsManager.DefaultGray;
                            effectTrue = false;
                        }

                        itemSID = spiDA.Supplier;
                    }
                    else
                    {
                        pVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(pID);
                        if (pID == hostID)
                        {
                            txt_name.text = pVO.ColorName;
                            mat = null;
                        }
                        else
                        {
                            txt_name.text = "<color=#aaaaaa>" + pVO.name + "</color>";
                            mat = AssetsManager.DefaultGray;
                            effectTrue = false;
                        }
                        itemSID = pVO.supplierID;
                    }

                    Image icon_props = UIUtility.GetComponentByChild<Image>(item, "icon_props");
                    icon_props.sprite = Resources.Load<Sprite>("Image/Props/" + pVO.icon);
                    icon_props.SetNativeSize();
                    icon_props.material = mat;

                    Image img_supper = itemList[i].Find("supper").Find("img").GetComponent<Image>();
                    img_supper.sprite = Resources.Load<Sprite>("Image/Npc/" + BaseSingle<ConfigManager>.GetInstance().GetSupplierVO(itemSID).icon);
                    img_supper.SetNativeSize();

                    if (itemSID != sID)
                    {
                        supperTrue = false;
                    }
                }
            }

            string effect = pcVO.effect.GetComboEffectString();
            string iconPath = pcVO.effect.GetComboEffectIcon();
            icon_effType.sprite = Resources.Load<Sprite>("Image/Icon/comboAni/" + iconPath);
            icon_effType.SetNativeSize();
            // An active effect uses the combo colour chosen above; an inactive one is grey in both
            // icon tint and text.
            if (effectTrue)
            {
                icon_effType.color = Color.white;
                icon_effType.material = null;
                txt_effect.text = "<color=#" + color + ">" + effect + "</color>";
            }
            else
            {
                icon_effType.color = Color.gray;
                icon_effType.material = AssetsManager.DefaultGray;
                txt_effect.text = "<color=#aaaaaa>" + effect + "</color>";
            }

            if (supperTrue)
            {
                supperInfo.gameObject.SetActive(true);
                Vector2 v2 = supperInfo.sizeDelta;
                // Height stacks 40 units per member with 3-unit gaps: 3 members give 3*40 + 2*3 =
                // 126, and 2 members give 83.
                v2.y = pIDList.Count * 40 + (pIDList.Count - 1) * 3;
                supperInfo.sizeDelta = v2;
                Image img = supperInfo.Find("img").GetComponent<Image>();
                img.sprite = Resources.Load<Sprite>("Image/Npc/" + BaseSingle<ConfigManager>.GetInstance().GetSupplierVO(sID).icon);
                img.SetNativeSize();
            }
            else
            {
                supperInfo.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Orders the host id before every other id and the rest ascending; equal ids compare as 0.
    /// </summary>
    int ComparePropsList(int x, int y)
    {
        if (x == y)
        {
            return 0;
        }
        if (x == hostID)
        {
            return -1;
        }
        if (y == hostID)
        {
            return 1;
        }
        return x.CompareTo(y);
    }
}
