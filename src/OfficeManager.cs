/*
 * Keeps the store office part of the save, held on gameMgr.StoreOffice: item counts for
 * blueprints, textbooks and ideas, owned floor themes, player-made prop combos and the running
 * design job. It also keeps an in-memory list of manager effects that the Get…变化 methods fold into
 * cost and value figures. InitStoreOffice must run for a new save before any method that reads
 * StoreOffice. CheckOfficeStateInNewDay settles a finished design. It rolls a product with
 * DesignFinshGetProduct, stores it through the Add methods, and queues the dialogue and result
 * screens as buffered events that each release the queue when closed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OfficeManager : BaseSingle<OfficeManager>
{
    /// <summary>
    /// Singletons are cached once in the constructor, so each later call reuses the same instances.
    /// </summary>
    private GameManager gameMgr;
    private ConfigManager configMgr;
    private ClerkManager clerkMgr;
    /// <summary>
    /// Effects of the managers now in post. The list lives only in memory and is not part of
    /// StoreOfficeData, so RegisterOfficeEffect must rebuild it from clerk assignments after a
    /// load. SetOfficeManagr and UnSetOfficeManagr keep it in step afterwards.
    /// </summary>
    private List<BaseEffectData> effectList;
    public OfficeManager()
    {
        gameMgr = BaseSingle<GameManager>.GetInstance();
        configMgr = BaseSingle<ConfigManager>.GetInstance();
        clerkMgr = BaseSingle<ClerkManager>.GetInstance();
        effectList = new List<BaseEffectData>();
    }
    /// <summary>
    /// 写档调用，初始化商店办公室
    /// </summary>
    public void InitStoreOffice()
    {
        // Every collection starts empty rather than null. The count, Has and Add methods below
        // read these fields directly and would fail on a null one.
        StoreOfficeData storeOfficeData = new StoreOfficeData();
        // The same value of 10 is restored each new day by CheckOfficeStateInNewDay, as
        // DefaultChangeFinanceCardCount * 10.
        storeOfficeData.changeFinanceCardValue = 10;
        storeOfficeData.financeCardList = new List<int>();
        storeOfficeData.useingCostFCList = new List<int>();
        storeOfficeData.useingSourceFCList = new List<int>();
        storeOfficeData.useingActivityFCList = new List<int>();
        storeOfficeData.diyPropsComboList = new List<PropsComboVO>();
        storeOfficeData.caseBlueprintDic = new Dictionary<string, int>();
        storeOfficeData.textBookDic = new Dictionary<string, int>();
        storeOfficeData.ideaDic = new Dictionary<string, int>();
        storeOfficeData.floorThemeList = new List<string>();
        storeOfficeData.regionAdvList = new List<StoreOfficeAdvData>();
        // The new data is assigned to gameMgr before the advertising and finance managers run
        // their init calls.
        gameMgr.StoreOffice = storeOfficeData;
        BaseSingle<OfficeAdvExecuteManager>.GetInstance().InitAdvData();
        BaseSingle<OfficeFinanceExecuteManager>.GetInstance().InitFinanceData();

        // Starting floor themes are granted here only in story mode, and only once the "passGuide"
        // pref exists. Otherwise CheckGetNewGuideFloorTheme can grant them later.
        if (gameMgr.GameMode == GameModeType.StoryMode)
        {
            if (gameMgr.HasGamePrefs("passGuide"))
            {
                InitFloorTheme();
            }
        }
    }
    /// <summary>
    /// 打开商店办公室
    /// </summary>
    /// <param name="type">打开的办公室功能类型</param>
    public void OpenStoreOffice(GameFunctionType type)
    {
        // The office function itself is unlocked first. If type is the office function, it is
        // therefore already present at the next check, and no "_new" prefs or refresh event are
        // produced.
        if (!gameMgr.HasGameFunction(GameFunctionType.办公室))
        {
            gameMgr.AddGameFunction(GameFunctionType.办公室);
        }
        if (!gameMgr.HasGameFunction(type))
        {
            gameMgr.AddGameFunction(type);
            // The flags are keyed by function name plus a suffix: one for the opened type, and
            // "_new" and "_newEff" for the office.
            gameMgr.AddGamePrefs(type.ToString() + "_new", 0);
            gameMgr.AddGamePrefs(GameFunctionType.办公室.ToString() + "_new", 0);
            gameMgr.AddGamePrefs(GameFunctionType.办公室.ToString() + "_newEff", 0);
            // The refresh is queued as a buffered event rather than sent at once. The callback
            // must call fun() so the next queued event can run.
            new GameFunctionBufferEventData()
            {
                buffFun = fun =>
                {
                    BaseSingle<EventManager>.GetInstance().Send("REFRESH_GAME_FUNCTION");
                    fun();
                },
                buffName = "OfficeManager line:49"
            }.Send();
        }
    }
    /// <summary>
    /// 初始化楼层主题
    /// </summary>
    void InitFloorTheme()
    {
        // Themes with openCondition 0 are the ones granted with no condition. AddFloorTheme skips
        // any already owned, so running this twice adds nothing.
        foreach (FloorThemeVO ftVO in BaseSingle<ConfigManager>.GetInstance().floorThemeDic.Values)
        {
            if (ftVO.openCondition == 0)
            {
                AddFloorTheme(ftVO.id);
            }
        }
    }
    /// <summary>
    /// 注册办公室效果
    /// </summary>
    public void RegisterOfficeEffect()
    {
        // Cleared first so the list reflects only current assignments, with no effects left over
        // from an earlier call.
        effectList.Clear();
        foreach (ClerkJobType type in Enum.GetValues(typeof(ClerkJobType)))
        {
            // The int value of each job type is used as the config key. Types with no config
            // entry, or with no store manager assigned, contribute nothing.
            ManagerInfoVO mgrIVO = configMgr.GetManagerInfoVO((int)type);
            if (mgrIVO != null)
            {
                if (clerkMgr.TryGetStoreMgr(type, out ClerkData clerkDA))
                {
                    effectList.Add(mgrIVO.effect);
                }
            }
        }
    }
    /// <summary>
    /// 设置管理者时注册效果
    /// </summary>
    /// <param name="type">管理者职位类型</param>
    public void SetOfficeManagr(ClerkJobType type)
    {
        ManagerInfoVO mgrIVO = configMgr.GetManagerInfoVO((int)type);
        if (mgrIVO != null)
        {
            // Contains guards against registering the same effect twice when a manager is set
            // again for a post that already has one.
            if (!effectList.Contains(mgrIVO.effect))
            {
                effectList.Add(mgrIVO.effect);
            }
        }

        // For this job type, the values of every on-sale prop are refreshed at once so the shown
        // values pick up the changed effect list.
        if (type == ClerkJobType.首席市场官)
        {
            BaseSingle<MyStoreManager>.GetInstance().RefreshAllPOnSalePropsValue();
        }
    }
    /// <summary>
    /// 取消注册管理者时解除注册效果
    /// </summary>
    /// <param name="type">管理者职位类型</param>
    public void UnSetOfficeManagr(ClerkJobType type)
    {
        ManagerInfoVO mgrIVO = configMgr.GetManagerInfoVO((int)type);
        if (mgrIVO != null)
        {
            // List.Remove drops only the first matching entry and does nothing if the effect was
            // never registered.
            effectList.Remove(mgrIVO.effect);
        }

        if (type == ClerkJobType.首席市场官)
        {
            BaseSingle<MyStoreManager>.GetInstance().RefreshAllPOnSalePropsValue();
        }
    }
    /// <summary>
    /// 获取道具连击效果表
    /// </summary>
    /// <returns></returns>
    public List<PropsComboVO> GetDiyPropsComboList()
    {
        // Returns the live list, so a caller that edits it changes the save without the
        // display-case refresh that AddDiyPropsCombo performs.
        return gameMgr.StoreOffice.diyPropsComboList;
    }
    /// <summary>
    /// 添加道具连击效果
    /// </summary>
    /// <param name="pcVO"></param>
    public void AddDiyPropsCombo(PropsComboVO pcVO)
    {
        // Appended without a duplicate check, so adding the same combo twice stores it twice.
        gameMgr.StoreOffice.diyPropsComboList.Add(pcVO);
        List<StoreInsideCaseEntityData> iccEtyList = new List<StoreInsideCaseEntityData>();
        StoreInsideCaseEntityData sicEtyDA = null;
        StorePropsInfoData spDA = null;
        // Gathers the distinct display cases that hold any combo prop now on sale. A case holding
        // two combo props is refreshed once, not twice. Every id in comboIDList must have store
        // props info, because spDA is used without a null check.
        foreach (int id in pcVO.comboIDList)
        {
            spDA = gameMgr.GetStorePropsInfoData(id);
            if (spDA.IsOnSell)
            {
                sicEtyDA = BaseSingle<MyStoreManager>.GetInstance().GetStoreInsideCaseEtyData(spDA.SellFloorIndex, spDA.SellCaseIndex);
                if (!iccEtyList.Contains(sicEtyDA))
                {
                    iccEtyList.Add(sicEtyDA);
                }
            }
        }
        foreach (StoreInsideCaseEntityData iccEty in iccEtyList)
        {
            // The order matters: combo effects are applied to the props first, then prop values
            // are recomputed, then the case value is derived from them.
            iccEty.RefreshPropsToPropsComboEffect();
            iccEty.RefreshPropsValue();
            iccEty.RefreshValue();
        }
    }
    /// <summary>
    /// 移除道具连击效果
    /// </summary>
    /// <param name="pcVO"></param>
    public void RemoveDiyPropsCombo(PropsComboVO pcVO)
    {
        // The case refresh runs only if the combo was actually in the list. Removing an unknown
        // combo changes nothing and refreshes no case.
        if (gameMgr.StoreOffice.diyPropsComboList.Remove(pcVO))
        {
            List<StoreInsideCaseEntityData> iccEtyList = new List<StoreInsideCaseEntityData>();
            StoreInsideCaseEntityData sicEtyDA = null;
            StorePropsInfoData spDA = null;
            foreach (int id in pcVO.comboIDList)
            {
                spDA = gameMgr.GetStorePropsInfoData(id);
                if (spDA.IsOnSell)
                {
                    sicEtyDA = BaseSingle<MyStoreManager>.GetInstance().GetStoreInsideCaseEtyData(spDA.SellFloorIndex, spDA.SellCaseIndex);
                    if (!iccEtyList.Contains(sicEtyDA))
                    {
                        iccEtyList.Add(sicEtyDA);
                    }
                }
            }
            foreach (StoreInsideCaseEntityData iccEty in iccEtyList)
            {
                iccEty.RefreshPropsToPropsComboEffect();
                iccEty.RefreshPropsValue();
                iccEty.RefreshValue();
            }
        }
    }
    /// <summary>
    /// 获取图纸背包
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, int> GetCaseBlueprintDic()
    {
        // Live dictionary keyed by the blueprint id as a string, with the owned count as the
        // value.
        return gameMgr.StoreOffice.caseBlueprintDic;
    }
    /// <summary>
    /// 获取拥有的图纸ID列表
    /// </summary>
    /// <returns></returns>
    public List<string> GetHasCaseBlueprintList()
    {
        // A copy of the keys, so the caller may change it without touching the inventory.
        return new List<string>(gameMgr.StoreOffice.caseBlueprintDic.Keys);
    }
    /// <summary>
    /// 获取设施图纸数量
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetCaseBlueprintCount(int id)
    {
        int value = 0;
        // TryGetValue sets value to 0 when the key is missing, so an unowned id reads as 0.
        gameMgr.StoreOffice.caseBlueprintDic.TryGetValue(id.ToString(), out value);
        return value;
    }
    /// <summary>
    /// 添加设施图纸
    /// </summary>
    /// <param name="id"></param>
    /// <param name="value"></param>
    public void AddCaseBlueprint(int id, int value = 1)
    {
        int oldValue = 0;
        // Existing counts grow by value and new ids start at value. For example, a count of 2 plus
        // 3 gives 5.
        if (gameMgr.StoreOffice.caseBlueprintDic.TryGetValue(id.ToString(), out oldValue))
        {
            oldValue = oldValue + value;
            gameMgr.StoreOffice.caseBlueprintDic[id.ToString()] = oldValue;
        }
        else
        {
            gameMgr.StoreOffice.caseBlueprintDic[id.ToString()] = value;
        }
    }
    /// <summary>
    /// 移除设施图纸
    /// </summary>
    /// <param name="id"></param>
    /// <param name="value"></param>
    public void RemoveCaseBlueprint(int id, int value = 1)
    {
        int oldValue = 0;
        // An id that is not owned is ignored. A count that falls to zero or below removes the key.
        // For example, a count of 2 minus 5 gives -3, so the key is dropped and
        // GetCaseBlueprintCount then returns 0.
        if (gameMgr.StoreOffice.caseBlueprintDic.TryGetValue(id.ToString(), out oldValue))
        {
            oldValue = oldValue - value;
            if (oldValue <= 0)
            {
                gameMgr.StoreOffice.caseBlueprintDic.Remove(id.ToString());
            }
            else
            {
                gameMgr.StoreOffice.caseBlueprintDic[id.ToString()] = oldValue;
            }
        }
    }
    /// <summary>
    /// 获取培训教材背包
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, int> GetTextbookDic()
    {
        // Textbook inventory. It follows the same string-key and count rules as the blueprint
        // dictionary.
        return gameMgr.StoreOffice.textBookDic;
    }
    /// <summary>
    /// 获取拥有的培训教材ID列表
    /// </summary>
    /// <returns></returns>
    public List<string> GetHasTextbookList()
    {
        return new List<string>(gameMgr.StoreOffice.textBookDic.Keys);
    }
    /// <summary>
    /// 获取培训教材数量
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetTextbookCount(int id)
    {
        int value = 0;
        // A missing id yields 0 through the default out value.
        gameMgr.StoreOffice.textBookDic.TryGetValue(id.ToString(), out value);
        return value;
    }
    /// <summary>
    /// 添加培训教材
    /// </summary>
    /// <param name="id"></param>
    /// <param name="value"></param>
    public void AddTextbook(int id, int value = 1)
    {
        int oldValue = 0;
        // The same rule as AddCaseBlueprint: add to an existing count or start a new key at value.
        if (gameMgr.StoreOffice.textBookDic.TryGetValue(id.ToString(), out oldValue))
        {
            oldValue = oldValue + value;
            gameMgr.StoreOffice.textBookDic[id.ToString()] = oldValue;
        }
        else
        {
            gameMgr.StoreOffice.textBookDic[id.ToString()] = value;
        }
    }
    /// <summary>
    /// 移除培训教材
    /// </summary>
    /// <param name="id"></param>
    /// <param name="value"></param>
    public void RemoveTextbook(int id, int value = 1)
    {
        int oldValue = 0;
        // A count at or below zero removes the key, and an unknown id is ignored.
        if (gameMgr.StoreOffice.textBookDic.TryGetValue(id.ToString(), out oldValue))
        {
            oldValue = oldValue - value;
            if (oldValue <= 0)
            {
                gameMgr.StoreOffice.textBookDic.Remove(id.ToString());
            }
            else
            {
                gameMgr.StoreOffice.textBookDic[id.ToString()] = oldValue;
            }
        }
    }
    /// <summary>
    /// 获取创意背包
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, int> GetIdeaDic()
    {
        // Idea inventory, keyed by id string with counts, like the other two.
        return gameMgr.StoreOffice.ideaDic;
    }
    /// <summary>
    /// 获取拥有的创意ID列表
    /// </summary>
    /// <returns></returns>
    public List<string> GetHasIdeaList()
    {
        return new List<string>(gameMgr.StoreOffice.ideaDic.Keys);
    }
    /// <summary>
    /// 获取创意数量
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetIdeaCount(int id)
    {
        int value = 0;
        // A missing id yields 0.
        gameMgr.StoreOffice.ideaDic.TryGetValue(id.ToString(), out value);
        return value;
    }
    /// <summary>
    /// 添加创意
    /// </summary>
    /// <param name="id"></param>
    /// <param name="value"></param>
    public void AddIdea(int id, int value = 1)
    {
        int oldValue = 0;
        // Adds to an existing count or creates the key with value.
        if (gameMgr.StoreOffice.ideaDic.TryGetValue(id.ToString(), out oldValue))
        {
            oldValue = oldValue + value;
            gameMgr.StoreOffice.ideaDic[id.ToString()] = oldValue;
        }
        else
        {
            gameMgr.StoreOffice.ideaDic[id.ToString()] = value;
        }
    }
    /// <summary>
    /// 移除创意
    /// </summary>
    /// <param name="id"></param>
    /// <param name="value"></param>
    public void RemoveIdea(int id, int value = 1)
    {
        int oldValue = 0;
        // The key is removed once its count reaches zero or below, and an unknown id is left
        // alone.
        if (gameMgr.StoreOffice.ideaDic.TryGetValue(id.ToString(), out oldValue))
        {
            oldValue = oldValue - value;
            if (oldValue <= 0)
            {
                gameMgr.StoreOffice.ideaDic.Remove(id.ToString());
            }
            else
            {
                gameMgr.StoreOffice.ideaDic[id.ToString()] = oldValue;
            }
        }
    }
    /// <summary>
    /// 增加楼层主题
    /// </summary>
    /// <returns></returns>
    public bool AddFloorTheme(int id)
    {
        // Returns false for a theme already owned and for -1, the value GetRandomFloorTheme
        // returns when no theme is left. The list and the illustration record are changed only
        // when it returns true.
        if (HasFloorTheme(id))
        {
            return false;
        }
        else
        {
            if (id == -1)
            {
                return false;
            }
            else
            {
                // Themes are stored as id strings, matching the string comparison in
                // HasFloorTheme.
                gameMgr.StoreOffice.floorThemeList.Add(id.ToString());
                BaseSingle<GlobalDataManager>.GetInstance().AddFloorThemeIllustrations(id);
                return true;
            }
        }
    }
    /// <summary>
    /// 显示获得新企划提示
    /// </summary>
    public void ShowGetNewThemeTips(int id)
    {
        // Only queues the tip for the given theme. It does not add the theme, which callers do
        // with AddFloorTheme.
        FloorThemeVO ftVO = BaseSingle<ConfigManager>.GetInstance().GetFloorThemeVO(id);
        new GameFunctionBufferEventData()
        {
            buffFun = fun =>
            {
                ShowTipEffUI.ShowNewProduct(ftVO, 1);
                ShowTipEffUI.OnConfirm.AddListener(e =>
                {
                    ShowTipEffUI.OnConfirm.RemoveAllListener();
                    fun();
                });
            },
            buffName = "OfficeManager line:311"
        }.Send();
    }
    /// <summary>
    /// 获取已有的楼层主题ID列表
    /// </summary>
    /// <returns></returns>
    public List<string> GetHasFloorThemeList()
    {
        // Unlike the other GetHas… methods, this returns the live list, not a copy.
        return gameMgr.StoreOffice.floorThemeList;
    }
    /// <summary>
    /// 判断是否拥有指定楼层主题
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool HasFloorTheme(int id)
    {
        // Compares string ids, so the int id is converted the same way AddFloorTheme stores it.
        return gameMgr.StoreOffice.floorThemeList.Contains(id.ToString());
    }
    /// <summary>
    /// 当前设计工作数据
    /// </summary>
    public StoreOfficeDesignData CurrDesignData
    {
        set
        {
            // Null means no design is in progress. CheckOfficeStateInNewDay sets it back to null
            // after settling a design.
            gameMgr.StoreOffice.designData = value;
        }
        get
        {
            return gameMgr.StoreOffice.designData;
        }
    }
    /// <summary>
    /// 新的一天检验办公室状态
    /// </summary>
    public void CheckOfficeStateInNewDay()
    {
        // Runs once per new day. The finance-card change value at the end is reset whether or not
        // a design finished.
        StoreOfficeDesignData oDesign = CurrDesignData;
        //设计完成
        if (oDesign != null && gameMgr.GamePassTime >= oDesign.StartTime + oDesign.CostDay * 86400)
        {
            // The chief designer, if one is found, is passed to the second conversation. The
            // product is rolled before any event is queued.
            BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席设计师, out ClerkData mgrCDA);
            StoreProductData spDA = DesignFinshGetProduct();
            // The events play in the order they are queued: two conversations, then either the
            // fail screen, or the success screen followed by the product tip. Each one removes its
            // listeners and calls fun() to let the next one run.
            new GameFunctionBufferEventData
            {
                buffFun = fun =>
                {
                    ConversationUI.ShowConversationUI(null, 162);
                    ConversationUI.OnTalkComplete.AddListener(e =>
                    {
                        ConversationUI.OnTalkComplete.RemoveAllListener();
                        fun();
                    });
                },
                buffName = "OfficeManager line:288"
            }.Send();
            new GameFunctionBufferEventData
            {
                buffFun = fun =>
                {
                    ConversationUI.ShowConversationUI(mgrCDA, 163);
                    ConversationUI.OnTalkComplete.AddListener(e =>
                    {
                        ConversationUI.OnTalkComplete.RemoveAllListener();
                        fun();
                    });
                },
                buffName = "OfficeManager line:299"
            }.Send();
            // A null product means the weighted roll produced nothing, for example when the rate
            // dictionary is empty. No item is added and the design count is not raised.
            if (spDA == null)
            {
                new GameFunctionBufferEventData
                {
                    buffFun = fun =>
                    {
                        ShowDesignFailUI.ShowShowDesignFailUI();
                        ShowDesignFailUI.OnComplete.AddListener(e =>
                        {
                            ShowDesignFailUI.OnComplete.RemoveAllListener();
                            fun();
                        });
                    },
                    buffName = "OfficeManager line:312"
                }.Send();
            }
            else
            {
                // The product is put into the inventory at once, before the queued screens show
                // it. Themes ignore count, so a theme always adds exactly one.
                switch (spDA.type)
                {
                    case StoreProductType.主题企划书theme:
                        AddFloorTheme(spDA.productID);
                        break;
                    case StoreProductType.设计图blueprint:
                        AddCaseBlueprint(spDA.productID, spDA.count);
                        break;
                    case StoreProductType.教材textbook:
                        AddTextbook(spDA.productID, spDA.count);
                        break;
                }
                new GameFunctionBufferEventData
                {
                    buffFun = fun =>
                    {
                        ShowDesignSuccessUI.ShowShowDesignSuccessUI();
                        ShowDesignSuccessUI.OnComplete.AddListener(e =>
                        {
                            ShowDesignSuccessUI.OnComplete.RemoveAllListener();
                            fun();
                        });
                    },
                    buffName = "OfficeManager line:330"
                }.Send();
                new GameFunctionBufferEventData
                {
                    buffFun = fun =>
                    {
                        ShowTipEffUI.ShowNewProduct(spDA.ProductVO, spDA.count);
                        ShowTipEffUI.OnConfirm.AddListener(e =>
                        {
                            ShowTipEffUI.OnConfirm.RemoveAllListener();
                            fun();
                        });
                    },
                    buffName = "OfficeManager line:341"
                }.Send();
                // Counts only successful designs.
                gameMgr.ClerkDesignCount += 1;
            }
            // The design is cleaned up and cleared last, after DesignFinshGetProduct and the UI
            // events have already read what they need from it.
            oDesign.CleanUp();
            CurrDesignData = null;            
        }
        // With DefaultChangeFinanceCardCount = 1, for example, the value returns to 10, the same
        // as a new save.
        gameMgr.StoreOffice.changeFinanceCardValue = gameMgr.DefaultChangeFinanceCardCount * 10;
    }
    /// <summary>
    /// 设计完毕结算结果物品
    /// </summary>
    /// <returns></returns>
    private StoreProductData DesignFinshGetProduct()
    {
        // Must be called while CurrDesignData is not null. The caller checks this before calling.
        StoreProductData spDA = null;
        StoreOfficeDesignData oDesign = CurrDesignData;
        IdeaVO ideaVO = oDesign.IdeaVO;
        //写入总和
        int value = 0;
        // rateDic maps a design type, stored as an int string, to a weight. The weights are summed
        // to give the range of the roll.
        foreach (int vle in oDesign.rateDic.Values)
        {
            value += vle;
        }
        //随机规则
        int rate = UnityEngine.Random.Range(0, value);
        foreach (string designType in oDesign.rateDic.Keys)
        {
            if (rate < oDesign.rateDic[designType])
            {
                ClerkDesignType DesignType = (ClerkDesignType)int.Parse(designType);
                switch (DesignType)
                {
                    //主题企划
                    case ClerkDesignType.主题企划:
                        int ftID = GetRandomFloorTheme();
                        if (ftID != -1)
                        {
                            spDA = new StoreProductData();
                            spDA.type = StoreProductType.主题企划书theme;
                            spDA.productID = ftID;
                        }
                        else
                        {
                            spDA = new StoreProductData();
                            spDA.type = StoreProductType.设计图blueprint;
                            spDA.productID = GetRandomCaseBlueprint();
                            spDA.count = 1;
                        }
                        break;
                    //教材
                    case ClerkDesignType.培训教材:
                        spDA = new StoreProductData();
                        spDA.type = StoreProductType.教材textbook;
                        // An idea with the fixed-textbook-level effect limits the draw to that
                        // level. Without an idea, or with another effect, any textbook may be
                        // drawn.
                        if (ideaVO != null && ideaVO.effect.type == StoreEffectType.创意Idea_产出教材等级固定)
                        {
                            spDA.productID = GetRandomTextBook(((ProductEffectValueData_896)ideaVO.effect.effectValue).level);
                        }
                        else
                        {
                            spDA.productID = GetRandomTextBook();
                        }
                        // The amount comes from the formula utility, using the chosen product and
                        // the idea, which may be null.
                        spDA.count = ClerkFormulaUtility.Get创意产生道具数量(spDA, ideaVO);
                        break;
                    //图纸
                    case ClerkDesignType.设施图纸:
                        spDA = new StoreProductData();
                        spDA.type = StoreProductType.设计图blueprint;
                        // The same level-lock rule as textbooks, using the blueprint effect type
                        // and its value data.
                        if (ideaVO != null && ideaVO.effect.type == StoreEffectType.创意Idea_产出图纸等级固定)
                        {
                            spDA.productID = GetRandomCaseBlueprint(((ProductEffectValueData_897)ideaVO.effect.effectValue).level);
                        }
                        else
                        {
                            spDA.productID = GetRandomCaseBlueprint();
                        }
                        spDA.count = ClerkFormulaUtility.Get创意产生道具数量(spDA, ideaVO);
                        break;
                }
                // After a match the loop stops. If the matched type is none of the handled cases,
                // spDA stays null, rate goes below zero once its weight is subtracted, and the
                // next entry is taken.
                if (spDA != null)
                {
                    break;
                }
            }
            rate -= oDesign.rateDic[designType];
        }
        return spDA;
    }
    /// <summary>
    /// 获取随机还未拥有的楼层主题
    /// </summary>
    /// <returns></returns>
    public int GetRandomFloorTheme()
    {
        // Draws without replacement from a copy of the theme config. Each theme is tried at most
        // once, so the loop ends after at most as many passes as there are themes.
        List<FloorThemeVO> ftList = new List<FloorThemeVO>(BaseSingle<ConfigManager>.GetInstance().floorThemeDic.Values);
        while (ftList.Count > 0)
        {
            FloorThemeVO ftVO = ftList[UnityEngine.Random.Range(0, ftList.Count)];
            ftList.Remove(ftVO);
            // A theme qualifies only if it is not yet owned and is flagged isRandom. When none
            // qualifies, -1 is returned, which AddFloorTheme and the design roll both treat as no
            // theme.
            if (!HasFloorTheme(ftVO.id) && ftVO.isRandom)
            {
                return ftVO.id;
            }
        }
        return -1;
    }
    /// <summary>
    /// 获取随机培训教材
    /// </summary>
    /// <returns></returns>
    int GetRandomTextBook(int level = -1)
    {
        List<TextbookVO> tbList;
        // A level of -1 means any level. Any other level uses the config's list for that level.
        // The chosen list needs at least one entry, since an index is taken from it directly.
        if (level == -1)
        {
            tbList = new List<TextbookVO>(configMgr.textbookDic.Values);
        }
        else
        {
            tbList = configMgr.GetTextbookWithLevel(level);
        }
        return tbList[UnityEngine.Random.Range(0, tbList.Count)].id;
    }
    /// <summary>
    /// 获取随机设计图纸ID
    /// </summary>
    /// <returns></returns>
    int GetRandomCaseBlueprint(int level = -1)
    {
        List<CaseBlueprintVO> cbList;
        // As with textbooks, -1 picks from all blueprints, and a level narrows the pool. The pool
        // must not be empty.
        if (level == -1)
        {
            cbList = new List<CaseBlueprintVO>(configMgr.caseBlueprintDic.Values);
        }
        else
        {
            cbList = configMgr.GetCaseBlueprintWhitLevel(level);
        }
        return cbList[UnityEngine.Random.Range(0, cbList.Count)].id;
    }
    /// <summary>
    /// 检测是否获得新手指引奖励的楼层主题
    /// </summary>
    public void CheckGetNewGuideFloorTheme()
    {
        // The pref acts as a one-time trigger: it is removed before granting, so a later call does
        // nothing until the pref is added again.
        if (gameMgr.HasGamePrefs("NewGuideFloorTheme"))
        {
            gameMgr.RemoveGamePrefs("NewGuideFloorTheme");
            foreach (FloorThemeVO ftVO in configMgr.floorThemeDic.Values)
            {
                if (ftVO.openCondition == 0)
                {
                    AddFloorTheme(ftVO.id);
                    // In story mode a tip is queued for each theme with openCondition 0, whether
                    // or not AddFloorTheme added it just now.
                    if (gameMgr.GameMode == GameModeType.StoryMode)
                    {
                        new GameFunctionBufferEventData()
                        {
                            buffFun = fun =>
                            {
                                ShowTipEffUI.ShowNewProduct(ftVO, 1);
                                ShowTipEffUI.OnConfirm.AddListener(e =>
                                {
                                    ShowTipEffUI.OnConfirm.RemoveAllListener();
                                    fun();
                                });
                            },
                            buffName = "GameManager line:728"
                        }.Send();
                    }
                }
            }
        }
    }
    /// <summary>
    /// 检测是否获得新手指引奖励的财务卡
    /// </summary>
    public void CheckGetNewGuideFinanceCard()
    {
        // The reverse of the theme check: the grant runs only while the pref is missing, and
        // adding it first makes the grant happen once per save.
        if (!gameMgr.HasGamePrefs("NewGuideFinanceCard"))
        {
            gameMgr.AddGamePrefs("NewGuideFinanceCard", 0);
            foreach (FinanceCardVO fcVO in configMgr.financeCardDic.Values)
            {
                // Cards with condition 0 go to the finance manager, which owns the card list. Tips
                // are queued only in story mode.
                if (fcVO.condition == 0)
                {
                    BaseSingle<OfficeFinanceExecuteManager>.GetInstance().AddFinanceCard(fcVO.id);
                    if (gameMgr.GameMode == GameModeType.StoryMode)
                    {
                        new GameFunctionBufferEventData()
                        {
                            buffFun = fun =>
                            {
                                ShowTipEffUI.ShowNewProduct(fcVO, 1);
                                ShowTipEffUI.OnConfirm.AddListener(e =>
                                {
                                    ShowTipEffUI.OnConfirm.RemoveAllListener();
                                    fun();
                                });
                            },
                            buffName = "GameManager line:728"
                        }.Send();
                    }
                }
            }
        }
    }
    /// <summary>
    /// 检测是否获得新手指引奖励的设施图纸
    /// </summary>
    public void CheckGetNewGuideCaseBlueprint()
    {
        // Also one-time, marked by adding the pref. The two listed ids each get one blueprint, and
        // a tip in story mode.
        if (!gameMgr.HasGamePrefs("NewGuideCaseBlueprint"))
        {
            gameMgr.AddGamePrefs("NewGuideCaseBlueprint", 0);
            List<int> gList = new List<int>();
            gList.Add(103);
            gList.Add(201);
            foreach (int id in gList)
            {
                // The config entry is used to add the blueprint and to build the tip, so each
                // listed id must exist in config.
                CaseBlueprintVO cbVO = configMgr.GetCaseBlueprintVO(id);
                AddCaseBlueprint(cbVO.id, 1);
                if (gameMgr.GameMode == GameModeType.StoryMode)
                {
                    new GameFunctionBufferEventData()
                    {
                        buffFun = fun =>
                        {
                            ShowTipEffUI.ShowNewProduct(cbVO, 1);
                            ShowTipEffUI.OnConfirm.AddListener(e =>
                            {
                                ShowTipEffUI.OnConfirm.RemoveAllListener();
                                fun();
                            });
                        },
                        buffName = "GameManager line:728"
                    }.Send();
                }
            }
        }
    }

    /// <summary>
    /// 重新计算员工日薪变化
    /// </summary>
    public void Get员工日薪变化(ClerkData clerkDA,ref int value, ref float rate)
    {
        OfficeEffectValueData_1101 fx;
        // Every registered effect of the personnel-cost type adds its addRate to rate. For
        // example, effects of 0.1 and 0.05 raise rate by 0.15. value is not changed here. Both
        // refs add onto what the caller passed in.
        foreach (BaseEffectData edVO in effectList)
        {
            if (edVO.type == StoreEffectType.经理职位_人事部_人力成本变化)
            {
                fx = edVO.effectValue as OfficeEffectValueData_1101;
                rate += fx.addRate;
            }
        }
    }
    /// <summary>
    /// 重新计算设施维护费变化
    /// </summary>
    public void Get设施维护费变化(ref int value, ref float rate)
    {
        OfficeEffectValueData_1103 fx;
        // Sums addRate from each design-department maintenance effect into rate, and leaves value
        // alone.
        foreach (BaseEffectData edVO in effectList)
        {
            if (edVO.type == StoreEffectType.经理职位_设计部_总设施维护费变化)
            {
                fx = edVO.effectValue as OfficeEffectValueData_1103;
                rate += fx.addRate;
            }
        }
    }
    /// <summary>
    /// 重新计算楼层总租金变化
    /// </summary>
    public void Get楼层总租金变化(ref int value, ref float rate)
    {
        OfficeEffectValueData_1104 fx;
        // Sums addRate from each finance-department rent effect into rate.
        foreach (BaseEffectData edVO in effectList)
        {
            if (edVO.type == StoreEffectType.经理职位_财务部_总楼层租金变化)
            {
                fx = edVO.effectValue as OfficeEffectValueData_1104;
                rate += fx.addRate;
            }
        }
    }
    /// <summary>
    /// 重新计算楼层人气变化
    /// </summary>
    public void Get楼层人气变化(ref int value, ref float rate)
    {
        OfficeEffectValueData_1105 fx;
        // Unlike the cost methods above, popularity effects add a flat addValue to value, and rate
        // is left unchanged.
        foreach (BaseEffectData edVO in effectList)
        {
            if (edVO.type == StoreEffectType.经理职位_公关部_所有楼层人气变化)
            {
                fx = edVO.effectValue as OfficeEffectValueData_1105;
                value += fx.addValue;
            }
        }
    }
    /// <summary>
    /// 重新计算商品售价变化
    /// </summary>
    public void Get商品售价变化(ref int value, ref float rate)
    {
        OfficeEffectValueData_1102 fx;
        // Sale-price effects also add a flat addValue to value. This list is changed by
        // SetOfficeManagr and UnSetOfficeManagr, and for one job type those methods then refresh
        // the on-sale prop values.
        foreach (BaseEffectData edVO in effectList)
        {
            if (edVO.type == StoreEffectType.经理职位_销售部_商品售价变化)
            {
                fx = edVO.effectValue as OfficeEffectValueData_1102;
                value += fx.addValue;
            }
        }
    }
}
