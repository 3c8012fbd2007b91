/*
 * Builds a feedback summary from the game manager's feedback lists: RenderSettlementInfo uses
 * yesterday's entries and RenderTodayInfo uses today's. Both merge entries that are equal in type,
 * icon, content and floor into one row with a summed score. Rows summing to zero or more go into
 * the good pool and the rest into the bad pool, and pooled rows left over from an earlier render
 * are hidden. Rows are FeedbackItemUI objects created on demand under the scroll content and
 * reused across renders. SetFeedbackLevel and SetFeedBackEffect set the five-pip indicators and
 * the bonus text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FeedbackInfoUI : BaseCustomUI {
    #region 临时UI组件
    private Text txt_score;//评分 
    private Text txt_popUP;//加成
    private Text txt_tips2;//提示

    /// <summary>
    /// Pips bad1 to bad5 sit at indexes 0 to 4; goodList holds good1 to good5 the same way.
    /// </summary>
    private List<Image> bedList;
    private List<Image> goodList;
    #endregion
    private RectTransform itemCon;//ScrollView.content
    private ScrollRect scr;
    /// <summary>
    /// Row pools, grown by GetGoodItem and GetBadItem; rows not needed in a render are hidden, not
    /// removed.
    /// </summary>
    private List<FeedbackItemUI> goodItemList;
    private List<FeedbackItemUI> badItemList;
    public FeedbackInfoUI(GameObject _assets) : base(_assets) {
    }

    protected override void InitUI() {
        base.InitUI();
        txt_tips2 = GetComponentByChild<Text>("txt_tips2");
        scr = GetComponentByChild<ScrollRect>("scrView");
        itemCon = UIUtility.GetComponentByChild<RectTransform>(scr.transform, "itemCon");

        RectTransform pRect = GetComponentByChild<RectTransform>("title");
        txt_score = UIUtility.GetComponentByChild<Text>(pRect, "txt_score");
        txt_popUP = UIUtility.GetComponentByChild<Text>(pRect, "txt_popUP");
        txt_score = UIUtility.GetComponentByChild<Text>(pRect, "txt_score");

        pRect = UIUtility.GetComponentByChild<RectTransform>(pRect, "feedbackCon");
        bedList = new List<Image>();
        goodList = new List<Image>();
        for(int i = 1; i < 6; i++) {
            bedList.Add(UIUtility.GetComponentByChild<Image>(pRect, "bad" + i));
            goodList.Add(UIUtility.GetComponentByChild<Image>(pRect, "good" + i));
        }
        goodItemList = new List<FeedbackItemUI>();
        badItemList = new List<FeedbackItemUI>();
    }

    protected override void RenderUIText() {
        base.RenderUIText();
        txt_tips2.text = configMgr.gameTextDic["12_4"];
    }

    public void RenderSettlementInfo() {
        //从昨天信息
        int gIndex = 0;
        int bIndex = 0;
        Dictionary<string, int> fbDic = new Dictionary<string, int>();
        string key;
        List<FeedbackData> fbList = GameManager.GetInstance().YesterdayFeedbackList;
        int ratingSum = 0;
        if(fbList.Count > 0) {
            FeedbackItemUI item;
            foreach(FeedbackData data in fbList) {
                ratingSum += data.score;
                // The key joins type, icon, content and floor with '|' in the order
                // FeedbackItemUI.SetData splits it back. For example, scores +2 and -3 under one
                // key make one row of -1.
                key = data.type.ToString() + "|" + data.icon + "|" + data.content + "|" + data.floorIndex;
                if(fbDic.ContainsKey(key)) {
                    fbDic[key] += data.score;
                } else {
                    fbDic[key] = data.score;
                }
            }
            foreach(string sKey in fbDic.Keys) {
                // A sum of exactly 0 counts as good.
                if(fbDic[sKey] >= 0) {
                    item = GetGoodItem(gIndex);
                    gIndex++;
                }else {
                    item = GetBadItem(bIndex);
                    bIndex++;
                }
                // ShowUI brings back a pooled row that an earlier render hid.
                item.ShowUI();
                item.SetData(sKey, fbDic[sKey]);
            }
            // txt_tips2 appears only when the list is empty.
            txt_tips2.gameObject.SetActive(false);
        }else {
            txt_tips2.gameObject.SetActive(true);
        }

        // Rows past those used now are hidden: for example, 6 good rows from before and 4 now
        // hides indexes 4 and 5.
        if(goodItemList.Count > gIndex) {
            for(int i = gIndex; i < goodItemList.Count; i++) {
                goodItemList[i].HideUI();
            }
        }
        if(badItemList.Count > bIndex) {
            for(int i = bIndex; i < badItemList.Count; i++) {
                badItemList[i].HideUI();
            }
        }
        //评分·rating
        if(ratingSum >= 0) {
            txt_score.text = configMgr.gameTextDic["12_5"] + " <color=#00ff00>+" + ratingSum + "</color>";
        } else {
            txt_score.text = configMgr.gameTextDic["12_5"] + " <color=#ff0000>" + ratingSum + "</color>";
        }

        // 1 is the top of the scroll range.
        scr.verticalNormalizedPosition = 1;

        // Any config band whose inclusive minRange to maxRange holds the total sets the level and
        // effect. With overlapping bands the last one enumerated wins, and with none the
        // indicators keep their earlier state.
        foreach(FeedbackVO vo in ConfigManager.GetInstance().feedbackDic.Values) {
            if(ratingSum >= vo.minRange && ratingSum <= vo.maxRange) {
                SetFeedbackLevel(vo.level);
                SetFeedBackEffect(vo.effect);
            }
        }
    }

    public void RenderTodayInfo() {
        // Today's level and effect come from FeedbackManager, not from the config bands.
        SetFeedbackLevel(FeedbackManager.GetInstance().GetFeedbackLevel());
        SetFeedBackEffect(FeedbackManager.GetInstance().GetFeedbackEffect());

        // 今天信息
        int gIndex = 0;
        int bIndex = 0;
        Dictionary<string, int> fbDic = new Dictionary<string, int>();
        string key;
        List<FeedbackData> fbList = GameManager.GetInstance().TodayFeedbackList;
        int ratingSum = 0;
        if(fbList.Count > 0) {
            FeedbackItemUI item;
            foreach(FeedbackData data in fbList) {
                ratingSum += data.score;
                key = data.type.ToString() + "|" + data.icon + "|" + data.content + "|" + data.floorIndex;
                if(fbDic.ContainsKey(key)) {
                    fbDic[key] += data.score;
                } else {
                    fbDic[key] = data.score;
                }
            }
            foreach(string sKey in fbDic.Keys) {
                if(fbDic[sKey] >= 0) {
                    item = GetGoodItem(gIndex);
                    gIndex++;
                } else {
                    item = GetBadItem(bIndex);
                    bIndex++;
                }
                item.ShowUI();
                item.SetData(sKey, fbDic[sKey]);
            }
            txt_tips2.gameObject.SetActive(false);
        } else {
            txt_tips2.gameObject.SetActive(true);
        }
        if(goodItemList.Count > gIndex) {
            for(int i = gIndex; i < goodItemList.Count; i++) {
                goodItemList[i].HideUI();
            }
        }
        if(badItemList.Count > bIndex) {
            for(int i = bIndex; i < badItemList.Count; i++) {
                badItemList[i].HideUI();
            }
        }
        ratingSum = 0;
        fbList = GameManager.GetInstance().YesterdayFeedbackList;
        foreach(FeedbackData data in fbList) {
            ratingSum += data.score;
        }
        if(ratingSum >= 0) {
            txt_score.text = configMgr.gameTextDic["12_6"] + " <color=#00ff00>+" + ratingSum + "</color>";
        } else {
            txt_score.text = configMgr.gameTextDic["12_6"] + " <color=#ff0000>" + ratingSum + "</color>";
        }
        scr.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// Callers pass consecutive indexes from 0, so an index equal to the pool size creates, parents
    /// and stores one new good row. GetBadItem does the same for the bad pool.
    /// </summary>
    private FeedbackItemUI GetGoodItem(int index) {
        FeedbackItemUI item;
        if(index >= goodItemList.Count) {
            item = FeedbackItemUI.GetNewEntity(FeedbackItemType.good);
            item.SetParent(itemCon);
            goodItemList.Add(item);
        } else {
            item = goodItemList[index];
        }
        return item;
    }

    private FeedbackItemUI GetBadItem(int index) {
        FeedbackItemUI item;
        if(index >= badItemList.Count) {
            item = FeedbackItemUI.GetNewEntity(FeedbackItemType.bad);
            item.SetParent(itemCon);
            badItemList.Add(item);
        } else {
            item = badItemList[index];
        }
        return item;
    }

    private void SetFeedbackLevel(int lv) {
        // Clamped to -5..5 to match five pips per side; all ten pips are reset to gray before any
        // are coloured.
        lv = Mathf.Clamp(lv, -5, 5);
        for(int i = 0; i < 5; i++) {
            bedList[i].color = Color.gray;
            goodList[i].color = Color.gray;
        }
        List<Image> pl;
        Color color;
        // Positive levels light good pips in green from index 0 and other levels light bad pips in
        // red, so -3 lights bad1 to bad3 and 0 leaves all of them gray.
        if(lv > 0) {
            pl = goodList;
            color = Color.green;
        }else {
            pl = bedList;
            color = Color.red;
        }
        int num = Mathf.Abs(lv);
        for(int i = 0; i < num; i++) {
            pl[i].color = color;
        }
    }

    private void SetFeedBackEffect(float effect) {
        if(effect >= 0) {
            // effect is a fraction: 0.25 shows +25%, and a negative value keeps its own minus
            // sign.
            txt_popUP.text = "<color=#00ff00>" + configMgr.gameTextDic["12_7"] + " +" + effect * 100 + "%</color>";
        } else {
            txt_popUP.text = "<color=#ff0000>" + configMgr.gameTextDic["12_7"] + " " + effect * 100 + "%</color>";
        }
    }
}
