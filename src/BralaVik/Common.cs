/*
 * Holds the player's persistent progress as static state: gold, highest level reached, per-level
 * records, per-phase star and unlock data, and the level being played. InitPlayer loads gold and
 * level state from save data, falling back to table defaults, and must run before the getters are
 * used, since LevelPhase and LevelDataDict start null. Mutators change memory only, and the Save
 * methods write to save data. SavePhaseData first re-runs the star-based phase unlock, so newly
 * earned stars unlock phases in the same write. Level XML data is indexed separately by
 * InitXmlData.
 */
using System.Collections.Generic;
using static BralaVik.Constant;

namespace BralaVik
{
    public static partial class Logic
    {
        public static class Common
        {
            /// <summary>
            /// Maps a level id to its XML layout; filled by InitXmlData and read by
            /// GetLevelXmlData.
            /// </summary>
            private static Dictionary<int, GameBattleXmlData.GameLevelXmlData> LevelXmlDataDict = new Dictionary<int, GameBattleXmlData.GameLevelXmlData>();
            public static int Gold
            {
                get; private set;
            }
            public static int MaxLevelId { get; private set; }
            public static LevelPhaseSaveData LevelPhase { get; private set; }
            public static LevelData CurrentLevel { get; private set; }

            public static ParamData Param { get; private set; }
            public static LevelSaveData LevelDataDict { get; private set; }
            public static bool IsInBattle = false;
            /// <summary>
            /// Recorded by ChangeGameMusic: true when the requested level shares its phase with the
            /// current level.
            /// </summary>
            static bool IsSameStage = false;
            /// <summary>
            /// Loads gold first, then levels; InitLevel also sets MaxLevelId from save data.
            /// </summary>
            public static void InitPlayer()
            {
                InitParam();
                InitLevel();
            }

            public static void EnterBattle()
            {
                IsInBattle = true;
            }

            public static void ExitBattle()
            {
                IsInBattle = false;
            }

            /// <summary>
            /// Replaces the whole index. An entry whose BackgroundTopColor is transparent takes its
            /// colors from the phase row of its DRLevels entry, and such an entry with no DRLevels
            /// row is left out of the index entirely. Duplicate LevelIds make Dictionary.Add throw.
            /// The passed objects are modified in place.
            /// </summary>
            public static void InitXmlData(List<GameBattleXmlData.GameLevelXmlData> levelXmlDatas)
            {
                LevelXmlDataDict.Clear();
                for (int i = 0; i < levelXmlDatas.Count; i++)
                {
                    if (levelXmlDatas[i].levelColorData.BackgroundTopColor == UnityEngine.Color.clear)
                    {
                        var data = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levelXmlDatas[i].LevelId);
                        if (data == null)
                        {
                            continue;
                        }
                        var phaseData = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetDataRow(data.Phase);
                        levelXmlDatas[i].levelColorData = new GameBattleXmlData.GameLevelColorXmlData(phaseData.BackTopColor, phaseData.BackBottomColor, phaseData.BackMainShapeColor);
                    }

                    LevelXmlDataDict.Add(levelXmlDatas[i].LevelId, levelXmlDatas[i]);
                }
            }
            /// <summary>
            /// Throws KeyNotFoundException for an id that InitXmlData did not index.
            /// </summary>
            public static GameBattleXmlData.GameLevelXmlData GetLevelXmlData(int levelId)
            {
                return LevelXmlDataDict[levelId];
            }

            /// <summary>
            /// 初始化参数数据
            /// </summary>
            static void InitParam()
            {
                // A saved value wins; otherwise the starting amount comes from the Coin parameter.
                if (Utility.SaveData.instance.KeyExists(SaveData.Gold))
                {
                    Gold = Utility.SaveData.instance.Load<int>(SaveData.Gold);
                }
                else
                {
                    Gold = DRParam.GetIntParam("Coin");
                }
            }

            /// <summary>
            /// 更新金币
            /// </summary>
            /// <param name="gold"></param>
            public static bool UpdateGold(int gold)
            {
                // gold is a signed delta, and a change that would go below zero is refused with no
                // event, save or property update. Example: with 30 gold, -50 returns false and
                // leaves 30, while -30 leaves 0 and succeeds.
                if (Gold + gold >= 0)
                {
                    Gold += gold;
                    // The delta itself is passed as the event sender.
                    GameEntry.Event.Fire(gold, new ResourceBarRefreshEventArgs());
                }
                else
                {
                    return false;
                }
                GameEntry.Sdk.SetUserProperty("coin", Gold.ToString());
                // Each successful change is persisted immediately.
                SaveGold();
                return true;
            }

