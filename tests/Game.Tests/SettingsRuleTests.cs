using UnityEngine;
using Xunit;

/// <summary>
/// The rule under saved progress: the game service saves what it is given, with its type.
/// </summary>
[Collection("game")]
public class SettingsRuleTests
{
    [Fact]
    public void TheGameServiceSavesAndLoadsTheTypeItIsGiven()
    {
        Application.persistentDataPath = HostRun.NewSaveFolder();
        GameService service = new GameService();
        service.Save<int>("settings_rule_count", 7);
        service.Save<string>("settings_rule_name", "seven");
        service.Save<bool>("settings_rule_done", true);

        Assert.Equal(7, service.Load<int>("settings_rule_count"));
        Assert.Equal("seven", service.Load<string>("settings_rule_name"));
        Assert.True(service.Load<bool>("settings_rule_done"));
        Assert.True(service.KeyExists("settings_rule_count"));
    }
}
