using System;
using UnityEngine;

/// <summary>
/// GameRunner.CurrMainRunner 的组件：协程挂在它上面，每帧驱动所有 GameRunner。
/// </summary>
public class GameRunnerHost : MonoBehaviour
{
    void Update()
    {
        GameRunner.UpdateRunners(Time.unscaledDeltaTime);
    }
}
