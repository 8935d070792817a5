/*
 * Serves static level-table queries grouped by phase, built lazily from the DRLevels rows on first
 * use and never rebuilt. GetAllLevels and GetPhaseIds trigger the build, and Levels and
 * LevelCounts are only valid after one of them has run. Per-player questions about stars, unlocks
 * and rewards are forwarded to Common, whose phase counters are the only source of star totals.
 * ComparerLevelData merges a run's results into the best-ever record.
 */
using System.Collections.Generic;
namespace BralaVik
{
    public static partial class Logic
    {
        /// <summary>
        /// 关卡系统
        /// </summary>
        public static class Level
        {
            /// <summary>
            /// Maps a phase id to its levels in table order.
            /// </summary>
            static Dictionary<int, List<DRLevels>> phaseLevels;
            static Dictionary<int, bool> phaseUnlockDict;
            /// <summary>
            /// Phase ids in order of their first appearance in the table.
            /// </summary>
            static List<int> phaseIds;
            public static List<DRLevels> Levels
            {
                get; private set;
            }

            public static int LevelCounts
            {
                get; private set;
            }

            /// <summary>
            /// Groups each row under its Phase, creating a list and recording the phase id the
            /// first time that phase is seen.
            /// </summary>
            private static void InitLevels()
            {
                phaseLevels = new Dictionary<int, List<DRLevels>>();
                phaseUnlockDict = new Dictionary<int, bool>();
                var currentTotalStarts = GetAllLevelStars();
                phaseIds = new List<int>();
                var levels = GameEntry.DataTable.GetDataTable<DRLevels>().GetAllDataRows();
                Levels = new List<DRLevels>();
                LevelCounts = levels.Length;
                for (int i = 0; i < levels.Length; i++)
                {
                    var level = levels[i];
                    if (!phaseLevels.ContainsKey(level.Phase))
                    {
                        phaseLevels[level.Phase] = new List<DRLevels>();
                        phaseIds.Add(level.Phase);
                    }
                    Levels.Add(level);
                    phaseLevels[level.Phase].Add(level);
                }
            }

            public static Dictionary<int, List<DRLevels>> GetAllLevels()
            {
                if (phaseLevels == null)
                {
                    InitLevels();
                }
                return phaseLevels;
            }

            /// <summary>
            /// 得到某段所有关卡
            /// </summary>
            /// <param name="phase"></param>
            /// <returns></returns>
            public static List<DRLevels> GetPhaseLevels(int phase)
            {
                // Uses the dictionary indexer, so a phase with no levels throws
                // KeyNotFoundException.
                return GetAllLevels()[phase];
            }

            public static List<int> GetPhaseIds()
            {
                if (phaseIds == null)
                {
                    InitLevels();
                }
                return phaseIds;
            }

            /// <summary>
            /// 得到某阶段满星值
            /// </summary>
            /// <param name="phase"></param>
            /// <returns></returns>
            public static int GetMaxPhaseStars(int phase)
            {
                // Each StarPoint entry is one obtainable star, so the phase maximum is the sum of
                // their lengths; for example, levels with 3, 3 and 2 entries give 8.
                var levels = GetPhaseLevels(phase);
                var maxStars = 0;
                for (int i = 0; i < levels.Count; i++)
                {
                    maxStars += levels[i].StarPoint.Length;
                }

                return maxStars;
            }

            /// <summary>
            /// 得到阶段最小关卡
            /// </summary>
            /// <param name="phase"></param>
            /// <returns></returns>
            public static int GetPhaseMinLevel(int phase)
            {
                var levels = GetPhaseLevels(phase);
                // A list is created only when a level is added to it, so index 0 always exists.
                var levelMin = levels[0].Id;
                for (int i = 0; i < levels.Count; i++)
                {
                    if (levelMin > levels[i].Id)
                    {
                        levelMin = levels[i].Id;
                    }
                }
                return levelMin;
            }

