/*
 * Tutorial guide row. Each "content" segment "step,text,conditionType" fills two step-keyed
 * dictionaries at once. reward and preTalk are "|" lists, and preTalk uses "-1" for none.
 * ResfrshConfigText rebuilds content, condition and preTalk and reloads guidePicText, leaving
 * reward, guidePic and unlockEmptyCase as they were.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
/// <summary>
/// 教学引导类型对应的设置列表
/// </summary>
public class GuideVO : BaseConfigVO
{

    /// <summary>
    /// 不同步骤编号对应的引导语
    /// </summary>
    public Dictionary<int, string> content;
    /// <summary>
    /// 不同步骤编号对应的条件类型
    /// </summary>
    public Dictionary<int, int> condition;

    /// <summary>
    /// 当该引导类型(myId)退出时，对应的奖励列表
    /// </summary>
    public List<string> reward;

    /// <summary>
    /// 在进入引导前可与员工交流的记录列表
    /// </summary>
    public List<string> preTalk;

    /// <summary>
    /// 引导贴一
    /// </summary>
    public string guidePic;
    /// <summary>
    /// 引导贴一的文本
    /// </summary>
    public string guidePicText;

    /// <summary>
    /// 是否解锁[栈放空格]
    /// </summary>
    public int unlockEmptyCase;

    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.unlockEmptyCase = int.Parse(jsonData["unlockEmptyCase"].ToString());

        this.content = new Dictionary<int, string>();
        this.condition = new Dictionary<int, int>();
        // Example: "1,Hello,3|2,Next,0" gives content {1:"Hello", 2:"Next"} and condition {1:3,
        // 2:0}. The text itself cannot contain a comma, because temp[2] must be the condition
        // number.
        var liststr = jsonData["content"].ToString().Split('|');
        foreach (var item in liststr)
        {
            var temp = item.Split(',');
            // A repeated step number throws from Dictionary.Add.
            this.content.Add(int.Parse(temp[0]),temp[1]);
            this.condition.Add(int.Parse(temp[0]), int.Parse(temp[2]));
        }

        this.reward = new List<string>();
        // reward has no "-1" check, so every segment, "-1" included, is stored as an entry.
        var rewardlist = jsonData["reward"].ToString().Split('|');
        foreach (var item in rewardlist)
        {
            this.reward.Add(item);
        }
        this.preTalk = new List<string>();

        var talklist = jsonData["preTalk"].ToString();
        // "-1" means no pre-talk records, and preTalk stays an empty list.
        if (talklist != "-1")
        {
            var talkarray = talklist.Split('|');
            foreach (var item in talkarray)
            {
                this.preTalk.Add(item);
            }
        }
        this.guidePic = jsonData["guidePic"].ToString();
        this.guidePicText = jsonData["guidePicText"].ToString();

    }

    public override void ResfrshConfigText(JsonData jsonData)
    {
        // Both dictionaries are recreated first, so re-adding the same step keys does not throw.
        this.content = new Dictionary<int, string>();
        this.condition = new Dictionary<int, int>();
        var liststr = jsonData["content"].ToString().Split('|');
        foreach (var item in liststr)
        {
            var temp = item.Split(',');
            this.content.Add(int.Parse(temp[0]), temp[1]);
            this.condition.Add(int.Parse(temp[0]), int.Parse(temp[2]));
        }
        this.preTalk = new List<string>();

        var talklist = jsonData["preTalk"].ToString();
        if (talklist != "-1")
        {
            var talkarray = talklist.Split('|');
            foreach (var item in talkarray)
            {
                this.preTalk.Add(item);
            }
        }
        this.guidePicText = jsonData["guidePicText"].ToString();
    }
}
