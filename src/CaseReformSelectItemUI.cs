/*
 * One slot in the case reform picker grid. SetData shows a locked image, a gray building image, or
 * the case thumbnail with four slot markers colored by how many mods are installed, compared with
 * the case's blueprintSlot limit. SetSelect shows or hides the selection marker and can reparent
 * it; the selection screen uses this to move the marker from the slot onto its own root.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 药剂改造选择场景格子
/// </summary>
public class CaseReformSelectItemUI : BaseUI
{
    /// <summary>
    /// Amber tint (full red, 0.8 green, no blue) used for slots that hold a mod.
    /// </summary>
    public static Color co = new Color(1, 0.8f, 0);

    public Button btn;
    private Image img;//药剂小图
    private GameObject select;
    private GameObject slotCon;
    private List<Transform> slotList;
    private Text txt;
    public StoreInsideCaseEntityData sicEtyDA;

    public CaseReformSelectItemUI(GameObject _assets) :
        base(_assets)
    {

    }
    protected override void InitUI()
    {
        base.InitUI();
        btn = gameObject.GetComponent<Button>();
        img = transfrom.Find("img").GetComponent<Image>();
        select = transfrom.Find("select").gameObject;
        Transform slotConTran = transfrom.Find("slotCon");
        slotCon = slotConTran.gameObject;
        slotList = new List<Transform>();
        // The children are named slot1 to slot4, so slotList always has four entries, however many
        // slots the case allows.
        for (int i = 1; i <= 4; i++)
        {
            slotList.Add(slotConTran.Find("slot" + i));
        }
        // txt sits inside the select marker, so the case name is only visible while the slot is
        // selected.
        txt = select.transform.Find("point").Find("Text").GetComponent<Text>();
        select.SetActive(false);
    }
    public void SetData(StoreInsideCaseEntityData _sicEtyDA)
    {
        sicEtyDA = _sicEtyDA;
        if (sicEtyDA.HasCase()) //有药剂
        {
            // A case under construction hides the slots and returns before setting the name, so
            // txt keeps whatever text it had before.
            if (sicEtyDA.IsBuilding)
            {
                slotCon.SetActive(false);
                img.sprite = Resources.Load<Sprite>("Image/CaseBuilding/building");
                img.color = Color.gray;
                return;
            }
            slotCon.SetActive(true);
            img.sprite = Resources.Load<Sprite>("Image/CaseMini/" + sicEtyDA.sciDA.caseVO.assets);
            txt.text = sicEtyDA.sciDA.caseVO.name;
            img.color = Color.white;
            int count = sicEtyDA.GetCaseModCount();
            int maxcount = sicEtyDA.sciDA.caseVO.blueprintSlot;
            Image slotImg;
            GameObject slotEmpty;
            // For example, with count 2 and maxcount 3, slots 0 and 1 are amber with no empty
            // marker, slot 2 is gray with the empty marker, and slot 3 is black because the case
            // does not have it.
            for (int i = 0; i < slotList.Count; i++)
            {
                slotImg = slotList[i].GetComponent<Image>();
                slotEmpty = slotList[i].Find("empty").gameObject;
                if (i < maxcount)
                {
                    if (i < count)
                    {
                        slotImg.color = co;
                        slotEmpty.SetActive(false);
                    }
                    else
                    {
                        slotImg.color = Color.gray;
                        slotEmpty.SetActive(true);
                    }
                }
                else
                {
                    slotImg.color = Color.black;
                    slotEmpty.SetActive(false);
                }
            }
        }
        else
        {
            slotCon.SetActive(false);
            img.sprite = Resources.Load<Sprite>("Image/CaseBuilding/lock");//没解锁
            img.color = Color.gray;
        }
    }
    /// <summary>
    /// With no target the marker goes back under this slot; passing true for worldPositionStays
    /// keeps it in the same place on screen while its parent changes.
    /// </summary>
    public void SetSelect(bool boo, Transform tran = null)
    {
        select.SetActive(boo);
        if (tran == null)
        {
            tran = transfrom;
        }
        select.transform.SetParent(tran, true);
    }
}