            /// <summary>
            /// 得到阶段最大
            /// </summary>
            /// <param name="phase"></param>
            /// <returns></returns>
            public static int GetPhaseMaxLevel(int phase)
            {
                var levels = GetPhaseLevels(phase);
                var levelMax = levels[0].Id;
                for (int i = 0; i < levels.Count; i++)
                {
                    if (levelMax < levels[i].Id)
                    {
                        levelMax = levels[i].Id;
                    }
                }
                return levelMax;
            }

            /// <summary>
            /// 整合新旧两个关卡数据
            /// </summary>
            /// <param name="oldData"></param>
            /// <param name="newData"></param>
            /// <returns></returns>
            public static LevelData ComparerLevelData(LevelData oldData, LevelData newData)
            {
                // Returns null for a missing record or mismatched ids. Otherwise oldData is
                // updated in place and returned: the lower value is kept for bestTime and
                // minSlashNum, and the higher one for stars, score, slash percent and dropped-coin
                // count.
                if (oldData == null || newData == null || oldData.id != newData.id)
                {
                    return null;
                }

                if (oldData.bestTime > newData.bestTime)
                {
                    oldData.bestTime = newData.bestTime;
                }

                if (oldData.maxStars < newData.maxStars)
                {
                    oldData.maxStars = newData.maxStars;
                }

                if (oldData.maxScore < newData.maxScore)
                {
                    oldData.maxScore = newData.maxScore;
                }

                if (oldData.maxSlashPercent < newData.maxSlashPercent)
                {
                    oldData.maxSlashPercent = newData.maxSlashPercent;
                }

                if (oldData.minSlashNum > newData.minSlashNum)
                {
                    oldData.minSlashNum = newData.minSlashNum;
                }

                if (oldData.dropdownCoinCount < newData.dropdownCoinCount)
                {
                    oldData.dropdownCoinCount = newData.dropdownCoinCount;
                }

                return oldData;
            }

            public static void saveNewLevel(LevelData data)
            {
                // Stores the record in Common's dictionary and makes it the current level, in
                // memory only.
                Common.UpdateLevelData(data);
            }

            /// <summary>
            /// 获得对应关卡数据
            /// </summary>
            /// <param name="id">关卡</param>
            /// <returns></returns>
            public static LevelData GetLevelData(int id)
            {
                return Common.GetLevelData(id);
            }

            public static int GetLevelDataStar(int id)
            {
                var data = GetLevelData(id);
                if (data == null)
                {
                    return 0;
                }
                return data.maxStars;
            }

            /// <summary>
            /// 获得关卡所属阶段
            /// </summary>
            /// <param name="id">关卡Id</param>
            /// <returns></returns>
            public static int GetLevelPhase(int id)
            {
                var drLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(id);
                return drLevel.Phase;
            }

            /// <summary>
            /// 阶段状态
            /// </summary>
            /// <param name="phase"></param>
            /// <returns></returns>
            public static PhaseStateEnum GetPhaseState(int phase)
            {
                // Pass when every level has a star. For an unlocked phase, the phase of the next
                // level to play decides: that is MaxLevelId + 1, or MaxLevelId itself past the
                // table's end. The same phase gives Battle and a later phase gives Level. Locked
                // phases, and unlocked earlier phases not fully passed, give Stars. Example:
                // MaxLevelId 20 with level 21 in phase 3 makes an unlocked phase 3 Battle and an
                // unlocked phase 4 Level.
                if (Common.IsPassPhase(phase))
                {
                    return PhaseStateEnum.Pass;
                }

                if (IsUnlockPhase(phase))
                {
                    var drLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(Common.MaxLevelId + 1);
                    if (drLevel == null)
                    {
                        drLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(Common.MaxLevelId);
                    }
                    if (drLevel.Phase == phase)
                    {
                        return PhaseStateEnum.Battle;
                    }
                    else if (drLevel.Phase < phase)
                    {
                        return PhaseStateEnum.Level;
                    }
                }

                return PhaseStateEnum.Stars;
            }


