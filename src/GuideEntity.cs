/*
 * Tracks progress counters for one novice-guide step. RegisterGuideData reads the keys of the
 * step's content and, for each key it knows, seeds a counter or subscribes to the game event that
 * changes it. Each handler writes the new value into the GuideData under the matching key, then
 * fires OnChange. UnRegisterGuideData mirrors the same switch to remove those listeners and reset
 * the novice case ids. RegisterGuideData calls it first, so only one step is tracked at a time.
 * Handlers use onChangeDispatcher directly, so OnChange must be read before any tracked event
 * arrives.
 */
using System;
using UnityEngine;

/// <summary>
/// 每步的数据计数器,用于计数新手引导动作
/// </summary>
public class GuideEntity
{
  private EventDispatcher<EventData> onChangeDispatcher;
  private EventManager eventMgr;
  private GuideData gDA;
  private GuideVO gVO;
  
  public EventDispatcher<EventData> OnChange
  {
    get
    {
      if (this.onChangeDispatcher == null)
        this.onChangeDispatcher = new EventDispatcher<EventData>();
      return this.onChangeDispatcher;
    }
  }

  public GuideEntity()
  {
    // The event manager is captured once, when the entity is created.
    this.eventMgr = BaseSingle<EventManager>.GetInstance();
  }
  /// <summary>
  /// 注册引导数据
  /// </summary>
  /// <param name="_gDA"></param>
  public void RegisterGuideData(GuideData _gDA)
  {
    // Drops the previous step's listeners before the new step is stored.
    this.UnRegisterGuideData();
    this.gDA = _gDA;
    this.gVO = this.gDA.gVO;
    // 注册监听事件
    foreach (int key in this.gVO.content.Keys)
    {
      switch (key)
      {
        // 商品上架事件监听
        case 1:
        // Keys 1 and 9 share one listener. Key 1 counts setup events, and key 9 is recomputed as
        // the number of props on sale and not in a box. Key 9 is seeded right away.
        case 9:
          this.Update设置商品数量();
          this.eventMgr.AddListener("STORE_CASE_PROPS_SETUP", new EventDelegate(this.OnPropsSetUpHandle));
          break;

        // 登记新商品事件监听
        case 3:
          this.eventMgr.AddListener("SIGN_NEW_PROPS", new EventDelegate(this.OnSignNewPropsHandle));
          break;
        
        // 员工招募和更换头像监听事件
        case 5:
        case 17:
          // Key 17 starts as the total clerk count. Key 5 grows by one on each SIGN_NEW_CLERK,
          // from whatever value gDA already holds.
          this.gDA.SetData(17, BaseSingle<GameManager>.GetInstance().GetClerkDic().Count);
          this.eventMgr.AddListener("SIGN_NEW_CLERK", new EventDelegate(this.OnSignNewClerkHandle));
          break;
        
        // 购买货柜监听事件
        case 6:
          // Publishes the step's condition value for this key as the expected case id.
          // Unregistering resets it to -1.
          BaseSingle<NoviceManager>.GetInstance().guideBuyCaseId = this.gVO.condition[key];
          this.eventMgr.AddListener("BUY_GUIDE_CASE", new EventDelegate(this.OnBuyGuideCaseHandle));
          break;

        // 布置货柜监听事件
        case 7:
        case 15:
          BaseSingle<NoviceManager>.GetInstance().guideBuildCaseId = this.gVO.condition[key];
          this.eventMgr.AddListener("SETUP_GUIDE_CASE", new EventDelegate(this.OnSetUpGuideCaseHandle));
          break;
        
        // 点击增加人气监听事件
        case 11:
          // Key 11 listens on floor 0's own dispatcher rather than on the EventManager.
          BaseSingle<MyStoreManager>.GetInstance().GetStoreFloorEtyData(0).onFloorPopChange.AddListener(new EventDispatcher<EventData>.EventDispatcherDelegate(this.OnFloorFameChangeHandle));
          break;

        // 商店天赋监听事件
        case 12:
          this.eventMgr.AddListener("STORE_TALENT", new EventDelegate(this.OnTalentHandle));
          break;
        
        // （更换）员工完成工作监听事件
        case 13:
          this.eventMgr.AddListener("CLERK_MISSION_COMPLETE", new EventDelegate(this.OnMissionClerkHandle));
          break;
        
        // 建造吧台监听事件
        case 14:
          this.eventMgr.AddListener("FLOOR_BUILDING_COMPLETE", new EventDelegate(this.OnFloorBuildingCompleteHandle));
          break;
        
        // 供应商监听事件
        case 16:
          this.eventMgr.AddListener("CORP_NEW_SUPPLIER", new EventDelegate(this.OnCorpNewSpplierCompleteHandle));
          break;
        
        // 监听吧台连击次数的事件
        case 18:
          // Key 18 is seeded from the first floor's current combo count.
          this.gDA.SetData(18, BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList()[0].ComboCount);
          this.eventMgr.AddListener("FLOOR_CONBO_COUNT_CHANGE", new EventDelegate(this.OnFloorComboCountChangeHandle));
          break;

      }  // switch


    }  // foreach
  }
  /// <summary>
  /// 吧台连击次数变化时，更新计数
  /// </summary>
  /// <param name="e"></param>
  private void OnFloorComboCountChangeHandle(EventData e)
  {
    // Stores the absolute combo count rather than an increment.
    this.gDA.SetData(18, BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList()[0].ComboCount);
    this.onChangeDispatcher.Dispatcher((EventData)null);
  }
  private void OnCorpNewSpplierCompleteHandle(EventData e)
  {
    // Counter handlers read, add one and write back; for example, 2 becomes 3.
    int num = this.gDA.GetData(16);
    ++num;
    this.gDA.SetData(16, num);
    this.onChangeDispatcher.Dispatcher((EventData) null);
  }
  private void OnFloorBuildingCompleteHandle(EventData e)
  {
    int num = this.gDA.GetData(14);
    ++num;
    this.gDA.SetData(14, num);
    this.onChangeDispatcher.Dispatcher((EventData) null);
  }
  private void OnMissionClerkHandle(EventData e)
  {
    int num = this.gDA.GetData(13);
    ++num;
    this.gDA.SetData(13, num);
    this.onChangeDispatcher.Dispatcher((EventData) null);
  }
  private void OnTalentHandle(EventData eda)
  {
    int num = this.gDA.GetData(12);
    ++num;
    this.gDA.SetData(12, num);
    this.onChangeDispatcher.Dispatcher((EventData) null);
  }
  /// <summary>
  /// 人气变化时，记录当前人气
  /// </summary>
  /// <param name="e"></param>
  private void OnFloorFameChangeHandle(EventData e)
  {
    // Stores floor 0's current Pop as an absolute value, so it can also go down.
    int pop = BaseSingle<MyStoreManager>.GetInstance().GetStoreFloorEtyData(0).Pop;
    this.gDA.SetData(11, pop);
    this.onChangeDispatcher.Dispatcher((EventData) null);
  }
  private void OnPropsSetUpHandle(EventData e)
  {
    // Each setup increments key 1, then recounts key 9 from the props data.
    int num = this.gDA.GetData(1);
    ++num;
    this.gDA.SetData(1, num);
    this.Update设置商品数量();
    this.onChangeDispatcher.Dispatcher((EventData) null);
  }

