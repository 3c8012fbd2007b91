/*
 * Loads every game data table into in-memory lookups on a single shared instance and answers
 * queries against them. InitConfig must run first: it reads a key=value file of integer settings
 * from Resources, takes the language asset bundle from LanguageManager, and parses each named JSON
 * text asset into an id-keyed dictionary. After each parse it builds extra indexes that group the
 * same entries by a field such as supplier, level or region. RefreshConfig later re-reads the
 * language bundle and updates the existing entries in place rather than replacing the
 * dictionaries. The Get methods and static properties read these collections, and the generator
 * methods at the end build data from them and write it to disk.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
//配置管理:读取所有配置文件信息
public class ConfigManager : BaseSingle<ConfigManager>
{
    //**策划配置
    public Dictionary<int, SceneVO> sceneDic;
    /// <summary>
    /// Filled by BaseVO.EncodeJsonToDic from the "props" text. GetPropsVO throws when an id is
    /// absent, unlike most other lookups here, which return null.
    /// </summary>
    public Dictionary<int, PropsVO> propsDic;
    /// <summary>
    /// Groups the same PropsVO objects held in propsDic by supplierID. The list for a supplier
    /// keeps the order in which propsDic enumerated its values.
    /// </summary>
    public Dictionary<int,List<PropsVO>> propsSupplierDic;
    /// <summary>
    /// Holds the integer settings read by GetConfig from Resources "Config/Config", not from the
    /// language bundle. The static properties at the end index into it directly.
    /// </summary>
    public Dictionary<string, int> configDic;
    /// <summary>
    /// A compile-time constant copied from GameConst.OneDaySec, so it is fixed when this class is
    /// built.
    /// </summary>
    public const int SECONDS_OF_ONE_DAY = GameConst.OneDaySec;  //一天的游戏秒数

    ///**文配配置
    //员工名称
    public List<string> nameList1;
    /// <summary>
    /// nameList1, nameList2 and nameList3 each hold one entry per character of their source string.
    /// GetRandomClrekName joins one pick from each list.
    /// </summary>
    public List<string> nameList2;
    public List<string> nameList3;
    /// <summary>
    /// Entries come from splitting a comma-separated string. An empty source string still yields
    /// one empty entry, because Split returns a single empty element.
    /// </summary>
    public List<string> eduList;
    /// <summary>
    /// headAssets and the body and passer-by asset lists are filled the same way as eduList, by
    /// splitting one comma-separated string each.
    /// </summary>
    public List<string> headAssets;
    public List<string> bodyAssetsMen;
    public List<string> bodyAssetsWomen;
    //路人资源
    public List<string> rogueHeadAssets;
    public List<string> roguebodyAssets;

    //案件
    public Dictionary<int, CaseVO> caseDic;
    /// <summary>
    /// Keyed by CaseVO.caseSupplierID and filled with the same objects held in caseDic.
    /// </summary>
    public Dictionary<int,List< CaseVO>> caseWithSupplierDic;
    /// <summary>
    /// Keyed by CaseVO.level. A case appears both here and in caseWithSupplierDic.
    /// </summary>
    public Dictionary<int, List<CaseVO>> caseWithLevelDic;
    //道具组合
    public Dictionary<int, PropsComboVO> propsComboDic;
    /// <summary>
    /// Maps each combo's comboFlag string to its combo. InitConfig throws if two combos share a
    /// flag, because EncodePropsComboDic uses Add outside its try block.
    /// </summary>
    public Dictionary<string, PropsComboVO> propsComboWithFlagDic;
    /// <summary>
    /// Outer key is a single prop id, and the inner key is a comboFlag. This lets every combo that
    /// includes a given prop be found from that prop's id.
    /// </summary>
    public Dictionary<int,Dictionary< string,PropsComboVO>> propsComboWithPIDDic;
    //道具组合特效
    public Dictionary<int, PropsComboEffectVO> propsComboEffectDic;

    //供货商配置
    public Dictionary<int, SupplierVO> supplierDic;
    /// <summary>
    /// Groups suppliers by SupplierVO.location.
    /// </summary>
    public Dictionary<int,List<SupplierVO>> supplierWithLocationDic;
    //案件供货商
    public Dictionary<int, CaseSupplierVO> caseSupplierDic;

    //谈话内容
    public Dictionary<int, ConvContentVO> convContentDic;
    //技能库
    public Dictionary<int, ClerkSkillsVO> clerkSkillsDic;
    //技能随机仓库
    public List<int> clerkRandomSkillList;
    public Dictionary<int, ClerkAttribVO> clerkAttribDic;
    /// <summary>
    /// clerkRandomSkillList and clerkAttribRandomList hold the ids of entries whose isRandom is
    /// true, in dictionary enumeration order.
    /// </summary>
    public List<int> clerkAttribRandomList;
    //员工初始化技能配置
    public Dictionary<int, ClerkInitVO> clerkInitDic;
    //员工能力上限配置
    public Dictionary<int, ClerkPotentialVO> clerkPotentialDic;
    public Dictionary<int, ClerkLvInfoVO> clerkLvInfoDic;
    //员工转正期工资配置
    public Dictionary<int, ClerkSalaryMoodVO> clerkSalaryMoodDic;
    public Dictionary<int, ClerkMoodIndexVO> clerkMoodIndexDic;
    public Dictionary<int, ClerkMoodVO> clerkMoodDic;
    public Dictionary<int, ClerkAbilityInfoVO> clerkAbilityInfoDic;
    public Dictionary<int, ClerkExpInfoVO> clerkExpInfoDic;
    public Dictionary<int, ClerkHpInfoVO> clerkHpInfoDic;
    public Dictionary<int, ClerkSPInfoVO> clerkSPInfoDic;
    public Dictionary<int, ClerkEduVO> clerkEduDic;
    //路人配置
    public Dictionary<int, VisitorVO> visitorDic;
    //路人
    public Dictionary<int, List<VisitorVO>> visitorWithRegionDic;
    public Dictionary<int, VisitorLvInfoVO> visitorLvInfoDic;
    //剧情面试配置
    public Dictionary<int, StoryFairVO> storyFairDic;
    //面试库
    public Dictionary<int, FairClerkVO> fairClerkDic;
    /// <summary>
    /// Groups interview entries by FairClerkVO.opponent.
    /// </summary>
    public Dictionary<int, List<FairClerkVO>> fairClerkWithOpponentkDic;
    //引导配置
    public Dictionary<int, GuideVO> guideDic;
    public Dictionary<int, GuideTalkSPVO> guideTalkSPDic;
    //员工升级配置
    public Dictionary<int, RankUpVO> rankUpDic;
    //天赋
    public Dictionary<int, TalentVO> talentDic;
    /// <summary>
    /// Keyed by TalentVO.pos. It must be unique across talents, or Add throws during InitConfig.
    /// </summary>
    public Dictionary<string, TalentVO> talentWithPosDic;
    //三方反馈问题库
    public Dictionary<int, FeedbackVO> feedbackDic;
    //报刊
    public Dictionary<int, NewsVO> newsDic;
    /// <summary>
    /// Groups news items by NewsVO.conditionType.
    /// </summary>
    public Dictionary<int, List<NewsVO>> newsWithConditionDic;
    //店铺场景楼层主题主题配置
    public Dictionary<int, FloorThemeVO> floorThemeDic;
    public Dictionary<int, SceneNpcVO> sceneNpcDic;
    /// <summary>
    /// Keyed by SceneNpcVO.location, which GetSceneNpcWithScene receives as a scene id.
    /// </summary>
    public Dictionary<int, List<SceneNpcVO>> sceneNpcWithSceneDic;

    //游戏标题工具
    public Dictionary<int, GameTitleVO> GameTitleDic;
    //教科书
    public Dictionary<int, TextbookVO> textbookDic;
    /// <summary>
    /// Groups textbooks by TextbookVO.level.
    /// </summary>
    public Dictionary<int, List<TextbookVO>> textbookWithLevelDic;
    //案件蓝图
    public Dictionary<int, CaseBlueprintVO> caseBlueprintDic;
    /// <summary>
    /// Groups blueprints by CaseBlueprintVO.level.
    /// </summary>
    public Dictionary<int, List<CaseBlueprintVO>> caseBlueprintWhitLevelDic;

    public Dictionary<int, FinanceCardVO> financeCardDic;
    public Dictionary<int, ManagerInfoVO> managerInfoDic;
    //经理技能
    public Dictionary<int, ManagerSkillVO> managerSkillDic;
    /// <summary>
    /// Unlike the other random lists, this one stores the ManagerSkillVO objects themselves rather
    /// than their ids.
    /// </summary>
    public List<ManagerSkillVO> managerSkillRandomList;
    //地区
    public Dictionary<int, RegionVO> regionDic;

    //员工想法复活券
    public Dictionary<int, IdeaVO> ideaDic;
    /// <summary>
    /// Groups ideas by IdeaVO.level.
    /// </summary>
    public Dictionary<int,List<IdeaVO>> ideaWithLevelDic;
    //对手
    public Dictionary<int, OpponentVO> opponentDic;
    //税金
    public Dictionary<int, TaxInfoVO> taxInfoDic;
    //店铺楼层
    public Dictionary<int, FloorInfoVO> floorInfoDic;

    //小游戏图片数据
    public Dictionary<int, MinigamePicSourceInfoVO> minigamePicSourceInfoDic;
    //NPC
    public List<string>NPCIconList;
    //物品
    public List<string> PropsIconList;
    //车站
    public Dictionary<int, StationInfoVO> stationInfoDic;
    //车站发展事件列车信息
    public Dictionary<int, StationTrainInfoVO> stationTrainInfoDic;
    //车站发展球的
    public Dictionary<int, StationBudgetInfoVO> stationBudgetInfoDic;
    //车站发展选项结果
    public Dictionary<int, StationEventInfoVO> stationEventInfoDic;
    /// <summary>
    /// Keyed by StationEventInfoVO.destinationID. Both GetStationEventInfoListWithEventType and
    /// GetStationEventInfoListWithDes read this map.
    /// </summary>
    public Dictionary<int, List<StationEventInfoVO>> stationEventInfoWithDesDic;
    //车站发展选项
    public Dictionary<int, StationEventOptionInfoVO> stationEventOptionInfoDic;
    /// <summary>
    /// Groups event options by StationEventOptionInfoVO.eventID.
    /// </summary>
    public Dictionary<int, List<StationEventOptionInfoVO>> stationEventOptionInfoWithEventDic;
    //掉落列表
    public Dictionary<int, StationDropListVO> stationDropListDic;
    //剧情表
    public Dictionary<int, StoryVO> storyDic;
    //剧情对白
    public Dictionary<int, StoryTalkVO> storyTalkDic;
    //店铺对白
    public Dictionary<int, StoreTalkInfoVO> storeTalkInfoDic;
    //树
    public Dictionary<int, ProjectInfoVO> projectInfoDic;
    //店铺皮肤
    public Dictionary<int, StoreSkinVO> storeSkinDic;
    //帮助Tips
    public Dictionary<int, HelpTipsVO> helpTipsDic;

    //成就
    public Dictionary<int, HonorVO> honorDic;
    //贷款
    public Dictionary<int, LoanVO> loanDic;
    //游戏小知识
    public Dictionary<int, GameTipVO> gameTipDic;
    /// <summary>
    /// Built once from gameTipDic.Values so GetRandomGameTip can pick by index. RefreshConfig does
    /// not rebuild it, but it holds the same entries that the refresh updates in place.
    /// </summary>
    public List<GameTipVO> gameTipList;
    //刮刮卡
    public Dictionary<int, ScratchCardVO> scratchCardDic;

    //屏蔽字
    public List<string> dirtyWords;

    //文本替换
    public Dictionary<string, string> gameTextDic;

    //语言包
    AssetBundle langPack;

    /// <summary>
    /// Builds every table from scratch. configDic and langPack are assigned first because GetText
    /// reads langPack, which would be null before the second line. Each grouping pass runs right
    /// after its source dictionary is parsed. A missing text asset, malformed JSON, or a duplicate
    /// key in any Add call stops the rest of the load with an exception.
    /// </summary>
    public void InitConfig()
    {
        // Read from Resources rather than the language bundle, so these numeric settings don't
        // depend on the selected language.
        configDic = GetConfig("Config");
        // Every later GetText call loads its asset from this bundle.
        langPack = LanguageManager.GetInstance().GetLangPack();
        string str = GetText("scene");
        sceneDic = BaseVO.EncodeJsonToDic<SceneVO>(str);
        str = GetText("props");
        propsDic = BaseVO.EncodeJsonToDic<PropsVO>(str);
        // Typical grouping pass: look up the list for the key, create and register it on first
        // sight, then append. For example, props with supplierIDs 1, 1 and 2 give {1: [p1, p2], 2:
        // [p3]}.
        propsSupplierDic = new Dictionary<int, List<PropsVO>>();
        List<PropsVO> proLiList = null;
        foreach (var vo in propsDic.Values)
        {
            if (!propsSupplierDic.TryGetValue(vo.supplierID, out proLiList))
            {
                proLiList = new List<PropsVO>();
                propsSupplierDic.Add(vo.supplierID, proLiList);
            }
            proLiList.Add(vo);
        }

        str = GetText("recruitdata");
        // EncodeRecruitdata replaces all nine name and asset lists with new ones.
        EncodeRecruitdata(str);
        str = GetText("case");
        caseDic = BaseVO.EncodeJsonToDic<CaseVO>(str);
        // Both case indexes are built in one loop. caseLi is reused: it first receives the
        // supplier list and is appended to, then is reassigned to the level list, so each case
        // lands in exactly one list of each index.
        caseWithSupplierDic = new Dictionary<int, List<CaseVO>>();
        List<CaseVO> caseLi = null;
        caseWithLevelDic = new Dictionary<int, List<CaseVO>>();
        foreach (var vo in caseDic.Values)
        {
            if (!caseWithSupplierDic.TryGetValue(vo.caseSupplierID, out caseLi))
            {
                caseLi = new List<CaseVO>();
                caseWithSupplierDic.Add(vo.caseSupplierID, caseLi);
            }
            caseLi.Add(vo);
            // After this TryGetValue, caseLi now refers to the level list, not the supplier list
            // used above.
            if (!caseWithLevelDic.TryGetValue(vo.level, out caseLi))
            {
                caseLi = new List<CaseVO>();
                caseWithLevelDic.Add(vo.level, caseLi);
            }
            caseLi.Add(vo);
        }
        str = GetText("propsCombo");
        // Combos are parsed by GameDataUtility.EncodeJsonToDic, not the BaseVO version used by the
        // other tables. CreatePropsComboUtility writes its output with the matching
        // GameDataUtility method.
        propsComboDic = GameDataUtility.EncodeJsonToDic<PropsComboVO>(str);
        // Must come after propsComboDic is filled, because it reads every combo to build the flag
        // and per-prop indexes.
        EncodePropsComboDic();
        str = GetText("supplier");
        supplierDic = BaseVO.EncodeJsonToDic<SupplierVO>(str);
        supplierWithLocationDic = new Dictionary<int, List<SupplierVO>>();
        List<SupplierVO> supLi = null;
        foreach (var vo in supplierDic.Values)
        {
            if (!supplierWithLocationDic.TryGetValue(vo.location, out supLi))
            {
                supLi = new List<SupplierVO>();
                supplierWithLocationDic.Add(vo.location, supLi);
            }
            supLi.Add(vo);
        }
        str = GetText("clerkSkills");
        clerkSkillsDic = BaseVO.EncodeJsonToDic <ClerkSkillsVO>(str);
        // Only skills with isRandom set go into the random pool. Their ids are stored in the order
        // clerkSkillsDic enumerates them.
        clerkRandomSkillList = new List<int>();
        foreach (var vo in clerkSkillsDic.Values)
        {
            if (vo.isRandom)
            {
                clerkRandomSkillList.Add(vo.id);
            }
        }
        str = GetText("convContent");
        convContentDic = BaseVO.EncodeJsonToDic<ConvContentVO>(str);
        str = GetText("clerkAttrib");
        clerkAttribDic = BaseVO.EncodeJsonToDic< ClerkAttribVO>(str);
        clerkAttribRandomList = new List<int>();
        foreach (var vo in clerkAttribDic.Values)
        {
            if (vo.isRandom)
            {
                clerkAttribRandomList.Add(vo.id);
            }
        }
        str = GetText("clerkInit");
        clerkInitDic = BaseVO.EncodeJsonToDic<ClerkInitVO>(str);
        str = GetText("clerkPotential");
        clerkPotentialDic = BaseVO.EncodeJsonToDic<ClerkPotentialVO>(str);
        str = GetText("clerkSPInfo");
        clerkSPInfoDic = BaseVO.EncodeJsonToDic<ClerkSPInfoVO>(str);

        str = GetText("clerkEdu");
        clerkEduDic = BaseVO.EncodeJsonToDic<ClerkEduVO>(str);
        //路人
        str = GetText("visitor");
        visitorDic = BaseVO.EncodeJsonToDic<VisitorVO>(str);
        visitorWithRegionDic = new Dictionary<int, List<VisitorVO>>();
        List<VisitorVO> visitorLi = null;
        foreach (var vo in visitorDic.Values)
        {
            if (!visitorWithRegionDic.TryGetValue(vo.region,out visitorLi))
            {
                visitorLi = new List<VisitorVO>();
                visitorWithRegionDic.Add(vo.region,visitorLi);
            }
            visitorLi.Add(vo);
        }
        //剧情面试库
        str = GetText("fairClerk");
        fairClerkDic = BaseVO.EncodeJsonToDic<FairClerkVO>(str);
        fairClerkWithOpponentkDic = new Dictionary<int, List<FairClerkVO>>();
        List<FairClerkVO> fairClerkLi = null;
        foreach (var vo in fairClerkDic.Values)
        {
            if (!fairClerkWithOpponentkDic.TryGetValue(vo.opponent,out fairClerkLi))
            {
                fairClerkLi = new List<FairClerkVO>();
                fairClerkWithOpponentkDic.Add(vo.opponent,fairClerkLi);
            }
            fairClerkLi.Add(vo);
        }
        str = GetText("storyFair");
        storyFairDic = BaseVO.EncodeJsonToDic<StoryFairVO>(str);
        str = GetText("caseSupplier");
        caseSupplierDic = BaseVO.EncodeJsonToDic<CaseSupplierVO>(str);
        str = GetText("guide");
        guideDic = BaseVO.EncodeJsonToDic<GuideVO>(str);
        str = GetText("guideTalkSP");
        guideTalkSPDic = BaseVO.EncodeJsonToDic<GuideTalkSPVO>(str);
        str = GetText("rankUp");
        rankUpDic = BaseVO.EncodeJsonToDic<RankUpVO>(str);
        str = GetText("talent");
        talentDic = BaseVO.EncodeJsonToDic<TalentVO>(str);
        // Maps each talent by its pos string. Add throws on a repeated pos, which aborts the
        // remaining loads.
        talentWithPosDic = new Dictionary<string, TalentVO>();
        foreach (var vo in talentDic.Values)
        {
            talentWithPosDic.Add(vo.pos, vo);
        }
        str = GetText("feedback");
        feedbackDic = BaseVO.EncodeJsonToDic<FeedbackVO>(str);
        str = GetText("news");
        newsDic = BaseVO.EncodeJsonToDic<NewsVO>(str);
        newsWithConditionDic = new Dictionary<int, List<NewsVO>>();
        List<NewsVO> newsLi = null;
        foreach (var vo in newsDic.Values)
        {
            if (!newsWithConditionDic.TryGetValue(vo.conditionType, out newsLi))
            {
                newsLi = new List<NewsVO>();
                newsWithConditionDic.Add(vo.conditionType, newsLi);
            }
            newsLi.Add(vo);
        }
        str = GetText("floorTheme");
        floorThemeDic = BaseVO.EncodeJsonToDic<FloorThemeVO>(str);
        str = GetText("sceneNPC");
        sceneNpcDic = BaseVO.EncodeJsonToDic<SceneNpcVO>(str);
        sceneNpcWithSceneDic = new Dictionary<int, List<SceneNpcVO>>();
        List<SceneNpcVO> sceneNpcLi = null;
        foreach (var vo in sceneNpcDic.Values)
        {
            if (!sceneNpcWithSceneDic.TryGetValue(vo.location,out sceneNpcLi))
            {
                sceneNpcLi = new List<SceneNpcVO>();
                sceneNpcWithSceneDic.Add(vo.location, sceneNpcLi);
            }
            sceneNpcLi.Add(vo);
        }
        str = GetText("propsComboEffect");
        propsComboEffectDic = BaseVO.EncodeJsonToDic<PropsComboEffectVO>(str);
        str = GetText("gameTitle");
        GameTitleDic = BaseVO.EncodeJsonToDic<GameTitleVO>(str);
        str = GetText("textbook");
        textbookDic = BaseVO.EncodeJsonToDic<TextbookVO>(str);
        textbookWithLevelDic = new Dictionary<int, List<TextbookVO>>();
        List<TextbookVO> textbookLi = null;
        foreach (var vo in textbookDic.Values)
        {
            if (!textbookWithLevelDic.TryGetValue(vo.level,out textbookLi))
            {
                textbookLi = new List<TextbookVO>();
                textbookWithLevelDic.Add(vo.level, textbookLi);
            }
            textbookLi.Add(vo);
        }
        str = GetText("caseBlueprint");
        caseBlueprintDic = BaseVO.EncodeJsonToDic<CaseBlueprintVO>(str);
        caseBlueprintWhitLevelDic = new Dictionary<int, List<CaseBlueprintVO>>();
        List<CaseBlueprintVO> caseBlueprintLi = null;
        foreach (var vo in caseBlueprintDic.Values)
        {
            if (!caseBlueprintWhitLevelDic.TryGetValue(vo.level, out caseBlueprintLi))
            {
                caseBlueprintLi = new List<CaseBlueprintVO>();
                caseBlueprintWhitLevelDic.Add(vo.level, caseBlueprintLi);
            }
            caseBlueprintLi.Add(vo);
        }
        str = GetText("financeCard");
        financeCardDic = BaseVO.EncodeJsonToDic<FinanceCardVO>(str);
        str = GetText("managerSkill");
        managerSkillDic = BaseVO.EncodeJsonToDic<ManagerSkillVO>(str);
        // Collects whole ManagerSkillVO objects with isRandom set, not just their ids.
        managerSkillRandomList = new List<ManagerSkillVO>();
        foreach (var vo in managerSkillDic.Values)
        {
            if (vo.isRandom)
            {
                managerSkillRandomList.Add(vo);
            }
        }
        str = GetText("region");
        regionDic = BaseVO.EncodeJsonToDic<RegionVO>(str);
        str = GetText("clerkLvInfo");
        clerkLvInfoDic = BaseVO.EncodeJsonToDic< ClerkLvInfoVO>(str);
        str = GetText("clerkSalaryMood");
        clerkSalaryMoodDic = BaseVO.EncodeJsonToDic < ClerkSalaryMoodVO > (str) ;
        str = GetText("clerkMoodIndex");
        clerkMoodIndexDic = BaseVO.EncodeJsonToDic< ClerkMoodIndexVO>(str);
        str = GetText("idea");
        ideaDic = BaseVO.EncodeJsonToDic<IdeaVO>(str);
        ideaWithLevelDic = new Dictionary<int, List<IdeaVO>>();
        List<IdeaVO> ideaLi = null;
        foreach (var vo in ideaDic.Values)
        {
            if (!ideaWithLevelDic.TryGetValue(vo.level,out ideaLi))
            {
                ideaLi = new List<IdeaVO>();
                ideaWithLevelDic.Add(vo.level, ideaLi);
            }
            ideaLi.Add(vo);
        }
        str = GetText("clerkMood");
        clerkMoodDic = BaseVO.EncodeJsonToDic<ClerkMoodVO>(str);
        str = GetText("clerkAbilityInfo");
        clerkAbilityInfoDic = BaseVO.EncodeJsonToDic<ClerkAbilityInfoVO>(str);
        str = GetText("opponent");
        opponentDic = BaseVO.EncodeJsonToDic<OpponentVO>(str);
        str = GetText("managerInfo");
        managerInfoDic = BaseVO.EncodeJsonToDic<ManagerInfoVO>(str);
        str = GetText("clerkExpInfo");
        clerkExpInfoDic = BaseVO.EncodeJsonToDic<ClerkExpInfoVO>(str);
        str = GetText("clerkHpInfo");
        clerkHpInfoDic = BaseVO.EncodeJsonToDic<ClerkHpInfoVO>(str);
        str = GetText("taxInfo");
        taxInfoDic = BaseVO.EncodeJsonToDic<TaxInfoVO>(str);

        str = GetText("floorInfo");
        floorInfoDic = BaseVO.EncodeJsonToDic<FloorInfoVO>(str);
        str=GetText("minigamePicSourceInfo");
        minigamePicSourceInfoDic =BaseVO.EncodeJsonToDic<MinigamePicSourceInfoVO>(str);
        // Icons are sorted by type: type 1 goes to NPCIconList, and every other value, including
        // 0, goes to PropsIconList.
        NPCIconList = new List<string>();
        PropsIconList = new List<string>();
        foreach (var vo in minigamePicSourceInfoDic.Values)
        {
            if (vo.type==1)
            {
               NPCIconList.Add(vo.icon);
            }
            else
            {
                PropsIconList.Add(vo.icon);
            }
        }
        str = GetText("visitorLvInfo");
        visitorLvInfoDic = BaseVO.EncodeJsonToDic<VisitorLvInfoVO>(str);
        str = GetText("stationBudgetInfo");
        stationBudgetInfoDic = BaseVO.EncodeJsonToDic<StationBudgetInfoVO>(str);

        str = GetText("stationInfo");
        stationInfoDic = BaseVO.EncodeJsonToDic<StationInfoVO>(str);
        str = GetText("stationTrainInfo");
        stationTrainInfoDic = BaseVO.EncodeJsonToDic<StationTrainInfoVO>(str);

        str = GetText("stationEventInfo");
        stationEventInfoDic = BaseVO.EncodeJsonToDic<StationEventInfoVO>(str);
        stationEventInfoWithDesDic = new Dictionary<int, List<StationEventInfoVO>>();
        List<StationEventInfoVO> stationEventInfoLi = null;
        foreach (var vo in stationEventInfoDic.Values)
        {
            if (!stationEventInfoWithDesDic.TryGetValue(vo.destinationID,out stationEventInfoLi))
            {
                stationEventInfoLi = new List<StationEventInfoVO>();
                stationEventInfoWithDesDic.Add(vo.destinationID, stationEventInfoLi);
            }
            stationEventInfoLi.Add(vo);
        }

        str = GetText("stationEventOptionInfo");
        stationEventOptionInfoDic = BaseVO.EncodeJsonToDic<StationEventOptionInfoVO>(str);
        stationEventOptionInfoWithEventDic = new Dictionary<int, List<StationEventOptionInfoVO>>();
        List<StationEventOptionInfoVO> stationEventOptionInfoLi = null;
        foreach (var vo in stationEventOptionInfoDic.Values)
        {
            if (!stationEventOptionInfoWithEventDic.TryGetValue(vo.eventID, out stationEventOptionInfoLi))
            {
                stationEventOptionInfoLi = new List<StationEventOptionInfoVO>();
                stationEventOptionInfoWithEventDic.Add(vo.eventID, stationEventOptionInfoLi);
            }
            stationEventOptionInfoLi.Add(vo);
        }

        str = GetText("stationDropList");
        stationDropListDic = BaseVO.EncodeJsonToDic<StationDropListVO>(str);

        //店铺对白
        str = GetText("storeTalkInfo");
        storeTalkInfoDic = BaseVO.EncodeJsonToDic<StoreTalkInfoVO>(str);
        //树
        str = GetText("projectInfo");
        projectInfoDic = BaseVO.EncodeJsonToDic<ProjectInfoVO>(str);
        //店铺皮肤
        str = GetText("storeSkin");
        storeSkinDic = BaseVO.EncodeJsonToDic<StoreSkinVO>(str);
        //帮助Tips
        str = GetText("helpTips");
        helpTipsDic = BaseVO.EncodeJsonToDic<HelpTipsVO>(str);
        //成就
        str = GetText("honor");
        honorDic = BaseVO.EncodeJsonToDic<HonorVO>(str);

        //剧情
        str = GetText("story");
        storyDic = BaseVO.EncodeJsonToDic<StoryVO>(str);
        //剧情
        str = GetText("storyTalk");
        storyTalkDic = BaseVO.EncodeJsonToDic<StoryTalkVO>(str);
        //贷款
        str = GetText("loan");
        loanDic = BaseVO.EncodeJsonToDic<LoanVO>(str);
        //小知识
        str = GetText("gameTip");
        gameTipDic = BaseVO.EncodeJsonToDic<GameTipVO>(str);
        // Copies the current values into a list so a tip can be chosen by index. The order follows
        // the dictionary's enumeration.
        gameTipList = new List<GameTipVO>(gameTipDic.Values);
        //刮刮卡
        str = GetText("scratchCard");
        scratchCardDic = BaseVO.EncodeJsonToDic<ScratchCardVO>(str);
        //文本替换
        gameTextDic = GetGameText(GetText("gameText"));

        // Loaded from Resources, not the language bundle, and split on commas by
        // BaseVO.StringToList. CleanWord checks against this list.
        dirtyWords = BaseVO.StringToList(Resources.Load<TextAsset>("Config/NewDirtyWord").text, ",");
    }
    /// <summary>
    /// Re-reads the language bundle and pushes new text into entries that already exist, so
    /// InitConfig must have run first. Only the tables listed here are refreshed; rankUp, feedback,
    /// clerkInit, clerkPotential, propsCombo and several others keep the text loaded by InitConfig.
    /// The grouping indexes are not rebuilt, but they refer to the same entries, so they see the
    /// updated text.
    /// </summary>
    public void RefreshConfig()
    {
        // The bundle is fetched again so the GetText calls below read the current language's
        // assets.
        langPack = LanguageManager.GetInstance().GetLangPack();
        string str = GetText("scene");
        RefreshConfig<SceneVO>(str, sceneDic);
        str = GetText("props");
        RefreshConfig<PropsVO>(str, propsDic);
        str = GetText("recruitdata");
        // Unlike the other tables, the recruit data is rebuilt outright: EncodeRecruitdata
        // allocates fresh name and asset lists.
        EncodeRecruitdata(str);
        str = GetText("case");
        // Only the CaseVO objects in caseDic are updated. caseWithSupplierDic and caseWithLevelDic
        // hold those same objects and are left as they are.
        RefreshConfig<CaseVO>(str, caseDic);
        str = GetText("supplier");
        RefreshConfig<SupplierVO>(str, supplierDic);
        str = GetText("clerkSkills");
        RefreshConfig<ClerkSkillsVO>(str, clerkSkillsDic);
        str = GetText("convContent");
        RefreshConfig<ConvContentVO>(str, convContentDic);
        str = GetText("clerkAttrib");
        RefreshConfig<ClerkAttribVO>(str, clerkAttribDic);
        str = GetText("clerkSPInfo");
        RefreshConfig<ClerkSPInfoVO>(str, clerkSPInfoDic);

        str = GetText("clerkEdu");
        RefreshConfig<ClerkEduVO>(str, clerkEduDic);
        //路人
        str = GetText("visitor");
        RefreshConfig<VisitorVO>(str, visitorDic);
        //剧情面试库
        str = GetText("fairClerk");
        RefreshConfig<FairClerkVO>(str, fairClerkDic);
        str = GetText("storyFair");
        RefreshConfig<StoryFairVO>(str, storyFairDic);
        str = GetText("caseSupplier");
        RefreshConfig<CaseSupplierVO>(str, caseSupplierDic);
        str = GetText("guide");
        RefreshConfig<GuideVO>(str, guideDic);
        str = GetText("guideTalkSP");
        RefreshConfig<GuideTalkSPVO>(str, guideTalkSPDic);
        str = GetText("talent");
        RefreshConfig<TalentVO>(str, talentDic);
        str = GetText("news");
        RefreshConfig<NewsVO>(str, newsDic);
        str = GetText("floorTheme");
        RefreshConfig<FloorThemeVO>(str, floorThemeDic);
        str = GetText("sceneNPC");
        RefreshConfig<SceneNpcVO>(str, sceneNpcDic);
        str = GetText("gameTitle");
        RefreshConfig<GameTitleVO>(str, GameTitleDic);
        str = GetText("textbook");
        RefreshConfig<TextbookVO>(str, textbookDic);

        str = GetText("caseBlueprint");
        RefreshConfig<CaseBlueprintVO>(str, caseBlueprintDic);
        str = GetText("financeCard");
        RefreshConfig<FinanceCardVO>(str, financeCardDic);
        str = GetText("managerSkill");
        RefreshConfig<ManagerSkillVO>(str, managerSkillDic);
        str = GetText("region");
        RefreshConfig<RegionVO>(str, regionDic);

        str = GetText("clerkSalaryMood");
        RefreshConfig<ClerkSalaryMoodVO>(str, clerkSalaryMoodDic);
        str = GetText("clerkMoodIndex");
        RefreshConfig<ClerkMoodIndexVO>(str, clerkMoodIndexDic);
        str = GetText("idea");
        RefreshConfig<IdeaVO>(str, ideaDic);
        str = GetText("clerkMood");
        RefreshConfig<ClerkMoodVO>(str, clerkMoodDic);
        str = GetText("clerkAbilityInfo");
        RefreshConfig<ClerkAbilityInfoVO>(str, clerkAbilityInfoDic);
        str = GetText("opponent");
        RefreshConfig<OpponentVO>(str, opponentDic);
        str = GetText("managerInfo");
        RefreshConfig<ManagerInfoVO>(str, managerInfoDic);

        str = GetText("stationBudgetInfo");
        RefreshConfig<StationBudgetInfoVO>(str, stationBudgetInfoDic);

        str = GetText("stationInfo");
        RefreshConfig<StationInfoVO>(str, stationInfoDic);
        str = GetText("stationTrainInfo");
        RefreshConfig<StationTrainInfoVO>(str, stationTrainInfoDic);

        str = GetText("stationEventInfo");
        RefreshConfig<StationEventInfoVO>(str, stationEventInfoDic);

        str = GetText("stationEventOptionInfo");
        RefreshConfig<StationEventOptionInfoVO>(str, stationEventOptionInfoDic);
        //店铺对白
        str = GetText("storeTalkInfo");
        RefreshConfig<StoreTalkInfoVO>(str, storeTalkInfoDic);
        //树
        str = GetText("projectInfo");
        RefreshConfig<ProjectInfoVO>(str, projectInfoDic);
        //店铺皮肤
        str = GetText("storeSkin");
        RefreshConfig<StoreSkinVO>(str, storeSkinDic);
        //帮助Tips
        str = GetText("helpTips");
        RefreshConfig<HelpTipsVO>(str, helpTipsDic);
        //成就
        str = GetText("honor");
        RefreshConfig<HonorVO>(str, honorDic);
        //剧情
        str = GetText("story");
        RefreshConfig<StoryVO>(str, storyDic);
        //剧情
        str = GetText("storyTalk");
        RefreshConfig<StoryTalkVO>(str, storyTalkDic);
        //贷款
        str = GetText("loan");
        RefreshConfig<LoanVO>(str, loanDic);
        //小知识
        str = GetText("gameTip");
        RefreshConfig<GameTipVO>(str, gameTipDic);
        //刮刮卡
        str = GetText("scratchCard");
        RefreshConfig<ScratchCardVO>(str, scratchCardDic);
        //文本替换
        gameTextDic = GetGameText(GetText("gameText"));
    }
    /// <summary>
    /// Updates entries in place by id. The JSON text must be an array whose elements each carry an
    /// "id". For an element {"id": 5, ...}, the method calls dic[5].ResfrshConfigText on that
    /// element. An id not already in the dictionary throws KeyNotFoundException. Ids in the
    /// dictionary but missing from the text keep their old values.
    /// </summary>
    void RefreshConfig<T>(string str,Dictionary<int,T>dic) where T : BaseConfigVO,new()
    {
        // An empty string skips the refresh entirely, leaving every entry unchanged.
        if (str != "")
        {
            JsonData js = JsonMapper.ToObject(str);
            int count = js.Count;
            int id=0;
            for (int i = 0; i < count; i++)
            {
                // The id is converted to a string and then parsed, so it accepts both a JSON
                // number and a numeric string.
                id = int.Parse(js[i]["id"].ToString());
                dic[id].ResfrshConfigText(js[i]);
            }
        }
    }

    /// <summary>
    /// Loads a TextAsset by name from langPack. It requires langPack to be set, which InitConfig
    /// and RefreshConfig do before their first call.
    /// </summary>
    string GetText(string name)
    {
        return langPack.LoadAsset<TextAsset>(name).text;
    }
    /// <summary>
    /// Builds both combo indexes from propsComboDic. For a combo with flag "2001,2002" and
    /// comboIDList [2001, 2002], it adds propsComboWithFlagDic["2001,2002"] and registers the combo
    /// under both propsComboWithPIDDic[2001] and propsComboWithPIDDic[2002].
    /// </summary>
    void EncodePropsComboDic()
    {
        propsComboWithFlagDic = new Dictionary<string, PropsComboVO>();
        propsComboWithPIDDic = new Dictionary<int, Dictionary< string, PropsComboVO>>();
        foreach (var vo in propsComboDic.Values)
        {
            // This Add is outside the try block, so a duplicate comboFlag throws out of
            // InitConfig.
            propsComboWithFlagDic.Add(vo.comboFlag, vo);
            Dictionary<string, PropsComboVO> comboDic = null;
            // The try covers only the per-prop registration. A failure, such as the same flag
            // twice under one prop id or a null comboIDList, skips the combo's remaining prop ids,
            // and the loop moves on to the next combo.
            try
            {
                foreach (var itm in vo.comboIDList)
                {
                    if (!propsComboWithPIDDic.TryGetValue(itm,out comboDic))
                    {
                        comboDic = new Dictionary<string, PropsComboVO>();
                        propsComboWithPIDDic.Add(itm, comboDic);
                    }
                    // The inner dictionary is keyed by flag. If a combo's comboIDList lists the
                    // same prop id twice, the second Add throws and is caught below.
                    comboDic.Add(vo.comboFlag, vo);
                }
            }
            catch (Exception)
            {
                // Logs the failing combo's flag wrapped in Unity rich-text color tags so it stands
                // out in the console. Nothing is rethrown.
                Debug.Log("<color=#ff0000>"+vo.comboFlag+ "</color>");
                
            } 
        }
    }
   

    /// <summary>
    /// Expects a JSON object with keys name1, name2, name3, edu, headAssets, bodyAssetsWomen,
    /// bodyAssetsMen, rogueHeadAssets and roguebodyAssets, each an object with a "content" string.
    /// A missing key makes the indexer fail, leaving the lists allocated so far only partly filled.
    /// </summary>
    void EncodeRecruitdata(string jStr)
    {
        nameList1 = new List<string>();
        nameList2 = new List<string>();
        nameList3 = new List<string>();
        eduList =new List<string>();
        headAssets = new List<string>();
        bodyAssetsMen = new List<string>();
        bodyAssetsWomen = new List<string>();
        rogueHeadAssets = new List<string>();
        roguebodyAssets = new List<string>();
        JsonData js = JsonMapper.ToObject(jStr);
        // The three name strings are cut into single characters. For example, a content of "abc"
        // gives ["a", "b", "c"]. An empty string leaves the list empty.
        string str = js["name1"]["content"].ToString();
        for (int i = 0; i < str.Length; i++)
        {
            nameList1.Add(str.Substring(i, 1));
        }
        str = js["name2"]["content"].ToString();
        for (int i = 0; i < str.Length; i++)
        {
            nameList2.Add(str.Substring(i, 1));
        }
        str = js["name3"]["content"].ToString();
        for (int i = 0; i < str.Length; i++)
        {
            nameList3.Add(str.Substring(i, 1));
        }
        str = js["edu"]["content"].ToString();
        // The remaining fields are comma-separated. For example, "x,y" gives ["x", "y"].
        // Consecutive commas produce empty entries because no split options are passed.
        string[] eduArr = str.Split(',');
        foreach (var s in eduArr)
        {
            eduList.Add(s);
        }
        str = js["headAssets"]["content"].ToString();
        string[] haArr = str.Split(',');
        foreach (var s in haArr)
        {
            headAssets.Add(s);
        }
        str = js["bodyAssetsWomen"]["content"].ToString();
        string[] baArr = str.Split(',');
        foreach (var s in baArr)
        {
            bodyAssetsWomen.Add(s);
        }
        str = js["bodyAssetsMen"]["content"].ToString();
        string[] baArr2 = str.Split(',');
        foreach (var s in baArr2)
        {
            bodyAssetsMen.Add(s);
        }
        str = js["rogueHeadAssets"]["content"].ToString();
        string[] raArr = str.Split(',');
        foreach (var s in raArr)
        {
            rogueHeadAssets.Add(s);
        }
        str = js["roguebodyAssets"]["content"].ToString();
        string[] raArr2 = str.Split(',');
        foreach (var s in raArr2)
        {
            roguebodyAssets.Add(s);
        }
    }

    #region Methods
    /// <summary>
    /// Checks each word in dirtyWords, in list order, and replaces every occurrence in str with
    /// GameFormulaUtility.GetUnkonwString(wd.Length). Because replacements build on the previous
    /// ones, a later word is matched against text where earlier words were already replaced.
    /// dirtyWords must be loaded, so InitConfig has to run first.
    /// </summary>
    public string CleanWord(string str)
    {
        foreach (string wd in dirtyWords)
        {
            // The ordinal IndexOf check skips the Replace call when the word is absent.
            // string.Replace(string, string) is also ordinal, so both steps match the same text.
            if (str.IndexOf(wd,StringComparison.Ordinal) != -1)
            {
                str = str.Replace(wd, GameFormulaUtility.GetUnkonwString(wd.Length));
            }
        }
        return str;
    }
    public string GetRandomGameTip()
    {
        // Random.Range with int arguments excludes the upper bound, so the index falls in [0,
        // Count). An empty gameTipList gives index 0 and throws.
        return gameTipList[UnityEngine.Random.Range(0, gameTipList.Count)].tip;
    }

    //获取贷款
    public LoanVO GetLoanVO(int id)
    {
        // Like the other single-entry getters below, TryGetValue leaves vo as null when the id is
        // absent. Callers receive null rather than an exception.
        LoanVO vo;
        loanDic.TryGetValue(id, out vo);
        return vo;
    }

    /// <summary>
    /// 获取剧情对白
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public StoryTalkVO GetStoryTalkVO(int id)
    {
        StoryTalkVO vo;
        storyTalkDic.TryGetValue(id, out vo);
        return vo;
    }
	public StoryVO GetStoryVO(int id)
    {
        StoryVO vo;
        storyDic.TryGetValue(id, out vo);
        return vo;
    }
    //获取成就
    public HonorVO GetHonorVO(int id)
    {
        HonorVO vo;
        honorDic.TryGetValue(id, out vo);
        return vo;
    }
    /// <summary>
    /// 获取帮助Tips
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public HelpTipsVO GetHelpTipsVO(int id)
    {
        HelpTipsVO vo;
        helpTipsDic.TryGetValue(id, out vo);
        return vo;
    }
    /// <summary>
    /// 获取店铺皮肤
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public StoreSkinVO GetStoreSkinVO(int id)
    {
        StoreSkinVO vo;
        storeSkinDic.TryGetValue(id, out vo);
        return vo;
    }

    /// <summary>
    /// 获取楼层项目信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ProjectInfoVO GetProjectInfoVO(int id)
    {
        ProjectInfoVO vo;
        projectInfoDic.TryGetValue(id, out vo);
        return vo;
    }


    /// <summary>
    /// 获取员工特殊状态
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ClerkSPInfoVO GetClerkSPInfoVO(int id)
    {
        ClerkSPInfoVO vo;
        clerkSPInfoDic.TryGetValue(id, out vo);
        return vo;
    }

    /// <summary>
    /// 获取车站掉落列表
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public StationDropListVO GetStationDropListVO(int id)
    {
        StationDropListVO vo;
        stationDropListDic.TryGetValue(id, out vo);
        return vo;
    }

    /// <summary>
    /// 获取车站事件选项列表
    /// </summary>
    /// <param name="eventId">事件ID</param>
    /// <returns></returns>
    public List<StationEventOptionInfoVO> GetStationEventOptionInfoListWithEvent(int eventId)
    {
        // The list getters return the shared list held in the index, or null when no entry has
        // that key. Changes made by a caller alter the index itself.
        List<StationEventOptionInfoVO> list;
        stationEventOptionInfoWithEventDic.TryGetValue(eventId, out list);

        return list;
    }

    /// <summary>
    /// 获取车站事件选项
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public StationEventOptionInfoVO GetStationEventOptionInfoVO(int id)
    {
        StationEventOptionInfoVO vo;
        stationEventOptionInfoDic.TryGetValue(id, out vo);
        return vo;
    }

    /// <summary>
    /// 获取车站目的地事件结果-按目的地类型
    /// </summary>
    /// <param name="desId"></param>
    /// <returns></returns>
    public List<StationEventInfoVO> GetStationEventInfoListWithEventType(int desId)
    {
        // Reads the same destination-keyed map as GetStationEventInfoListWithDes, so both return
        // the same list object for the same argument.
        List<StationEventInfoVO> list;
        stationEventInfoWithDesDic.TryGetValue(desId, out list);
        return list;
    }

    /// <summary>
    /// 获取车站目的地事件结果-按目的ID
    /// </summary>
    /// <param name="desId"></param>
    /// <returns></returns>
    public List<StationEventInfoVO> GetStationEventInfoListWithDes(int desId)
    {
        List<StationEventInfoVO> list;
        stationEventInfoWithDesDic.TryGetValue(desId, out list);
        return list;
    }

    /// <summary>
    /// 获取车站目的地事件结果
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public StationEventInfoVO GetStationEventInfoVO(int id)
    {
        StationEventInfoVO vo;
        stationEventInfoDic.TryGetValue(id, out vo);

        return vo;
    }

    /// <summary>
    /// 获取车站发展事件列车信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public StationTrainInfoVO GetStationTrainInfoVO(int id)
    {
        StationTrainInfoVO vo;
        stationTrainInfoDic.TryGetValue(id, out vo);
        return vo;
    }

    /// <summary>
    /// 获取车站发展事件
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public StationInfoVO GetStationInfoVO(int id)
    {
        StationInfoVO vo;
        stationInfoDic.TryGetValue(id, out vo);
        return vo;
    }

    /// <summary>
    /// 获取车站发展球的
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public StationBudgetInfoVO GetStationBudgetInfoVO(int id)
    {
        StationBudgetInfoVO vo;
        stationBudgetInfoDic.TryGetValue(id, out vo);

        return vo;
    }

    /// <summary>
    /// 获得围观级别信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public VisitorLvInfoVO GetVisitorLvInfoVO(int id)
    {
        VisitorLvInfoVO vo;
        visitorLvInfoDic.TryGetValue(id, out vo);
        return vo;
    }

    /// <summary>
    /// 获取楼层经营类型信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public FloorInfoVO GetFloorInfoVO(int id)
    {
        FloorInfoVO vo;
        floorInfoDic.TryGetValue(id, out vo);
        return vo;
    }

    /// <summary>
    /// 获取税金信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public TaxInfoVO GetTaxInfoVO(int id)
    {
        TaxInfoVO vo;
        taxInfoDic.TryGetValue(id, out vo);
        return vo;
    }

    public ClerkHpInfoVO GetClerkHpInfoVO(int id)
    {
        ClerkHpInfoVO vo;
        clerkHpInfoDic.TryGetValue(id, out vo);
        return vo;
    }

    public ClerkExpInfoVO GetClerkExpInfoVO(int id)
    {
        ClerkExpInfoVO vo;
        clerkExpInfoDic.TryGetValue(id, out vo);
        return vo;
    }

    /// <summary>
    /// 获取经理信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ManagerInfoVO GetManagerInfoVO(int id)
    {
        ManagerInfoVO vo;
        managerInfoDic.TryGetValue(id, out vo);
        return vo;
    }

    public OpponentVO GetOpponentVO(int id)
    {
        OpponentVO vo;
        opponentDic.TryGetValue(id, out vo);
        return vo;
    }

    public ClerkAbilityInfoVO GetClerkAbilityInfoVO(int id)
    {
        ClerkAbilityInfoVO vo;
        clerkAbilityInfoDic.TryGetValue(id, out vo);
        return vo;
    }

    public ClerkMoodVO GetClerkMoodVO(int id)
    {
        ClerkMoodVO vo;
        clerkMoodDic.TryGetValue(id, out vo);
        return vo;
    }

    public List<IdeaVO> GetIdeaListWithLevel(int lv)
    {
        List<IdeaVO> ideaLi;
        ideaWithLevelDic.TryGetValue(lv, out ideaLi);
        return ideaLi;
    }

    public IdeaVO GetIdeaVO(int id)
    {
        IdeaVO vo;
        ideaDic.TryGetValue(id, out vo);
        return vo;
    }

    public ClerkMoodIndexVO GetClerkMoodIndexVO(int id)
    {
        ClerkMoodIndexVO vo;
        clerkMoodIndexDic.TryGetValue(id, out vo);
        return vo;
    }

    public ClerkSalaryMoodVO GetClerkSalaryMoodVO(int id)
    {
        ClerkSalaryMoodVO vo;
        clerkSalaryMoodDic.TryGetValue(id, out vo);
        return vo;
    }

    public ClerkLvInfoVO GetClerkLvInfoVO(int id)
    {
        ClerkLvInfoVO vo;
        clerkLvInfoDic.TryGetValue(id, out vo);
        return vo;
    }

    public RegionVO GetRegionVO(int id)
    {
        RegionVO vo;
        regionDic.TryGetValue(id, out vo);
        return vo;
    }

    public ManagerSkillVO GetManagerSkillVO(int id)
    {
        ManagerSkillVO vo;
        managerSkillDic.TryGetValue(id, out vo);
        return vo;
    }

    public FinanceCardVO GetFinanceCardVO(int id)
    {
        FinanceCardVO vo;
        financeCardDic.TryGetValue(id, out vo);
        return vo;
    }

    public List<CaseBlueprintVO> GetCaseBlueprintWhitLevel(int lv)
    {
        List<CaseBlueprintVO> li;
        caseBlueprintWhitLevelDic.TryGetValue(lv, out li);
        return li;
    }

    public CaseBlueprintVO GetCaseBlueprintVO(int id)
    {
        CaseBlueprintVO vo;
        caseBlueprintDic.TryGetValue(id, out vo);
        return vo;
    }

    public List<TextbookVO> GetTextbookWithLevel(int lv)
    {
        List < TextbookVO > li;
        textbookWithLevelDic.TryGetValue(lv, out li);
        return li;
    }

    public TextbookVO GetTextbookVO(int id)
    {
        TextbookVO vo;
        textbookDic.TryGetValue(id, out vo);
        return vo;
    }

    public GameTitleVO GetGameTitleVO(int id)
    {
        GameTitleVO vo;
        GameTitleDic.TryGetValue(id, out vo);
        return vo;
    }

    public PropsComboEffectVO GetPropsComboEffectVO(int id)
    {
        PropsComboEffectVO vo;
        propsComboEffectDic.TryGetValue(id, out vo);
        return vo;
    }

    public ClerkPotentialVO GetClerkPotentialVO(int lv)
    {
        ClerkPotentialVO vo;
        clerkPotentialDic.TryGetValue(lv, out vo);
        return vo;
    }

    public List<SceneNpcVO> GetSceneNpcWithScene(int sID)
    {
        List < SceneNpcVO > li;
        sceneNpcWithSceneDic.TryGetValue(sID, out li);
        return li;
    }

    public SceneNpcVO GetSceneNpcVO(int id)
    {
        SceneNpcVO vo;
        sceneNpcDic.TryGetValue(id, out vo);
        return vo;
    }

    public FloorThemeVO GetFloorThemeVO(int id)
    {
        FloorThemeVO vo;
        floorThemeDic.TryGetValue(id, out vo);
        return vo;
    }

    public List<NewsVO> GetNewsListWithCondition(int type)
    {
        List < NewsVO > li;
        newsWithConditionDic.TryGetValue(type, out li);
        return li;
    }

    public NewsVO GetNewsVO(int id)
    {
        NewsVO vo;
        newsDic.TryGetValue(id, out vo);
        return vo;
    }

    public FeedbackVO GetFeedbackVO(int id)
    {
        FeedbackVO vo;
        feedbackDic.TryGetValue(id, out vo);
        return vo;
    }

    public TalentVO GetTalentVOWhitPos(string pos)
    {
        TalentVO vo;
        talentWithPosDic.TryGetValue(pos, out vo);
        return vo;
    }

    public TalentVO GetTalentVO(int id)
    {
        TalentVO vo;
        talentDic.TryGetValue(id, out vo);
        return vo;
    }

    public RankUpVO GetRankUpVO(int id)
    {
        RankUpVO vo;
        rankUpDic.TryGetValue(id, out vo);
        return vo;
    }

    public GuideTalkSPVO GetGuideTalkSPVO(int id)
    {
        GuideTalkSPVO vo;
        guideTalkSPDic.TryGetValue(id, out vo);
        return vo;
    }

    public GuideVO GetGuideVO(int id)
    {
        GuideVO vo = null;
        guideDic.TryGetValue(id, out vo);
        return vo;
    }

    public CaseSupplierVO GetCaseSupplierVO(int id)
    {
        CaseSupplierVO vo;
        caseSupplierDic.TryGetValue(id, out vo);
        return vo;
    }

    public SceneVO GetSceneVO(int id)
    {
        SceneVO vo;
        sceneDic.TryGetValue(id, out vo);
        return vo;
    }

    public List<FairClerkVO> GetFairClerkListWithOpponent(int oppID)
    {
        List <  FairClerkVO > li;
        fairClerkWithOpponentkDic.TryGetValue(oppID, out li);
        return li;
    }

    public FairClerkVO GetFairClerkVO(int id)
    {
        FairClerkVO vo;
        fairClerkDic.TryGetValue(id, out vo);
        return vo;
    }

    public StoryFairVO GetStoryFairVO(int id)
    {
        StoryFairVO vo;
        storyFairDic.TryGetValue(id, out vo);
        return vo;
    }




    /// <summary>
    /// 获得路人信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public VisitorVO GetVisitorVO(int id)
    {
        VisitorVO vo;
        visitorDic.TryGetValue(id, out vo);
        return vo;
    }

    /// <summary>
    /// Unlike the other list getters, this returns a new list every time. It is empty, never null,
    /// for an unknown region, and callers can change it without affecting visitorWithRegionDic.
    /// </summary>
    public List<VisitorVO> GetVisitorWithRegion(int region)
    {
        List <  VisitorVO > li = new List<VisitorVO>();
        if (visitorWithRegionDic.ContainsKey(region))
        {
            li.AddRange(visitorWithRegionDic[region]);
        }
       
        return li;
    }

    /// <summary>
    /// 获得初始化技能配置
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ClerkInitVO GetClerkInitVO(int id)
    {
        ClerkInitVO vo;
        clerkInitDic.TryGetValue(id, out vo);
        return vo;
    }

    public ClerkEduVO GetClerkEduVO(int id)
    {
        ClerkEduVO vo;
        clerkEduDic.TryGetValue(id, out vo);
        return vo;
    }

    /// <summary>
    /// 获得员工服装养成
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ClerkAttribVO GetClerkAttribVO(int id)
    {
        ClerkAttribVO vo;
        clerkAttribDic.TryGetValue(id, out vo);
        return vo;
    }

    public ConvContentVO GetConvContentVO(int id)
    {
        ConvContentVO vo;
        convContentDic.TryGetValue(id, out vo);
        return vo;
    }

    /// <summary>
    /// 获取技能信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ClerkSkillsVO GetClerkSkillsVO(int id)
    {
        ClerkSkillsVO vo;
        clerkSkillsDic.TryGetValue(id, out vo);
        return vo;
    }

    public List<SupplierVO> GetSupplierWithLocation(int sID)
    {
        List<SupplierVO> li;
        supplierWithLocationDic.TryGetValue(sID, out li);
        return li;
    }

    public SupplierVO GetSupplierVO(int id)
    {
        SupplierVO vo=null;
        supplierDic.TryGetValue(id, out vo);
        return vo;
    }

    /// <summary>
    /// 根据供货商获得案件列表
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public List<CaseVO> GetCaseListWithSupplier(int id)
    {
        List <  CaseVO > li=null;
        caseWithSupplierDic.TryGetValue(id,out li);
        return li;
    }

    /// <summary>
    /// 获取指定难度案件列表
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public List<CaseVO> GetCaseListWithLevel(int level)
    {
        List<CaseVO> li = null;
        caseWithLevelDic.TryGetValue(level, out li);
        return li;
    }

    /// <summary>
    /// 获取指定案件
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public CaseVO GetCaseVO(int id)
    {
        CaseVO vo=null;
        caseDic.TryGetValue(id, out vo);
        return vo;
    }

    /// <summary>
    /// 获取随机的员工名
    /// </summary>
    /// <returns></returns>
    public string GetRandomClrekName()
    {
        // Builds a name from three single characters, one picked at random from each name list.
        // For example, picks "a", "b" and "c" give "abc". Any empty list throws, because Range(0,
        // 0) returns 0.
        string str = nameList1[UnityEngine.Random.Range(0, nameList1.Count)]+ nameList2[UnityEngine.Random.Range(0, nameList2.Count)]+
            nameList3[UnityEngine.Random.Range(0, nameList3.Count)];

        return str;
    }
    /// <summary>
    /// 获取随机的员工学历
    /// </summary>
    /// <returns></returns>
    public string GetRandomClrekEdu()
    {
        // Picks a random eduList entry. Range excludes the upper bound, so the index is always
        // valid for a non-empty list.
        return eduList[UnityEngine.Random.Range(0, eduList.Count)];
    }

    /// <summary>
    /// Parses a Resources text file of "key=value" lines into integers. For example, the line
    /// "defaultMoney=5000" becomes dic["defaultMoney"] = 5000.
    /// </summary>
    public Dictionary<string, int> GetConfig(string name)
    {
        Dictionary<string, int> dic = new Dictionary<string, int>();
        string str = Resources.Load<TextAsset>("Config/" + name).text;
        // Empty lines are dropped. A trailing "\r" from CRLF files stays on the value, which
        // int.Parse accepts as trailing white space.
        string[] strArr = str.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var s in strArr)
        {
            string[] tmp = s.Split('=');
            // Text after a second '=' is ignored. A line without '=' throws
            // IndexOutOfRangeException, a non-integer value throws FormatException, and a repeated
            // key throws ArgumentException.
            dic.Add(tmp[0], int.Parse(tmp[1]));
        }

        return dic;
    }

    /// <summary>
    /// 获取文本替换
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public Dictionary<string, string> GetGameText(string str)
    {
        // Expects a JSON array of objects with "sign" and "text". For example,
        // [{"sign":"A","text":"B"}] gives {"A": "B"}. The indexer is used, so a repeated sign
        // keeps the last text. An empty string returns an empty dictionary.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        if (str != "")
        {
            JsonData js = JsonMapper.ToObject(str);
            int count = js.Count;
            for (int i = 0; i < count; i++)
            {
                dic[js[i]["sign"].ToString()] = js[i]["text"].ToString();
            }
        }
        return dic;
    }

    /// <summary>
    /// Returns one entry per non-empty line of the BGM config. Entries from CRLF files keep their
    /// trailing "\r".
    /// </summary>
    public string[] GetBgmList()
    {
        return Resources.Load<TextAsset>("Config/BgmConfig").text.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Same line splitting as GetBgmList, applied to the language config file.
    /// </summary>
    public string[] GetLanguageList()
    {
        return Resources.Load<TextAsset>("Config/LangConfig").text.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// 获取指定道具
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public PropsVO GetPropsVO(int id)
    {
        // The only single-entry getter that throws on a missing id. The exception message includes
        // the id.
        PropsVO vo;
        if (!propsDic.TryGetValue(id, out vo))
        {
            throw new Exception("can not find props " + id);
        }
        return vo;
    }

    /// <summary>
    /// 根据供货商获得道具信息
    /// </summary>
    /// <param name="sID"></param>
    /// <returns></returns>
    public List<PropsVO> GetPropsWithSupplier(int sID)
    {
        List < PropsVO > li;
        propsSupplierDic.TryGetValue(sID, out li);
        return li;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Each static setting reads configDic on the shared instance. It needs InitConfig to have run,
    /// and throws KeyNotFoundException if the config file lacks the key.
    /// </summary>
    public static int defaultStartTime
    {
        get
        {
            return BaseSingle<ConfigManager>.GetInstance().configDic["defaultStartTime"];
        }
    }

    public static int defaultMoney
    {
        get
        {
            return BaseSingle<ConfigManager>.GetInstance().configDic["defaultMoney"];
        }
    }

    public static int defaultCoin
    {
        get
        {
            return BaseSingle<ConfigManager>.GetInstance().configDic["defaultCoin"];
        }
    }

    public static int defaultNoGuideMoney
    {
        get
        {
            return BaseSingle<ConfigManager>.GetInstance().configDic["defaultNoGuideMoney"];
        }
    }

    public static int defaultNoGuideCoin
    {
        get
        {
            return BaseSingle<ConfigManager>.GetInstance().configDic["defaultNoGuideCoin"];
        }
    }

    public static int defaultTalentPoint
    {
        get
        {
            return BaseSingle<ConfigManager>.GetInstance().configDic["defaultTalentPoint"];
        }
    }

    public static int storeBasePop
    {
        get
        {
            return BaseSingle<ConfigManager>.GetInstance().configDic["storeBasePop"];
        }
    }

    public static int storeBaseCapacity
    {
        get
        {
            return BaseSingle<ConfigManager>.GetInstance().configDic["storeBaseCapacity"];
        }
    }

    public static int defaultClerkCount
    {
        get
        {
            return BaseSingle<ConfigManager>.GetInstance().configDic["defaultClerkCount"];
        }
    }

    //员工求职刷新时间间隔(分钟)
    public static int clerkRefreshInterval
    {
        // The value is returned exactly as stored in the config file; no unit conversion happens
        // here.
        get
        {
            return BaseSingle<ConfigManager>.GetInstance().configDic["clerkRefreshInterval"];
        }
    }

    //求职者生存时长下限（分钟）
    public static int interviewerLifeTimeMin
    {
        get
        {
            return BaseSingle<ConfigManager>.GetInstance().configDic["interviewerLifeTimeMin"];
        }
    }
    //求职者生存时长上限（分钟）
    public static int interviewerLifeTimeMax
    {
        get
        {
            return BaseSingle<ConfigManager>.GetInstance().configDic["interviewerLifeTimeMax"];
        }
    }


    #endregion

    
#region 自动生成工具

    /// <summary>
    /// Writes a C# source file that defines one int constant per clerkExpInfo entry, using each
    /// entry's name as the identifier and its id as the value. For example, name "Tired" with id 5
    /// gives "public const int Tired = 5;". Every name must be a valid, unique C# identifier for
    /// the generated file to compile.
    /// </summary>
    public void CreateClerkExpInfoUtility()
    {
        // "info" is a placeholder. Replace is case-sensitive, so the capitalised "Info" inside the
        // class name is not touched.
        string str= "public class ClerkExpInfoUtility {info\n}\n";

        string infoStr="";
        foreach (var vo in clerkExpInfoDic.Values)
        {
            // Each entry appends a doc comment holding the name, followed by the constant line,
            // separated by blank lines. Enumeration order of the dictionary decides the order in
            // the file.
            infoStr=infoStr+"\n\n    /// <summary>\n"+
                "\t/// "+vo.name+"\n"+
                "\t/// </summary>\n"+
                "    public const int "+vo.name+" = "+vo.id+";";
        }
        // Replaces every lowercase "info" in the template. Only the placeholder between the braces
        // contains it.
        str=str.Replace("info", infoStr);
        // FileMode.Create overwrites any existing file at this path under the project's data
        // folder.
        FileStream fs = new FileStream(Application.dataPath+"/Scripts/Utility/ClerkExpInfoUtility.cs", FileMode.Create);
        byte[] arr = System.Text.Encoding.UTF8.GetBytes(str);
        fs.Write(arr, 0, arr.Length);
        fs.Flush();
        fs.Close();
        fs.Dispose();
        Debug.Log("create ClerkExpInfoUtility complete");
    }

    /// <summary>
    /// Same generator as CreateClerkExpInfoUtility, fed from clerkHpInfoDic and written to
    /// ClerkHpInfoUtility.cs.
    /// </summary>
    public void CreateClerkHpInfoUtility()
    {
        string str = "public class ClerkHpInfoUtility {info\n}\n";

        string infoStr = "";
        foreach (var vo in clerkHpInfoDic.Values)
        {
            infoStr = infoStr + "\n\n    /// <summary>\n" +
                "\t/// " + vo.name + "\n" +
                "\t/// </summary>\n" +
                "    public const int " + vo.name + " = " + vo.id + ";";
        }
        str = str.Replace("info", infoStr);
        FileStream fs = new FileStream(Application.dataPath + "/Scripts/Utility/ClerkHpInfoUtility.cs", FileMode.Create);
        byte[] arr = System.Text.Encoding.UTF8.GetBytes(str);
        fs.Write(arr, 0, arr.Length);
        fs.Flush();
        fs.Close();
        fs.Dispose();
        Debug.Log("create ClerkHpInfoUtility complete");
    }

    /// <summary>
    /// Adds DO1's generated combos to propsComboDic, then serialises every combo in it to
    /// StreamingAssets/propsCombo.json, overwriting the file.
    /// </summary>
    public void CreatePropsComboUtility()
    {
        // DO1 adds with fixed ids starting at 1858. If propsComboDic already holds those ids, for
        // example after a second call or after loading a file that already contains them, Add
        // throws before anything is written.
        DO1();
        // The combos are serialised with GameDataUtility, the same helper family InitConfig uses
        // to parse propsCombo. The new entries are not added to the flag or per-prop indexes here;
        // they reach those indexes only when InitConfig loads the written file.
        string str = GameDataUtility.DecodeJsonList(new List<   PropsComboVO>( propsComboDic.Values)) ;
        FileStream fs = new FileStream(Application.dataPath + "/StreamingAssets/propsCombo.json", FileMode.Create);
        byte[] arr = System.Text.Encoding.UTF8.GetBytes(str);
        fs.Write(arr, 0, arr.Length);
        fs.Flush();
        fs.Close();
        fs.Dispose();
        Debug.Log("create ClerkHpInfoUtility complete");
    }

    /// <summary>
    /// Adds nine hand-written combos to propsComboDic. Nothing in this file calls it. Because addID
    /// is incremented before use, the ids run from 1849 to 1857, which is why DO1 starts its
    /// counter at 1857.
    /// </summary>
    public void DO()
    {
        // The counter holds the last id already in use. Each block increments it first, so the
        // first combo gets 1849.
        int addID = 1848;
        BaseEffectData ed = null;
        PropsComboVO vo = null;
       //金色祝福+幸运女神 效果:"301,20"
        #region
        ed = new BaseEffectData();
        ed.EncodeEffectValue("301,20");
        vo = new PropsComboVO();
        addID++;
        vo.id=addID;
        vo.comboIDList = new List<int>();
        vo.comboIDList.Add(2001);vo.comboIDList.Add(2002);
        // Sorting first means the flag depends only on which props are in the set. For example,
        // adding 2002 then 2001 still yields the flag built from [2001, 2002].
        vo.comboIDList.Sort();
        // comboFlag is the key for propsComboWithFlagDic and the inner key of propsComboWithPIDDic
        // once the combos are indexed.
        vo.comboFlag = BaseVO.ListToString(vo.comboIDList, ",");
        vo.effect = ed;
        // Add throws if an entry with this id already exists.
        propsComboDic.Add(vo.id, vo);
        #endregion
        //金色祝福+金手指 效果:"301,20"
        #region
        ed = new BaseEffectData();
        ed.EncodeEffectValue("301,20");
        vo = new PropsComboVO();
        addID++;
        vo.id = addID;
        vo.comboIDList = new List<int>();
        vo.comboIDList.Add(2003); vo.comboIDList.Add(2004);
        vo.comboIDList.Sort();
        vo.comboFlag = BaseVO.ListToString(vo.comboIDList, ",");
        vo.effect = ed;
        propsComboDic.Add(vo.id, vo);
        #endregion
        //金色祝福+补药丸+肚肚宝 效果:"302,5"
        #region
        ed = new BaseEffectData();
        ed.EncodeEffectValue("302,5");
        vo = new PropsComboVO();
        addID++;
        vo.id = addID;
        vo.comboIDList = new List<int>();
        vo.comboIDList.Add(2001); vo.comboIDList.Add(2002); vo.comboIDList.Add(2003);
        vo.comboIDList.Sort();
        vo.comboFlag = BaseVO.ListToString(vo.comboIDList, ",");
        vo.effect = ed;
        propsComboDic.Add(vo.id, vo);
        #endregion
        //金色祝福+肚肚宝+争吵挑拨机 效果:"302,5"
        #region
        ed = new BaseEffectData();
        ed.EncodeEffectValue("302,5");
        vo = new PropsComboVO();
        addID++;
        vo.id = addID;
        vo.comboIDList = new List<int>();
        vo.comboIDList.Add(2002); vo.comboIDList.Add(2003); vo.comboIDList.Add(2004);
        vo.comboIDList.Sort();
        vo.comboFlag = BaseVO.ListToString(vo.comboIDList, ",");
        vo.effect = ed;
        propsComboDic.Add(vo.id, vo);
        #endregion
        //必中符+红线 效果:"303,5"
        #region
        ed = new BaseEffectData();
        ed.EncodeEffectValue("303,5");
        vo = new PropsComboVO();
        addID++;
        vo.id = addID;
        vo.comboIDList = new List<int>();
        vo.comboIDList.Add(2005); vo.comboIDList.Add(2006); 
        vo.comboIDList.Sort();
        vo.comboFlag = BaseVO.ListToString(vo.comboIDList, ",");
        vo.effect = ed;
        propsComboDic.Add(vo.id, vo);
        #endregion
        //必中符+闹钟 效果:"303,5"
        #region
        ed = new BaseEffectData();
        ed.EncodeEffectValue("303,5");
        vo = new PropsComboVO();
        addID++;
        vo.id = addID;
        vo.comboIDList = new List<int>();
        vo.comboIDList.Add(2007); vo.comboIDList.Add(2008);
        vo.comboIDList.Sort();
        vo.comboFlag = BaseVO.ListToString(vo.comboIDList, ",");
        vo.effect = ed;
        propsComboDic.Add(vo.id, vo);
        #endregion
        //必中符+闹钟+红线 效果:"302,5"
        #region
        ed = new BaseEffectData();
        ed.EncodeEffectValue("302,5");
        vo = new PropsComboVO();
        addID++;
        vo.id = addID;
        vo.comboIDList = new List<int>();
        vo.comboIDList.Add(2005); vo.comboIDList.Add(2006); vo.comboIDList.Add(2007);
        vo.comboIDList.Sort();
        vo.comboFlag = BaseVO.ListToString(vo.comboIDList, ",");
        vo.effect = ed;
        propsComboDic.Add(vo.id, vo);
        #endregion
        //必中符+闹钟+体检表 效果:"302,5"
        #region
        ed = new BaseEffectData();
        ed.EncodeEffectValue("302,5");
        vo = new PropsComboVO();
        addID++;
        vo.id = addID;
        vo.comboIDList = new List<int>();
        vo.comboIDList.Add(2006);vo.comboIDList.Add(2007); vo.comboIDList.Add(2008);
        vo.comboIDList.Sort();
        vo.comboFlag = BaseVO.ListToString(vo.comboIDList, ",");
        vo.effect = ed;
        propsComboDic.Add(vo.id, vo);
        #endregion
        //情侣套装 效果:"304,2_30"
        #region
        ed = new BaseEffectData();
        ed.EncodeEffectValue("304,2_30");
        vo = new PropsComboVO();
        addID++;
        vo.id = addID;
        vo.comboIDList = new List<int>();
        vo.comboIDList.Add(2009);vo.comboIDList.Add(2010); vo.comboIDList.Add(2011);
        vo.comboIDList.Sort();
        vo.comboFlag = BaseVO.ListToString(vo.comboIDList, ",");
        vo.effect = ed;
        propsComboDic.Add(vo.id, vo);
        #endregion
    }

    /// <summary>
    /// Generates every pairing of prop 2012 with each other prop, then of 2013 with each other
    /// prop, and finally 2012 with 2013. With N props other than those two, it adds 2N + 1 combos
    /// with ids 1858 through 1858 + 2N. For example, N = 3 gives 1858–1860, 1861–1863 and 1864.
    /// </summary>
    public void DO1()
    {
        // Starts at DO's last id, 1857, so the first combo generated here gets 1858.
        int addID = 1857;
        BaseEffectData ed = null;
        PropsComboVO vo = null;
        //天才药丸 效果:"301,10"
        #region
        List<int> arr = new List<int>(propsDic.Keys);
        // Props 2012 and 2013 are removed so neither is paired with itself, and their mutual
        // pairing is added once at the end. Remove returns false without throwing if an id is
        // absent.
        arr.Remove(2012);
        arr.Remove(2013);
        // Each prop id in arr becomes a two-prop combo with 2012. The id list is sorted, so the
        // flag is the same whether the other id is above or below 2012.
        foreach (var id in arr)
        {
            ed = new BaseEffectData();
            ed.EncodeEffectValue("301,10");
            vo = new PropsComboVO();
            addID++;
            vo.id = addID;
            vo.comboIDList = new List<int>();
            vo.comboIDList.Add(2012);vo.comboIDList.Add(id);
            vo.comboIDList.Sort();
            vo.comboFlag = BaseVO.ListToString(vo.comboIDList, ",");
            vo.effect = ed;
            propsComboDic.Add(vo.id, vo);
        }
        #endregion
        //确定书 效果:"303,5"
        #region
        foreach (var id in arr)
        {
            // Second pass over the same arr, pairing each prop with 2013. Its ids continue on from
            // the last id of the first pass.
            ed = new BaseEffectData();
            ed.EncodeEffectValue("303,5");
            vo = new PropsComboVO();
            addID++;
            vo.id = addID;
            vo.comboIDList = new List<int>();
            vo.comboIDList.Add(2013); vo.comboIDList.Add(id);
            vo.comboIDList.Sort();
            vo.comboFlag = BaseVO.ListToString(vo.comboIDList, ",");
            vo.effect = ed;
            propsComboDic.Add(vo.id, vo);
        }
        #endregion
        //P大的天才药丸 效果:"303,20"
        #region
        
            ed = new BaseEffectData();
            // The final combo pairs 2012 and 2013 and takes the next id after both loops.
            ed.EncodeEffectValue("303,20");
            vo = new PropsComboVO();
            addID++;
            vo.id = addID;
            vo.comboIDList = new List<int>();
            vo.comboIDList.Add(2012); vo.comboIDList.Add(2013);
            vo.comboIDList.Sort();
            vo.comboFlag = BaseVO.ListToString(vo.comboIDList, ",");
            vo.effect = ed;
            propsComboDic.Add(vo.id, vo);
        
        #endregion
    }
    #endregion
}
