/*
 * Parses story node config rows from JSON into StoryVO, including a typed function payload. The
 * function column holds a type number, a comma, then payload text. For any type other than 过场, the
 * payload class is found by reflection as StoryFunctionData_ plus the number, and it fills itself
 * through EncodeString. Each payload class splits its own format with ^ and _.
 */
using System;
using UnityEngine;
using System.Reflection;
using LitJson;
public class StoryVO : BaseConfigVO
{
    //对话ID(link2)
    public int startTalk;
    //对话场景
    public int talkScene;
    //突发事件后续对话
    public int endTalk;
    //继续剧情(link3)
    public int nextId;
    //剧情完成
    public bool isFin;
    //剧情节点奖励(TargetEffect)
    public string reward;
    //剧情节点功能
    public StoryFunctionType functionType;
    public BaseVO functionData;
    //任务显示内容
    public string taskContentText;
    //功能图标
    public string functionIcon;
    //线索显示内容
    public string storyClueText;

    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.startTalk = int.Parse(jsonData["startTalk"].ToString());
        this.talkScene = int.Parse(jsonData["talkScene"].ToString());
        this.endTalk = int.Parse(jsonData["endTalk"].ToString());
        this.nextId = int.Parse(jsonData["nextId"].ToString());
        // Only the exact text 1 counts as finished; any other value is false.
        this.isFin = jsonData["isFin"].ToString() == "1";
        this.reward = jsonData["reward"].ToString();
        this.taskContentText = jsonData["taskContentText"].ToString();
        this.functionIcon = jsonData["functionIcon"].ToString();
        this.storyClueText = jsonData["storyClueText"].ToString();
        string[] functionStr = jsonData["function"].ToString().Split(',');
        // For a function text 1,5^2_3 whose type is not 过场, StoryFunctionData_1 is created and
        // reads 5^2_3 as fairID 5, condition 2 and value 3.
        this.functionType = (StoryFunctionType)int.Parse(functionStr[0]);
        if (functionType != StoryFunctionType.过场)
        {
            Assembly infoAsse = Assembly.GetExecutingAssembly();
            // CreateInstance returns null when no class has this name, and the as cast returns
            // null when the class is not a BaseVO.
            this.functionData = infoAsse.CreateInstance("StoryFunctionData_" + ((int)functionType)) as BaseVO;
            this.functionData.EncodeString(functionStr[1]);
        }
    }

    /// <summary>
    /// Reloads only the two display texts; ids, links and the function payload keep their parsed
    /// values.
    /// </summary>
    public override void ResfrshConfigText(JsonData jsonData)
    {
        this.taskContentText = jsonData["taskContentText"].ToString();
        this.storyClueText = jsonData["storyClueText"].ToString();
    }
}

/// <summary>
/// 参加展会特殊事件
/// </summary>
public class StoryFunctionData_1 : BaseVO
{
    public int fairID;
    public int condition;
    public int value;
    public override void EncodeString(string str)
    {
        // The format is fairID^condition_value, so the part after ^ needs at least two parts
        // joined by _.
        string[] fia = str.Split('^');
        this.fairID = int.Parse(fia[0]);
        string[] strs = fia[1].Split('_');
        this.condition = int.Parse(strs[0]);
        this.value = int.Parse(strs[1]);
    }
}

/// <summary>
/// 慈善项目
/// </summary>
public class StoryFunctionData_2 : BaseVO
{
    public int projectID;
    public override void EncodeString(string str)
    {
        this.projectID = int.Parse(str);
    }
}

/// <summary>
/// 私人贷款
/// </summary>
public class StoryFunctionData_3 : BaseVO
{
    public int loanID;
    public override void EncodeString(string str)
    {
        this.loanID = int.Parse(str);
    }
}

public class StoryFunctionData_4 : BaseVO
{
    public int stationID;//停靠站ID
    public int trainID;//班次ID
    public int eventID;//事件ID
    public override void EncodeString(string str)
    {
        // Three ^-separated numbers in the order station, train, event.
        string[] strs = str.Split('^');
        this.stationID = int.Parse(strs[0]);
        this.trainID = int.Parse(strs[1]);
        this.eventID = int.Parse(strs[2]);
    }
}
