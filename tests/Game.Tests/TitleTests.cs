using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void NewStoryGameSavesTheSlotWithTheConfiguredMoney()
    {
        GameHost.NewStoryGame(1, true);
        Assert.True(File.Exists(GameHost.SavePath(1)));
        Assert.Equal(GameHost.Config("defaultMoney"), GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        Assert.Equal(GameHost.Config("defaultCoin"), GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱));
        Assert.NotEmpty(GameHost.Game.GetClerkDic());

        GameHost.NewStoryGame(2, false);
        Assert.Equal(GameHost.Config("defaultNoGuideMoney"), GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        Assert.Equal(GameHost.Config("defaultNoGuideCoin"), GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱));
    }

    [Fact]
    public void NewFreeGameTakesItsOwnMoney()
    {
        GameHost.NewFreeGame(3);
        Assert.Equal(15000, GameHost.Game.GetStoreCurrency(StoreCurrencyType.金钱));
        Assert.Equal(50, GameHost.Game.GetStoreCurrency(StoreCurrencyType.铜钱));
        Assert.Equal(GameModeType.FreeMode, GameHost.Game.GameMode);
    }
}
