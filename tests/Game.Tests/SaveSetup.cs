using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BralaVik;

/// <summary>
/// Prepares a save folder before a host run: the values go through Easy Save under the game's own
/// keys and types, into the file Utility.SaveData reads ("ES3SettingsFile" in the save folder).
/// </summary>
public static class SaveSetup
{
    public static string Folder(Action<ES3File> fill)
    {
        string folder = HostRun.NewSaveFolder();
        ES3File file = new ES3File(Path.Combine(folder, "ES3SettingsFile"), new ES3Settings(ES3.EncryptionType.AES, "ENCRYPTION_PASSWORD_PLACEHOLDER"));
        fill(file);
        file.Sync();
        return folder;
    }

    /// <summary>
    /// A save where levels 1.. were won with the given stars (5000 points a star, the extra reward
    /// taken with three, their tutorials done unless `tutorials` is false), each phase holds its
    /// levels' stars, a phase is open when the one before holds 5 stars, the phases in `rewarded`
    /// gave their reward, and the highest level opened is the one before `next` (by default the last
    /// won). `more` saves anything else.
    /// </summary>
    public static string Played(int[] stars, int next = 0, int[] rewarded = null, bool tutorials = true, Action<ES3File> more = null)
    {
        return Folder(file =>
        {
            LevelSaveData levels = new LevelSaveData();
            Dictionary<int, PhaseSaveData> phases = new Dictionary<int, PhaseSaveData> { { 1, new PhaseSaveData() } };
            for (int id = 1; id <= stars.Length; id++)
            {
                int phase = (id - 1) / 5 + 1;
                levels.LevelDatas.Add(id, new LevelData { id = id, maxScore = 5000 * stars[id - 1], maxStars = stars[id - 1], minSlashNum = 1, IsGetExtraReward = stars[id - 1] / 3 });
                if (tutorials)
                {
                    file.Save<bool>("tutorial_" + id, true);
                }
                if (!phases.ContainsKey(phase))
                {
                    phases.Add(phase, new PhaseSaveData());
                }
                phases[phase].Stars += stars[id - 1];
            }
            for (int phase = 1; phases.ContainsKey(phase); phase++)
            {
                phases[phase].IsUnlock = true;
                phases[phase].IsReward = rewarded != null && rewarded.Contains(phase);
                if (phases[phase].Stars >= 5 && !phases.ContainsKey(phase + 1))
                {
                    phases.Add(phase + 1, new PhaseSaveData());
                }
            }
            file.Save<LevelSaveData>("params.LevelData", levels);
            file.Save<LevelPhaseSaveData>("params.LevelPhaseSaveData", new LevelPhaseSaveData { phaseData = phases });
            file.Save<int>("params.open_max_level_id", (next > 0 ? next : stars.Length + 1) - 1);
            more?.Invoke(file);
        });
    }
}
