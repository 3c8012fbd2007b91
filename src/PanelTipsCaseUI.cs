/*
 * A single shared tooltip panel that describes a store case. It is created from its prefab on
 * first access to Instance and placed on the pop layer. HideUI parks it on the pool layer instead
 * of destroying it. SetData fills in the maintenance cost, the shelf or limit line, popularity,
 * blueprint slot markers, the description and the effect range from the case's caseVO.
 * RenderUIText sets the fixed captions.
 */
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;



public class PanelTipsCaseUI : BaseCustomUI

{

    /// <summary>
    /// Holds the one shared panel; it is never reset here, so every caller gets the same object.
    /// </summary>
    private static PanelTipsCaseUI _Instance;

    private Text txt_maintainCost;

    private Text txt_limitOrShelfInfo;

    private Text txt_pop;

    private Text txt_desc;

    private CommonCaseEffRangeUI effRangeUI;

    private List<Image> slotList;



    private Text txt_1;

    private Text txt_2;

    private Text txt_3;

    private Text txt_4;

    private Text txt_type;



    public static PanelTipsCaseUI Instance

    {

        get

        {

            if (_Instance == null)

            {

                // Runs only on the first access.
                _Instance = new PanelTipsCaseUI(GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/PanelTipsCaseUI")));

                _Instance.SetParent(UITools.PopLayer);

            }

            return _Instance;

        }

    }



    public PanelTipsCaseUI(GameObject _assets) : base(_assets)

    {

    }



    protected override void InitUI()

    {

        base.InitUI();



        RectTransform rect = GetComponentByChild<RectTransform>("info");



        txt_maintainCost = rect.Find("txt_maintainCost").GetComponent<Text>();

        // Each txt_N caption is a child of the value text it labels.
        txt_1 = txt_maintainCost.transform.Find("txt_1").GetComponent<Text>();



        txt_limitOrShelfInfo = rect.Find("txt_limitOrShelfInfo").GetComponent<Text>();

        txt_2 = txt_limitOrShelfInfo.transform.Find("txt_2").GetComponent<Text>();



        txt_pop = rect.Find("txt_pop").GetComponent<Text>();

        txt_3 = txt_pop.transform.Find("txt_3").GetComponent<Text>();



        txt_desc = rect.Find("txt_desc").Find("txt_content").GetComponent<Text>();



        txt_type = transfrom.Find("label").Find("txt_type").GetComponent<Text>();

        

        // rect is reused: it now points at the slot container, whose own Text is the slot caption.
        rect = rect.GetComponentByChild<RectTransform>("slot");
        txt_4 = rect.GetComponent<Text>();

        slotList = new List<Image>();

        for (int i = 1; i <= 4; i++)

        {

            // Expects children named slot1 to slot4 under the container.
            slotList.Add(rect.Find("slot" + i).GetComponent<Image>());

        }



        rect = GetComponentByChild<RectTransform>("range");



        effRangeUI = CommonCaseEffRangeUI.GetNewEntity();

        effRangeUI.SetParent(rect.Find("CaeEffectRangeUI"));

    }



    protected override void RenderUIText()

    {

        base.RenderUIText();



        txt_type.text = configMgr.gameTextDic["18_1"];



        txt_1.text = configMgr.gameTextDic["18_2"];

        txt_2.text = configMgr.gameTextDic["18_3"];

        txt_3.text = configMgr.gameTextDic["18_4"];

        txt_4.text = configMgr.gameTextDic["18_5"];

    }



    public override void HideUI()

    {

        base.HideUI();



        SetParent(UITools.PoolLayer);

    }



    public void SetData(StoreCaseInfoData sciDA)

    {

        txt_maintainCost.text = "" + sciDA.caseVO.maintain;

        // A shelf case shows store × count and ignores limit. Otherwise a positive limit replaces
        // "[value]" in text 18_6, and anything else shows text 18_7.
        if (sciDA.caseVO.isShelf)

        {

            txt_limitOrShelfInfo.text = sciDA.caseVO.shelfStore + "×" + sciDA.caseVO.shelfCount;

        }

        else if(sciDA.caseVO.limit > 0)

        {

            txt_limitOrShelfInfo.text = configMgr.gameTextDic["18_6"].Replace("[value]",sciDA.caseVO.limit.ToString());

        }

        else

        {

            txt_limitOrShelfInfo.text = configMgr.gameTextDic["18_7"];



        }

        if (sciDA.caseVO.addPop > 0)

        {

            // Positive values get an explicit plus sign, for example 3 becomes "+3". Negative
            // values already carry their minus sign, and zero shows text 18_8.
            txt_pop.text = "+" + sciDA.caseVO.addPop;

        }

        else if (sciDA.caseVO.addPop < 0)

        {

            txt_pop.text = "" + sciDA.caseVO.addPop;

        }

        else

        {

            txt_pop.text = configMgr.gameTextDic["18_8"];

        }



        int slot = sciDA.caseVO.blueprintSlot;



        for (int i = 0; i < slotList.Count; i++)

        {

            // The first blueprintSlot markers turn grey and show their empty child, and the rest
            // turn black. For example, 2 greys slots 1 and 2, a value of 4 or more greys all four,
            // and 0 or less greys none.
            if (i < slot)

            {

                slotList[i].color = Color.gray;

                slotList[i].transform.Find("empty").gameObject.SetActive(true);

            }

            else

            {

                slotList[i].color = Color.black;

                slotList[i].transform.Find("empty").gameObject.SetActive(false);

            }

        }



        txt_desc.text = sciDA.caseVO.desc;

        effRangeUI.SetRange(sciDA.caseVO.effRange);

    }
}
