/*
 * Runs the news events that change store conditions. It builds the pool of news ids a game may
 * draw from, and RandomNews rolls one candidate into the "News" game pref. On each new day
 * CheckGameNewsInNewDay turns that pref into a running NewsData in GameManager's news list when
 * there is room, drops expired news and rebuilds takrEffectList from the news already in effect.
 * The query methods below read only that list, and Get停供供应商 also checks a finance effect. Popups
 * are queued as GameFunctionBufferEventData steps, and each step's fun callback is invoked once
 * its UI reports completion.
 */
using System.Collections.Generic;
using UnityEngine;
public class NewsManager : BaseSingle<NewsManager>
{
	private GameManager gameMgr;
	private ConfigManager configMgr;
	/// <summary>
	/// Holds the effects of every news whose effectTime has passed and whose endTime has not.
	/// CheckGameNewsInNewDay clears and refills it, so the query methods return values as of the
	/// last daily pass.
	/// </summary>
	private List<BaseEffectData> takrEffectList;

	public NewsManager ( ) : base ( )
	{
		this.gameMgr = BaseSingle<GameManager>.GetInstance ( );
		this.configMgr = BaseSingle<ConfigManager>.GetInstance ( );
		this.takrEffectList = new List<BaseEffectData> ( );
	}

	/// <summary>
	/// Appends every condition-0 news id to the open list without checking for duplicates, so it
	/// should run once per new game. A new game starts with no news effects in force.
	/// </summary>
	public void InitGameNews ( )
	{
		this.takrEffectList.Clear ( );
		List<int> list = this.gameMgr.OpenNewsList;
		List<NewsVO> newsListWithCondition = this.configMgr.GetNewsListWithCondition (0);
		if (newsListWithCondition != null) {
			using (List<NewsVO>.Enumerator enumerator = newsListWithCondition.GetEnumerator ( )) {
				while (enumerator.MoveNext ( )) {
					NewsVO current = enumerator.Current;
					list.Add (current.id);
				}
			}
		}
	}

	/// <summary>
	/// Unlocks condition-1 news tied to one supplier. Only entries whose conditionValue equals sID
	/// are added, and ids already in the open list are skipped, so a repeated call for the same
	/// supplier adds nothing.
	/// </summary>
	public void OpenSupplierNews (int sID)
	{
		List<int> list = this.gameMgr.OpenNewsList;
		List<NewsVO> newsListWithCondition = this.configMgr.GetNewsListWithCondition (1);
		if (newsListWithCondition != null) {
			using (List<NewsVO>.Enumerator enumerator = newsListWithCondition.GetEnumerator ( )) {
				while (enumerator.MoveNext ( )) {
					NewsVO current = enumerator.Current;
					if (current.conditionValue == sID && list.IndexOf (current.id) == -1)
						list.Add (current.id);
				}
			}
		}
	}

	public void CheckGameNewsInNewDay ( )
	{
		List<NewsData> list = this.gameMgr.GetNewsList ( );
		if (this.gameMgr.GameMode == GameModeType.StoryMode) {
			// Story mode allows 1 running news, or 3 on the hard difficulty, and creates none
			// while a guide is active. Free mode takes its cap from NewsCountLevel. CreateNews
			// adds at most one news per call.
			int num = this.gameMgr.StoryDifficulty != StoryDifficultyType.困难 ? 1 : 3;
			if (!this.gameMgr.HasGuide ( ) && list.Count < num)
				this.CreateNews ( );
		} else if (this.gameMgr.GameMode == GameModeType.FreeMode) {
			int newsCountLevel = this.gameMgr.GameFree.NewsCountLevel;
			if (list.Count < newsCountLevel)
				this.CreateNews ( );
		}
		// The effect list is rebuilt from scratch each day. A news created just above already
		// counts here, so one with delay 0 and a positive duration takes effect the same day.
		this.takrEffectList.Clear ( );
		int gameTime = this.gameMgr.GameTime;
		// Walks backwards so RemoveAt does not shift an unvisited entry into the current index.
		// News with gameTime at or past endTime is removed and cleaned, news between effectTime
		// and endTime adds its effects, and news not yet in effect is left alone.
		for (int index = list.Count - 1; index >= 0; --index) {
			NewsData data = list [index];
			if (gameTime >= data.endTime) {
				list.RemoveAt (index);
				this.CleanNews (data);
			} else if (gameTime >= data.effectTime)
				this.takrEffectList.AddRange ((IEnumerable<BaseEffectData>)data.nVO.effect);
		}
	}

