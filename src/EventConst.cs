/// <summary>
/// Event names matched as strings by eventMgr. Senders and listeners must agree on the value, not
/// the constant name. Some values differ from their names: START_STPRE_TALENT is
/// "START_STPRE_PLANNING", and the G_ guide constants drop the prefix. GameController registers
/// several of these by literal, so changing a value means changing those literals too. ENTER_SCENE
/// carries a string "name" that must be a scene known to SceneController. CONTINUE_GAME carries an
/// int "index". ADD_GAME_FUNCTION_BUFFER must be sent as a GameFunctionBufferEventData, because its
/// handler casts to that type. INIT_GAME_FUNCTION_BUFFER drops every queued function and stops the
/// runner.
/// </summary>
public class EventConst
{
    //-------------------------game event---------------
    // start game
    public const string LOGIN_NEW_GAME = "LOGIN_NEW_GAME";
    /// <summary>
    /// Its handler calls GameManager.StartNewGame, then switches to the City scene.
    /// </summary>
    public const string START_NEW_GAME = "START_NEW_GAME";
    // continue game
    public const string CONTINUE_GAME = "CONTINUE_GAME";
    //pause game
    public const string PAUSE_GAME = "PAUSE_GAME";
    //play game
    public const string PLAY_GAME = "PLAY_GAME";
    //初始化游戏数据
    public const string INIT_GAME_DATA = "INIT_GAME_DATA";
    //回到主菜单
    public const string STOP_GAME_BACK_MAINMENU = "STOP_GAME_BACK_MAINMENU";
    //清理游戏数据
    public const string CLEAN_GAME_DATA = "CLEAN_GAME_DATA";
    /// <summary>
    /// 进入场景
    /// Paramters:
    /// name
    /// action:
    /// </summary>
    public const string ENTER_SCENE = "ENTER_SCENE";
    /// <summary>
    /// 进入建筑物
    /// </summary>
    public const string ENTER_BUILDING = "ENTER_BUILDING";
    /// <summary>
    /// 添加街道NPC
    /// </summary>
    public const string ADD_STREET_NPC = "ADD_STREET_NPC";
    /// <summary>
    /// 移除街道NPC
    /// </summary>
    public const string REMOVE_STREET_NPC = "REMOVE_STREET_NPC";
    /// <summary>
    /// 显示街道面板
    /// </summary>
    public const string SHOW_STREET_PANEL = "SHOW_STREET_PANEL";
    /// <summary>
    /// 隐藏街道面板
    /// </summary>
    public const string HIDE_STREET_PANEL = "HIDE_STREET_PANEL";

    //---------------------游戏方法缓冲器----------
    /// <summary>
    /// 添加游戏方法到缓冲器中
    /// </summary>
    public const string ADD_GAME_FUNCTION_BUFFER = "ADD_GAME_FUNCTION_BUFFER";
    /// <summary>
    /// 初始化游戏方法缓冲器
    /// </summary>
    public const string INIT_GAME_FUNCTION_BUFFER = "INIT_GAME_FUNCTION_BUFFER";


    /// <summary>
    /// 货架道具状态变化,出现可拿取道具的时候发这条消息
    /// </summary>
    public const string STORE_CASE_PROPS_CHANGE = "STORE_CASE_PROPS_CHANGE";

    /// <summary>
    /// 货架装修状态变化,出现可展示道具的时候发这条消息
    /// </summary>
    public const string STORE_CASE_CHANGE = "STORE_CASE_CHANGE";

    /// <summary>
    /// 下订单
    /// </summary>
    public const string PLACE_AN_ORDER = "PLACE_AN_ORDER";

    /// <summary>
    /// 卸货完成
    /// </summary>
    public const string DISCHARGE_CARGO_COMPLETE = "DISCHARGE_CARGO_COMPLETE";

    /// <summary>
    /// 货车到达
    /// </summary>
    public const string TRUCK_ARRIVE = "TRUCK_ARRIVE";


    /// <summary>
    /// 上架商品 StockingCommodity
    /// </summary>
    public const string STOCKING_PROPS = "STOCKING_PROPS";
    /// <summary>
    /// 商店物体被点击
    /// </summary>
    public const string STORE_OBJECT_CLICK = "STORE_OBJECT_CLICK";

    public const string STORE_CLERK_STOP_WORK = "STORE_CLERK_STOP_WORK";
    /// <summary>
    /// 玩家可以点击收银
    /// </summary>
    public const string HAS_VISITOR_PAYMENT = "HAS_VISITOR_PAYMENT";
    /// <summary>
    /// 空闲收银台
    /// </summary>
    public const string HAS_FREE_COUNTER = "HAS_FREE_COUNTER";

    public const string RESET_PAYMENT_VISITOR_POS = "RESET_PAYMENT_VISITOR_POS";

    /// <summary>
    /// 刷新游戏功能， 如建造，招聘，马上入职
    /// </summary>
    public const string REFRESH_GAME_FUNCTION = "REFRESH_GAME_FUNCTION";

