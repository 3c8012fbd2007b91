using UnityEngine;
using Xunit;

public class StartupTests
{
    [Fact]
    public void StartStopsAtTheLicenceCheckWithTablesLoaded()
    {
        GameHost.Boot();
        ConfigManager config = BaseSingle<ConfigManager>.GetInstance();
        Assert.NotEmpty(config.sceneDic);
        Assert.NotEmpty(config.propsDic);
        // The licence stand-in never calls back: no amount of time reaches the anti-addiction check.
        GameHost.Frames(500);
        Assert.False(SDKManager.IsCheckAnti);
    }
}
