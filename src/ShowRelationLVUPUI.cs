/*
 * Shows a pop-up when a supplier's relation level rises, listing what the new level unlocks and
 * drawing one star per relation entry, with the newly gained stars blinking.
 * ShowShowRelationLVUPUI opens the panel through UIManager and then fills it through the static
 * Instance. For that to work, InitUI must already have set Instance, and ShowUI must have created
 * npcUI before RenderPanel runs. ShowUI and HideUI send paired PAUSE_GAME and PLAY_GAME events,
 * and HideUI also stops the blinking coroutine. Pressing confirm hides the panel and then fires
 * OnComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关系提升弹框
/// </summary>
public class ShowRelationLVUPUI : BaseCustomUI
{
    private static ShowRelationLVUPUI Instance;
    /// <summary>
    /// StarShine indexes starList from perLV up to currLV - 1, so currLV must not exceed the number
    /// of stars built from supplVO.relation.
    /// </summary>
    public static void ShowShowRelationLVUPUI(int perLV, int currLV, SupplierVO supplVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.RenderPanel(perLV, currLV, supplVO);
    }
    private static EventDispatcher<EventData> onCompleteDispatcher;
    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            // The dispatcher is created on first access, so the click handler's null check skips
            // dispatching when nobody has ever subscribed.
            return onCompleteDispatcher ?? (onCompleteDispatcher = new EventDispatcher<EventData>());
        }
    }

    public ShowRelationLVUPUI(GameObject _assets) : base(_assets)
    {
    }

    /// <summary>
    /// UI name
    /// </summary>
    public const string UIName = "ShowRelationLVUPUI";

    private Button btn_confirm;
    private Text txt_desc;
    /// <summary>
    /// 特别关系
    /// </summary>
    private Text txt_unlock;


    /// <summary>
    /// 名字
    /// </summary>
    private Text txt_name;

    RectTransform starCon;
    Image star;
    /// <summary>
    /// npc显示位置
    /// </summary>
    private Transform npcCon;
    private NpcHeadItemUI npcUI;

    private Text txt_title;

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        this.txt_title = panel.Find("txt_title").GetComponent<Text>();
        btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");
        // txt_name is looked up under pnl_content through starCon before starCon is reassigned to
        // the real star container on the next line. panel is likewise reused to walk down to
        // ani_mask for the two description texts.
        starCon = panel.GetComponentByChild<RectTransform>("pnl_content");
        txt_name = starCon.GetComponentByChild<Text>("txt_name");
        starCon = panel.GetComponentByChild<RectTransform>("starCon");
        // star is the template image that RenderPanel clones for each relation entry.
        star = starCon.GetComponentByChild<Image>("star");
        npcCon = panel.Find("NPC");
        panel = panel.GetComponentByChild<RectTransform>("pnl_content");
        panel = panel.GetComponentByChild<RectTransform>("ani_mask");
        txt_desc = panel.GetComponentByChild<Text>("txt_desc");
        txt_unlock = panel.GetComponentByChild<Text>("txt_unlock");
        starList = new List<Image>();
        // The enumerator is created once and reused by every StartCoroutine and StopCoroutine
        // call, so its step counter carries over between showings.
        starShineEnumerator = StarShine();
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        this.txt_title.text = configMgr.gameTextDic["20_60"];
        this.btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
    }

    /// <summary>
    /// 显示UI
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        // Takes a pooled NPC head for this showing; HideUI returns it with RecoveryUIEntity.
        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.SetParent(npcCon);
        npcUI.transfrom.localScale = Vector3.one;
        npcUI.transfrom.anchoredPosition = Vector3.zero;
        AddListener();
        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_done2");
        // Pause request paired with the PLAY_GAME event HideUI sends; the pop-up passes itself as
        // the ui parameter.
        EventData eData = new EventData("PAUSE_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        if (npcUI != null)
        {
            UITools.RecoveryUIEntity(npcUI);
            npcUI = null;
        }
        EventData eData = new EventData("PLAY_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
        // Stops the blinking started by RenderPanel; the stars keep whatever material the last
        // blink step set.
        GameRunner.CurrMainRunner.StopCoroutine(starShineEnumerator);
    }

    protected override void AddListener()
    {
        // Removing first keeps the handler from being attached twice if ShowUI runs again without
        // a HideUI in between.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // The hide request is issued before OnComplete fires.
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }


    /// <summary>
    /// sID, currLV and preLV are copied from RenderPanel's arguments so the StarShine coroutine can
    /// read them later. starList holds the star images cloned so far and is reused across showings.
    /// </summary>
    int sID;
    int currLV;
    int preLV;
    List<Image> starList;
    private void RenderPanel(int _perLV, int _currLV, SupplierVO supplVO)
    {
        sID = supplVO.id;
        currLV = _currLV;
        preLV = _perLV;
        // Save data for the supplier: its sell count fills the description, and its NewList is
        // updated below.
        SupplierData SupplData = BaseSingle<GameManager>.GetInstance().GetSupplier(sID);
        npcUI.SetData(supplVO);
        txt_name.text = supplVO.name;
        txt_desc.text = configMgr.gameTextDic["20_61"].Replace("[count]", SupplData.sellCount.ToString());
        string unlockStr = "";
        // 判断模式
        if (BaseSingle<GameManager>.GetInstance().GameMode == GameModeType.StoryMode)
        {
            // 特殊关系，剧情模式
            foreach (var item in BaseSingle<ConfigManager>.GetInstance().GetPropsWithSupplier(sID))
            {
                // In story mode, every prop of this supplier whose relation value equals the new
                // level is listed, and its id is added to NewList at most once.
                if (item.relation == currLV)
                {
                    unlockStr += $"{item.ColorName} {configMgr.gameTextDic["20_62"]}\n";
                    
                    if (!SupplData.NewList.Contains(item.id))
                    {
                        SupplData.NewList.Add(item.id);
                    }
                }
            }
        }
        else
        {
            // 无尽模式
            PropsVO propsVO;
            // In other modes the unlocks come from GetFreeSupplierProps for the new level, and
            // NewList is left untouched.
            foreach (var propsId in SupplData.GetFreeSupplierProps(_currLV))
            {
                propsVO = configMgr.GetPropsVO(propsId);
                unlockStr += $"{propsVO.ColorName} {configMgr.gameTextDic["20_62"]}\n";
            }
        }
        txt_unlock.text = unlockStr;
        Image starItem;
        // There is one star per relation entry. Images are cloned from the template only when
        // starList is shorter than needed, so existing clones are reused. Stars beyond
        // relation.Count left from an earlier, longer supplier are not touched here.
        for (int i = 0; i < supplVO.relation.Count; i++)
        {
            if (i >= starList.Count)
            {
                starItem = Instantiate(star.gameObject).GetComponent<Image>();
                starItem.transform.SetParent(starCon);
                starItem.transform.localScale = Vector3.one;
                starItem.gameObject.SetActive(true);
                starList.Add(starItem);
            }
            else
            {
                starItem = starList[i];
            }

            // 还原
            if ((i + 1) >= _currLV)
            {
                // Stars from index currLV - 1 upward are gray. Example: currLV 3 with 5 entries
                // leaves indices 0 and 1 normal and grays indices 2 to 4.
                starItem.material = Resources.Load<Material>("Shader/DefaultGray");
            }
            else
            {
                starItem.material = null;
            }
        }
        // The blink loop runs until HideUI stops it.
        GameRunner.CurrMainRunner.StartCoroutine(starShineEnumerator);
    }

    private IEnumerator starShineEnumerator;
    IEnumerator StarShine()
    {
        int step = 0; ;
        while (true)
        {
            // Even steps gray and odd steps restore the stars from preLV to currLV - 1,
            // alternating every half second of real time. Example: preLV 2 and currLV 3 blinks
            // only index 2.
            if (step % 2 == 0)
            {
                for (int i = preLV; i < currLV; i++)
                {
                    starList[i].material = Resources.Load<Material>("Shader/DefaultGray");
                }
            }
            else
            {
                for (int i = preLV; i < currLV; i++)
                {
                    starList[i].material = null;
                }
            }
            step++;
            // The realtime wait keeps the blink going even while Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(0.5f);
        }
    }
}