    public const string CREATE_NEW_VISITOR = "CREATE_NEW_VISITOR";

    public const string OVER_THIS_DAY = "OVER_THIS_DAY";

    /// <summary>
    /// 商店显示活动物品
    /// </summary>
    public const string STORE_OBJECT_SHOW_ACTIVE = "STORE_OBJECT_SHOW_ACTIVE";

    public const string STORE_OBJECT_HIDE_ACTIVE = "STORE_OBJECT_HIDE_ACTIVE";

    /// <summary>
    /// 员工管理，招聘新员工
    /// </summary>
    public const string GET_NEW_CLERK = "GET_NEW_CLERK";

    /// <summary>
    /// 员工管理，解雇员工
    /// </summary>
    public const string FIRE_CLERK = "FIRE_CLERK";
    /// <summary>
    /// 员工培训
    /// </summary>
    public const string UPGRADE_CLERK = "UPGRADE_CLERK";
    /// <summary>
    /// 员工加薪
    /// </summary>
    public const string RAISES_CLERK = "RAISES_CLERK";
    /// <summary>
    /// 调换员工职位
    /// </summary>
    public const string CHANGE_DUTY_CLERK = "CHANGE_DUTY_CLERK";
    /// <summary>
    /// 员工升级
    /// </summary>
    public const string CLERK_LEVElUP = "CLERK_LEVElUP";
    /// <summary>
    /// 员工死亡
    /// </summary>
    public const string DEAD_CLERK = "DEAD_CLERK";


    /// <summary>
    /// 刷新员工皮肤
    /// </summary>
    public const string REFRESH_CLEK_SKIN = "REFRESH_CLEK_SKIN";
    /// <summary>
    /// 收集减速
    /// </summary>
    public const string ADD_STORE_TIPS = "ADD_STORE_TIPS";
    /// <summary>
    /// 开启商家专访
    /// </summary>
    public const string START_STPRE_TALENT = "START_STPRE_PLANNING";

    /// <summary>
    /// 新增楼层
    /// </summary>
    public const string ADD_NEW_FLOOR = "ADD_NEW_FLOOR";
    /// <summary>
    /// 商家评论上升
    /// </summary>
    public const string FEEDBACK_EFFECT_UPDATE = "FEEDBACK_EFFECT_UPDATE";

    /// <summary>
    /// 刷新市场专访提示
    /// </summary>
    public const string REFRESH_MARKET_TIPS = "REFRESH_MARKET_TIPS";

    /// <summary>
    /// 更改店面主题
    /// </summary>
    public const string STORE_FLOOR_THEME_CHANGE = "STORE_FLOOR_THEME_CHANGE";
    /// <summary>
    /// 重新命名
    /// </summary>
    public const string CLERK_RENAME = "CLERK_RENAME";

    /// <summary>
    /// 出行
    /// </summary>
    public const string START_TRAVEL = "START_TRAVEL";
    /// <summary>
    /// 出行结束
    /// </summary>
    public const string OVER_TRAVEL = "OVER_TRAVEL";
    /// <summary>
    /// 签约新供应商
    /// </summary>
    public const string CORP_NEW_SUPPLIER = "CORP_NEW_SUPPLIER";

    /// <summary>
    /// These four completion events are handled by StoryController, each calling the matching
    /// StoryManager method.
    /// </summary>
    public const string COMPLETE_STORY_FAIR = "COMPLETE_STORY_FAIR";
    public const string COMPLETE_STORY_PROJECT = "COMPLETE_STORY_PROJECT";
    public const string COMPLETE_STORY_LOAN = "COMPLETE_STORY_LOAN";
    public const string COMPLETE_STORY_TRAVEL = "COMPLETE_STORY_TRAVEL";


    /// <summary>
    /// 刷新办公室状态 控制 员工选择框
    /// </summary>
    public const string REFRESH_OFFICE_HR_STATE = "REFRESH_OFFICE_HR_STATE";

    /// <summary>
    /// 新楼层建造完成
    /// </summary>
    public const string FLOOR_BUILDING_COMPLETE = "FLOOR_BUILDING_COMPLETE";

    public const string REFRESH_STORE_CASE_VIEW = "REFRESH_STORE_CASE_VIEW";
    /// <summary>
    /// 显示对象信息
    /// Paramters:
    /// - StoreEntity
    /// </summary>
    public const string SHOW_STORE_ENTITY_INFO = "SHOW_STORE_ENTITY_INFO";
    public const string SKIP_STORY_TALK = "SKIP_STORY_TALK";
    /// <summary>
    /// The value's casing differs from the constant name, so a literal written from the name will
    /// not match.
    /// </summary>
    public const string STORY_STATE_UPDATE = "STORY_StATE_UPDATE";

    /// <summary>
    /// 结束今日获得收益
    /// </summary>
    public const string OVER_DAILY_INCOME = "OVER_DAILY_INCOME";

