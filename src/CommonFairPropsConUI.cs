/*
 * Shows a list of props as selectable items. The container clones a hidden template for each
 * entry, keeps extra clones hidden for reuse, and tracks one selected item that a button click
 * sets. Each item loads its icon and name from the prop config by id. The name sits under the
 * select marker, so it is visible only while that item is selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CommonFairPropsConUI:BaseUI
{
    GameObject propsItem;
    List<CommonFairPropsConItemUI> itemList;
    CommonFairPropsConItemUI selectItem;

    public static CommonFairPropsConUI GetNewEntity ()
    {
        return new CommonFairPropsConUI (GameObject.Instantiate<GameObject> (Resources.Load<GameObject> ("UI/CommonFairPropsConUI")));
    }

    public CommonFairPropsConUI (GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI ()
    {
        base.InitUI ();
        propsItem = transfrom.Find ("propsItem").gameObject;
        // The template is hidden so that it only serves as the source for clones.
        propsItem.SetActive (false);
        itemList = new List<CommonFairPropsConItemUI> ();
    }

    public void SetData (List<int> list)
    {
        ConfigManager cMgr = BaseSingle<ConfigManager>.GetInstance ();
        int len = list.Count; 
        for (int i = 0; i < len; i++) {
            CommonFairPropsConItemUI pUI = GetItem (i);
            pUI.ShowUI ();
            pUI.SetSelect (false);
            pUI.SetData (list [i]);
        }
        for (int i = len; i < itemList.Count; i++) {
            itemList [i].HideUI ();
        }
        // Each new list starts with nothing selected.
        SetSelectItem (null);
    }

    /// <summary>
    /// This is not a toggle: selecting the current item again returns early and it stays selected.
    /// </summary>
    private void SetSelectItem (CommonFairPropsConItemUI item)
    {
        if (item == selectItem) {
            return;
        }
        if (selectItem != null) {
            selectItem.SetSelect (false);
        }
        selectItem = item;
        if (selectItem != null) {
            selectItem.SetSelect (true);
        }
    }

    private CommonFairPropsConItemUI GetItem (int index)
    {
        CommonFairPropsConItemUI item;
        if (index < itemList.Count) {
            item = itemList [index];
        } else {
            // Clones are parented to this container; the click listener is attached only here,
            // once per clone.
            item = new CommonFairPropsConItemUI (GameObject.Instantiate (propsItem, transfrom));
            itemList.Add (item);
            AddItemListener (item);
        }
        return item;
    }

    private void AddItemListener (CommonFairPropsConItemUI item)
    {
        item.btn.onClick.AddListener (delegate() {
            SetSelectItem (item);
        });
    }
}

public class CommonFairPropsConItemUI : BaseUI
{
    Image img_icon;
    TalkUI txt_name;
    GameObject select;
    public Button btn;

    public CommonFairPropsConItemUI (GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI ()
    {
        base.InitUI ();
        // The Button is on the item's root object, so a click anywhere on the item selects it.
        this.btn = this.gameObject.GetComponent<Button> ();
        this.img_icon = transfrom.Find ("img_icon").GetComponent<Image> ();
        this.select = transfrom.Find ("select").gameObject;
        // The name widget is a child of select, so hiding select in SetSelect hides the name too.
        this.txt_name = new TalkUI (select.transform.Find ("point").gameObject);
    }

    public override void ShowUI()
    {
        base.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
    }
    
    public void SetData(int pID)
    {
        ConfigManager gameDa = BaseSingle<ConfigManager>.GetInstance();
        PropsVO pDO = gameDa.GetPropsVO(pID);
        // SetNativeSize resizes the image to the pixel size of each prop's sprite.
        img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + pDO.icon);
        img_icon.SetNativeSize();
        txt_name.SetTalkString(pDO.name, 30, 10);
    }

    public void SetSelect (bool boo)
    {
        select.SetActive (boo);
    }

}
