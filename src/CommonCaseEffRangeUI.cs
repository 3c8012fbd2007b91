/*
 * Colours a grid of Image children to preview an effect area. The root's children are collected
 * once, by index. SetRange then greys every cell, reads a pattern code from the first
 * comma-separated field and calls one painter, which marks a centre cell red and the affected
 * cells green. Cell 7 is the centre for most patterns. The index arithmetic treats the grid as
 * rows of three, so ±1 is a horizontal neighbour and ±3 a vertical one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class CommonCaseEffRangeUI : BaseUI
{
    List<Image> imgList;

    public static CommonCaseEffRangeUI GetNewEntity ()
    {
        return UITools.GetUIEntity<CommonCaseEffRangeUI>("CommonCaseEffRangeUI");
    }

    public CommonCaseEffRangeUI (GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI ()
    {
        base.InitUI ();
        imgList = new List<Image> ();
        // Children must be named "0" to childCount-1 so that list position equals the name, which
        // every painter's hard-coded index relies on.
        for (int i = 0, len = transfrom.childCount; i < len; i++) {
            imgList.Add (GetComponentByChild<Image> (i.ToString ()));
        }
    }

    public void SetRange (string effRange)
    {
        // Resetting to gray first makes each call fully replace the previous pattern instead of
        // adding to it.
        foreach (var img in imgList) {
            img.color = Color.gray;
        }
        string[] range = effRange.Split (new char[] {
            ','
        });
        // Codes 4, 5, 6, 8 and 9 read a cell count from the second field, e.g. "4,2"; codes 8 and
        // 9 pass it on, but their painters do not use it.
        switch (range [0]) {
        // 十字形 ＋
        case ("1"):
            Set十字形EffectRange ();
            break;
        // 横3
        case ("2"):
            Set横排EffectRange ();
            break;
        // 竖3
        case ("3"):
            Set竖排EffectRange ();
            break;
        // 上下X排 
        case ("4"):
            Set上下XEffectRange (int.Parse (range [1]));
            break;
        // 上X排 
        case ("5"):
            Set上XEffectRange (int.Parse (range [1]));
            break;
        // 下X排 
        case ("6"):
            Set下XEffectRange (int.Parse (range [1]));
            break;
        // 全层 
        case ("7"):
            Set全层EffectRange ();
            break;
        // 左层 
        case ("8"):
            Set左XEffectRange (int.Parse (range [1]));
            break;
        // 右层 
        case ("9"):
            Set右XEffectRange (int.Parse (range [1]));
            break;
        // An unknown code shows only the centre cell, in black.
        default:
            imgList [7].color = Color.black;
            break;
        }
    }

    private void Set十字形EffectRange ()
    {
        imgList [7].color = Color.red;
        imgList [4].color = Color.green;
        imgList [6].color = Color.green;
        imgList [8].color = Color.green;
        imgList [10].color = Color.green;
    }

    private void Set横排EffectRange ()
    {
        imgList [7].color = Color.red;
        imgList [6].color = Color.green;
        imgList [8].color = Color.green;
    }

    private void Set竖排EffectRange ()
    {
        imgList [7].color = Color.red;
        // Walks upward from the cell above the centre (4, then 1) until the index goes negative;
        // the second loop walks down through 10, 13, ... to the end of the list.
        for (int i = 4; i >= 0; i -= 3) {
            imgList [i].color = Color.green;
        }
        for (int i = 10; i < imgList.Count; i += 3) {
            imgList [i].color = Color.green;
        }
    }

    private void Set上下XEffectRange (int count)
    {
        imgList [7].color = Color.red;
        int index = 4;
        int currentCount = 0;
        // The count check comes after painting, so at least one cell is painted in each direction
        // even for count 0; count 2 paints 4 and 1 above, and 10 and 13 below when they exist.
        while (index >= 0) {           
            imgList [index].color = Color.green;
            index -= 3;
            currentCount ++;
            if (currentCount >= count) {
                break;
            }
        }
        index = 10;
        currentCount = 0;
        while (index < imgList.Count) {
            imgList [index].color = Color.green;
            index += 3;
            currentCount ++;
            if (currentCount >= count) {
                break;
            }
        }
    }

    private void Set上XEffectRange (int count)
    {
        int index;
        // Counts above 2 move the red cell to the second-to-last index so the column can reach
        // further up; count 1 paints 7 red and 4 green.
        if (count > 2) {
            index = imgList.Count - 2;
        } else {
            index = 7;
        }
        imgList [index].color = Color.red;
        index = index - 3;
        int currentCount = 0;
        while (index >= 0) {
            imgList [index].color = Color.green;
            index -= 3;
            currentCount ++;
            if (currentCount >= count) {
                break;
            }
        }
    }

    private void Set下XEffectRange (int count)
    {
        int index;
        // Downward counterpart: counts above 2 start from cell 1 and paint 4, 7, 10, ... down,
        // while smaller counts start at 7 and paint 10 first.
        if (count > 2) {
            index = 1;
        } else {
            index = 7;
        }
        imgList [index].color = Color.red;
        index = index + 3;
        int currentCount = 0;
        while (index < imgList.Count) {
            imgList [index].color = Color.green;
            index += 3;
            currentCount ++;
            if (currentCount >= count) {
                break;
            }
        }
    }

    /// <summary>
    /// Like the right-hand painter below, this ignores count and paints only the single side
    /// neighbour, cell 6.
    /// </summary>
    private void Set左XEffectRange (int count)
    {
        imgList [7].color = Color.red;
        imgList [6].color = Color.green;
    }

    private void Set右XEffectRange (int count)
    {
        imgList [7].color = Color.red;
        imgList [8].color = Color.green;
    }

    /// <summary>
    /// Every cell is painted green first and then the centre is recoloured, so reversing these two
    /// steps would lose the red centre.
    /// </summary>
    private void Set全层EffectRange ()
    {
        foreach (var img in imgList) {
            img.color = Color.green;
        }
        imgList [7].color = Color.red;
    }
}
