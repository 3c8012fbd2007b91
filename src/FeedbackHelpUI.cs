/*
 * Shows a paged help panel whose entries are the help tips the novice manager lists, resolved to
 * config records each time the panel is shown. The page buttons move the shared currIndex with
 * wrap-around. RenderPanel is the only reader of that index and fills the title, picture, text and
 * page counter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 帮助界面.
/// </summary>
public class FeedbackHelpUI : BaseUI {
    //ui
    private Text txt_helpText;
    private Text txt_helpTitle;
    private Image img_helpGuide;
    private Button btn_nextPage; //下一页
    private Button btn_prePage; //上一页
                                //data

    private Text txt_page;
    private int currIndex;
    private List<HelpTipsVO> dataList; //数据集合
    public FeedbackHelpUI(GameObject _assets) : base(_assets) {

    }

    protected override void InitUI() {
        base.InitUI();
        txt_helpText   = transfrom.Find("txt_helpText").GetComponent<Text>();
        txt_helpTitle  = transfrom.Find("txt_helpTitle").GetComponent<Text>();
        img_helpGuide  = transfrom.Find("img_helpGuide").GetComponent<Image>();
        Transform commonTrans = transfrom.Find("CommonPageUI");
        btn_nextPage = commonTrans.Find("btn_nextPage").GetComponent<Button>();
        btn_prePage  = commonTrans.Find("btn_prePage").GetComponent<Button>();
        txt_page     = commonTrans.Find("txt_page").GetComponent<Text>();
        dataList = new List<HelpTipsVO>();
    }

    public override void ShowUI() {
        base.ShowUI();
        AddListener();
        // Data is rebuilt on every show, so the view restarts at the first entry.
        InitData();
    }

    public override void HideUI() {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener() {
        // Removing first stops a repeated show from registering each handler twice, which would
        // move two pages per click.
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
    }

    protected override void RemoveListener() {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }

    private void OnBtnPrePageClickHandle() {
        UITools.PlayBtnClickSFX();
        // Wraps backwards: with 4 entries, index 0 goes to 3.
        if(currIndex == 0) {
            currIndex = dataList.Count - 1;
        } else {
            currIndex--;
        }
        RenderPanel();
    }

    private void OnBtnNextPageClickHandle() {
        UITools.PlayBtnClickSFX();
        // Wraps forwards: with 4 entries, index 3 goes to 0.
        if(currIndex == dataList.Count - 1) {
            currIndex = 0;
        } else {
            currIndex++;
        }
        RenderPanel();
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData() {
        dataList.Clear();
        // Page order follows the order of the ids returned here.
        List<int> helpTipsList = BaseSingle<NoviceManager>.GetInstance().GetHelpTips();
        for(int i = 0; i < helpTipsList.Count; i++) {
            dataList.Add(BaseSingle<ConfigManager>.GetInstance().GetHelpTipsVO(helpTipsList[i]));
        }
        currIndex = 0;
        RenderPanel();
    }

    private void RenderPanel() {
        HelpTipsVO currVO = dataList[currIndex];
        txt_helpTitle.text = currVO.title;
        // The title rect's width is set to the text's preferred width and its height is kept, so
        // the rect fits the new title.
        Vector2 vec = txt_helpTitle.rectTransform.sizeDelta;
        vec.x = txt_helpTitle.preferredWidth;
        txt_helpTitle.rectTransform.sizeDelta = vec;
        // helpPic must name a sprite in the HelpGuide folder under Resources.
        img_helpGuide.sprite = Resources.Load<Sprite>("Image/GuidePics/HelpGuide/" + currVO.helpPic);
        txt_helpText.text = currVO.helpText;
        // Page controls show only with more than one entry; the counter is 1-based, so index 2 of
        // 5 reads (3/5).
        if(dataList.Count > 1) {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);
            txt_page.text = "(" + (currIndex + 1) + "/" + dataList.Count + ")";
        } else {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }
    }
}