            /// <summary>
            /// 保存金币数量到本地
            /// </summary>
            public static void SaveGold()
            {
                Utility.SaveData.instance.Save(SaveData.Gold, Gold);
            }


            #region 关卡系统
            static void InitLevel()
            {
                //存储阶段数据
                if (Utility.SaveData.instance.KeyExists(SaveData.NewLevelPhase))
                {
                    LevelPhase = Utility.SaveData.instance.Load<LevelPhaseSaveData>(SaveData.NewLevelPhase);
                }
                else
                {
                    // With no saved phase data, every phase whose star requirement is met is
                    // unlocked. GetAllLevelStars sums LevelPhase.phaseData, which was just created
                    // empty, so the total here is 0 and only phases requiring 0 stars start
                    // unlocked.
                    LevelPhase = new LevelPhaseSaveData();
                    LevelPhase.phaseData = new Dictionary<int, PhaseSaveData>();
                    var allLevelStars = GetAllLevelStars();
                    var phases = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetAllDataRows();
                    for (int i = 0; i < phases.Length; i++)
                    {
                        if (phases[i].Stars <= allLevelStars)
                        {
                            var phaseData = new PhaseSaveData();
                            phaseData.IsUnlock = true;
                            LevelPhase.phaseData.Add(phases[i].Id, phaseData);
                        }
                    }
                }

                //关卡数据
                if (Utility.SaveData.instance.KeyExists(SaveData.NewLevelData))
                {
                    LevelDataDict = Utility.SaveData.instance.Load<LevelSaveData>(SaveData.NewLevelData);
                }
                else
                {
                    // With no combined record, it is rebuilt from any per-level keys saved under
                    // SaveData.LevelData, checking each DRLevels id. Levels without a key are
                    // simply absent, so an empty result means no level has been played.
                    LevelDataDict = new LevelSaveData();
                    var levels = GameEntry.DataTable.GetDataTable<DRLevels>().GetAllDataRows();
                    for (int i = 0; i < levels.Length; i++)
                    {
                        var key = string.Format(SaveData.LevelData, levels[i].Id);
                        if (Utility.SaveData.instance.KeyExists(key))
                        {

                            LevelDataDict.LevelDatas.Add(levels[i].Id, Utility.SaveData.instance.Load<LevelData>(key));

                        }
                    }
                }
                InitMaxLevelId();
            }

            private static void InitMaxLevelId()
            {
                MaxLevelId = Utility.SaveData.instance.Load<int>(SaveData.ParamMaxLevelID);
            }

            /// <summary>
            /// Points CurrentLevel at the stored record itself when one exists, so changes made
            /// through CurrentLevel also change LevelDataDict. An unplayed level gets a fresh
            /// record with only its id set, and that record is not added to the dictionary.
            /// </summary>
            public static void RefreshCurrentLevel(int id)
            {
                if (LevelDataDict.LevelDatas.ContainsKey(id))
                {
                    CurrentLevel = LevelDataDict.LevelDatas[id];
                }
                else
                {
                    CurrentLevel = new LevelData();
                    CurrentLevel.id = id;
                }
            }

            /// <summary>
            /// 获得某关卡数据
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public static LevelData GetLevelData(int id)
            {
                if (LevelDataDict.LevelDatas.ContainsKey(id))
                {
                    return LevelDataDict.LevelDatas[id];
                }
                // Null means the level has no saved record.
                return null;
            }

            /// <summary>
            /// Walks Level.Levels in table order, skipping unplayed levels, and returns the first
            /// played level with fewer than 3 stars, or 0 when there is none. Level.Levels and
            /// LevelCounts are filled by Level's lazy setup, so GetAllLevels or GetPhaseIds must
            /// have run first.
            /// </summary>
            public static int GetMinLevelNotFullStar()
            {
                for (int i = 0; i < Logic.Level.LevelCounts; i++)
                {
                    var levelData = GetLevelData(Logic.Level.Levels[i].Id);
                    if(levelData != null && levelData.maxStars < 3)
                    {
                        return levelData.id;
                    }
                }
                return 0;
            }

