/*
 * Draws the store's floors. Each floor is a container cloned from the CaseCon template and filled
 * with pooled case items, and ChangeFloor shows only the chosen one. RenderFloor rebuilds
 * everything from the game's floor list after CleanFloor frees the old items, and ADD_NEW_FLOOR
 * appends one hidden floor. While a floor is under construction, game-time changes are watched
 * until it finishes. A buffered confirmation popup then runs FloorBuildingComplete, which applies
 * the configured floor reward and sends FLOOR_BUILDING_COMPLETE.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreFloorUI : BaseUI
{
    RectTransform caseCon;
    MyStoreManager storeMgr;
    List<StoreCaseItemUI> caseItemList;

    public StoreFloorUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        caseCon = GetComponentByChild<RectTransform>("CaseCon");
        caseItemList = new List<StoreCaseItemUI>();
        // Maps each floor's data to its container. ChangeFloor compares these keys with == to
        // decide which container to activate.
        floorDic = new Dictionary<StoreFloorEntityData, RectTransform>();
        storeMgr = MyStoreManager.GetInstance();
    }

    #region 静态数据调用
    public void InitStoreData()
    {
        RenderFloor();
    }

    public void CleanStoreData()
    {
        CleanFloor();
    }

    #endregion

    #region UI生命周期
    Dictionary<StoreFloorEntityData, RectTransform> floorDic;
    public void StartStore()
    {
    }

    public void StopStore()
    {
        RemoveListener();
    }

    public void OpenStore()
    {
        AddListener();
        // Story-mode step: with at least five floors and scene NPC 109 present, supplier 6 is
        // opened and that NPC is removed.
        if (GameManager.GetInstance().GameMode == GameModeType.StoryMode &&
            GameManager.GetInstance().GetStoreFloorEtyList().Count >= 5 &&
            SceneManager.GetInstance().HasSceneNpc(109))
        {
            GameManager.GetInstance().OpenNewSupplier(6);
            SceneManager.GetInstance().RemoveSceneNpc(109);
        }
    }
    public void CloseStore()
    {
        RemoveListener();
    }

    public void ChangeFloor(StoreFloorEntityData sfiDA)
    {
        RectTransform rtf;
        foreach(StoreFloorEntityData stf in floorDic.Keys)
        {
            rtf = floorDic[stf];
            if (stf == sfiDA)
            {
                rtf.gameObject.SetActive(true);
            }
            else
            {
                rtf.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region 事件响应
    protected override void AddListener()
    {
        eventMgr.AddListener("ADD_NEW_FLOOR", OnAddNewFloorHandle);

        // The time listener is added only while some floor is being built, and
        // OnGameTimeChangeHandle uses the building floor without a null check.
        if (storeMgr.GetBuildingStoreFloorEtyData() != null)
        {
            GameManager.GetInstance().onGameTimeChange.AddListener(OnGameTimeChangeHandle);
        }
    }

    protected override void RemoveListener()
    {
        eventMgr.RemoveListener("ADD_NEW_FLOOR", OnAddNewFloorHandle);
        GameManager.GetInstance().onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
    }

    private void OnGameTimeChangeHandle(EventData e)
    {
        StoreFloorEntityData sfEtyDA = storeMgr.GetBuildingStoreFloorEtyData();
        // Once BuildingFloor() returns true, the listener removes itself, so the completion steps
        // below run once for that floor.
        if (sfEtyDA.BuildingFloor())
        {
            GameManager.GetInstance().onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
            // The popup goes through a buffered event. buffFun receives a continuation `fun`, and
            // the confirm handler clears its listeners, grants the reward and then calls fun to
            // hand control back to the buffer.
            new GameFunctionBufferEventData()
            {
                buffFun = (System.Action fun) =>
                {
                    ShowNewFloorTipsUI.ShowShowNewFloorTipsUI();
                    ShowNewFloorTipsUI.OnConfirm.AddListener(
                        (EventData e2) =>
                        {
                            ShowNewFloorTipsUI.OnConfirm.RemoveAllListener();
                            FloorBuildingComplete();
                            fun();
                        }
                        );
                },
                buffName="StoreFloorUI line:98",
            }.Send();
            // Every case on the finished floor dispatches OnCaseChange with a null payload so its
            // listeners see the change.
            foreach (StoreInsideCaseEntityData sicEtyDA in sfEtyDA.caseEtyList)
            {
                sicEtyDA.OnCaseChange.Dispatcher(null);
            }
        }
    }

    private void OnAddNewFloorHandle(EventData e)
    {
        StoreFloorEntityData sfEtyDA = e.GetParameter<StoreFloorEntityData>("sfEtyDA");

        StoreCaseItemUI caseItem;
        // With worldPositionStays true, the template is cloned under this UI's transform and keeps
        // its world position; scale is then forced to one. The name is the floor index followed by
        // the configured text for key 22_43.
        RectTransform floor = GameObject.Instantiate(caseCon.gameObject, transfrom, true).transform as RectTransform;
        floor.localScale = Vector3.one;
        floor.name = sfEtyDA.floorIndex + ConfigManager.GetInstance().gameTextDic["22_43"];
        floorDic.Add(sfEtyDA, floor);
        foreach (StoreInsideCaseEntityData sicEtyDA in sfEtyDA.caseEtyList)
        {
            caseItem = StoreCaseItemUI.GetNewEntity();
            caseItem.InitItem();
            caseItem.ShowUI();
            caseItem.SetData(sfEtyDA, sicEtyDA);
            caseItem.SetParent(floor);
            caseItemList.Add(caseItem);
        }
        // A new floor starts hidden until ChangeFloor selects it.
        floor.gameObject.SetActive(false);
    }

    private void RenderFloor()
    {
        CleanFloor();
        StoreCaseItemUI caseItem;
        RectTransform floor;
        foreach (StoreFloorEntityData sfEtyDA in GameManager.GetInstance().GetStoreFloorEtyList())
        {
            floor = GameObject.Instantiate(caseCon.gameObject, transfrom, true).transform as RectTransform;
            floor.localScale = Vector3.one;
            floor.name = sfEtyDA.floorIndex + ConfigManager.GetInstance().gameTextDic["22_43"];
            floorDic.Add(sfEtyDA, floor);
            foreach (StoreInsideCaseEntityData sicEtyDA in sfEtyDA.caseEtyList)
            {
                caseItem = StoreCaseItemUI.GetNewEntity();
                caseItem.InitItem();
                caseItem.ShowUI();
                caseItem.SetData(sfEtyDA, sicEtyDA);
                caseItem.SetParent(floor);
                caseItemList.Add(caseItem);
            }
        }
    }

    /// <summary>
    /// Both collections are emptied, so a later RenderFloor can add the same floor keys again
    /// without Dictionary.Add throwing on a duplicate.
    /// </summary>
    private void CleanFloor()
    {
        foreach (StoreCaseItemUI caseItem in caseItemList)
        {
            caseItem.CleanUp();
        }
        caseItemList.Clear();
        foreach (RectTransform floor in floorDic.Values)
        {
            UnityEngine.Object.Destroy(floor.gameObject);
        }
        floorDic.Clear();
    }
    #endregion

    private void FloorBuildingComplete()
    {
        // The floor count after building picks the reward config. For example, 4 floors looks up
        // entry 4, and a count with no entry falls back to entry -1.
        int num = GameManager.GetInstance().GetStoreFloorEtyList().Count;
        FloorInfoVO floorInfoVO = ConfigManager.GetInstance().GetFloorInfoVO(num);
        if (floorInfoVO == null)
        {
            floorInfoVO = ConfigManager.GetInstance().GetFloorInfoVO(-1);
        }
        // A reward of "-1" means none. Otherwise entries split on '|', each entry is
        // "type,amount", and "1,2|3,50" adds 2 to MaxClerkCount and 50 to StoreBaseCapacity. Type
        // 4 ignores the amount and adds a random floor theme, showing a tip only when
        // AddFloorTheme returns true. Any other type is skipped.
        if (floorInfoVO.reward != "-1")
        {
            string[] rewardInfoStr = floorInfoVO.reward.Split('|');
            string[] rewardInfo;
            int rewardType;
            foreach (string str in rewardInfoStr)
            {
                rewardInfo = str.Split(',');
                rewardType = int.Parse(rewardInfo[0]);
                switch (rewardType)
                {
                    case 1:
                        //人力 = 1,奥术点 = 2,基础消费者容纳值 = 3
                        //增加员工数量
                        GameManager.GetInstance().MaxClerkCount += int.Parse(rewardInfo[1]);
                        break;
                    case 2:
                        //奥术点
                        GameManager.GetInstance().MaxTalentPoint += int.Parse(rewardInfo[1]);
                        break;
                    case 3:
                        GameManager.GetInstance().StoreBaseCapacity += int.Parse(rewardInfo[1]);
                        // Capacity is refreshed right after the base value rises so the store
                        // picks up the new amount.
                        MyStoreManager.GetInstance().RefreshStoreCapacity();
                        break;
                    case 4:
                        //采购主题
                        int themeID = OfficeManager.GetInstance().GetRandomFloorTheme();
                        if (OfficeManager.GetInstance().AddFloorTheme(themeID))//自动上架新主题
                        {
                            OfficeManager.GetInstance().ShowGetNewThemeTips(themeID);
                        }
                        break;
                }
            }
        }
        eventMgr.Send("FLOOR_BUILDING_COMPLETE");
    }

}
