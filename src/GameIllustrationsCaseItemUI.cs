/*
 * Renders one case entry of the illustrations list. InitUI looks up the text fields and the four
 * blueprint slot images, and attaches pooled CaseItemUI and CommonCaseEffRangeUI entities under
 * this item's transform. SetData then fills them from a CaseVO. An entry is revealed when
 * GameConst.IsOpenIll is set or GlobalDataManager reports the case id as collected; otherwise the
 * text fields show a grey "???". Because the list reuses item entities across pages, each branch
 * of SetData resets the elements the other branch changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameIllustrationsCaseItemUI : GameIllustrationsListItemUI
{
    private CaseItemUI caseItemUI;
    private CommonCaseEffRangeUI rangUI;
    private Text txt_name;
    private Text txt_maintainCost;
    private Text txt_pop;
    private Text txt_stock;
    private Text txt_desc;
    private List<Image> slotList;

    private GameObject txt_unknow;
    private Button btn;

    //文字
    private Text txt_1;     //维护
    private Text txt_2;     //人气
    private Text txt_3;     //库存
    private Text txt_slot;  //蓝图槽

    /// <summary>
    /// Id of the case last passed to SetData, read by OnBtnClickHandle.
    /// </summary>
    private int cID;

    public GameIllustrationsCaseItemUI(GameObject _assets) : base(_assets)
    {

    }
    protected override void InitUI()
    {
        base.InitUI();
        btn = transfrom.Find("btn").GetComponent<Button>();
        RectTransform info = GetComponentByChild<RectTransform>("info");
        txt_name = UIUtility.GetComponentByChild<Text>(info, "txt_name");

        txt_maintainCost = UIUtility.GetComponentByChild<Text>(info, "txt_maintainCost");
        txt_1 = txt_maintainCost.transform.Find("txt_1").GetComponent<Text>();

        txt_pop = UIUtility.GetComponentByChild<Text>(info, "txt_pop");
        txt_2 = txt_pop.transform.Find("txt_2").GetComponent<Text>();

        txt_stock = UIUtility.GetComponentByChild<Text>(info, "txt_stock");
        txt_3 = txt_stock.transform.Find("txt_3").GetComponent<Text>();

        txt_desc = info.Find("txt_desc").Find("txt_content").GetComponent<Text>();

        RectTransform slot = UIUtility.GetComponentByChild<RectTransform>(info, "slot");
        txt_slot = slot.GetComponent<Text>();

        slotList = new List<Image>();
        // Looks up children named slot1 through slot4, so slotList holds four images in that
        // order; the prefab needs all four, or Find returns null before GetComponent is reached.
        for (int i = 1; i <= 4; i++)
        {
            slotList.Add(slot.Find("slot" + i).GetComponent<Image>());
        }

        // The case icon and the range view come from GetNewEntity and are attached under
        // placeholder children, with anchoredPosition zeroed so they sit at the placeholder's
        // origin.
        caseItemUI = CaseItemUI.GetNewEntity();
        caseItemUI.SetParent(transfrom.Find("CaseItemUI"));
        caseItemUI.transfrom.anchoredPosition = Vector2.zero;

        rangUI = CommonCaseEffRangeUI.GetNewEntity();
        rangUI.SetParent(transfrom.Find("range").Find("CaeEffectRangeUI"));
        rangUI.transfrom.anchoredPosition = Vector2.zero;
        txt_unknow = transfrom.Find("range").Find("txt_unknow").gameObject;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["14_3"];
        txt_2.text = configMgr.gameTextDic["14_5"];
        txt_3.text = configMgr.gameTextDic["14_6"];
        txt_slot.text = configMgr.gameTextDic["14_4"];
    }

    /// <summary>
    /// Adds one unit of the case whose id SetData stored last to the store.
    /// </summary>
    private void OnBtnClickHandle()
    {
        MyStoreManager.GetInstance().AddStoreCase(cID, 1);
    }

    public override void SetData(BaseVO vo)
    {
        CaseVO uVO = vo as CaseVO;
        caseItemUI.SetData(uVO);

        // Revealed when the illustration switch is on globally or this case id has been collected.
        if (GameConst.IsOpenIll || GlobalDataManager.GetInstance().HasCaseIllustrations(uVO.id))
        {
            txt_name.text = uVO.ColorName;
            txt_maintainCost.text = "" + uVO.maintain;

            // ShowUI is needed because the hidden branch hides the range view, and this entity may
            // have rendered a hidden case before.
            rangUI.ShowUI();
            rangUI.SetRange(uVO.effRange);

            txt_desc.text = uVO.desc;
            // Shelf cases show stock as store × count, e.g. shelfStore 10 and shelfCount 3 give
            // "10×3". Other cases show popularity instead, and only one of the two texts is
            // active.
            if (uVO.isShelf)
            {
                txt_stock.gameObject.SetActive(true);
                txt_pop.gameObject.SetActive(false);
                txt_stock.text = uVO.shelfStore + "×" + uVO.shelfCount;

            }
            else
            {
                txt_stock.gameObject.SetActive(false);
                txt_pop.gameObject.SetActive(true);
                // Only positive values get a "+" sign; zero shows "0", and negatives already carry
                // their minus sign.
                if (uVO.addPop > 0)
                {
                    txt_pop.text = "+" + uVO.addPop;
                }
                else
                {
                    txt_pop.text = "" + uVO.addPop;
                }
            }

            // The first blueprintSlot images are grey with their empty marker shown, and the rest
            // are black. For example, 2 makes slots 0 and 1 grey and slots 2 and 3 black; 4 or
            // more makes all four grey, and 0 or less makes all four black.
            int unlock = uVO.blueprintSlot;

            for (int i = 0; i < slotList.Count; i++)
            {
                Image slot = slotList[i];
                if (i < unlock)
                {
                    slot.color = Color.gray;
                    slot.transform.Find("empty").gameObject.SetActive(true);
                }
                else
                {
                    slot.color = Color.black;
                    slot.transform.Find("empty").gameObject.SetActive(false);
                }
            }

            txt_unknow.SetActive(false);
            // Enable is set in both branches, so a reused icon entity never keeps the previous
            // entry's setting.
            caseItemUI.Enable = true;
        }
        else
        {
            txt_name.text = "<color=#aaaaaa>???</color>";
            txt_maintainCost.text = "<color=#aaaaaa>???</color>";

            rangUI.HideUI();
            txt_unknow.SetActive(true);

            // Hidden cases always show the popularity line, not stock, with a grey placeholder.
            txt_desc.text = "<color=#aaaaaa>???</color>";
            txt_stock.gameObject.SetActive(false);
            txt_pop.gameObject.SetActive(true);
            txt_pop.text = "<color=#aaaaaa>???</color>";

            for (int i = 0; i < slotList.Count; i++)
            {
                Image slot = slotList[i];
                slot.color = Color.black;
                slot.transform.Find("empty").gameObject.SetActive(false);
            }

            caseItemUI.Enable = false;
        }

        // cID is updated after either branch, so OnBtnClickHandle targets this case whether or not
        // it is revealed.
        cID = uVO.id;
    }
}