            /// <summary>
            /// 当前关卡是否解锁
            /// </summary>
            /// <param name="levelId"></param>
            /// <returns></returns>
            public static bool IsUnlockLevel(int levelId)
            {
                // Compares only the phase's star requirement with the total stars; the saved
                // unlock flag, such as one set by MoneyUnlockPhase, is not consulted. An id with
                // no row returns false.
                var dtLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levelId);
                if (dtLevel != null)
                {
                    var phase = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetDataRow(dtLevel.Phase);
                    if (phase.Stars <= GetAllLevelStars())
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// 是否解锁该段
            /// </summary>
            /// <param name="phase"></param>
            /// <returns></returns>
            public static bool IsUnlockPhase(int phase)
            {
                return Common.IsUnlockPhase(phase);
            }

            /// <summary>
            /// 是否是该段的最后一个关卡
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public static bool IsFinalStageLevel(int id)
            {
                // True when id is the highest id in its phase, which need not be the last row
                // listed.
                var data = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(id);
                var levelMax = GetPhaseMaxLevel(data.Phase);
                return levelMax == id;
            }

            /// <summary>
            /// 用金币解锁段
            /// </summary>
            /// <param name="phase"></param>
            public static void MoneyUnlockPhase(int phase)
            {
                Common.UnLockPhaseWithMoney(phase);
            }

            /// <summary>
            /// 历史关卡最大值
            /// </summary>
            /// <returns></returns>
            public static int GetMaxId()
            {
                return Common.MaxLevelId;
            }

            /// <summary>
            /// 增加某阶段的星
            /// </summary>
            /// <param name="phase"></param>
            /// <param name="star"></param>
            public static void AddPhaseStars(int phase, int star)
            {
                // A new entry is added for an unknown phase before its stars are added. Changes
                // stay in memory until SaveLevel or SavePhaseData.
                if (!Common.LevelPhase.phaseData.ContainsKey(phase))
                {
                    //不存在
                    Common.LevelPhase.phaseData.Add(phase, new PhaseSaveData());

                }
                Common.LevelPhase.phaseData[phase].Stars += star;
            }

            /// <summary>
            /// 获得阶段当前星数
            /// </summary>
            /// <param name="phase"></param>
            /// <returns></returns>
            public static int GetPhaseStar(int phase)
            {
                return Common.GetPhaseStars(phase);
            }

            /// <summary>
            /// 历史所有关卡得到的星之和
            /// </summary>
            /// <returns></returns>
            public static int GetAllLevelStars()
            {
                return Common.GetAllLevelStars();
            }

            /// <summary>
            /// 是否拿过阶段奖励
            /// </summary>
            /// <param name="phase"></param>
            /// <returns></returns>
            public static bool IsRewardPhase(int phase)
            {
                return Common.IsRewardPhase(phase);
            }

            /// <summary>
            /// 领取阶段奖励
            /// </summary>
            /// <param name="phase"></param>
            public static void RewardPhase(int phase)
            {
                Common.RewardPhase(phase);
            }

            /// <summary>
            /// 得到关卡Id是所属段，索引值
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public static int GetlevelIndex(int id)
            {
                // Gives the level's position within its phase's list, in table order; -1 when it
                // is not found.
                var drLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(id);
                var phase = drLevel.Phase;
                var levels = GetPhaseLevels(phase);
                for (int i = 0; i < levels.Count; i++)
                {
                    if (levels[i].Id == id)
                    {
                        return i;
                    }
                }
                return -1;
            }

            /// <summary>
            /// 得到某关属于某段的状态:未通过，未领取，已领取
            /// </summary>
            /// <returns></returns>
            public static string GetStagestatus(int id)
            {
                var status = string.Empty;
                var dtLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(id);
                var phase = dtLevel.Phase;
                var currentStars = Common.GetPhaseStars(phase);
                var maxStars = GetMaxPhaseStars(phase);

                // An unpassed phase is checked first. A passed phase is unreward while it is short
                // of full stars or unclaimed, and reward otherwise, so the empty default is never
                // returned.
                if (!Common.IsPassPhase(phase))
                {
                    status = "unpass";
                }
                else if (currentStars < maxStars || !Common.IsRewardPhase(phase))
                {
                    status = "unreward";
                }
                else if (currentStars >= maxStars)
                {
                    status = "reward";
                }

                return status;
            }

            /// <summary>
            /// 存储关卡
            /// </summary>
            public static void SaveLevel()
            {
                Common.SaveLevel();
            }
        }
    }
}
