/*
 * Draws a bar chart of recent turnover and animates the last bar. RenderPanel finds the extremes
 * of earlier entries in GameManager's income list, places the goal labels, positions the zero line
 * and history bars, and resets the last bar to zero. RunnerChange then grows that bar toward
 * today's turnover, widening maxTurnover or minTurnover and redrawing the chart whenever the bar
 * passes them. All drawing methods share those two fields, so RenderPanel must run before
 * RunnerChange.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class DailyIncomeUI_profit : BaseCustomUI
{
    //================================================
    private Text txt_title;
    private Text txt_profit;

    private RectTransform record;

    private List<Text> txtList;
    private List<RectTransform> itemList;
    /// <summary>
    /// Number of chart slots: slots 0 to itemCount-2 show history, and the last slot holds the
    /// animated bar.
    /// </summary>
    private int itemCount = 10;

    private RectTransform label_now;
    private Text txt_now;


    private RectTransform label_Target;
    private Transform targerCon;
    /// <summary>
    /// Goal labels cloned from label_Target, keyed by the goal's exp value and rebuilt on every
    /// RenderPanel.
    /// </summary>
    private Dictionary<int, RectTransform> labelTargetDic;


    /// <summary>
    /// Range of the chart's vertical scale. Both start from zero, so maxTurnover stays at or above
    /// zero and minTurnover at or below.
    /// </summary>
    private int maxTurnover;
    private int minTurnover;
    GameManager gameMgr;

    private string panelText1;
    private string panelText2;
    public DailyIncomeUI_profit(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_title = transfrom.Find("title").Find("Text").GetComponent<Text>();

        Transform targetTeans = transfrom.Find("chart");

        txtList = new List<Text>();
        Transform itemCon = targetTeans.Find("txtCon");
        for (int i = 0; i < itemCount; i++)
        {
            txtList.Add(UIUtility.GetComponentByChild<Text>(itemCon, "txt" + i));
        }

        itemList = new List<RectTransform>();
        record = targetTeans.Find("record") as RectTransform;
        itemCon = UIUtility.GetComponentByChild<RectTransform>(record, "itemCon");
        for (int i = 0; i < itemCount; i++)
        {
            itemList.Add(UIUtility.GetComponentByChild<RectTransform>(itemCon, "item" + i));
        }
        label_now = UIUtility.GetComponentByChild<RectTransform>(record, "label_now");
        txt_now = label_now.Find("txt_type").GetComponent<Text>();

        targerCon = record.Find("targerCon");
        label_Target = UIUtility.GetComponentByChild<RectTransform>(record, "label_Target");
        labelTargetDic = new Dictionary<int, RectTransform>();

        txt_profit = GetComponentByChild<Text>("txt_profit");
        gameMgr = BaseSingle<GameManager>.GetInstance();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["10_9"];
        panelText1 = configMgr.gameTextDic["10_10"];
        panelText2 = configMgr.gameTextDic["10_11"];
    }

    public void RenderPanel()
    {
        List<StoreIncomeData> incomeList = gameMgr.GetStoreIncomeList();

        maxTurnover = 0;
        minTurnover = 0;
        int currDay = gameMgr.GetCurrDay();

        //计算过去10天内的最高最低值
        int turnover;
        StoreIncomeData incomeData;
        // Walks back starting at the second-to-last entry, leaving the last one to the animated
        // bar. Positive values can only raise the maximum; all others can only lower the minimum.
        for (int i = incomeList.Count - 2, count = 0; i >= 0; i--)
        {
            incomeData = incomeList[i];
            turnover = incomeData.FixedTurnover;
            if (turnover > 0)
            {
                maxTurnover = Mathf.Max(maxTurnover, turnover);
            }
            else
            {
                minTurnover = Mathf.Min(minTurnover, turnover);
            }
        

            count++;
            if (count > itemCount) break;
        }

        // The order matters: labels must exist before UpdateTargetLabel positions them, and the
        // zero line must move first because label positions are capped against it.
        RenderTargetLabel();

        UpdateHorizontalLine();

        UpdateTargetLabel();

        Text txt;
        Vector2 pos;

        // The last slot's caption is the fixed text on a clear background; RunnerChange tints it
        // once the sign of today's turnover is known.
        txt = txtList[itemCount - 1];
        txt.gameObject.SetActive(true);
        UIUtility.GetComponentByChild<Image>(txt.transform, "bg").color = Color.clear;
        txt = UIUtility.GetComponentByChild<Text>(txt.transform, "txt");
        txt.text = panelText1;
        txt.color = Color.white;

        for (int i = itemCount -2;i>=0; i--)
        {
            txt = txtList[i];
            // Slot i shows entry Count-(itemCount-i), so slot 8 maps to the second-to-last entry.
            // Slots with no entry that far back are hidden, e.g. with 4 entries only slots 6 to 8
            // show.
            if(itemCount - i > incomeList.Count)
            {
                txt.gameObject.SetActive(false);
            }
            else
            {
                txt.gameObject.SetActive(true);
                incomeData = incomeList[incomeList.Count - (itemCount - i)];
                // The caption is date plus one; the addition happens before the string
                // concatenation, so date 4 shows "5".
                txt.text = incomeData.date + 1 + "";
                txt.color = Color.white;
            }
        }

        RectTransform itemRect = itemList[itemCount - 1];
        itemRect.gameObject.SetActive(true);
        // The animated bar starts at zero height, and the now label starts on the zero line.
        itemRect.localScale = new Vector3(1,0,1);

        txt_profit.text = "+0";

        txt_now.text = panelText1 + ":0";
        pos = label_now.anchoredPosition;
        pos.y = 0;
        label_now.anchoredPosition = pos;
    }

    /// <summary>
    /// Reads today's turnover from GameManager and animates over unscaled time, so the animation
    /// still runs while the game's time scale is zero.
    /// </summary>
    public IEnumerator RunnerChange()
    {
        float startT = Time.unscaledTime;
        RectTransform rc = itemList[itemCount - 1];
        Vector3 scale = rc.localScale;
        Vector2 pos;

        var targetTurnover = gameMgr.GetTodayIncomeData().Turnover;

        startT = Time.unscaledTime;
        // Animation length grows with the amount: 150 takes 1.5 seconds, 20 is raised to 0.5
        // seconds and 1000 is capped at 3 seconds.
        float _time = Mathf.Abs(targetTurnover) / 100f;
        _time = Mathf.Clamp(_time, 0.5f, 3f);

        Text txt = txtList[itemCount - 1];

        Color color;
        // The sign picks the tint of the bar, caption and profit text, and a rising or falling
        // sound; zero leaves the profit text white and plays no sound.
        if (targetTurnover > 0)
        {
            txt_profit.color = Color.green;
            Text txt_value = UIUtility.GetComponentByChild<Text>(txt.transform, "txt");
            UIUtility.GetComponentByChild<Image>(rc, "Image").color = color = Color.green;
            txt_value.color = color;
            UIUtility.GetComponentByChild<Image>(txt.transform, "bg").color = new Color(0, 1, 0, 0.1f);
            BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_rising");
        }
        else if (targetTurnover < 0)
        {
            txt_profit.color = Color.red;
            Text txt_value = UIUtility.GetComponentByChild<Text>(txt.transform, "txt");
            UIUtility.GetComponentByChild<Image>(rc, "Image").color = color = new Color(0.95f, 0.537f, 0);
            txt_value.color = color;
            UIUtility.GetComponentByChild<Image>(txt.transform, "bg").color = new Color(0.95f, 0.537f, 0f, 0.1f);
            BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_falling");
        }
        else
        {
            txt_profit.color = Color.white;
        }

        // With zero turnover no animation runs and the bar stays at zero height.
        if (targetTurnover != 0)
        {
            int currTurnover;
            do
            {
                scale = rc.localScale;
                // Lerp clamps its factor at 1, so currTurnover reaches targetTurnover exactly and
                // the loop ends.
                currTurnover = (int)Mathf.Lerp(0, targetTurnover, (Time.unscaledTime - startT) / _time);
                if (currTurnover > 0)
                {
                    // When the bar passes the current maximum, the range is widened and the zero
                    // line, history bars and goal labels are redrawn first, so the bar's scale
                    // stays within the new range.
                    if (currTurnover > maxTurnover)
                    {
                        maxTurnover = currTurnover;
                        UpdateHorizontalLine();
                        UpdateTargetLabel();
                    }
                    // For example, max 300, min -100 and current 200 give 0.5 of the chart's
                    // height.
                    scale.y = (float)currTurnover / (maxTurnover - minTurnover);
                    txt_profit.text = "+" + currTurnover;
                    txt_now.text = panelText1 + ":" + currTurnover;
                }
                else if (currTurnover < 0)
                {
                    if (currTurnover < minTurnover)
                    {
                        minTurnover = currTurnover;
                        UpdateHorizontalLine();
                        UpdateTargetLabel();
                    }

                    // Negative values give a negative scale, which flips the bar below the zero
                    // line.
                    scale.y = (float)currTurnover / (maxTurnover - minTurnover);
                    txt_profit.text = currTurnover + "";
                    txt_now.text = panelText1 + ":" + "<color=#ff0000>" + currTurnover + "</color>";
                }
                else
                {
                    scale.y = 0;
                    txt_profit.text = 0 + "";
                    txt_now.text = panelText1 + ":" + currTurnover;
                }
                rc.localScale = scale;
                pos = label_now.anchoredPosition;
                // The now label follows the top of the bar, at 120 units times the bar's scale.
                pos.y = 120 * rc.localScale.y;
                label_now.anchoredPosition = pos;
                yield return new WaitForEndOfFrame();
            } while (currTurnover != targetTurnover);

        }

        // After the animation, the yesterday list is emptied and replaced by today's list, and
        // today starts a new empty list; this also runs when turnover is zero.
        gameMgr.YesterdayFeedbackList.Clear();
        gameMgr.YesterdayFeedbackList = gameMgr.TodayFeedbackList;
        gameMgr.TodayFeedbackList = new List<FeedbackData>();
    }

    /// <summary>
    /// 刷新每日目标显示
    /// </summary>
    void RenderTargetLabel()
    {
        // Clones from the previous render are destroyed before new ones are made.
        foreach (RectTransform rect in labelTargetDic.Values)
        {
            GameObject.Destroy(rect.gameObject);
        }
        labelTargetDic.Clear();

        int lst_exp = gameMgr.TotalTurnoverExp;
        int currTurnover = gameMgr.GetTodayIncomeData().Turnover;

        bool haveNextOne = false;

        RankUpVO vo;
        foreach (var item in BaseSingle<ConfigManager>.GetInstance().rankUpDic.Values)
        {
            // Only goals above the stored TotalTurnoverExp count. Each goal reached by today's
            // turnover gets a label, and so does the first unreached goal; a second unreached goal
            // stops the loop. For example, stored 100, turnover 350, and goals 200, 300, 400 and
            // 500 in the order rankUpDic enumerates them give labels 200, 300 and 400.
            if(item.exp > lst_exp)
            {
                if (item.exp <= currTurnover)
                {
                    vo = item;
                    RectTransform rect = GameObject.Instantiate(label_Target, targerCon);
                    labelTargetDic.Add(vo.exp, rect);

                    rect.Find("txt_type").GetComponent<Text>().text = panelText2 + ":" + vo.exp;
                    // Each new label moves to the front of targerCon's children, so later labels
                    // are drawn behind earlier ones.
                    rect.SetAsFirstSibling();
                    rect.gameObject.SetActive(true);
                }
                else
                {
                    if (haveNextOne) break;

                    haveNextOne = true;
                    vo = item;
                    RectTransform rect = GameObject.Instantiate(label_Target, targerCon);
                    labelTargetDic.Add(vo.exp, rect);

                    rect.Find("txt_type").GetComponent<Text>().text = panelText2 + ":" + vo.exp;
                    rect.SetAsFirstSibling();
                    rect.gameObject.SetActive(true);
                }
            }
        }
    }


    /// <summary>
    /// 刷新基准线位置
    /// </summary>
    void UpdateHorizontalLine()
    {
        List<StoreIncomeData> incomeList = BaseSingle<GameManager>.GetInstance().GetStoreIncomeList();

        // Moves the zero line so the range fits 120 units starting at -60: max 300 and min -100
        // give -60 + 120 × 100/400 = -30. An empty range keeps the line at -60.
        int totalTurnover = maxTurnover - minTurnover;

        Vector2 pos = record.anchoredPosition;
        if (totalTurnover == 0)
        {
            pos.y = -60;
        }
        else
        {
            pos.y = -60 + 120 * ((float)Mathf.Abs(minTurnover) / totalTurnover);
        }

        record.anchoredPosition = pos;

        int turnover;
        StoreIncomeData incomeData;
        Vector3 scale;
        // History bars use the same slot mapping as the captions. Scale is turnover over the
        // range, e.g. -100 of 400 gives -0.25. Positive bars get one tint, negative bars red, and
        // zero bars flatten without a colour change.
        for (int i = itemCount - 2; i >= 0; i--)
        {
            if (itemCount - i > incomeList.Count)
            {
                itemList[i].gameObject.SetActive(false);
            }
            else
            {
                itemList[i].gameObject.SetActive(true);
                incomeData = incomeList[incomeList.Count - (itemCount - i)];
                turnover = incomeData.FixedTurnover;
                scale = itemList[i].localScale;
                if (turnover > 0)
                {
                    scale.y = (float)turnover / (totalTurnover);
                    UIUtility.GetComponentByChild<Image>(itemList[i], "Image").color = new Color(0, 1, 0.87f);
                }
                else if (turnover < 0)
                {
                    scale.y = (float)turnover / (totalTurnover);
                    UIUtility.GetComponentByChild<Image>(itemList[i], "Image").color = Color.red;
                }
                else
                {
                    scale.y = 0f;
                }
                itemList[i].localScale = scale;
            }
        }
    }

    /// <summary>
    /// 刷新每日目标显示位置
    /// </summary>
    void UpdateTargetLabel()
    {
        int totalTurnover = maxTurnover - minTurnover;

        Vector2 pos;
        RectTransform rect;
        foreach (var item in labelTargetDic.Keys)
        {
            rect = labelTargetDic[item];
            pos = rect.anchoredPosition;
            // A goal label sits at exp over the range times 120 above the zero line, capped so it
            // stays at 180 in chart terms. For example, exp 600 with a range of 400 gives 180;
            // with the zero line at -30 that adds 30 for 210, which is over 180, so the label is
            // pulled down to 150.
            pos.y = (float)item / totalTurnover * 120;

            if (pos.y + (record.anchoredPosition.y + 60f) > 180)
            {
                pos.y = 180 - (record.anchoredPosition.y + 60f);
            }
            rect.anchoredPosition = pos;
        }
    }
}