	private void CleanNews (NewsData news)
	{
		// endTips is copied into a local before CleanUp runs below, so the queued dialog does not
		// read from the news object after it is cleaned. The dialog title comes from text key
		// c_52.
		string endTips = news.nVO.endTips;
		new GameFunctionBufferEventData
		{
			buffName = "MyStoreManager line:73",
			buffFun = (GameFunctionBufferExecuteDelegate)(fun => DialogUI.ShowDialog (this.configMgr.gameTextDic ["c_52"], endTips, (System.Action<DialogUIResult>)(obj => fun ( ))))
		}.Send ( );
		news.CleanUp ( );
	}

	public void RandomNews ( )
	{
		// Clears the previous roll first, so a failed roll leaves no pending news for CreateNews.
		this.gameMgr.RemoveGamePrefs ("News");
		int num = 50;
		if (this.gameMgr.GameMode == GameModeType.StoryMode && this.gameMgr.StoryDifficulty == StoryDifficultyType.困难)
			num = 70;
		// Random.Range with int arguments returns 0 to 99. The roll therefore passes for 0..50, a
		// 51% chance, or for 0..70, a 71% chance, on hard story difficulty.
		if (UnityEngine.Random.Range (0, 100) > num)
			return;
		NewsVO randomNews = this.GetRandomNews ( );
		if (randomNews == null)
			return;
		this.gameMgr.AddGamePrefs ("News", randomNews.id);
	}

	private void CreateNews ( )
	{
		// Needs the id rolled by RandomNews; the pref is read here but not removed.
		if (!this.gameMgr.HasGamePrefs ("News"))
			return;
		int gamePrefs = this.gameMgr.GetGamePrefs ("News");
		NewsVO newsVo = BaseSingle<ConfigManager>.GetInstance ( ).GetNewsVO (gamePrefs);
		int num = 1;
		if (this.gameMgr.GameMode == GameModeType.StoryMode) {
			// The duration in days comes from an int Random.Range, so time2 is excluded: time1 3
			// and time2 6 give 3, 4 or 5. In any other game mode the duration stays 1.
			num = UnityEngine.Random.Range (newsVo.time1, newsVo.time2);
		} else if (this.gameMgr.GameMode == GameModeType.FreeMode) {
			num = UnityEngine.Random.Range (newsVo.time1, newsVo.time2);
			// Free mode shifts every duration other than 1 by NewsTimeLevel - 2 and floors it at
			// 1. With level 0 a rolled 3 becomes 1, and with level 4 it becomes 5.
			if (num != 1) {
				num += this.gameMgr.GameFree.NewsTimeLevel - 2;
				num = Mathf.Max (1, num);
			}
		}
		NewsData newsData = new NewsData ( );
		newsData.id = newsVo.id;
		// Game time counts 86400 per day. With delay 2 and a duration of 3, effects start 2 days
		// from now and the news expires 5 days from now.
		newsData.effectTime = this.gameMgr.GameTime + newsVo.delay * 86400;
		newsData.endTime = newsData.effectTime + num * 86400;
		this.gameMgr.GetNewsList ( ).Add (newsData);
		// Two steps are queued in this order: the news panel, then a dialog with beginTips. The
		// panel's completion listeners are removed on the first call so handlers cannot stack
		// across shows.
		new GameFunctionBufferEventData
		{
			buffName = "NewManager line:79",
			buffFun = (GameFunctionBufferExecuteDelegate)(fun => {
				NewsUI.ShowNewsUI (newsVo, null);
				NewsUI.OnComplete.AddListener ((EventDispatcher<EventData>.EventDispatcherDelegate)(e => {
					NewsUI.OnComplete.RemoveAllListener ( );
					fun ( );
				}));
			})
		}.Send ( );
		new GameFunctionBufferEventData
		{
			buffName = "NewManager line:88",
			buffFun = (GameFunctionBufferExecuteDelegate)(fun => DialogUI.ShowDialog (this.configMgr.gameTextDic ["c_52"], newsVo.beginTips, (System.Action<DialogUIResult>)(obj => fun ( ))))
		}.Send ( );
	}

