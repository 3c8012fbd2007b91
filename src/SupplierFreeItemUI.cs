/*
 * Draws one star level of a free-mode supplier's props: a star icon and the level number, then one
 * props cell per id in the list. Cells are cloned from a hidden template and reused. SetData shows
 * or hides cells as needed, then resizes the row to fit its rebuilt container.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SupplierFreeItemUI: BaseUI {
    private Image img_star;
    private Text txt_star;
    private RectTransform itemCon;
    private GameObject propsItem;

    private List<SupplierFreePropsItemUI> itemList;

    public static SupplierFreeItemUI GetNewEntity() {
        return UITools.GetUIEntity<SupplierFreeItemUI>("SupplierFreeItemUI");
    }

    public SupplierFreeItemUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI() {
        base.InitUI();

        this.img_star = GetComponentByChild<Image>("star");
        this.txt_star = transfrom.Find("star").Find("txt_star").GetComponent<Text>();
        this.itemCon = transfrom.Find("itemCon") as RectTransform;
        this.propsItem = itemCon.Find("propsItem").gameObject;
        this.propsItem.SetActive(false);

        this.itemList = new List<SupplierFreePropsItemUI>();
    }

    /// <summary>
    /// On an unlocked level every cell shows its props in full. On a locked level the first cell,
    /// and every cell when lv is below 3, shows the icon with a grey name; the other cells show
    /// ???. For example, locked level 4 with two ids shows the first greyed and the second as ???.
    /// </summary>
    public void SetData(int lv,List<int> l,bool isUnlock) {
        if (isUnlock) {
            this.img_star.sprite = Resources.Load<Sprite>("Image/Frame/star3");
        } else {
            this.img_star.sprite = Resources.Load<Sprite>("Image/Frame/star2");
        }
        this.txt_star.text = lv.ToString();
        var index = 0;
        SupplierFreePropsItemUI item;
        foreach (var i in l) {
            item = this.GetItem(index);
            item.ShowUI();
            if (index == 0 || lv<3) {
                if (!isUnlock) {
                    item.SetData(i, true,false);
                    index++;
                    continue;
                }
            }
            item.SetData(i, isUnlock, isUnlock);
            index++;
        }
        // Leftover cells are hidden rather than destroyed so later calls can reuse them.
        for (int i = index; i < this.itemList.Count; i++) {
            this.GetItem(i).HideUI();
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(this.itemCon);
        var v2 = transfrom.sizeDelta;
        // The row's height becomes the rebuilt container height plus 20.
        v2.y = this.itemCon.sizeDelta.y + 20;
        transfrom.sizeDelta = v2;
    }

    private SupplierFreePropsItemUI GetItem(int index) {
        SupplierFreePropsItemUI item;
        if (index>=this.itemList.Count) {
            item = new SupplierFreePropsItemUI(GameObject.Instantiate(this.propsItem, this.itemCon));
            this.itemList.Add(item);
        } else {
            item = this.itemList[index];
        }
        return item;
    }
}
