/*
 * Loads one story dialogue step: the speaker asset, side, next step ID, two flags that are true
 * only for "1", and content lines split on '|'. ResfrshConfigText rebuilds only the content list.
 */
using System.Collections.Generic;
using LitJson;

public class StoryTalkVO : BaseConfigVO
{
    public string assets; 
    public List<string> content;
    public int side;
    public int nextId;
    public bool isHide;
    public bool isDageda;

    public override void EncodeJson(JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        assets = jsonData["assets"].ToString();
        side = int.Parse(jsonData["side"].ToString());
        nextId = int.Parse(jsonData["nextId"].ToString());
        isHide = jsonData["isHide"].ToString() == "1";
        isDageda = jsonData["isDageda"].ToString() == "1";
        // Every '|' part becomes a line, empty parts included, so "a||b" gives three lines. The
        // list always has at least one entry.
        string[] strs = jsonData["content"].ToString().Split('|');
        content = new List<string>();
        foreach (var item in strs)
        {
            content.Add(item);
        }
    }

    public override void ResfrshConfigText(JsonData jsonData) {
        string[] strs = jsonData["content"].ToString().Split('|');
        content = new List<string>();
        foreach (var item in strs) {
            content.Add(item);
        }
    }
}