	private NewsVO GetRandomNews ( )
	{
		// Builds the id-to-weight map of open news that may start now.
		Dictionary<int, NewsVO> newsDic = this.configMgr.newsDic;
		// A copy is used so that removing running ids does not change GameManager's open list.
		List<int> openIdList = new List<int> (this.gameMgr.OpenNewsList);
		List<NewsData> newsList = this.gameMgr.GetNewsList ( );
		List<int> activeTypeList = new List<int> ( );
		Dictionary<int, int> weightDic = new Dictionary<int, int> ( );
		// Ids already running are dropped. Each running news with a nonzero type excludes every
		// candidate of that type, while type 0 is never recorded, so type-0 candidates are not
		// excluded by type.
		foreach (NewsData newsData in newsList) {
			openIdList.Remove (newsData.id);
			if (newsData.nVO.type != 0)
				activeTypeList.Add (newsData.nVO.type);
		}
		foreach (int key in openIdList) {
			NewsVO newsVo = newsDic [key];
			if (!activeTypeList.Contains (newsVo.type))
				weightDic.Add (newsVo.id, newsVo.weight);
		}
		// Returns null when no candidate qualifies; RandomNews then leaves the pref cleared.
		if (weightDic.Count > 0)
			return newsDic [GameFormulaUtility.GetRandomDicKey (weightDic)];
		return null;
	}

