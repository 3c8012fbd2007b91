/*
 * Runs queued functions one at a time, in arrival order. Adding an event appends it and starts a
 * GameRunner if none is running. Both the runner's tick and each function's callback call
 * ExecuteGameFunction, which takes the next item or, on an empty queue, stops the runner.
 * INIT_GAME_FUNCTION_BUFFER cleans up and drops every pending item and stops the runner.
 */
using System.Collections.Generic;


public class GameFunctionBufferExecuteController : BaseController<GameFunctionBufferExecuteController>
{
    private GameRunner runner;
    private bool isRunner;
    private List<GameFunctionBufferEventData> eventBuffer;
    /// <summary>
    /// Name of the function now running, or "--" when idle; static, so it can be read without the
    /// instance.
    /// </summary>
    public static string currBuffer = "--";

    public GameFunctionBufferExecuteController()
    {
        AddListener();
        runner = new GameRunner(OnRunnerHandle, 0);
        isRunner = false;
        eventBuffer = new List<GameFunctionBufferEventData>();
    }

    protected override void AddListener()
    {
        eventMgr.AddListener(EventConst.ADD_GAME_FUNCTION_BUFFER, new EventDelegate(OnAddGameFunctionBufferHandle));
        eventMgr.AddListener(EventConst.INIT_GAME_FUNCTION_BUFFER, new EventDelegate(OnInitGameFunctionBufferHandle));
    }

    private void OnInitGameFunctionBufferHandle(EventData e)
    {
        foreach (GameFunctionBufferEventData data in eventBuffer)
        {
            data.CleanUp();
        }
        eventBuffer.Clear();
        runner.Stop();
        isRunner = false;
    }

    private void OnAddGameFunctionBufferHandle(EventData e)
    {
        eventBuffer.Add(e as GameFunctionBufferEventData);
        if (!isRunner)
        {
            isRunner = true;
            runner.Start();
        }
    }

    private void OnRunnerHandle(float t)
    {
        ExecuteGameFunction();
    }

    private void ExecuteGameFunction()
    {
        if (eventBuffer.Count <= 0)
        {
            isRunner = false;
            runner.Stop();
            currBuffer = "--";
            return;
        }
        GameFunctionBufferEventData data = eventBuffer[0];
        // Removed before the call, so if fun invokes its callback at once, the nested call takes
        // the next item and not this one.
        eventBuffer.Remove(data);

        GameFunctionBufferExecuteDelegate fun = data.buffFun;
        currBuffer = data.buffName;
        // The function gets ExecuteGameFunction as its completion callback.
        fun(ExecuteGameFunction);
        //清理
        data.CleanUp();
    }
}