  private void Update设置商品数量()
  {
    int num = 0;
    foreach (StorePropsInfoData storePropsInfoData in BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic().Values)
    {
      // For example, 5 props on sale with 2 of them in boxes gives 3.
      if (storePropsInfoData.IsOnSell && !storePropsInfoData.IsInBox)
        ++num;
    }
    this.gDA.SetData(9, num);
  }

  private void OnSignNewPropsHandle(EventData e)
  {
    int num = this.gDA.GetData(3);
    ++num;
    this.gDA.SetData(3, num);
    this.onChangeDispatcher.Dispatcher((EventData) null);
  }

  private void OnSignNewClerkHandle(EventData e)
  {
    int num = this.gDA.GetData(5);
    ++num;
    this.gDA.SetData(5, num);
    // Besides counting the sign-up under key 5, this refreshes key 17 to the total clerk count.
    this.gDA.SetData(17, BaseSingle<GameManager>.GetInstance().GetClerkDic().Count);
    this.onChangeDispatcher.Dispatcher((EventData) null);
  }

  private void OnBuyGuideCaseHandle(EventData e)
  {
    // Keys 6 and 7 are flags set to 1, not counts. Key 15 counts setups.
    this.gDA.SetData(6, 1);
    this.onChangeDispatcher.Dispatcher((EventData) null);
  }

