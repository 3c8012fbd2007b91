using System;

/// <summary>
/// 排队执行的游戏功能：执行完毕后调用 onDone，队列才继续下一个。
/// </summary>
public delegate void GameFunctionBufferExecuteDelegate(Action onDone);
