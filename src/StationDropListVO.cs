/*
 * Builds, for one drop list ID, a map from a key to that key's StationDropVO entries. Each entry
 * is decoded by StationDropVO.EncodeString.
 */
using System.Collections.Generic;
using LitJson;

public class StationDropListVO : BaseConfigVO
{
    public Dictionary<int, List<StationDropVO>> dropDic;
    public override void EncodeJson(JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        dropDic = new Dictionary<int, List<StationDropVO>>();
        // The column holds groups of the form "key,entry_entry" joined by '|'. For example,
        // "1,e1_e2|2,e3" maps key 1 to two drops and key 2 to one. Each list is added to the map
        // before it is filled, and a repeated key throws.
        string[] strs = jsonData["dropList"].ToString().Split('|');
        List<StationDropVO> stationDropVOs;
        StationDropVO dropVO;
        foreach (var item in strs) {
            stationDropVOs = new List<StationDropVO>();
            string[] strings = item.Split(',');
            dropDic.Add(int.Parse(strings[0]), stationDropVOs);
            string[] strings2 = strings[1].Split('_');
            foreach (var item2 in strings2) {
                dropVO = new StationDropVO();
                dropVO.EncodeString(item2);
                stationDropVOs.Add(dropVO);
            }
        }
    }
}
