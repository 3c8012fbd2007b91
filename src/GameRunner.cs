using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine;

/// <summary>
/// 计时器：Start 后由主运行器每帧驱动，先等 delay 秒，然后每 interval 秒（0 = 每帧）调用一次
/// handler，调用 repeatCount 次后自动停止（0 = 不限次数）。时间按真实时间（unscaled）计算，
/// handler 的参数是距上次调用（或 Start）的真实秒数。运行中再 Start 不重新计时（在自己的 handler 里 Start 则
/// 在这次调用后重新开始）。
/// 构造方式：
///   (handler)                         每帧调用，直到 Stop
///   (handler, delay)                  delay 秒后调用一次
///   (handler, delay, interval)        delay 秒后每 interval 秒调用，直到 Stop
///   (handler, delay, interval, count) 同上，调用 count 次后停止
/// CurrMainRunner 是挂在 "GameRunner" 对象上的 MonoBehaviour，用来跑协程和驱动所有计时器，
/// 第一次使用时创建。AddMainThreadRunner 把一个方法排到主线程的下一帧执行（可在其他线程调用）。
/// </summary>
public class GameRunner
{
    private static GameRunnerHost host;
    private static int mainThreadId = -1;
    private static List<GameRunner> runningList = new List<GameRunner>();
    private static Queue<Action> mainThreadQueue = new Queue<Action>();

    private Action<float> handler;
    private float delay;
    private float interval;
    private int repeatCount;

    private float waitTime;
    private float passTime;
    private int runCount;
    private int startId;
    private bool inHandler;
    private bool startAgain;

    public bool IsRunning;

    public GameRunner(Action<float> handler) : this(handler, 0f, 0f, 0)
    {
    }

    public GameRunner(Action<float> handler, float delay) : this(handler, delay, 0f, 1)
    {
    }

    public GameRunner(Action<float> handler, float delay, float interval) : this(handler, delay, interval, 0)
    {
    }

    public GameRunner(Action<float> handler, float delay, float interval, int repeatCount)
    {
        this.handler = handler;
        this.delay = Mathf.Max(0f, delay);
        this.interval = Mathf.Max(0f, interval);
        this.repeatCount = Mathf.Max(0, repeatCount);
    }

    /// <summary>
    /// The MonoBehaviour that hosts coroutines and ticks the runners; made on first use.
    /// </summary>
    public static MonoBehaviour CurrMainRunner
    {
        get { return EnsureHost(); }
    }

    private static GameRunnerHost EnsureHost()
    {
        if (host == null)
        {
            GameObject go = new GameObject("GameRunner");
            host = go.AddComponent<GameRunnerHost>();
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
        }
        return host;
    }

    /// <summary>
    /// Runs fun once on the main thread at the next frame. Safe to call from any thread.
    /// </summary>
    public static void AddMainThreadRunner(Action fun)
    {
        if (fun == null) return;
        lock (mainThreadQueue)
        {
            mainThreadQueue.Enqueue(fun);
        }
        if (mainThreadId == -1 || mainThreadId == Thread.CurrentThread.ManagedThreadId)
        {
            EnsureHost();
        }
    }

    /// <summary>
    /// Starts the runner. A runner already running keeps its schedule; called from inside its own
    /// handler, the runner starts over after that call (so a one-shot runner runs once more).
    /// </summary>
    public void Start()
    {
        EnsureHost();
        if (IsRunning)
        {
            if (inHandler)
            {
                startAgain = true;
            }
            return;
        }
        Arm();
    }

    private void Arm()
    {
        startId++;
        startAgain = false;
        waitTime = delay;
        passTime = 0f;
        runCount = 0;
        IsRunning = true;
        if (!runningList.Contains(this))
        {
            runningList.Add(this);
        }
    }

    //停止
    public void Stop()
    {
        IsRunning = false;
        runningList.Remove(this);
    }

    public void CleanUp()
    {
        Stop();
        handler = null;
    }

    private void Tick(float dt)
    {
        passTime += dt;
        waitTime -= dt;
        if (waitTime > 0f) return;

        int id = startId;
        float t = passTime;
        passTime = 0f;
        inHandler = true;
        startAgain = false;
        try
        {
            if (handler != null)
            {
                handler(t);
            }
        }
        finally
        {
            inHandler = false;
            // Stopped (or stopped and started) inside the handler: that call decides what follows.
            if (IsRunning && id == startId)
            {
                if (startAgain)
                {
                    Arm();
                }
                else
                {
                    NextRun();
                }
            }
        }
    }

    private void NextRun()
    {
        runCount++;
        if (repeatCount > 0 && runCount >= repeatCount)
        {
            Stop();
            return;
        }
        // Leftover time carries over, but at most one call happens per frame.
        waitTime += interval;
        if (waitTime < 0f)
        {
            waitTime = 0f;
        }
    }

    /// <summary>
    /// One engine frame: queued main-thread functions first, then every running runner. A function
    /// or handler that throws does not stop the others; the first exception is thrown again at the
    /// end of the frame's work (the engine logs it).
    /// </summary>
    internal static void UpdateRunners(float dt)
    {
        ExceptionDispatchInfo error = null;
        Action[] funs = null;
        lock (mainThreadQueue)
        {
            if (mainThreadQueue.Count > 0)
            {
                funs = mainThreadQueue.ToArray();
                mainThreadQueue.Clear();
            }
        }
        if (funs != null)
        {
            foreach (Action fun in funs)
            {
                try
                {
                    fun();
                }
                catch (Exception e)
                {
                    if (error == null) error = ExceptionDispatchInfo.Capture(e);
                }
            }
        }

        if (runningList.Count > 0)
        {
            GameRunner[] runners = runningList.ToArray();
            foreach (GameRunner runner in runners)
            {
                // A runner stopped by an earlier one in this frame is skipped.
                if (!runner.IsRunning) continue;
                try
                {
                    runner.Tick(dt);
                }
                catch (Exception e)
                {
                    if (error == null) error = ExceptionDispatchInfo.Capture(e);
                }
            }
        }

        if (error != null)
        {
            error.Throw();
        }
    }
}