    //-----------------------------大集市-----------
    /// <summary>
    /// 大集市物体被点击
    /// </summary>
    public const string FAIR_OBJECT_CLICK = "FAIR_OBJECT_CLICK";
    /// <summary>
    /// Each fair event has its own FAIR_ value, so store listeners never receive fair events.
    /// </summary>
    public const string FAIR_OBJECT_SHOW_ACTIVE = "FAIR_OBJECT_SHOW_ACTIVE";
    public const string FAIR_OBJECT_HIDE_ACTIVE = "FAIR_OBJECT_HIDE_ACTIVE";
    public const string FAIR_CASE_PROPS_CHANGE = "FAIR_CASE_PROPS_CHANGE";
    public const string FAIR_DESTRUCTION_BOX = "FAIR_DESTRUCTION_BOX";
    public const string FAIR_FIX_BOX = "FAIR_FIX_BOX";
    public const string FAIR_DEFENSE_BOX = "FAIR_DEFENSE_BOX";
    public const string FAIR_COUNTERATTACK_BOX = "FAIR_COUNTERATTACK_BOX";
    public const string FAIR_DEFENSE_BOX_RESULT = "FAIR_DEFENSE_BOX_RESULT";
    public const string FAIR_FIX_BOX_RESULT = "FAIR_FIX_BOX_RESULT";
    public const string FAIR_ROBGUEST = "FAIR_ROBGUEST";
    public const string FAIR_DEFENSE_ROBGUEST = "FAIR_DEFENSE_ROBGUEST";
    public const string FAIR_COUNTERATTACK_ROBGUEST = "FAIR_COUNTERATTACK_ROBGUEST";
    public const string FAIR_DEFENSE_ROBGUEST_RESULT = "FAIR_DEFENSE_ROBGUEST_RESULT";
    public const string FAIR_HAS_VISITOR_PAYMENT = "FAIR_HAS_VISITOR_PAYMENT";
    public const string FAIR_CHANGE_DUTY_CLERK = "FAIR_CHANGE_DUTY_CLERK";
    /// <summary>
    /// 摊位收集减速
    /// </summary>
    public const string ADD_FAIR_TIPS = "ADD_FAIR_TIPS";
    /// <summary>
    /// 大集结束
    /// </summary>
    public const string FAIR_OVER = "FAIR_OVER";

    /// <summary>
    /// 公司荣誉改变
    /// </summary>
    public const string GAME_HONOR_COUNT_CHANGE = "GAME_HONOR_COUNT_CHANGE";

    public const string FLOOR_CONBO_COUNT_CHANGE = "FLOOR_CONBO_COUNT_CHANGE";

    public const string FIN_GAME = "FIN_GAME";

    /// <summary>
    /// 玩家等级变化
    /// </summary>
    public const string GET_NEW_VISITOR = "GET_NEW_VISITOR";

    public const string CASE_STORE_COUNT_CHANGE = "CASE_STORE_COUNT_CHANGE";

    public const string GET_ALL_ILL = "GET_ALL_ILL";

    //----------------------------Share-----------------------------
    /// <summary>
    /// 显示分享界面
    /// </summary>
    public const string SHOW_SHARE_UI = "SHOW_SHARE_UI";

    public const string HIDE_SHARE_UI = "HIDE_SHARE_UI";
    /// <summary>
    /// 分享截图完成
    /// </summary>
    public const string SHARE_IMAGE_COMPLETE = "SHARE_IMAGE_COMPLETE";
    //----------------------Guide-------------
    /// <summary>
    /// 货架道具安装状态
    /// </summary>
    public const string G_STORE_CASE_PROPS_SETUP = "STORE_CASE_PROPS_SETUP";
    /// <summary>
    /// 签收到货
    /// </summary>
    public const string G_SIGN_NEW_PROPS = "SIGN_NEW_PROPS";
    /// <summary>
    /// 签收新人员
    /// </summary>
    public const string G_SIGN_NEW_CLERK = "SIGN_NEW_CLERK";
    /// <summary>
    /// 购买货架
    /// </summary>
    public const string G_BUY_GUIDE_CASE = "BUY_GUIDE_CASE";

    /// <summary>
    /// Like the other guide constants, the value lacks the G_ prefix.
    /// </summary>
    public const string G_SETUP_GUIDE_CASE = "SETUP_GUIDE_CASE";

    /// <summary>
    /// The value lacks the G_ prefix.
    /// </summary>
    public const string G_STORE_TALENT = "STORE_TALENT";
    public const string G_CLERK_MISSION_COMPLETE = "CLERK_MISSION_COMPLETE";

    public const string UPDATE_GUIDE_VIEW = "UPDATE_GUIDE_VIEW";
    public const string GUIDE_COMPLETE = "GUIDE_COMPLETE";

    public const string EVALUATE_CONFIRM = "EVALUATE_CONFIRM";
}