  private void OnSetUpGuideCaseHandle(EventData e)
  {
    this.gDA.SetData(7, 1);
    int num = this.gDA.GetData(15);
    ++num;
    this.gDA.SetData(15, num);
    this.onChangeDispatcher.Dispatcher((EventData) null);
  }

  public void UnRegisterGuideData()
  {
    // With no step registered, this does nothing.
    if (this.gVO == null)
      return;
    foreach (int key in this.gVO.content.Keys)
    {
      switch (key)
      {
        case 1:
        case 9:
          // A fresh delegate over the same method and instance compares equal, under C# delegate
          // equality, to the one added in RegisterGuideData.
          this.eventMgr.RemoveListener("STORE_CASE_PROPS_SETUP", new EventDelegate(this.OnPropsSetUpHandle));
          break;
        case 3:
          this.eventMgr.RemoveListener("SIGN_NEW_PROPS", new EventDelegate(this.OnSignNewPropsHandle));
          break;
        case 5:
        case 17:
          this.eventMgr.RemoveListener("SIGN_NEW_CLERK", new EventDelegate(this.OnSignNewClerkHandle));
          break;
        case 6:
          // Resets the published case ids to -1.
          BaseSingle<NoviceManager>.GetInstance().guideBuyCaseId = -1;
          this.eventMgr.RemoveListener("BUY_GUIDE_CASE", new EventDelegate(this.OnBuyGuideCaseHandle));
          break;
        case 7:
        case 15:
          BaseSingle<NoviceManager>.GetInstance().guideBuildCaseId = -1;
          this.eventMgr.RemoveListener("SETUP_GUIDE_CASE", new EventDelegate(this.OnSetUpGuideCaseHandle));
          break;
        case 11:
          BaseSingle<MyStoreManager>.GetInstance().GetStoreFloorEtyData(0).onFloorPopChange.RemoveListener(new EventDispatcher<EventData>.EventDispatcherDelegate(this.OnFloorFameChangeHandle));
          break;
        case 12:
          this.eventMgr.RemoveListener("STORE_TALENT", new EventDelegate(this.OnTalentHandle));
          break;
        case 13:
          this.eventMgr.RemoveListener("CLERK_MISSION_COMPLETE", new EventDelegate(this.OnMissionClerkHandle));
          break;
        case 14:
          this.eventMgr.RemoveListener("FLOOR_BUILDING_COMPLETE", new EventDelegate(this.OnFloorBuildingCompleteHandle));
          break;
        case 16:
          this.eventMgr.RemoveListener("CORP_NEW_SUPPLIER", new EventDelegate(this.OnCorpNewSpplierCompleteHandle));
          break;
        case 18:
          this.eventMgr.RemoveListener("FLOOR_CONBO_COUNT_CHANGE", new EventDelegate(this.OnFloorComboCountChangeHandle));
          break;
      }
    }
    // Cleared so that a second call returns at the null check.
    this.gDA = (GuideData) null;
    this.gVO = (GuideVO) null;
  }
}
