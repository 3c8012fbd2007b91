/*
 * Fills four audience type rows, keyed 1 to 4 and bound to children type1 to type4, from a map of
 * type to integer value. Every SetData overload first calls SetAud, which writes each row's score
 * text, colour and bar. The case and entity overloads then call SetFeedback for signed feedback
 * tags. The prop, box and plain map overloads instead hide feedback and append each type's
 * percentage share of the total, which relies on SetAud having just rewritten the score text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用的查看（箱子）（商店）的观众类型百分比空间
/// </summary> 
public class CommonSupportTypeUI : BaseUI
{
    #region 实例对象，初始化
    public static CommonSupportTypeUI GetNewEntity() {

        return new CommonSupportTypeUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/CommonSupportTypeUI")));
    }

    public CommonSupportTypeUI(GameObject _assets) : base(_assets) { }
    #endregion

    private Dictionary<int, CommonSupportTypeItemUI> itemDic;

    protected override void InitUI(){
        base.InitUI();

        itemDic = new Dictionary<int, CommonSupportTypeItemUI>();
        for (int i = 1; i <= 4; i++) {
            itemDic.Add(i, new CommonSupportTypeItemUI(transfrom.Find("type" + i).gameObject));
        }
    }

    public void SetData(StoreInsideCaseEntityData sicEtyDA) {
        SetAud(sicEtyDA.Audience);
        SetFeedback(sicEtyDA.Feedback);
    }

    public void SetData(StoreCaseInfoData sciDA) {
        SetAud(sciDA.caseVO.audience);
        SetFeedback(sciDA.caseVO.audFeedback);
    }

    public void SetData(PropsVO pVO) {
        Dictionary<int, int> data = pVO.audience;
        SetAud(data);
        int hasValue;
        foreach (var item in itemDic.Keys) {
            var tItem = itemDic[item];
            tItem.txt_feedback.gameObject.SetActive(false);
            // Types missing from the map count as zero.
            if (!data.TryGetValue(item, out hasValue)) {
                hasValue = 0;
            }
            if (pVO.totalAudience > 0) {
                // Appends to SetAud's text: with 25 of a total audience of 80, 31.25 rounds to 31
                // and the row shows its score followed by (31%). A total of zero leaves the plain
                // score.
                tItem.txt_score.text += " (" + Mathf.RoundToInt(((float)hasValue / (float)pVO.totalAudience) * 100) + "%)";
            }
        }
    }

    public void SetData(StoreCaseBoxEntityData scbEtyDA) {
        Dictionary<int, int> data = scbEtyDA.Audience;
        SetAud(data);
        int hasValue;
        foreach (var item in itemDic.Keys) {
            var tItem = itemDic[item];
            tItem.txt_feedback.gameObject.SetActive(false);
            if (!data.TryGetValue(item, out hasValue)) {
                hasValue = 0;
            }
            if (scbEtyDA.TotalAudience > 0) {
                tItem.txt_score.text += " (" + Mathf.RoundToInt(((float)hasValue / (float)scbEtyDA.TotalAudience) * 100) + "%)";
            }
        }
    }

    public void SetData(FairStoreBoxEntityData fsbEtyDA) {
        Dictionary<int, int> data = fsbEtyDA.Audience;
        SetAud(data);
        int hasValue;
        foreach (var item in itemDic.Keys) {
            var tItem = itemDic[item];
            tItem.txt_feedback.gameObject.SetActive(false);
            if (!data.TryGetValue(item, out hasValue)) {
                hasValue = 0;
            }
            if (fsbEtyDA.TotalAudience > 0) {
                tItem.txt_score.text += " (" + Mathf.RoundToInt(((float)hasValue / (float)fsbEtyDA.TotalAudience) * 100) + "%)";
            }
        }
    }

    /// <summary>
    /// Works like the other percentage overloads, but the total is the sum of the map's own values,
    /// and a zero total also leaves the feedback texts untouched.
    /// </summary>
    public void SetData(Dictionary<int, int> data) {
        SetAud(data);
        int total = 0;
        foreach (var item in data.Values) {
            total += item;
        }
        if (total > 0) {
            int hasValue;
            foreach (var item in itemDic.Keys) {
                var tItem = itemDic[item];
                tItem.txt_feedback.gameObject.SetActive(false);
                if (!data.TryGetValue(item, out hasValue)) {
                    hasValue = 0;
                }
                tItem.txt_score.text += " (" + Mathf.RoundToInt(((float)hasValue / (float)total) * 100) + "%)";
            }
        }
    }


    private void SetAud(Dictionary<int, int> data) {
        // Finds the highest and lowest values, but a value equal to the current extreme is stored
        // negated, which marks a tie that no positive score will match. For 30, 30, 10 the max
        // becomes -30 and the min ends at 10, so only the 10 row is greyed and no row is green. If
        // all values are equal, both end at the same negated value and every row stays white.
        int maxValue = int.MinValue;
        int minValue = int.MaxValue;
        foreach (var item in data.Values) {
            if (maxValue == int.MinValue) {
                maxValue = item;
            }
            else if (maxValue < 0) {
                // While a tie is marked, only a value strictly above the tied magnitude replaces
                // it; the min side mirrors this.
                if (item > Mathf.Abs(maxValue)) {
                    maxValue = item;
                }
            }
            else {
                if (item > maxValue) {
                    maxValue = item;
                }
                else if (item == maxValue) {
                    maxValue = -item;
                }
            }

            if (minValue == int.MaxValue) {
                minValue = item;
            }
            else if(minValue < 0) {
                if (item < Mathf.Abs(minValue)) {
                    minValue = item;
                }
            }
            else {
                if (item < minValue) {
                    minValue = item;
                }
                else if(item == minValue) {
                    minValue = -item;
                }
            }
        }
        CommonSupportTypeItemUI tItem;
        int hasValue;
        foreach (var item in itemDic.Keys) {
            tItem = itemDic[item];
            // Missing types show as zero but were not part of the max and min search, so they get
            // no highlight unless zero is itself an extreme.
            if (!data.TryGetValue(item, out hasValue)) {
                hasValue = 0;
            }
            // Max and min are equal when all present values tie, so every row is white. An empty
            // map leaves the two sentinels apart, and each row shows a white zero.
            if (minValue == maxValue) {
                tItem.txt_score.text = "<color=#ffffff>" + hasValue + "</color>";
            }
            else if (hasValue == minValue) {
                tItem.txt_score.text = "<color=#aaaaaa>" + hasValue + "</color>";
            }
            else if (hasValue == maxValue) {
                tItem.txt_score.text = "<color=#00ff00>" + hasValue + "</color>";
            }
            else {
                tItem.txt_score.text = "<color=#ffffff>" + hasValue + "</color>";
            }
            // The bar treats values as a 0 to 100 scale, so a value of 40 fills 0.4.
            tItem.img_progress.fillAmount = hasValue / 100f;
        }
    }

    private void SetFeedback(Dictionary<int, int> data) {
        int hasValue;
        CommonSupportTypeItemUI tItem;
        foreach (var item in itemDic.Keys) {
            tItem = itemDic[item];
            if (!data.TryGetValue(item, out hasValue)) {
                hasValue = 0;
            }
            // Positive feedback shows in green with a plus sign, negative feedback in red with its
            // own minus sign, and zero hides the tag.
            if (hasValue > 0) {
                tItem.txt_feedback.gameObject.SetActive(true);
                tItem.txt_feedback.text = "<color=#00ff00>+" + hasValue + "</color>";
            }
            else if (hasValue < 0) {
                tItem.txt_feedback.gameObject.SetActive(true);
                tItem.txt_feedback.text = "<color=#ff0000>" + hasValue + "</color>";
            }
            else {
                tItem.txt_feedback.gameObject.SetActive(false);
            }
        }
    }
}
