/*
 * Stores one on/off game option (the effect-optimisation flag) in PlayerPrefs as 1 or 0, and reads
 * false when the key was never written.
 */
using UnityEngine;

public class GameSettingManager : BaseSingle<GameSettingManager>
{
    /// <summary>
    /// 特效优化
    /// </summary>
    public bool GameSetting1
    {
        get
        {
            return PlayerPrefs.HasKey("gameSet1") && PlayerPrefs.GetInt("gameSet1") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("gameSet1", value ? 1 : 0);
        }
    }
}
