using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StartupTests
{
    [Fact]
    public void StartStopsAtTheLicenceCheckWithTablesLoaded()
    {
        GameHost.Boot();
        ConfigManager config = BaseSingle<ConfigManager>.GetInstance();
        // Every table the config loads holds rows.
        foreach (FieldInfo field in typeof(ConfigManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            IDictionary table = field.GetValue(config) as IDictionary;
            Assert.True(table == null || table.Count > 0, field.Name + " is empty");
        }
        // The licence stand-in never calls back: no amount of time reaches the anti-addiction check.
        GameHost.Frames(500);
        Assert.False(SDKManager.IsCheckAnti);
    }
}
