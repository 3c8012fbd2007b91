/*
 * Opens a panel for building the store's next floor, or answers with an NPC conversation when a
 * floor is still under construction or every configured floor already exists. ShowBuildNewFloorUI
 * decides which of these happens. When the panel is shown, InitData reads the next floor's config
 * to fill in the cost, build time, rent and reward rows, and enables confirm only when the cost is
 * affordable. Confirming spends the cost, adds the floor with a finish time in game seconds,
 * broadcasts ADD_NEW_FLOOR, closes the panel and queues a conversation that leads into the
 * StoreView scene. InitData sets nextFIVO and HideUI clears it, so the confirm handler only works
 * between those two calls.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
public class BuildNewFloorUI : BaseStreetUI {
    public const string UIName = "BuildNewFloorUI";

    private Text txt_floorCount;
    private Button btn_confirm;
    private Text txt_buildCost;
    private Dictionary<int, Transform> rewardDic;
    private Text txt_buildTime, txt_FloorRent;
    private Text txt_title, txt_1, txt_2, txt_3, txt_4;

    /// <summary>
    /// Config of the floor the panel offers; null while the panel is hidden or when no config
    /// exists for the next floor id.
    /// </summary>
    private FloorInfoVO nextFIVO;

    public static void ShowBuildNewFloorUI() {
        SceneNpcVO npcData = BaseSingle<ConfigManager>.GetInstance().GetSceneNpcVO(4);

        List<StoreFloorEntityData> list = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();
        // The last entry is the newest floor and the only one checked for construction; the list
        // must hold at least one floor.
        StoreFloorEntityData ety = list[list.Count - 1];
        if (ety.IsBuilding) {
            // Integer division turns the remaining game seconds into whole days: 200000 seconds
            // gives 200000/3600 = 55, then 55/24 = 2 days. With under a full day left, or the time
            // already past, the result is 0 or less, so the other conversation is shown instead.
            int dayCount = (ety.buildTime - BaseSingle<GameManager>.GetInstance().GamePassTime) / 3600 / 24;
            if (dayCount <= 0) {
                ConversationUI.ShowConversationUI(npcData, 176);
            } else {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic["[buildFloorTime]"] = "" + dayCount;
                ConversationUI.ShowConversationUI(npcData, 169, dic);
            }
            return;
        }

        Dictionary<int, FloorInfoVO> floorInfoDic = BaseSingle<ConfigManager>.GetInstance().floorInfoDic;
        // When the built floors are as many as the configured floor entries, nothing is left to
        // build, so only a conversation is shown.
        if (list.Count >= floorInfoDic.Count) {
            ConversationUI.ShowConversationUI(npcData, 197);
            return;
        }

        // If ShowNoviceConv returns true, the panel opens only once ConversationUI raises OnHide;
        // otherwise it opens at once.
        if (BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(184, npcData)) {
            ConversationUI.OnHide.AddListener((e) => {
                ShowPanel();
            });
        } else {
            ShowPanel();
        }
    }

    private static void ShowPanel() {
        BaseSingle<UIManager>.GetInstance().ShowUI(BuildNewFloorUI.UIName, UITools.PopLayer);
    }

    public BuildNewFloorUI(GameObject _assets) : base(_assets) {

    }

    protected override void InitUI() {
        base.InitUI();
        Transform _t = transfrom.Find("panel");
        txt_title = _t.Find("txt_title").GetComponent<Text>();
        btn_confirm = UIUtility.GetComponentByChild<Button>(_t, "btn_confirm");
        img_arrow = UIUtility.GetComponentByChild<RectTransform>(_t, "img_arrow");

        Transform t = _t.Find("infoCon");
        txt_floorCount = UIUtility.GetComponentByChild<Text>(t, "txt_floorCount");

        txt_buildCost = _t.Find("costCon").Find("txt_cost").GetComponent<Text>();


        t = _t.Find("txtCon").Find("itemCon");
        txt_FloorRent = t.Find("rent").Find("Text").GetComponent<Text>();
        txt_buildTime = t.Find("costTime").Find("Text").GetComponent<Text>();
        // Reward rows are keyed by the type id used in a floor's reward string, 1 to 4; InitData
        // finds rows only for these keys.
        rewardDic = new Dictionary<int, Transform>();
        rewardDic.Add(1, t.Find("clerkMax"));
        rewardDic.Add(2, t.Find("talentPoint"));
        rewardDic.Add(3, t.Find("storageMax"));
        rewardDic.Add(4, t.Find("newTheme"));

        t = _t.Find("descCon");
        txt_1 = t.Find("txt_1").GetComponent<Text>();
        txt_2 = t.Find("txt_2").GetComponent<Text>();
        txt_3 = _t.Find("txtCon").Find("txt_3").GetComponent<Text>();
        txt_4 = _t.Find("costCon").Find("txt_4").GetComponent<Text>();
    }

    protected override void RenderUIText() {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["25_14"];
        txt_1.text = configMgr.gameTextDic["25_15"];
        txt_2.text = configMgr.gameTextDic["25_16"];
        txt_3.text = configMgr.gameTextDic["25_17"];
        txt_4.text = configMgr.gameTextDic["25_18"];
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_54"];
    }

    public override void ShowUI() {
        base.ShowUI();
        AddListener();
        InitData();
    }

    public override void HideUI() {
        base.HideUI();
        RemoveListener();
        nextFIVO = null;
    }

    private void InitData() {
        // Floor config ids follow the built-floor count: with 3 floors built, nextId is 4 and the
        // label reads "4F". If no config has that id, the method returns early and the texts from
        // the last showing stay as they were.
        int nextId = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList().Count + 1;
        nextFIVO = BaseSingle<ConfigManager>.GetInstance().GetFloorInfoVO(nextId);
        if (nextFIVO == null) {
            return;
        }
        if (BaseSingle<GameManager>.GetInstance().HasStoreCurrency(StoreCurrencyType.金钱, nextFIVO.BuildCost)) {
            btn_confirm.interactable = true;
            txt_buildCost.color = Color.green;
        } else {
            btn_confirm.interactable = false;
            txt_buildCost.color = Color.red;
        }
        txt_buildCost.text = "" + nextFIVO.BuildCost;
        txt_buildTime.text = configMgr.gameTextDic["25_19"].Replace("[time]", "" + nextFIVO.BuildTime);
        txt_FloorRent.text = configMgr.gameTextDic["25_20"].Replace("[value]", "" + nextFIVO.rentCost);
        txt_floorCount.text = nextId + "F";

        // Every row is hidden first, so only the current floor's rewards end up visible.
        foreach (Transform item in rewardDic.Values) {
            item.gameObject.SetActive(false);
        }
        // The reward string is "-1" for none; otherwise it holds entries split by '|', each
        // "typeId,count". For example, "1,5|4,0" shows row 1 with count 5 and row 4 with its fixed
        // text. A type id with no row in rewardDic throws.
        if (nextFIVO.reward != "-1") {
            string[] array = nextFIVO.reward.Split('|');
            string[] arry_;
            int typeId;
            Transform _t;
            foreach (string item in array) {
                arry_ = item.Split(',');
                typeId = int.Parse(arry_[0]);
                _t = rewardDic[typeId];
                _t.gameObject.SetActive(true);
                switch (typeId) {
                    case 1:
                        _t.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["25_21"].Replace("[count]", arry_[1]);
                        break;
                    case 2:
                        // Row 2 appears only when its count is at most LimitTalentPoint; otherwise
                        // it stays hidden.
                        if (int.Parse(arry_[1]) <= BaseSingle<GameManager>.GetInstance().LimitTalentPoint) {
                            _t.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["25_22"].Replace("[count]", arry_[1]);
                        } else {
                            _t.gameObject.SetActive(false);
                        }
                        break;
                    case 3:
                        _t.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["25_23"].Replace("[count]", arry_[1]);
                        break;
                    case 4:
                        _t.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["25_24"];
                        break;
                    default:
                        break;
                }
            }
        }
    }

    protected override void AddListener() {
        // The handler is removed before it is added, so showing the panel again never stacks a
        // second click handler.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener() {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnConfirmClickHandle() {
        UITools.PlayBtnClickSFX();
        // Every use of nextFIVO happens before the HideUI call below, which sets it to null.
        BaseSingle<GameManager>.GetInstance().CostStoreCurrency(StoreCurrencyType.金钱, nextFIVO.BuildCost);
        StoreFloorEntityData sfEtyDA = BaseSingle<MyStoreManager>.GetInstance().AddNewStoreFloor();
        // The finish time is the current game time plus BuildTime days in seconds: BuildTime 3
        // adds 3 * 3600 * 24 = 259200. ShowBuildNewFloorUI later compares this value against
        // GamePassTime.
        sfEtyDA.buildTime = BaseSingle<GameManager>.GetInstance().GamePassTime + nextFIVO.BuildTime * 3600 * 24;
        EventData eData = new EventData("ADD_NEW_FLOOR");
        eData.SetParameter("sfEtyDA", sfEtyDA);
        eData.Send();
        eData.CleanUp();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        // The follow-up conversation runs as a buffered function. When the talk completes, it
        // clears the OnTalkComplete listeners, sets StoreViewSC.IsShowBuilding, requests the
        // StoreView scene, and calls fun so the buffer can continue.
        new GameFunctionBufferEventData() {
            buffFun = (Action fun) => {
                ConversationUI.ShowConversationUI(BaseSingle<ConfigManager>.GetInstance().GetSceneNpcVO(4), 185);
                ConversationUI.OnTalkComplete.AddListener((e) => {
                    ConversationUI.OnTalkComplete.RemoveAllListener();
                    StoreViewSC.IsShowBuilding = true;
                    EventData sceneData = new EventData("ENTER_SCENE");
                    sceneData.SetParameter("name", "StoreView");
                    sceneData.Send();
                    sceneData.CleanUp();
                    fun();
                });
            },
            buffName = "BuildNewFloorUI line:189"
        }.Send();
    }
}
