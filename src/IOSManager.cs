/*
 * Reports a Game Center achievement at progress 100 for the given id; only failures are logged,
 * and success is silent.
 */
using UnityEngine;
using NativeBridge;

/// <summary>
/// iOS Game Center：获得荣誉时上报成就，成就id即荣誉id。
/// </summary>
public class IOSManager : BaseSingle<IOSManager>
{
    public void ReportAchievement(string id)
    {
        GameCenterBridge.ReportProgress(id, 100, success =>
        {
            if (!success)
            {
                Debug.Log("ReportAchievement fail " + id);
            }
        });
    }
}
