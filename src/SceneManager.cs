using System;
using System.Collections.Generic;

/// <summary>
/// 场景管理：街道上的场景NPC解锁表和店铺背景音乐。
/// The unlocked scene NPCs are kept in the save's gamePrefs, one key "sceneNpc_<id>" per NPC; the
/// value is 1 while the NPC is new (not yet shown in its street) and 0 afterwards.
/// </summary>
public class SceneManager : BaseSingle<SceneManager>
{
    public const string SceneNpcPrefix = "sceneNpc_";

    /// <summary>
    /// 店铺背景音乐：平时、欢度春节、圣诞活动
    /// </summary>
    public const string StoreBGM = "bgm_01_storeTheme";
    public const string StoreSpringFestivalBGM = "bgm_11_springFestivalTheme";
    public const string StoreChristmasBGM = "bgm_12_christmasTheme";

    private GameManager gameMgr;

    public SceneManager()
    {
        gameMgr = BaseSingle<GameManager>.GetInstance();
    }

    /// <summary>
    /// 新游戏初始化场景：condition 0 的场景NPC一开始就解锁(不算新)。
    /// condition -1 NPCs always show and need no entry; any other condition is unlocked later by
    /// the story, the guide or a rank-up.
    /// </summary>
    public void InitGameScene()
    {
        foreach (SceneNpcVO vo in BaseSingle<ConfigManager>.GetInstance().sceneNpcDic.Values)
        {
            if (vo.condition == 0 && !HasSceneNpc(vo.id))
            {
                gameMgr.AddGamePrefs(SceneNpcPrefix + vo.id, 0);
            }
        }
    }

    /// <summary>
    /// 播放店铺背景音乐(节日活动时换成活动音乐)
    /// </summary>
    public void PlayStoreBGM()
    {
        OfficeFinanceExecuteManager financeMgr = BaseSingle<OfficeFinanceExecuteManager>.GetInstance();
        string bgm = StoreBGM;
        if (financeMgr.Has新年活动())
        {
            bgm = StoreSpringFestivalBGM;
        }
        else if (financeMgr.Has圣诞活动())
        {
            bgm = StoreChristmasBGM;
        }
        // Fades over from whatever plays now; the same track already playing is left alone.
        BaseSingle<MusicManager>.GetInstance().PlayFadeBacksound(bgm, true);
    }

    /// <summary>
    /// 解锁场景NPC(标记为新)；已解锁的不变
    /// </summary>
    public void AddSceneNpc(int id)
    {
        if (!HasSceneNpc(id))
        {
            gameMgr.AddGamePrefs(SceneNpcPrefix + id, 1);
        }
    }

    /// <summary>
    /// 移除场景NPC
    /// </summary>
    public void RemoveSceneNpc(int id)
    {
        gameMgr.RemoveGamePrefs(SceneNpcPrefix + id);
    }

    /// <summary>
    /// 场景NPC是否已解锁
    /// </summary>
    public bool HasSceneNpc(int id)
    {
        return gameMgr.HasGamePrefs(SceneNpcPrefix + id);
    }

    /// <summary>
    /// Whether the NPC is new; asking marks it seen, so the street shows the "new" mark once.
    /// </summary>
    public bool SceneNpcIsNew(int id)
    {
        int value;
        if (gameMgr.TryGetGamePrefs(SceneNpcPrefix + id, out value) && value == 1)
        {
            gameMgr.AddGamePrefs(SceneNpcPrefix + id, 0);
            return true;
        }
        return false;
    }
}
