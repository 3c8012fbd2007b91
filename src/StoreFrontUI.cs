/*
 * Builds and drives the store front view: a row of case items under counterCon, one cloned layer
 * per floor, the sliding gate, the popularity text, skin backgrounds and a no-cashier warning.
 * Clerks, visitors, trucks and rogues are run by four managers constructed with this view. InitUI
 * prepares references, InitStoreData fills the view, StartStore and StopStore bracket event
 * listening, and OpenStore and CloseStore move the gate and notify the managers. Update ticks
 * three managers and the per-floor delegates, and needs ChangeFloor to have set the viewed floor
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System;


public class StoreFrontUI : BaseUI
{
    // 前台设施 counterCon
    public RectTransform counterCon;

    // 店员显示层
    public RectTransform clerkCounterLayer;

    // 客人显示层
    public RectTransform visitorCounterLayer;

    // 店铺层
    public RectTransform storeLayer;

    // 街道层
    public RectTransform streetLayer;


    // 楼层层层 
    private RectTransform LayerCon;

    // 楼层数据
    public Dictionary<int, RectTransform> floorDic;
    // 楼层层
    public Dictionary<int, Dictionary<int, RectTransform>> floorLayerDic;

    // 货箱
    public List<StoreFrontCaseItemUI> frontCaseItemList;


    // 店铺
    private MyStoreManager storeMgr;

    // 店员
    private StoreClerkMgr clerkMgr;

    // 客人
    private StoreVisitorMgr visitorMgr;

    // 卡车
    private StoreTruckMgr truckMgr;

    // 小偷
    private StoreRogueMgr rogueMgr;

    
    // 拉门机关
    private RectTransform img_gate;

    // 门内背景
    private RawImage assets_b;

    // 门外背景
    private RawImage assets_s;

    // 人气
    private Text txt_pop;

    // 收营台警告
    public CommonWarningTipsUI noCashierTip;

    /* private  */

    // 开关门执行
    private GameRunner gateRunner;
    /// <summary>
    /// Step run on each gate runner tick. OpenGate and CLoseGate set it to null at their end stop,
    /// and the next tick then stops the runner.
    /// </summary>
    private Action gateFun;

    /// <summary>
    /// Multicast update delegates keyed by floor index. Key -1 runs every frame, while other keys
    /// run only while their floor is viewed.
    /// </summary>
    private Dictionary<int, Action> updateEntityFun;

    /// <summary>
    /// The viewed floor, set by ChangeFloor; RenderPop and Update dereference it.
    /// </summary>
    private StoreFloorEntityData sfiDA;

    
   
    public StoreFrontUI(GameObject _assets) : base(_assets)
    {
    }

    /* override */

    protected override void InitUI()
    {
        base.InitUI();
        counterCon = GetComponentByChild<RectTransform>("counterCon");

        clerkCounterLayer = GetComponentByChild<RectTransform>("clerkCounterLayer");
        visitorCounterLayer = GetComponentByChild<RectTransform>("visitorCounterLayer");
        storeLayer = GetComponentByChild<RectTransform>("storeLayer");
        LayerCon = UIUtility.GetComponentByChild<RectTransform>(storeLayer, "LayerCon");
        // The template stays hidden; each floor is shown through a clone of it, made in
        // CreateFloor or OnAddNewFloorHandle.
        LayerCon.gameObject.SetActive(false);
        


        streetLayer = GetComponentByChild<RectTransform>("streetLayer");


        img_gate = GetComponentByChild<RectTransform>("gateCon");
        img_gate = UIUtility.GetComponentByChild<RectTransform>(img_gate, "img_gate");
        assets_b = GetComponentByChild<RawImage>("assets_b");
        assets_s = GetComponentByChild<RawImage>("assets_s");

        
        RectTransform board = GetComponentByChild<RectTransform>("board");
        txt_pop = UIUtility.GetComponentByChild<Text>(board, "txt_pop");
        
        // 收银台警告
        noCashierTip = CommonWarningTipsUI.GetNewEntity();
        noCashierTip.SetParent(transfrom);
        // Placed at (-30, 306) and hidden until CheckHasCashier finds no way to take payment.
        noCashierTip.transfrom.anchoredPosition = new Vector2(-30, 306);
        noCashierTip.HideUI();


        // new 
        clerkMgr =new StoreClerkMgr(this);
        visitorMgr = new StoreVisitorMgr(this);
        truckMgr = new StoreTruckMgr(this);
        rogueMgr = new StoreRogueMgr(this);
        

        storeMgr = BaseSingle<MyStoreManager>.GetInstance();
        frontCaseItemList = new List<StoreFrontCaseItemUI>();
        floorDic = new Dictionary<int, RectTransform>();
        floorLayerDic = new Dictionary<int, Dictionary<int, RectTransform>>();
        updateEntityFun = new Dictionary<int, Action>();

        gateRunner = new GameRunner(OnRunnerHandle);
    }


    // 初始化店铺数据
    public void InitStoreData()
    {
        // 货箱
        RenderFrontCase();
        // 楼层数据
        CreateFloor();
        RenderStoreSkin();

        // 生成店琪配置初始数据
        clerkMgr.InitStoreData();

        visitorMgr.InitStoreData();

        truckMgr.InitStoreData();

        rogueMgr.InitStoreData();
    }
    // 清理店铺数据
    public void CleanStoreData()
    {
        // Undoes InitStoreData in this order: managers, case items, update delegates, floor
        // layers, then the popularity listener. sfiDA itself keeps pointing at the old floor.
        clerkMgr.CleanStoreData();
        visitorMgr.CleanStoreData();
        truckMgr.CleanStoreData();
        rogueMgr.CleanStoreData();

        // 前台设施
        CleanFrontCase();

        // 更新函数队列
        updateEntityFun.Clear();

        // 销毁楼层
        foreach (var layer in floorDic.Values)
        {
            GameObject.Destroy(layer.gameObject);
        }
        floorDic.Clear();
        floorLayerDic.Clear();

        if(sfiDA!=null)
        {
            sfiDA.onFloorPopChange.RemoveListener(OnFloorFameChangeHandle);
        }
    }

    // 开始营业防抽函数--界面隐藏完成后
    public void StartStore()
    {
        // 自由收银台
        foreach (var item in BaseSingle<GameManager>.GetInstance().GetStoreFrontCaseEtyList())
        {
            // Each active manual counter is marked as not paying and added to the manager's free
            // counter list; StopStore empties that list again.
            if (item.IsActivity && item.IsManualCounter)
            {
                SCManualCounterFunctionData manualCounter = item.function as SCManualCounterFunctionData;
                manualCounter.isPaymenting = false;
                storeMgr.freeCounterList.Add(manualCounter);
            }
        }

        clerkMgr.StartStore();

        visitorMgr.StartStore();
        truckMgr.StartStore();

        rogueMgr.StartStore();

        // Add
        AddListener();
    }

    // 开始营业防抽函数--界面开启完成前
    public void StopStore()
    {
        // 清空自由收银台
        storeMgr.freeCounterList.Clear();

        clerkMgr.StopStore();

        visitorMgr.StopStore();

        truckMgr.StopStore();

        rogueMgr.StopStore();

        RemoveListener();
    }


    // 切换楼层
    public void ChangeFloor(StoreFloorEntityData _sfiDA)
    {
        // Moves the popularity listener to the new floor, then shows only that floor's layer. With
        // floors 1, 2 and 3 and floorIndex 2, layers 1 and 3 are hidden. An index missing from
        // floorDic leaves every layer hidden.
        if(sfiDA!=null)
        {
            sfiDA.onFloorPopChange.RemoveListener(OnFloorFameChangeHandle);
        }
        sfiDA = _sfiDA;
        sfiDA.onFloorPopChange.AddListener(OnFloorFameChangeHandle);

        int viewFloorIndex = sfiDA.floorIndex;
        foreach (int floorIndex in floorDic.Keys)
        {
            if (floorIndex == viewFloorIndex)
                floorDic[floorIndex].gameObject.SetActive(true);
            else
                floorDic[floorIndex].gameObject.SetActive(false);
        }

        RenderPop();
    }

    private void OnFloorFameChangeHandle(EventData e)
    {
        RenderPop();
    }

    private void RenderPop()
    {
        // A floor still being built shows a gray "--"; otherwise its Pop is shown in white.
        if (sfiDA.IsBuilding)
        {
            this.txt_pop.color = Color.gray;

            txt_pop.text = "--";
        }
        else
        {
            var popNum = sfiDA.Pop;

            this.txt_pop.color = Color.white;

            txt_pop.text = "" + popNum;
        }
    }

    // 开店
    public void OpenStore()
    {
        // Setting gateFun before Start makes the runner raise the gate. At 150 units per second
        // from 0 to the stop at 217, this takes about 1.45 seconds.
        gateFun = OpenGate;
        gateRunner.Start();

        visitorMgr.OpenStore();

        clerkMgr.OpenStore();
        truckMgr.OpenStore();
        rogueMgr.OpenStore();

        RenderPop();

        CheckHasCashier();
    }

    // 关店
    public void CloseStore()
    {
        // Lowers the gate with the same runner, notifies the managers, then removes the visitors
        // still in the store.
        gateFun = CLoseGate;
        gateRunner.Start();

        visitorMgr.CloseStore();

        
        clerkMgr.CloseStore();

        truckMgr.CloseStore();
        rogueMgr.CloseStore();

        //移除客人
        CleanStoreVisitor();
    }

    // 开始活动
    public void StartFair()
    {
        clerkMgr.StartFair();
    }

    // 活动结束
    public void StopFair()
    {
        clerkMgr.StopFair();
    }

    // 清除客人
    public void CleanStoreVisitor()
    {
        visitorMgr.CleanStoreVisitor();
    }

    /* private */

    protected override void AddListener()
    {
        // Removing first avoids duplicate registration. These handlers are only registered between
        // StartStore and StopStore.
        RemoveListener();

        // 添加楼层
        eventMgr.AddListener("ADD_NEW_FLOOR", OnAddNewFloorHandle);

        // 更换店员
        eventMgr.AddListener("CHANGE_DUTY_CLERK", OnDutyChangeHandle);


        BaseSingle<GameManager>.GetInstance().OnStoreSkinChange.AddListener(OnStoreSkinChangeHandle);
    }

    protected override void RemoveListener()
    {
        // 添加楼层
        eventMgr.RemoveListener("ADD_NEW_FLOOR", OnAddNewFloorHandle);

        // 更换店员
        eventMgr.RemoveListener("CHANGE_DUTY_CLERK", OnDutyChangeHandle);



        BaseSingle<GameManager>.GetInstance().OnStoreSkinChange.RemoveListener(OnStoreSkinChangeHandle);
    }


    private void OnDutyChangeHandle(EventData e)
    {
        CheckHasCashier();
    }


    private void OnStoreSkinChangeHandle(EventData e)
    {
        RenderStoreSkin();
    }

    // 一层一层的添加
    private void OnAddNewFloorHandle(EventData e)
    {
        // Each event adds one floor. The template is cloned under storeLayer and named from the
        // floor index plus game text "22_43". Its children Layer1 to Layer5 are stored under keys
        // 1 to 5, and the layer stays hidden until ChangeFloor picks it. An index already in
        // floorDic makes Dictionary.Add throw.
        var newFloor = e.GetParameter<StoreFloorEntityData>("sfEtyDA");

        // 生成新层
        RectTransform layer = GameObject.Instantiate<GameObject>(LayerCon.gameObject).transform as RectTransform;
        layer.SetParent(storeLayer);
        layer.anchoredPosition = Vector2.zero;
        layer.localScale = Vector2.one;
        layer.name = newFloor.floorIndex + BaseSingle<ConfigManager>.GetInstance().gameTextDic["22_43"];

        Dictionary<int, RectTransform> dic = new Dictionary<int, RectTransform>();
        for (int i = 1; i <= 5; i++)
        {
            dic.Add(i, UIUtility.GetComponentByChild<RectTransform>(layer, "Layer" + i));
        }

        floorDic.Add(newFloor.floorIndex, layer);
        floorLayerDic.Add(newFloor.floorIndex, dic);

        // 默认隐藏
        layer.gameObject.SetActive(false);
    }

    // 货箱
    private void RenderFrontCase()
    {
        CleanFrontCase();

        var frontCaseEtyList = BaseSingle<GameManager>.GetInstance().GetStoreFrontCaseEtyList();

        StoreFrontCaseItemUI frontCaseItemUI;
        // 格子间距
        float dist = 83;
        // 重心位置偏移
        float cerPointer = dist * (frontCaseEtyList.Count - 1) * 0.5f;

        for (int i = 0; i < frontCaseEtyList.Count; i++)
        {
            frontCaseItemUI = StoreFrontCaseItemUI.GetNewEntity();
            frontCaseItemUI.ShowUI();
            frontCaseItemUI.SetData(frontCaseEtyList[i]);

            frontCaseItemUI.SetParent(counterCon);

            // Items are 83 apart and shifted by half the row width plus one spacing. With 3 cases,
            // cerPointer is 83 and the x positions are -166, -83 and 0.
            frontCaseItemUI.transfrom.anchoredPosition = new Vector2(i * dist - (cerPointer + dist), 0);
            frontCaseItemList.Add(frontCaseItemUI);
        }
    }

    private void CleanFrontCase()
    {
        foreach (var frontCaseItem in frontCaseItemList)
        {
            // CleanUp unbinds each item from its entity before the list is emptied.
            frontCaseItem.CleanUp();
        }
        frontCaseItemList.Clear();
    }

    // 生成楼层数据
    private void CreateFloor()
    {
        // 销毁楼层
        foreach (var oldLayer in floorDic.Values)
        {
            // Old layer objects are destroyed, then every floor from GetStoreFloorEtyList gets a
            // visible clone; ChangeFloor later hides all but the viewed one.
            GameObject.Destroy(oldLayer.gameObject);
        }

        // 生成楼层
        List<StoreFloorEntityData> floorDaList = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();

        RectTransform layer;
        foreach (var floorDI in floorDaList)
        {
            layer = GameObject.Instantiate<GameObject>(LayerCon.gameObject).transform as RectTransform;
            layer.SetParent(storeLayer);
            layer.anchoredPosition = Vector2.zero;
            layer.localScale = Vector2.one;
            layer.name = floorDI.floorIndex + BaseSingle<ConfigManager>.GetInstance().gameTextDic["22_43"];

            Dictionary<int, RectTransform> dic = new Dictionary<int, RectTransform>();
            for (int i = 1; i <= 5; i++)
            {
                dic.Add(i, UIUtility.GetComponentByChild<RectTransform>(layer, "Layer" + i));
            }
            floorDic.Add(floorDI.floorIndex, layer);
            floorLayerDic.Add(floorDI.floorIndex, dic);
        }
    }


    public void Update()
    {
        // Each frame runs the clerk, visitor and truck managers, then the -1 delegate, then the
        // viewed floor's delegate; the rogue manager is not ticked here.
        clerkMgr.Update();
        visitorMgr.Update();
        truckMgr.Update();
        Action fun;
        if(updateEntityFun.TryGetValue(-1, out fun)&&fun!=null)
        {
            fun();
        }
        if (updateEntityFun.TryGetValue(sfiDA.floorIndex, out fun) && fun != null)
        {
            fun();
        }
    }

    // 加入队列
    public void AddEntityUpdateFun(int floorIndex, Action _fun)
    {
        Action fun;
        // Delegates are immutable, so the combined result must be written back. Adding A and then
        // B to floor 2 stores A+B, and both run while floor 2 is viewed.
        if (updateEntityFun.TryGetValue(floorIndex, out fun))
        {
            fun += _fun;
        }
        else
        {
            fun = _fun;
        }

        updateEntityFun[floorIndex] = fun;
    }

    // 移除队列
    public void RemoveEntityUpdateFun(int floorIndex, Action _fun)
    {
        Action fun;
        // Removing the last handler leaves null under the key, which Update skips through its null
        // check; an unknown key is ignored.
        if (updateEntityFun.TryGetValue(floorIndex, out fun))
        {
            fun -= _fun;
            updateEntityFun[floorIndex] = fun;
        }
    }

    // 隐藏店内显示
    public void HideEntity()
    {
        // Only these four layers are toggled; counterCon and the gate keep their state.
        clerkCounterLayer.gameObject.SetActive(false);
        visitorCounterLayer.gameObject.SetActive(false);
        storeLayer.gameObject.SetActive(false);
        streetLayer.gameObject.SetActive(false);
    }

    // 显示店内显示
    public void ShowEntity()
    {
        clerkCounterLayer.gameObject.SetActive(true);
        visitorCounterLayer.gameObject.SetActive(true);
        storeLayer.gameObject.SetActive(true);
        streetLayer.gameObject.SetActive(true);
    }

    /* gate */

    private void OnRunnerHandle(float t)
    {
        // Runs the current gate step each tick and stops the runner once the step has cleared
        // itself.
        if (gateFun != null) gateFun();
        else gateRunner.Stop();
    }

    private void OpenGate()
    {
        Vector2 cPos = img_gate.anchoredPosition;
        // Movement scales with frame time at 150 units per second and is clamped at 217, where
        // clearing gateFun ends the animation.
        cPos.y += Time.deltaTime * 150;
        if (cPos.y >= 217)
        {
            cPos.y = 217;
            gateFun = null;
        }
        img_gate.anchoredPosition = cPos;
    }

    private void CLoseGate()
    {
        Vector2 cPos = img_gate.anchoredPosition;
        // Mirrors OpenGate in the other direction, clamped at 0.
        cPos.y -= Time.deltaTime * 150;
        if (cPos.y <= 0)
        {
            cPos.y = 0;
            gateFun = null;
        }
        img_gate.anchoredPosition = cPos;
    }

    private void RenderStoreSkin()
    {
        // Textures for the skin in use are loaded from "Image/Storefront/", prefixed "b" for
        // assets_b and "s" for assets_s, and shown at native size.
        StoreSkinVO skinVO = BaseSingle<ConfigManager>.GetInstance().GetStoreSkinVO(BaseSingle<GameManager>.GetInstance().UseingStoreSkin);
        assets_b.texture = Resources.Load<Texture>("Image/Storefront/" +"b"+ skinVO.assets);
        assets_b.SetNativeSize();

        assets_s.texture = Resources.Load<Texture>("Image/Storefront/" + "s" + skinVO.assets);
        assets_s.SetNativeSize();
    }

    // 检查店铺还有没有收银员
    private void CheckHasCashier()
    {
        // 是否收银员
        if(BaseSingle<ClerkManager>.GetInstance().HasClerkDuty(ClerkDutyType.收银)) noCashierTip.HideUI();
        else
        {
            // Without a clerk on 收银 duty, any active automatic counter still hides the warning; it
            // is shown only when neither exists. This check runs on opening and on each
            // CHANGE_DUTY_CLERK event.
            foreach (var item in BaseSingle<GameManager>.GetInstance().GetStoreFrontCaseEtyList())
            {
                if (item.IsActivity && item.GetCaseFunctionType() == StoreCaseFunctionType.autoCounter)
                {
                    noCashierTip.HideUI();
                    return;
                }
            }

            noCashierTip.ShowUI();
        }
        
    }
}