            /// <summary>
            /// Only ever raises the value, and only in memory; SaveMaxLevelId or SaveLevel persists
            /// it.
            /// </summary>
            public static void UpdateMaxLevelId(int id)
            {
                if (id > MaxLevelId)
                {
                    MaxLevelId = id;
                }
            }

            /// <summary>
            /// 更新此关的数据改变
            /// </summary>
            /// <param name="data"></param>
            public static void UpdateLevelData(LevelData data)
            {
                //更新当前的关卡数据
                CurrentLevel = data;
                // Inserts or replaces by id; either way the dictionary holds the same object as
                // CurrentLevel. Nothing is written to save data until SaveLevelData.
                if (!LevelDataDict.LevelDatas.ContainsKey(CurrentLevel.id))
                {
                    //添加新数据
                    LevelDataDict.LevelDatas.Add(CurrentLevel.id, CurrentLevel);
                }
                else
                {
                    LevelDataDict.LevelDatas[data.id] = CurrentLevel;
                }
            }

            /// <summary>
            /// 清楚当前这关的数据
            /// </summary>
            public static void ClearCurrentLevel()
            {
                CurrentLevel = null;
            }

            /// <summary>
            /// 是否有阶段奖励
            /// </summary>
            /// <returns></returns>
            public static bool HasPhaseReward()
            {
                // True when any unlocked, unclaimed phase has every star of its levels. Example: a
                // phase of 4 levels with 3 star thresholds each needs 12 stars.
                foreach (var info in LevelPhase.phaseData)
                {
                    var phase = info.Key;
                    var data = info.Value;
                    if (data.IsUnlock && !data.IsReward)
                    {
                        var star = GetPhaseStars(phase);
                        var maxStar = Level.GetMaxPhaseStars(phase);
                        if (star >= maxStar)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            public static bool CanRewardPhase(int phase)
            {
                // The indexer throws for a phase with no entry. Since && binds before ||, the
                // result is true for a null entry, or for full stars not yet claimed; unlike
                // HasPhaseReward, the unlock flag is not checked.
                var phaseData = LevelPhase.phaseData[phase];
                var maxStar = Level.GetMaxPhaseStars(phase);
                var star = GetPhaseStars(phase);
                if (phaseData == null || star >= maxStar && !phaseData.IsReward)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// A phase counts as passed only when every one of its levels has a saved record with
            /// at least one star; a single unplayed level fails it.
            /// </summary>
            public static bool IsPassPhase(int phase)
            {
                var levels = Level.GetPhaseLevels(phase);
                for (int i = 0; i < levels.Count; i++)
                {
                    if (!LevelDataDict.LevelDatas.ContainsKey(levels[i].Id))
                    {
                        return false;
                    }

                    var data = LevelDataDict.LevelDatas[levels[i].Id];
                    if (data == null || data.maxStars < 1)
                    {
                        return false;
                    }
                }
                return true;
            }

            public static void SaveLevelData()
            {
                Utility.SaveData.instance.Save(SaveData.NewLevelData, LevelDataDict);
            }

            public static void SaveMaxLevelId()
            {
                Utility.SaveData.instance.Save(SaveData.ParamMaxLevelID, MaxLevelId);
            }

            public static int GetPhaseStars(int phase)
            {
                if (LevelPhase.phaseData.ContainsKey(phase))
                {
                    return LevelPhase.phaseData[phase].Stars;
                }
                return 0;
            }

            public static bool IsUnlockPhase(int phase)
            {
                if (LevelPhase.phaseData.ContainsKey(phase))
                {
                    return LevelPhase.phaseData[phase].IsUnlock;
                }
                return false;
            }

            public static bool IsRewardPhase(int phase)
            {
                if (LevelPhase.phaseData.ContainsKey(phase))
                {
                    return LevelPhase.phaseData[phase].IsReward;
                }
                return false;
            }

            /// <summary>
            /// Only a saved record with a positive best score makes a level not first; having no
            /// record and having a score of 0 both count as first.
            /// </summary>
            public static bool IsFirstBattleLevel(int id)
            {
                if (LevelDataDict.LevelDatas.ContainsKey(id))
                {
                    var data = LevelDataDict.LevelDatas[id];
                    if (data.maxScore > 0)
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// The analytics event is sent before the phase is marked, and the phase must already
            /// have an entry or the indexer throws. SavePhaseData also runs the star unlock pass
            /// before writing.
            /// </summary>
            public static void RewardPhase(int phase)
            {
                GameEntry.Sdk.SendEvent("stageReward_get", "stage", phase.ToString(), "level", MaxLevelId.ToString(), "star", Logic.Level.GetAllLevelStars().ToString());
                LevelPhase.phaseData[phase].IsReward = true;
                SavePhaseData();
            }

            /// <summary>
            /// Total stars are the sum of the per-phase counters, not of the per-level records, so
            /// they only grow through Level.AddPhaseStars.
            /// </summary>
            public static int GetAllLevelStars()
            {
                var count = 0;
                var phases = LevelPhase.phaseData.Keys.GetEnumerator();
                while (phases.MoveNext())
                {
                    var phase = phases.Current;
                    count += LevelPhase.phaseData[phase].Stars;
                }

                return count;
            }

            /// <summary>
            /// Creates the entry when absent, so a phase can be unlocked before it has any stars.
            /// </summary>
            public static void UnLockPhaseWithMoney(int phase)
            {
                if (LevelPhase.phaseData.ContainsKey(phase))
                {
                    LevelPhase.phaseData[phase].IsUnlock = true;
                }
                else
                {
                    var data = new PhaseSaveData();
                    data.IsUnlock = true;
                    LevelPhase.phaseData.Add(phase, data);
                }
                GameEntry.Sdk.SendEvent("stage_unlock", "stage", phase.ToString(), "type", "coin", "level", MaxLevelId.ToString());
                SavePhaseData();
            }

            /// <summary>
            /// Runs only while a current level is set. For each phase row whose star requirement
            /// the total meets, an existing locked entry is unlocked and reported with an analytics
            /// event, and a missing entry is created unlocked without one.
            /// </summary>
            static void UnlockPhaseWithStars()
            {
                if (CurrentLevel != null)
                {
                    var levelConfig = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(CurrentLevel.id);
                    var allPhases = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetAllDataRows();
                    var allLevelStars = GetAllLevelStars();
                    var newPhaseIndex = levelConfig.Phase + 1;
                    for (int i = 0; i < allPhases.Length; i++)
                    {
                        if (LevelPhase.phaseData.ContainsKey(allPhases[i].Id))
                        {
                            var phaseSave = LevelPhase.phaseData[allPhases[i].Id];
                            if (!phaseSave.IsUnlock && allPhases[i].Stars <= allLevelStars)
                            {
                                phaseSave.IsUnlock = true;
                                GameEntry.Sdk.SendEvent("stage_unlock", "stage", allPhases[i].Id.ToString(), "type", "star", "level", MaxLevelId.ToString());
                            }
                        }
                        else if (allPhases[i].Stars <= allLevelStars)
                        {
                            var phaseData = new PhaseSaveData(); ;
                            phaseData.IsUnlock = true;
                            LevelPhase.phaseData.Add(allPhases[i].Id, phaseData);
                        }
                    }
                }
            }

            public static void SavePhaseData()
            {
                // Unlocks before writing, so phases opened by new stars are saved in the same
                // write.
                UnlockPhaseWithStars();
                Utility.SaveData.instance.Save(SaveData.NewLevelPhase, LevelPhase);
            }

            /// <summary>
            /// Writes the level records, phase data and MaxLevelId, then updates the SDK user
            /// properties. CurrentLevel must be set, since its phase is looked up at the end.
            /// </summary>
            public static void SaveLevel()
            {
                SaveLevelData();
                SavePhaseData();
                SaveMaxLevelId();
                // The reported level is one past the highest level reached.
                GameEntry.Sdk.SetUserProperty("level", (MaxLevelId + 1).ToString());
                GameEntry.Sdk.SetUserProperty("star", GetAllLevelStars().ToString());
                var data = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(CurrentLevel.id);
                GameEntry.Sdk.SetUserProperty(string.Format("stage_star_{0}", data.Phase), GetPhaseStars(data.Phase).ToString());
            }
            #endregion

            /// <summary>
            /// When a current level exists in the same phase as level, this records that and
            /// returns without touching the music; otherwise the gameplay music is played.
            /// </summary>
            public static void ChangeGameMusic(DRLevels level)
            {
                if (CurrentLevel != null)
                {
                    var currentDRLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(CurrentLevel.id);
                    if (currentDRLevel.Phase == level.Phase)
                    {
                        IsSameStage = true;
                        return;
                    }
                }

                IsSameStage = false;
                if (!IsSameStage)
                {
                    GameSoundManager.Instance.PlayMusic("Music_GamePlay");
                }
            }
        }
    }
}