	public bool Has新闻影响 (StoreEffectType type)
	{
		// Returns true as soon as any active effect has the given type, and false for an empty
		// list.
		foreach (BaseEffectData baseEffectData in this.takrEffectList) {
			if (baseEffectData.type == type)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Adds up the value of every active effect of this type, so two such news with 10 and 5 give
	/// 15; the result is 0 when none is active.
	/// </summary>
	public int Get员工生病几率 ( )
	{
		int num = 0;
		foreach (BaseEffectData baseEffectData in this.takrEffectList) {
			if (baseEffectData.type == StoreEffectType.新闻_员工随机生病)
				num += (baseEffectData.effectValue as NewsEffectValueData_3116).value;
		}
		return num;
	}

	/// <summary>
	/// Sums rate over active effects of this type whose supplierID equals sID. The total starts at
	/// 0, so no matching news gives 0.
	/// </summary>
	public float Get供应商售价 (int sID)
	{
		float num = 0.0f;
		foreach (BaseEffectData baseEffectData in this.takrEffectList) {
			if (baseEffectData.type == StoreEffectType.新闻_供应商售价变化) {
				NewsEffectValueData_3111 c = baseEffectData.effectValue as NewsEffectValueData_3111;
				if (c.supplierID == sID)
					num += c.rate;
			}
		}
		return num;
	}

	/// <summary>
	/// Uses the same supplier-filtered rate sum as Get供应商售价, for another effect type.
	/// </summary>
	public float Get供应商进货价 (int sID)
	{
		float num = 0.0f;
		foreach (BaseEffectData baseEffectData in this.takrEffectList) {
			if (baseEffectData.type == StoreEffectType.新闻_供应商进货价变化) {
				NewsEffectValueData_3110 c = baseEffectData.effectValue as NewsEffectValueData_3110;
				if (c.supplierID == sID)
					num += c.rate;
			}
		}
		return num;
	}

	/// <summary>
	/// Returns the supplierID of each active effect of this type. The list is empty whenever
	/// OfficeFinanceExecuteManager reports the 财政卡_开源_走私货源 effect.
	/// </summary>
	public List<int> Get停供供应商 ( )
	{
		List<int> intList = new List<int> ( );
		if (!BaseSingle<OfficeFinanceExecuteManager>.GetInstance ( ).Has财政卡效果 (StoreEffectType.财政卡_开源_走私货源)) {
			foreach (BaseEffectData baseEffectData in this.takrEffectList) {
				if (baseEffectData.type == StoreEffectType.新闻_供应商停供)
					intList.Add ((baseEffectData.effectValue as NewsEffectValueData_3101).supplierID);
			}
		}
		return intList;
	}

	/// <summary>
	/// Adds one entry per effect, so a supplier named by two news appears twice.
	/// </summary>
	public List<int> Get流行供应商 ( )
	{
		List<int> intList = new List<int> ( );
		foreach (BaseEffectData baseEffectData in this.takrEffectList) {
			if (baseEffectData.type == StoreEffectType.新闻_供应商热度变化)
				intList.Add ((baseEffectData.effectValue as NewsEffectValueData_3102).supplierID);
		}
		return intList;
	}

	/// <summary>
	/// Sums value for sID over the same effect type that Get流行供应商 lists.
	/// </summary>
	public int Get供应商流行热度 (int sID)
	{
		int num = 0;
		foreach (BaseEffectData baseEffectData in this.takrEffectList) {
			if (baseEffectData.type == StoreEffectType.新闻_供应商热度变化) {
				NewsEffectValueData_3102 c = baseEffectData.effectValue as NewsEffectValueData_3102;
				if (c.supplierID == sID)
					num += c.value;
			}
		}
		return num;
	}

	/// <summary>
	/// Sums rate for effects whose visitorType equals vType. Get顾客浮动类型 lists those visitor types,
	/// one entry per effect.
	/// </summary>
	public float Get顾客比例浮动 (int vType)
	{
		float num = 0.0f;
		foreach (BaseEffectData baseEffectData in this.takrEffectList) {
			if (baseEffectData.type == StoreEffectType.新闻_顾客比例上升) {
				NewsEffectValueData_3103 c = baseEffectData.effectValue as NewsEffectValueData_3103;
				if (c.visitorType == vType)
					num += c.rate;
			}
		}
		return num;
	}

	public List<int> Get顾客浮动类型 ( )
	{
		List<int> intList = new List<int> ( );
		foreach (BaseEffectData baseEffectData in this.takrEffectList) {
			if (baseEffectData.type == StoreEffectType.新闻_顾客比例上升)
				intList.Add ((baseEffectData.effectValue as NewsEffectValueData_3103).visitorType);
		}
		return intList;
	}

	/// <summary>
	/// Sums rate over all active effects of this type, with 0 when none is active.
	/// </summary>
	public float Get家具城折扣 ( )
	{
		float num = 0.0f;
		foreach (BaseEffectData baseEffectData in this.takrEffectList) {
			if (baseEffectData.type == StoreEffectType.新闻_家具城打折)
				num += (baseEffectData.effectValue as NewsEffectValueData_3104).rate;
		}
		return num;
	}

	/// <summary>
	/// Sums min over the active effects and multiplies by 60; two effects with min 5 and 10 return
	/// 900.
	/// </summary>
	public int Get货车延迟时间 ( )
	{
		int num = 0;
		foreach (BaseEffectData baseEffectData in this.takrEffectList) {
			if (baseEffectData.type == StoreEffectType.新闻_货车延迟)
				num += (baseEffectData.effectValue as NewsEffectValueData_3105).min;
		}
		return num * 60;
	}

	/// <summary>
	/// Adds to the caller's value and rate instead of resetting them, so callers pass in their own
	/// starting totals.
	/// </summary>
	public void Get楼层人气变化 (ref int value, ref float rate)
	{
		foreach (BaseEffectData baseEffectData in this.takrEffectList) {
			if (baseEffectData.type == StoreEffectType.新闻_人气加成) {
				NewsEffectValueData_3106 c = baseEffectData.effectValue as NewsEffectValueData_3106;
				value += c.value;
				rate += c.rate;
			}
		}
	}

	/// <summary>
	/// Likewise adds each matching rate to the caller's rate.
	/// </summary>
	public void Get总税费变化 (ref float rate)
	{
		foreach (BaseEffectData baseEffectData in this.takrEffectList) {
			if (baseEffectData.type == StoreEffectType.新闻_税收变化)
				rate += (baseEffectData.effectValue as NewsEffectValueData_3107).rate;
		}
	}

	/// <summary>
	/// Adds value only for effects whose region equals the region in sviDA.vVO.
	/// </summary>
	public void Get顾客购买力变化 (StoreVisitorInfoData sviDA, ref int addValue)
	{
		foreach (BaseEffectData baseEffectData in this.takrEffectList) {
			if (baseEffectData.type == StoreEffectType.新闻_购买力上升) {
				NewsEffectValueData_3108 c = baseEffectData.effectValue as NewsEffectValueData_3108;
				if (sviDA.vVO.region == c.region)
					addValue += c.value;
			}
		}
	}

	public void Get员工期望薪资变化 (ClerkData clerkDA, ref int value, ref float rate)
	{
		foreach (BaseEffectData baseEffectData in this.takrEffectList) {
			if (baseEffectData.type == StoreEffectType.新闻_员工期望薪资加成)
				rate += (baseEffectData.effectValue as NewsEffectValueData_3109).rate;
		}
	}
}
