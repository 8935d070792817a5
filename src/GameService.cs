/*
 * Implements the game-facing service by forwarding to shared singletons. Persistence goes to the
 * save-data store, and counters and level areas come from the statistics singleton. Most UI and
 * tutorial requests become events fired on the game event system, with this service as the sender.
 * The methods keep no state of their own, so call order matters only through those singletons and
 * the event listeners.
 */
using System.Collections.Generic;
using GameFramework.Sound;
using BralaVik;
using static BralaVik.Logic;
using MoreMountains.NiceVibrations;
using iSlash;
using I2.Loc;
using static BralaVik.Utility;


using UnityEngine;

public class GameService : IGameService
{

    public void Save<T>(string key, object _object)
    {
        SaveData.instance.Save<T>(key, (T)_object);
    }

    public T Load<T>(string key)
    {
        return SaveData.instance.Load<T>(key);
    }

    public bool KeyExists(string key)
    {
        return SaveData.instance.KeyExists(key);
    }

    public void SliceObstacle()
    {
        Statistics.instance.SliceObstacleCount++;
    }

    public bool CanReLive()
    {
        var statistics = Statistics.instance;
        // The removed share is truncated to a whole percent, e.g. 37.8% becomes 37.
        var percent = (int) (statistics.LevelRemovePolyArea / statistics.LevelTotalPolyArea * 100);
        // Revival is allowed only when no revive has been used yet and the level's target percent
        // exceeds the removed percent by at most Revive_Ratio. For example, target 80, removed 75
        // and a ratio of 10 give 5 <= 10, so the result is true.
        return statistics.LevelStaticData.Percent - percent <= DRParam.GetFloatParam("Revive_Ratio") && statistics.ReliveCount == 0;
    }

    public void NotifyUpdateUI()
    {
        GameEntry.Event.Fire(this, new BattleUIRefreshEventArgs(null));
    }

    public int CheckCreateBonus(float removePolyArea)
    {
        var statistics = Statistics.instance;
        var removeRatio = removePolyArea / statistics.LevelTotalPolyArea;
        var restRatio =
            (statistics.LevelRemainPolyArea - removePolyArea) / statistics.LevelTotalPolyArea;
        // checkFallback runs before the finish check, so it sees every cut, including the one that
        // finishes the level.
        statistics.checkFallback(removeRatio);
        // A cut that reaches the target never yields a drop. For example, total 100, remaining 30
        // and a cut of 10 leave 0.2, which is 80% removed, so a target of 80 returns -1.
        if ((1 - restRatio) * 100 >= Statistics.instance.LevelStaticData.Percent)
        {
            return -1;
        }
        var dr = statistics.checkFallDownItem(removeRatio);
        if (dr == null)
            return -1;
        // A chosen item is recorded as dropped before its id is returned; -1 always means no drop.
        Statistics.instance.AddDropItem(dr.Id);
        return dr.Id;
    }

    public string GetLanguage(string key)
    {
        return LocalizationManager.GetTranslation(key);
    }

    public void DoItemEnableStatus(int itemID, bool enable)
    {
        GameEntry.Event.Fire(this, new ItemEnableStatusEventArgs(itemID, enable));
    }

    public void LogTutorialEvent(int index)
    {
        GameEntry.Sdk.SendEvent("guide", "level", Statistics.instance.LevelData.id.ToString(),
            @"step", index.ToString());
    }

    public void ShowTutorialMask(TutorialInfo info)
    {
        GameEntry.Event.Fire(this, new TutorialCreateEventArgs(info));
    }
    
    
    public void HideTutorialMask(TutorialInfo info)
    {
        // Hiding reuses the create event with "show" set to "0" on the caller's own info object,
        // so that info stays marked hidden afterwards.
        info.param["show"] = "0";
        GameEntry.Event.Fire(this, new TutorialCreateEventArgs(info));
    }


    public void ShowTutorialText(TutorialInfo info)
    {
        GameEntry.Event.Fire(this, new TutorialTextEventArgs(true, info));
    }

    public void HideTutorialText(TutorialInfo info)
    {
        GameEntry.Event.Fire(this, new TutorialTextEventArgs(false, info));
    }

    public void TutorialDone()
    {
        GameEntry.Event.Fire(this, new TutorialDoneEventArgs());
    }

    public void ShowTutorialBuyItem(TutorialInfo info)
    {
        GameEntry.Event.Fire(this, new TutorialCreateEventArgs(info));
    }

    public void SendTutorialEvent(string operation,  Dictionary<string, string> param = null)
    {
        GameEntry.Event.Fire(this, new TutorialEventArgs(operation, param));
    }

    public void PauseGame()
    {
        GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIPause));
    }

    public void ResumeGame()
    {
        GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIResume));
    }

    public void TriggerVibrate(Impact impact)
    {
        // With vibration off this returns early, before the impact value is checked.
        if (!Setting.IsVibrateOn())
            return;
        switch (impact)
        {
                case Impact.Light:
                    MMVibrationManager.Haptic(HapticTypes.LightImpact);
                    break;
                case Impact.Medium:
                    MMVibrationManager.Haptic(HapticTypes.MediumImpact);
                    break;
                case Impact.Heavy:
                    MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("impact", impact, null);
        }
    }

    public void NotifyViewMessage(GameToViewInfo info)
    {
        GameEntry.Event.Fire(this, new GameToViewEvent(info));
    }
}
