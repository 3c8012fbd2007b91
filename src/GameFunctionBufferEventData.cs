/// <summary>
/// Event carrying a function under the "fun" key and a label under "bufferName", with its name
/// fixed to ADD_GAME_FUNCTION_BUFFER, so sending it queues the function in the buffer execution
/// controller.
/// </summary>
public class GameFunctionBufferEventData : EventData
{
    public GameFunctionBufferEventData()
    {
        eventName = EventConst.ADD_GAME_FUNCTION_BUFFER;
    }

    public GameFunctionBufferExecuteDelegate buffFun
    {
        get
        {
            return GetParameter<GameFunctionBufferExecuteDelegate>("fun");
        }
        set
        {
            SetParameter<GameFunctionBufferExecuteDelegate>("fun", value);
        }
    }

    public string buffName
    {
        get
        {
            return GetParameter<string>("bufferName");
        }
        set
        {
            SetParameter<string>("bufferName", value);
        }
    }
}
