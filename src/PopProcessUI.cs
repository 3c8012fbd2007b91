/*
 * Shows a popularity value as up to five icons, where the count grows with the value and the
 * sprite changes by tier. InitUI caches the icons and CleanUp drops them, so SetPop may only run
 * between the two.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopProcessUI : BaseUI
{
    public PopProcessUI(GameObject _assets) : base(_assets) { }
    private List<Image> iconList;
    protected override void InitUI()
    {
        base.InitUI();
        RectTransform bgTf = GetComponentByChild<RectTransform>("bgCon");
        iconList = new List<Image>();
        for(int i=0; i<5; i++)
        {
            iconList.Add(UIUtility.GetComponentByChild<Image>(bgTf, "item" + i));
        }
    }
    public void SetPop(int pop)
    {
        // Integer division gives the last lit icon, so pop 45 gives index 2 and three icons with
        // the pop2 sprite; 100 or more lights all five, and -25 gives -1 and lights none.
        int index = pop / 20;
        Sprite sp;
        if (pop < 20)
            sp = Resources.Load<Sprite>("Image/Icon/pop1");
        else if (pop < 60)
            sp = Resources.Load<Sprite>("Image/Icon/pop2");
        else
            sp = Resources.Load<Sprite>("Image/Icon/pop3");
        for(int i=0; i<5; i++)
        {
            if (i<=index)
            {
                iconList[i].enabled = true;
                iconList[i].sprite = sp;
            }
            else
                iconList[i].enabled = false;
        }
    }
    public override void CleanUp()
    {
        base.CleanUp();
        iconList.Clear();
        iconList = null;
    }
}
