using System.Collections.Generic;
using BralaVik;
using GameFramework.Event;
using UnityEngine;
using Xunit;
using GameEntry = BralaVik.GameEntry;

/// <summary>
/// The rules under saved progress and the SDK's answers: the game service saves what it is given,
/// and a reward video that is shown anyway answers failed, so no caller is ever rewarded.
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

    [Fact]
    public void AShownRewardVideoAnswersFailedOnALaterFrame()
    {
        GameScene.Start();
        List<AdEventArgs> answers = new List<AdEventArgs>();
        System.EventHandler<GameEventArgs> record = (sender, e) => answers.Add((AdEventArgs) e);
        GameEntry.Event.Subscribe(AdEventArgs.EventId, record);
        int gold = Logic.Common.Gold;

        GameEntry.Sdk.ShowRewardAD();
        Assert.Empty(answers);
        Engine.RunSeconds(0.1f);

        GameEntry.Event.Unsubscribe(AdEventArgs.EventId, record);
        AdEventArgs answer = Assert.Single(answers);
        Assert.False(answer.isSuccess);
        Assert.Equal(Logic.Ad.instance.Type, answer.type);
        Assert.Equal(gold, Logic.Common.Gold);
        Engine.Reset();
    }
}
