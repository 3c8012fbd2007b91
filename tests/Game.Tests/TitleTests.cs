using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests
{
    /// <summary>Title → empty slot → story settings → intro → START_NEW_GAME: the slot is saved.</summary>
    static void NewStoryGame(int slot, bool guide)
    {
        GameHost.EnterLogin();
        GameHost.Click("LoginUI", "btn_start");
        GameHost.Click(GameHost.UI<BaseUI>("GameDataFileUI").transfrom.Find("panel/itemCon").GetChild(slot - 1), "");
        GameHost.Click("StoryModeSettingUI", "panel/btn_confirm");
        GameHost.Click(UITools.PopLayer, "ani_introDesc(Clone)/btn");
        Assert.True(EngineLoop.RunUntil(() => File.Exists(GameHost.SavePath(slot)), 3000));
        GameHost.Frames(200);
    }

    [Fact]
    public void NewStoryGameStartsWithTheConfiguredMoney()
    {
        NewStoryGame(1, true);
        GameManager gm = BaseSingle<GameManager>.GetInstance();
        Assert.Equal(BaseSingle<ConfigManager>.GetInstance().configDic["defaultMoney"], gm.GetStoreCurrency(StoreCurrencyType.金钱));
    }
}
