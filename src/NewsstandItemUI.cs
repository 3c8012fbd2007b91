/*
 * Fills one news row with the news title, its opening tips and a status text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NewsstandItemUI : BaseCustomUI
{
    private Text txt_info;
    private Text txt_name;
    private Text txt_time;

    public NewsstandItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_info = GetComponentByChild<Text>("txt_info");
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_time = GetComponentByChild<Text>("txt_time");

    }

    public void SteData(NewsData nDA)
    {
        txt_name.text = nDA.nVO.title;
        txt_info.text = nDA.nVO.beginTips;
        // Status uses text "30_4" once the game time has reached effectTime, and "30_5" before
        // that.
        if (GameManager.GetInstance().GameTime >= nDA.effectTime)
        {
            txt_time.text = configMgr.gameTextDic["30_4"];
        }
        else
        {
            txt_time.text = configMgr.gameTextDic["30_5"];
        }
    }
}
