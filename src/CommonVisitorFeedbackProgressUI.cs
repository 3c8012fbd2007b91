/*
 * Draws a visitor's feedback progress as a row of segment bars cloned from the template item. At
 * max level it shows one full red segment and the max label. Otherwise it shows one white segment
 * per level up to MaxLevel, filled to match the current level and feedback. Clones are pooled in
 * itemList and reused by position, and any left over from a longer earlier row are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用的访客反馈进度UI
/// </summary> 
public class CommonVisitorFeedbackProgressUI : BaseUI
{
    #region 实例对象，初始化
    public static CommonVisitorFeedbackProgressUI GetNewEntity() {

        return new CommonVisitorFeedbackProgressUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/CommonVisitorFeedbackProgressUI")));
    }

    public CommonVisitorFeedbackProgressUI(GameObject _assets) : base(_assets) { }
    #endregion

    private GameObject txt_max;
    private Transform item;
    private List<Transform> itemList;
    protected override void InitUI() {
        base.InitUI();
        txt_max = transfrom.Find("txt_max").gameObject;
        item = transfrom.Find("item");
        itemList = new List<Transform>();
    }

    public void SetData(StoreVisitorInfoData sviDA) {
        int len ;
        Image t_img;
        if (sviDA.IsMaxLevel) {
            txt_max.SetActive(true);
            len = 1;
            var t_trf = GetItem(0);
            t_trf.gameObject.SetActive(true);
            t_img = t_trf.Find("img").GetComponent<Image>();
            t_img.color = Color.red;
            t_img.fillAmount = 1f;
            // Moving the label to the last sibling keeps it after the segment clones, which are
            // appended as later children.
            txt_max.transform.SetAsLastSibling();
        }
        else {
            txt_max.SetActive(false);
            len = sviDA.MaxLevel;
            for (int i = 0; i < len; i++) {
                var t_trf = GetItem(i);
                t_trf.gameObject.SetActive(true);
                t_img = t_trf.Find("img").GetComponent<Image>();
                t_img.color = Color.white;
                // With MaxLevel 5, Level 2, Feedback 30 and LevelUpFeedacck 120, segments 0 and 1
                // are full, segment 2 fills 0.25, and segments 3 and 4 are empty.
                if (i < sviDA.Level) {
                    t_img.fillAmount = 1;
                }
                else if (i == sviDA.Level) {
                    t_img.fillAmount = (float)sviDA.Feedback / (float)sviDA.LevelUpFeedacck;
                }
                else {
                    t_img.fillAmount = 0;
                }
            }
        }
        for (int i = len; i < itemList.Count; i++) {
            itemList[i].gameObject.SetActive(false);
        }
    }

    private Transform GetItem(int index) {
        Transform t_trf;
        if (index < itemList.Count) {
            t_trf = itemList[index];
        }
        else {
            // Indices are requested upward from 0, so a miss always appends the clone at exactly
            // that index.
            t_trf = GameObject.Instantiate(item, transfrom);
            itemList.Add(t_trf);
        }
        return t_trf;
    }
}
