/*
 * Shows the store's talent tree and lets the player start one talent at a time. InitUI builds one
 * TalentItemUI for each configured talent position and records the line images under that
 * position. ShowUI then calls RenderPanel, which gives each stored talent's data to its item,
 * tints its lines by whether the talent is open, and selects the item at position "1a". Selecting
 * an item fills the info panel through RenderTalentInfo, which reads shared GameManager state
 * (CurrTalentData, UsedTalentPoint, MaxTalentPoint). Confirming spends a talent point, marks the
 * talent as current and plays a short animation, and item clicks are ignored while that animation
 * plays.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
public class StoreOfficeTalentUI : BaseCustomUI
{
    public const string UIName = "StoreOfficeTalentUI";

    private Text txt_department;

    private Text txt_1;

    private GameObject infoCon;
    private Text txt_name;
    private Text txt_desc;
    private Button btn_confirm;
    private Text txt_time;
    private Image sld_progress;
    private GameObject ani_obj;

    private Text txt_tips;



    private CommonOptionBarUI opBarUI;

    private RectTransform talentBG;
    private Transform talentCon;
    private Image img_talent;

    /// <summary>
    /// Pool of talent point icons cloned from img_talent. RenderTalentPoint adds to it when
    /// MaxTalentPoint grows and hides icons it no longer needs rather than destroying them.
    /// </summary>
    private List<Image> talentList;

    /// <summary>
    /// Keyed by the position string from talentWithPosDic, which is also the child name under
    /// itemCon. RenderPanel looks items up by TalentVO.pos, so every stored talent's pos must be a
    /// key here or the lookup throws.
    /// </summary>
    private Dictionary<string, TalentItemUI> mapItemDic;
    /// <summary>
    /// The Images are collected before the item is parented under the position. The array therefore
    /// holds the position's own graphics and not the item's images.
    /// </summary>
    private Dictionary<string, Image[]> lineDic;

    private TalentItemUI selectItem;

    /// <summary>
    /// Line tint for open talents. lineColor2 is the same colour at 70/255 alpha (about 27%) for
    /// talents that are not open.
    /// </summary>
    public static Color lineColor = new Color(122f / 255f, 121f / 255f, 91f / 255f, 255f / 255f);
    public static Color lineColor2 = new Color(122f / 255f, 121f / 255f, 91f / 255f, 70f / 255f);


    public StoreOfficeTalentUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        this.txt_department = this.transfrom.Find("txt_department").GetComponent<Text>();

        RectTransform infoCon = GetComponentByChild<RectTransform>("infoCon");
        this.infoCon = infoCon.gameObject;
        this.txt_name = UIUtility.GetComponentByChild<Text>(infoCon, "txt_name");
        this.txt_desc = UIUtility.GetComponentByChild<Text>(infoCon, "txt_desc");
        this.btn_confirm = UIUtility.GetComponentByChild<Button>(infoCon, "btn_confirm");
        this.txt_time = UIUtility.GetComponentByChild<Text>(infoCon, "txt_time");
        // txt_1 is nested under txt_time, so it shows and hides along with the duration text.
        this.txt_1 = this.txt_time.transform.Find("txt").GetComponent<Text>();
        this.ani_obj = infoCon.Find("ani_startTalent").gameObject;


        this.txt_tips = UIUtility.GetComponentByChild<Text>(infoCon, "txt_tips");
        this.sld_progress = infoCon.Find("sld").Find("img_sld").GetComponent<Image>();

        // RenderTalentPoint sizes talentBG's width from LimitTalentPoint. Point icons are cloned
        // into its bgCon child next to the item template.
        talentBG = infoCon.Find("talentPoint") as RectTransform;
        this.talentCon = talentBG.Find("bgCon");
        this.img_talent = this.talentCon.Find("item").GetComponent<Image>();
        this.talentList = new List<Image>();

        this.mapItemDic = new Dictionary<string, TalentItemUI>();
        this.lineDic = new Dictionary<string, Image[]>();

        RectTransform itemCon = GetComponentByChild<RectTransform>("itemCon");

        // Dictionary.Add throws on a repeated key, so each configured talent needs its own
        // distinct pos.
        foreach (var item in ConfigManager.GetInstance().talentWithPosDic.Values)
        {
            TalentItemUI ui = TalentItemUI.GetNewEntity(item.type);

            RectTransform pos_RT = UIUtility.GetComponentByChild<RectTransform>(itemCon, item.pos);

            this.lineDic.Add(item.pos, pos_RT.GetComponentsInChildren<Image>());

            ui.SetParent(pos_RT);
            ui.transfrom.anchoredPosition = Vector2.zero;

            this.mapItemDic.Add(item.pos, ui);
            this.AddItemClickListener(ui);
        }

        // The info panel stays hidden until SetSelectItem selects an item.
        this.infoCon.SetActive(false);

    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        this.txt_department.text = configMgr.gameTextDic["23_45"];
        this.txt_1.text = configMgr.gameTextDic["23_46"];
        this.btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["23_47"];
        this.ani_obj.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["23_52"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();

        // The option bar is built on show and returned to the pool in HideUI, which nulls the
        // field. The next ShowUI therefore builds a fresh bar.
        if (opBarUI == null)
        {
            this.opBarUI = CommonOptionBarUI.GetNewEntity();
            this.opBarUI.SetParent(this.transfrom);
            this.opBarUI.transfrom.SetAsLastSibling();
            this.opBarUI.transfrom.anchoredPosition = Vector2.zero;
            this.opBarUI.transfrom.localScale = Vector3.one;
            this.opBarUI.SetBackHandle(this.OnBtnBackClickHandle);
        }

        this.RenderPanel();
        // Hiding the animation object also re-enables item selection, because the click listener
        // drops clicks while it is active.
        ani_obj.SetActive(false);
    }



    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        if (this.opBarUI != null)
        {
            UITools.RecoveryUIEntity(this.opBarUI);
            this.opBarUI = null;
        }
    }

    protected override void AddListener()
    {
        this.btn_confirm.onClick.AddListener(this.OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        this.btn_confirm.onClick.RemoveListener(this.OnBtnConfirmClickHandle);
    }

    void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        UIManager.GetInstance().HideUI(UIName);
    }

    void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Only one talent can run at a time. Starting needs a selected item, no current talent,
        // and at least one unused point.
        if (selectItem != null && GameManager.GetInstance().CurrTalentData == null)
        {
            if (GameManager.GetInstance().UsedTalentPoint < GameManager.GetInstance().MaxTalentPoint)
            {
                // Timing is stored on the talent itself: totalTime is the full duration and
                // completeTime is an absolute GameTime. For example, GameTime 100 and Time 30 give
                // completeTime 130.
                selectItem.tDA.totalTime = selectItem.tDA.tVO.Time;
                selectItem.tDA.completeTime = GameManager.GetInstance().GameTime + selectItem.tDA.tVO.Time;

                // The talent is registered as current before the item is re-rendered, so the item
                // and later RenderTalentInfo calls show it in progress.
                GameManager.GetInstance().CurrTalentData = selectItem.tDA;
                selectItem.SetData(selectItem.tDA);

                EventManager.GetInstance().Send("START_STPRE_PLANNING");
                // The info panel is not redrawn here. The coroutine redraws it one second in, so
                // the start button stays until then.
                GameRunner.CurrMainRunner.StartCoroutine(ShowComfirmAnima());


                // The point is counted after the talent starts, and only the point icons are
                // redrawn.
                GameManager.GetInstance().UsedTalentPoint++;
                this.RenderTalentPoint();
            }
        }
    }

    /// <summary>
    /// WaitForSecondsRealtime makes the 1s and 2s delays ignore Time.timeScale. Clicks are ignored
    /// while ani_obj is active, so selectItem is still the confirmed talent when its info is
    /// redrawn.
    /// </summary>
    IEnumerator ShowComfirmAnima()
    {
        ani_obj.SetActive(true);
        yield return new WaitForSecondsRealtime(1f);
        this.RenderTalentInfo(selectItem.tDA);
        yield return new WaitForSecondsRealtime(2f);
        ani_obj.SetActive(false);
    }



    /// <summary>
    /// Runs on every ShowUI. It refreshes the point icons, updates every stored talent's item and
    /// lines, and then resets the selection to "1a", which must exist in mapItemDic.
    /// </summary>
    void RenderPanel()
    {

        this.RenderTalentPoint();

        foreach (var da in GameManager.GetInstance().GetStoreTalentDic().Values)
        {
            this.mapItemDic[da.tVO.pos].SetData(da);
            var items = this.lineDic[da.tVO.pos];
            if (da.isOpen)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    items[i].color = lineColor;
                }
            }
            else
            {
                for (int i = 0; i < items.Length; i++)
                {
                    items[i].color = lineColor2;
                }
            }
        }

        this.SetSelectItem(this.mapItemDic["1a"]);

    }

    /// <summary>
    /// Width is 10 per LimitTalentPoint plus 20, so a limit of 5 gives 70. It then shows
    /// MaxTalentPoint icons: the first UsedTalentPoint icons use no material and the rest use the
    /// gray material.
    /// </summary>
    void RenderTalentPoint()
    {
        GameManager gMgr = GameManager.GetInstance();
        Vector2 sizeDelta = talentBG.sizeDelta;
        sizeDelta.x = gMgr.LimitTalentPoint * 10 + 20;
        talentBG.sizeDelta = sizeDelta;

        int totalCount = gMgr.MaxTalentPoint;
        int usedCount = gMgr.UsedTalentPoint;

        Image image;
        // Pooled icons are reused and clones are made only when the pool is short. With 4 pooled
        // and a maximum of 6, icons 0-3 are reused and two clones are added.
        for (int i = 0; i < totalCount; i++)
        {
            if (i < this.talentList.Count)
            {
                image = this.talentList[i];
            }
            else
            {
                image = GameObject.Instantiate<Image>(img_talent, this.talentCon);
                this.talentList.Add(image);
            }
            image.gameObject.SetActive(true);

            if (i < usedCount)
            {
                image.material = null;
            }
            else
            {
                image.material = AssetsManager.DefaultGray;
            }
        }

        // Icons at or beyond MaxTalentPoint stay in the pool but are hidden.
        for (int i = totalCount; i < this.talentList.Count; i++)
        {
            talentList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each lambda captures its own item, so one handler per item knows which item was clicked.
    /// </summary>
    void AddItemClickListener(TalentItemUI item)
    {
        item.OnClick.AddListener((e) =>
        {
            if (ani_obj.activeSelf)
            {
                return;
            }
            this.SetSelectItem(item);
        });
    }

    /// <summary>
    /// The previous item is deselected first so that only one item shows as selected. Passing null
    /// clears the selection and hides the info panel.
    /// </summary>
    void SetSelectItem(TalentItemUI item)
    {
        if (selectItem != null)
        {
            selectItem.SetSelect(false);
        }
        selectItem = item;
        if (selectItem != null)
        {
            selectItem.SetSelect(true);
            this.RenderTalentInfo(selectItem.tDA);
        }
        else
        {
            this.infoCon.SetActive(false);
        }
    }


    /// <summary>
    /// Every optional widget is hidden first. If any talent is running, the progress bar shows for
    /// it, even when da is another talent. Otherwise the panel shows a green tip if da is active, a
    /// red tip if it is not open, the button and duration if a point is free, or a red tip if all
    /// points are used.
    /// </summary>
    void RenderTalentInfo(TalentData da)
    {
        this.infoCon.SetActive(true);

        TalentVO vo = da.tVO;

        this.txt_name.text = vo.name;
        this.txt_desc.text = vo.desc;

        this.btn_confirm.gameObject.SetActive(false);
        this.txt_time.gameObject.SetActive(false);
        this.txt_tips.gameObject.SetActive(false);
        sld_progress.transform.parent.gameObject.SetActive(false);

        TalentData ctda = GameManager.GetInstance().CurrTalentData;

        if (ctda == null)
        {
            if (da.isActivity == false)
            {
                if (da.isOpen)
                {
                    if (GameManager.GetInstance().UsedTalentPoint < GameManager.GetInstance().MaxTalentPoint)
                    {
                        this.btn_confirm.gameObject.SetActive(true);
                        this.txt_time.gameObject.SetActive(true);
                        this.txt_time.text = configMgr.gameTextDic["23_48"].Replace("[time]", DateTimeUtility.FormatTime6(vo.Time));
                    }
                    else
                    {
                        this.txt_tips.gameObject.SetActive(true);
                        this.txt_tips.color = Color.red;
                        this.txt_tips.text = configMgr.gameTextDic["23_49"];
                    }

                }
                else
                {
                    this.txt_tips.gameObject.SetActive(true);
                    this.txt_tips.color = Color.red;
                    this.txt_tips.text = configMgr.gameTextDic["23_50"];
                }
            }
            else
            {
                this.txt_tips.gameObject.SetActive(true);
                this.txt_tips.color = Color.green;
                this.txt_tips.text = configMgr.gameTextDic["23_51"];
            }
        }
        else
        {
            sld_progress.transform.parent.gameObject.SetActive(true);

            // Progress is the elapsed fraction of the running talent. With totalTime 30,
            // completeTime 130 and GameTime 115, the remaining part is 15/30 = 0.5, so the fill is
            // 1 - 0.5 = 0.5.
            float sV = ctda.totalTime;

            sV = (ctda.completeTime - GameManager.GetInstance().GameTime) / sV;

            sV = 1f - sV;
            this.sld_progress.fillAmount = sV;
        }
    }
    



}
