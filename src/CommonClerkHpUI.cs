/*
 * Shows a clerk's health as a row of icons, one per 100 HP rounded up. The root is first widened
 * to fit MaxHp, then icons for the current HP are drawn from a pool cloned from a hidden template.
 * The template's width, read once in InitUI, sets the row width, and the sprite depends on whether
 * the clerk is sick.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CommonClerkHpUI : BaseCustomUI
{
    RectTransform itemCon;
    Text txt_1;
    List<Image> hpItemList;
    float hpItemW;
    public GameObject img_up;
    public GameObject img_down;
    GameObject item;

    public static CommonClerkHpUI GetNewEntity ()
    {
        return new CommonClerkHpUI (GameObject.Instantiate<GameObject> (Resources.Load<GameObject> ("UI/CommonClerkHpUI")));
    }

    public CommonClerkHpUI (GameObject _assets) : base(_assets)
    {
    }
        
    protected override void InitUI ()
    {
        base.InitUI ();
        txt_1 = GetComponentByChild<Text> ("txt_1");
        itemCon = GetComponentByChild<RectTransform> ("bgCon");
        hpItemList = new List<Image> ();
        Transform t = itemCon.Find ("item");
        hpItemW = (t as RectTransform).sizeDelta.x;
        item = t.gameObject;
        // The template stays hidden and is only used as a clone source, so clones start inactive
        // until SetState activates them.
        item.SetActive (false);
        img_up = transfrom.Find ("img_up").gameObject;
        img_down = transfrom.Find ("img_down").gameObject;
    }

    protected override void RenderUIText ()
    {
        base.RenderUIText ();
        SetTitle (configMgr.gameTextDic ["c_12"]);
    }

    public void SetTitle (string str)
    {
        txt_1.text = str;
        Vector2 size = txt_1.rectTransform.sizeDelta;
        size.x = txt_1.preferredWidth;
        txt_1.rectTransform.sizeDelta = size;
    }

    public void SetState (ClerkData cDA)
    {
        // The width comes from MaxHp, so the row keeps room for full health even when fewer icons
        // are drawn.
        InitClerkMaxHp (cDA);
        // e.g. hp 250 gives CeilToInt(2.5) = 3 icons, and hp 0 gives none.
        int num = Mathf.CeilToInt (cDA.hp * 0.01f);
        int index = 0;

        Sprite sprite;
        if (cDA.IsSick) {
            sprite = Resources.Load<Sprite> ("Image/Icon/pop5");
        } else {
            sprite = Resources.Load<Sprite> ("Image/Icon/pop4");
        }
        for (int i = 0; i < num; i++) {
            Image img = GetItem (index);
            img.gameObject.SetActive (true);
            img.sprite = sprite;
            index++;
        }
        // Pooled icons beyond the current count are hidden rather than destroyed, so later calls
        // can reuse them.
        for (int i = index; i < hpItemList.Count; i++) {
            hpItemList [i].gameObject.SetActive (false);
        }
    }

    private void InitClerkMaxHp (ClerkData cDA)
    {
        int num = Mathf.CeilToInt (cDA.MaxHp * 0.01f);
        Vector2 size = transfrom.sizeDelta;
        // e.g. MaxHp 300 gives 3 times the item width plus 20 units of padding.
        size.x = num * hpItemW + 20;
        transfrom.sizeDelta = size;
    }

    private Image GetItem (int index)
    {
        Image img;
        if (index < hpItemList.Count) {
            img = hpItemList [index];
        } else {
            img = GameObject.Instantiate<GameObject> (item).GetComponent<Image> ();
            img.transform.SetParent (itemCon);
            // Scale is reset after reparenting so the clone keeps its intended size under the
            // container.
            img.transform.localScale = Vector3.one;
            hpItemList.Add (img);
        }
        return img;
    }

    public void SetImgStateActive (bool boo)
    {
        img_up.SetActive (boo);
        img_down.SetActive (boo);
    }
}
