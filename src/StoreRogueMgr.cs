/*
 * Manages a single bus entity tied to the current loan. After the debt handler runs, it listens to
 * game time and creates the bus once the time of day reaches 50400. Returning the bus cleans up
 * both the bus and the current loan data. CleanStoreData drops only the bus.
 */
using UnityEngine;

/// <summary>
/// 店铺流浪汉管理
/// </summary>
public class StoreRogueMgr
{
    // 店铺界面管理层
    private StoreFrontUI storeUI;
    // 店铺流浪汉实体
    private StoreRogueBusEntity busEty;

    // 游戏管理器
    GameManager gameMgr;

    #region 初始化  构造
    // 构造
    public StoreRogueMgr(StoreFrontUI _storeUI)
    {
        storeUI = _storeUI;
        gameMgr = BaseSingle<GameManager>.GetInstance();
    }

    // 初始化数据
    public void InitStoreData()
    {

    }

    // 清理数据
    public void CleanStoreData()
    {
        // Leaves the current loan data in place, unlike RecoveryBus.
        if (busEty != null)
        {
            busEty.CleanUp();
            busEty = null;
        }
    }
    

    #endregion

    // 开始店铺
    public void StartStore()
    {

    }

    // 暂停店铺
    public void StopStore()
    {

    }

    // 更新
    public void Update()
    {

    }

    // 打开店铺
    public void OpenStore()
    {

    }

    // 关闭店铺
    public void CloseStore()
    {
        
    }

    private void OnStoreDunForDebtHandle(EventData e)
    {
        gameMgr.onGameTimeChange.AddListener(OnGameTimeChangeHandle);
    }

    private void OnGameTimeChangeHandle(EventData e)
    {
        // Example: GameTime 137000 gives 137000 - 86400 = 50600, which is 50400 or more, so the
        // bus is created. 100000 gives 13600, so nothing happens yet.
        int time = gameMgr.GameTime % 86400;
        if (time >= 50400)
        {
            // Unsubscribes before creating, so later ticks on the same day cannot create a second
            // bus.
            gameMgr.onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);

            CreateNewBus();
        }
    }

    private void CreateNewBus()
    {
        busEty = new StoreRogueBusEntity(this);
        busEty.SetParent(storeUI.streetLayer);
        // First sibling, so it is drawn behind the other children of the street layer.
        busEty.transform.SetAsFirstSibling();
        busEty.transform.anchoredPosition = new Vector2(550, -25);
        busEty.ChangeBehavior(StoreRogueBusBehaviorType.come);
    }

    public void RecoveryBus()
    {
        // Assumes a bus exists. Also assumes CurrLoanData is set.
        busEty.CleanUp();
        busEty = null;

        gameMgr.CurrLoanData.CleanUp();
        gameMgr.CurrLoanData = null;
    }

    // 准备销毁
    private void StartDestructionStore()
    {

    }

    // 生成流浪汉
    private void CreateRogue()
    {
        
    }
}
