/*
 * Collects the statistics of one level run in a single shared instance that init resets. Slash
 * drives the run: it updates the areas, scores the slice, recomputes stars and checks for
 * completion. On completion the run's results are merged into the best-ever record, extra stars go
 * to the phase, and win events fire. The caller must set LevelTotalPolyArea and
 * LevelRemainPolyArea before the first slash, since init does not reset them. LevelData starts as
 * a copy of the saved record, so merging leaves OldLevelData with the previous values that
 * LogEvent reports.
 */
using System.Collections.Generic;
using static BralaVik.Constant;

namespace BralaVik
{
    public static partial class Logic
    {
        /// <summary>
        /// 游戏某局过程中的统计
        /// </summary>
        public class Statistics
        {
            /// <summary>
            /// One instance is reused across runs; call init at the start of each.
            /// </summary>
            public static Statistics instance = new Statistics();

            /// <summary>
            /// Working best-ever record for the level; it starts as a copy of the saved one and is
            /// merged with NewLevelData on completion.
            /// </summary>
            public LevelData LevelData;
            /// <summary>
            /// Holds this run's results only.
            /// </summary>
            public LevelData NewLevelData;
            /// <summary>
            /// The saved record as it was when the run started, or an empty record for a new level.
            /// </summary>
            public LevelData OldLevelData;
            public DRLevels LevelStaticData;
            /// <summary>
            /// Set false by init and true only when checkIsGameOver completes the level.
            /// </summary>
            public bool isWin;



            /// <summary>
            /// 总共挥刀百分比数
            /// </summary>
            float SlahTotalPercent;
            /// <summary>
            /// Sum of the areas removed by every slash this run.
            /// </summary>
            public float LevelRemovePolyArea;
            BaseController controller;
            public int ReliveCount { get; set; }
            public int VideoReliveCount { get; set; }
            public int VideoBuyItemCount { get; set; }
            public int EnterShopCount { get; set; }
            public int SliceObstacleCount { get; set; }

            /// <summary>
            /// 是否是第一次玩该关
            /// </summary>
            public bool isNewLevel { get; private set; }
            /// <summary>
            /// 游戏是否结束
            /// </summary>
            public bool isGameOver { get; private set; }
            /// <summary>
            /// 游戏过程中玩家的挥刀次数
            /// </summary>
            public int SlashCount { get; private set; }
            /// <summary>
            /// 游戏过程中玩家单次最大挥刀百分比
            /// </summary>
            public float SlashMaxPercent { get; private set; }
            /// <summary>
            /// 当前游戏获得的分数
            /// </summary>
            public int SlashScore { get; private set; }
            /// <summary>
            /// 分数基础值
            /// </summary>
            public int SlashBaseScore { get; private set; }
            /// <summary>
            /// 战斗时间
            /// </summary>
            public float SlashBattleTime { get; private set; }
            /// <summary>
            /// 星星个数
            /// </summary>
            public int LevelStar { get; private set; }

            /// <summary>
            /// The level's full area; it must be non-zero, since every percentage divides by it.
            /// </summary>
            public float LevelTotalPolyArea { get; set; }

            /// <summary>
            /// Area still present; Slash reads it as the previous value, so it must equal
            /// LevelTotalPolyArea before the first slash.
            /// </summary>
            public float LevelRemainPolyArea { get; set; }

            public int TimeScore { get; private set; }
            public int SlashMaxPercentScore { get; private set; }
            public int SlashNumScore { get; private set; }
            public int SlashAreaScore { get; private set; }

            /// <summary>
            /// Item ids logged during the run; LogEvent counts occurrences per id.
            /// </summary>
            public System.Collections.Generic.List<int> UseItems;
            public System.Collections.Generic.List<int> DropItems;
            public System.Collections.Generic.List<int> DropUseItems;
            public System.Collections.Generic.List<int> InvalidItems;


            /// <summary>
            /// Pity bonus for each drop band 1–7; it is added to the band's drop chance after
            /// misses and reset on a drop.
            /// </summary>
            private System.Collections.Generic.Dictionary<int, int> dorpItemPrecent;

            private Statistics()
            {

            }

            /// <summary>
            /// Resets the per-run state for levelID and returns this for chaining.
            /// </summary>
            public Statistics init(BaseController controller, int levelID)
            {
                this.controller = controller;
                OldLevelData = Logic.Level.GetLevelData(levelID);
                isNewLevel = OldLevelData == null;
                isWin = false;
                if (OldLevelData == null)
                {
                    OldLevelData = new LevelData();
                }

                NewLevelData = new LevelData();
                NewLevelData.id = levelID;

                LevelData = new LevelData();
                LevelData.id = levelID;
                // Fields are copied one by one rather than sharing the object, so
                // ComparerLevelData can update LevelData without changing OldLevelData.
                if (!isNewLevel)
                {
                    LevelData.bestTime = OldLevelData.bestTime;
                    LevelData.maxScore = OldLevelData.maxScore;
                    LevelData.maxStars = OldLevelData.maxStars;
                    LevelData.minSlashNum = OldLevelData.minSlashNum;
                    LevelData.maxSlashPercent = OldLevelData.maxSlashPercent;
                    LevelData.dropdownCoinCount = OldLevelData.dropdownCoinCount;
                    LevelData.IsGetExtraReward = OldLevelData.IsGetExtraReward;
                }

                isGameOver = false;
                ReliveCount = 0;
                SlashCount = 0;
                SlashMaxPercent = 0;
                SlashScore = 0;
                SlashBaseScore = 0;
                SlashBattleTime = 0;
                LevelStar = 0;
                SlahTotalPercent = 0;
                LevelRemovePolyArea = 0;
                TimeScore = 0;
                SlashNumScore = 0;
                SlashMaxPercentScore = 0;
                SlashAreaScore = 0;

                VideoReliveCount = 0;
                VideoBuyItemCount = 0;
                EnterShopCount = 0;
                SliceObstacleCount = 0;


                UseItems = new System.Collections.Generic.List<int>();
                DropItems = new System.Collections.Generic.List<int>();
                DropUseItems = new System.Collections.Generic.List<int>();
                InvalidItems = new System.Collections.Generic.List<int>();


                dorpItemPrecent = new System.Collections.Generic.Dictionary<int, int>();
                // Keys 1 through 7 match the band values checkFallDownItem uses as min, so its
                // lookups always find an entry.
                for (int i = 1; i < 8; i++)
                {
                    dorpItemPrecent[i] = 0;
                }

                LevelStaticData = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levelID);

                return this;
            }

            public BaseController GetController()
            {
                return controller;
            }

            /// <summary>
            /// 挥刀
            /// </summary>
            /// <param name="remainArea"></param>
            public void Slash(float remainArea)
            {
                // remainArea is the area left after this slash, and the removed area is the drop
                // from the previous remaining value.
                var removeArea = LevelRemainPolyArea - remainArea;
                LevelRemovePolyArea += removeArea;
                LevelRemainPolyArea = remainArea;
                SlashCount += 1;
                // 百分比
                var precent = removeArea / LevelTotalPolyArea;
                // precent is a fraction of the whole level area; for example, removing 30 of 200
                // gives 0.15.
                SlahTotalPercent += precent;
                if (SlashMaxPercent < precent)
                {
                    SlashMaxPercent = precent;
                }
                // Order matters: the slice is scored and stars are recalculated, then completion
                // adds the time bonus and recalculates stars again.
                caclPrecentScore(precent);
                caclCurrentStar();
                checkIsGameOver();
            }

            /// <summary>
            /// 检查是否掉落道具
            /// </summary>
            /// <param name="precent"></param>
            public DRItems checkFallDownItem(float precent)
            {
                // precent is the slice as a fraction, and it picks a band keyed by min: 1 for 50%
                // or more, down to 7 for under 2% or for 100% and above. Each band has a base
                // chance, higher on boosted levels. The roll is an integer from 1 to 100, and a
                // drop happens when it is below the base chance plus that band's pity bonus.
                var result = false;
                // Unity's int Random.Range excludes the upper bound, so the roll is 1 to 100.
                var randomPercent = UnityEngine.Random.Range(1, 101);
                precent *= 100;
                var min = 7;
                var max = 0;
                var percentNum = 0;
                if (IsAddDropProbability())
                {
                    if (precent >= 50 && precent < 100)
                    {
                        min = 1;
                        max = 0;
                        percentNum = 50;
                    }
                    else if (precent >= 30 && precent < 50)
                    {
                        min = 2;
                        max = 0;
                        percentNum = 70;
                    }
                    else if (precent >= 20 && precent < 30)
                    {
                        min = 3;
                        max = 0;
                        percentNum = 70;
                    }
                    else if (precent >= 10 && precent < 20)
                    {
                        min = 4;
                        max = 0;
                        percentNum = 60;
                    }
                    else if (precent >= 5 && precent < 10)
                    {
                        min = 5;
                        max = 0;
                        percentNum = 50;
                    }
                    else if (precent >= 2 && precent < 5)
                    {
                        min = 6;
                        max = 0;
                        percentNum = 30;
                    }
                    else
                    {
                        min = 7;
                        max = 0;
                        percentNum = 1;
                    }
                }
                else
                {
                    if (precent >= 50 && precent < 100)
                    {
                        min = 1;
                        max = 0;
                        percentNum = 20;
                    }
                    else if (precent >= 30 && precent < 50)
                    {
                        min = 2;
                        max = 0;
                        percentNum = 40;
                    }
                    else if (precent >= 20 && precent < 30)
                    {
                        min = 3;
                        max = 0;
                        percentNum = 40;
                    }
                    else if (precent >= 10 && precent < 20)
                    {
                        min = 4;
                        max = 0;
                        percentNum = 30;
                    }
                    else if (precent >= 5 && precent < 10)
                    {
                        min = 5;
                        max = 0;
                        percentNum = 15;
                    }
                    else if (precent >= 2 && precent < 5)
                    {
                        min = 6;
                        max = 0;
                        percentNum = 10;
                    }
                    else
                    {
                        min = 7;
                        max = 0;
                        percentNum = 1;
                    }
                }
                // max is 0 in every band, so only the upper bound decides. Example on a normal
                // level: a 12% slice falls in band 4 with base 30 and bonus 0, so rolls 1–29 drop.
                result = randomPercent >= max && randomPercent < percentNum + dorpItemPrecent[min];
                if (!result)
                {
                    // A miss raises the band's bonus by a fifth of its base, capped at base − 1:
                    // band 4 goes 0, 6, 12 and so on up to 29, so its threshold can reach 59. In
                    // band 7 the base is 1 and 1/5 is 0 in integer division, so the threshold
                    // stays at 1 and no roll passes.
                    dorpItemPrecent[min] = System.Math.Min(percentNum - max - 1, dorpItemPrecent[min] + (percentNum - max) / 5);
                    return null;
                }
                else
                {

                    // A drop resets the pity bonus for this band only.
                    dorpItemPrecent[min] = 0;
                    return RandomFallDownItem();
                }
            }

            /// <summary>
            /// Boosted drop chances apply to levels 5–7, 11–12, 26–27, 31–32 and 46–47.
            /// </summary>
            private bool IsAddDropProbability()
            {
                if (LevelData.id >= 5 && LevelData.id <= 7)
                {
                    return true;
                }
                if (LevelData.id >= 11 && LevelData.id <= 12)
                {
                    return true;
                }
                if (LevelData.id >= 26 && LevelData.id <= 27)
                {
                    return true;
                }
                if (LevelData.id >= 31 && LevelData.id <= 32)
                {
                    return true;
                }
                if (LevelData.id >= 46 && LevelData.id <= 47)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Three level ranges restrict the candidate pool to two fixed item ids; every other
            /// level uses the whole item table.
            /// </summary>
            DRItems[] RandomList()
            {
                if (LevelData.id >= 11 && LevelData.id <= 15)
                {
                    var result = new DRItems[2];
                    result[0] = Logic.Items.GetDrItems(6);
                    result[1] = Logic.Items.GetDrItems(2);
                    return result;
                }
                if (LevelData.id >= 31 && LevelData.id <= 35)
                {
                    var result = new DRItems[2];
                    result[0] = Logic.Items.GetDrItems(6);
                    result[1] = Logic.Items.GetDrItems(5);
                    return result;
                }
                if (LevelData.id >= 56 && LevelData.id <= 60)
                {
                    var result = new DRItems[2];
                    result[0] = Logic.Items.GetDrItems(6);
                    result[1] = Logic.Items.GetDrItems(4);
                    return result;
                }

                return Logic.Items.GetDrItems();

            }

            DRItems RandomFallDownItem()
            {
                var weight = 0;
                var datas = RandomList();
                var list = new System.Collections.Generic.List<DRItems>();
                for (int i = 0; i < datas.Length; i++)
                {
                    var item = datas[i];
                    // A candidate must pass CanUseItem, be marked droppable and be unlocked by
                    // progress.
                    if (CanUseItem(item.Id) && item.IsDrop == 1 && Logic.Items.IsUnlockItem(item.Id))
                    {
                        // The coin item leaves the pool once this level's dropped-coin count
                        // reaches the item's totalCount parameter.
                        if (item.Id == BattleConst.Item_Coin_ID && LevelData.dropdownCoinCount >= item.GetIntParam("totalCount"))
                        {
                            continue;
                        }
                        list.Add(item);
                        weight += item.Weight;
                    }
                }

                // With no eligible candidate, or only zero weights, nothing drops.
                if (weight == 0)
                {
                    return null;
                }
                iSlash.SlashUtils.Shuffle(list);
                // Takes a random int from 0 to weight − 1, and walking the cumulative weights
                // picks the first item whose running total exceeds it, so each item's chance is
                // its weight over the total whatever the shuffled order. Example: weights 30 then
                // 10 give rolls 0–29 to the first item and 30–39 to the second.
                var random = UnityEngine.Random.Range(0, weight);
                var calcWeight = 0;
                DRItems realItem = null;
                for (int i = 0; i < list.Count; i++)
                {
                    var item = list[i];
                    calcWeight += item.Weight;
                    if (random < calcWeight)
                    {
                        realItem = item;
                        break;
                    }
                }

                if (realItem == null)
                {
                    return null;
                }
                else if(realItem.Id == BattleConst.Item_Coin_ID)
                {
                    // A coin drop is counted and written to save data at once through Common's
                    // level records, which also makes this record CurrentLevel, so the count
                    // persists even if the run never completes.
                    LevelData.dropdownCoinCount++;
                    Logic.Level.saveNewLevel(LevelData);
                    Logic.Common.SaveLevelData();
                }

                return realItem;
            }

            /// <summary>
            /// 检查是否完成
            /// </summary>
            void checkIsGameOver()
            {
                // Called after every slash; nothing happens until the removed percentage reaches
                // the level's Percent.
                var currentPrecent = GetRemainPrecent();
                if (currentPrecent < LevelStaticData.Percent)
                {
                    return;
                }
                // Battle time truncated to whole seconds picks the bonus: 15% under 15 s, 12%
                // under 30 s, 10% under 40 s, 5% under 60 s, and none otherwise. It is applied to
                // SlashBaseScore; for example, base 10000 at 25 s adds 1200.
                var time = (int)SlashBattleTime;
                var timeBonus = 0f;
                if (time < 15)
                {
                    timeBonus = 0.15f;
                }
                else if (time >= 15 && time < 30)
                {
                    timeBonus = 0.12f;
                }
                else if (time >= 30 && time < 40)
                {
                    timeBonus = 0.1f;
                }
                else if (time >= 40 && time < 60)
                {
                    timeBonus = 0.05f;
                }
                //计算关卡时间分数
                TimeScore = (int)(timeBonus * SlashBaseScore);
                SlashScore += (int)(timeBonus * SlashBaseScore);
                //计算当前对比星级
                caclCurrentStar();
                //完成状态
                isGameOver = true;
                NewLevelData.bestTime = time;
                NewLevelData.maxScore = SlashScore;
                NewLevelData.maxStars = LevelStar;
                NewLevelData.minSlashNum = SlashCount;
                NewLevelData.maxSlashPercent = SlashMaxPercent;
                // Computed before merging, against the previous best stars, so only the
                // improvement reaches the phase total: a best of 1 and a new 3 adds 2, while a
                // worse run adds nothing.
                var extraStarCount = LevelStar - LevelData.maxStars;

                // Merges into the working record and stores it in Common's dictionary; nothing is
                // written to save data here.
                LevelData = Level.ComparerLevelData(LevelData, NewLevelData);
                Level.saveNewLevel(LevelData);
                if (extraStarCount > 0)
                {
                    //现在有多余星，可能会触发解锁段
                    Level.AddPhaseStars(LevelStaticData.Phase, extraStarCount);
                }
                isWin = true;
                if (controller.isTutorial())
                {
                    GameEntry.Event.Fire(this, new TutorialEventArgs(TutorialOperation.LEVELCOMPLETE, null));
                }
                GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIWinner));
            }


            
            /// <summary>
            /// Sends one analytics event for the run whether or not it was won; isSuccess combines
            /// completion, the win flag and whether any relive happened.
            /// </summary>
            public void LogEvent()
            {
                var parameters = new System.Collections.Generic.Dictionary<string, string>();
                parameters.Add("level", LevelData.id.ToString());
                parameters.Add("isFirst", isNewLevel ? "true" : "false");
                if (isGameOver)
                {
                    if (ReliveCount > 0)
                    {
                        parameters.Add("isSuccess", isWin ? "re-success" : "re-fail");
                    }
                    else
                    {
                        parameters.Add("isSuccess", isWin ? "success" : "nore-fail");
                    }
                }
                else
                {
                    parameters.Add("isSuccess", ReliveCount > 0 ? "re-fail" : "nore-fail");
                }
                // Previous best stars from before this run.
                parameters.Add("isPass", OldLevelData.maxStars.ToString());
                parameters.Add("retain_coins", Logic.Common.Gold.ToString());
                parameters.Add("score", SlashScore.ToString());
                parameters.Add("star", NewLevelData.maxStars.ToString());
                parameters.Add("slice_sum", SlashCount.ToString());
                parameters.Add("slice_obstacle", SliceObstacleCount.ToString());
                parameters.Add("time", SlashBattleTime.ToString());
                parameters.Add("video_relive", VideoReliveCount.ToString());
                parameters.Add("video_item", VideoBuyItemCount.ToString());
                parameters.Add("itemuse_guard", CaclListChildCount(UseItems, 1).ToString());
                parameters.Add("guard_activation", CaclListChildCount(InvalidItems, 1).ToString());
                parameters.Add("itemuse_bomb", CaclListChildCount(UseItems, 2).ToString());
                parameters.Add("itemuse_fireslade", CaclListChildCount(UseItems, 3).ToString());
                parameters.Add("itemdrop_guard", CaclListChildCount(DropItems, 1).ToString());
                parameters.Add("itemdrop_bomb", CaclListChildCount(DropItems, 2).ToString());
                parameters.Add("itemdrop_deformation", CaclListChildCount(DropItems, 4).ToString());
                parameters.Add("itemdrop_sandglass", CaclListChildCount(DropItems, 5).ToString());
                parameters.Add("itemdrop_coin", CaclListChildCount(DropItems, 6).ToString());
                parameters.Add("itemropuse_guard", CaclListChildCount(DropUseItems, 1).ToString());
                parameters.Add("itemropuse_bomb", CaclListChildCount(DropUseItems, 2).ToString());
                parameters.Add("itemropuse_deformation", CaclListChildCount(DropUseItems, 4).ToString());
                parameters.Add("itemropuse_sandglass", CaclListChildCount(DropUseItems, 5).ToString());
                parameters.Add("itemropuse_coin", CaclListChildCount(DropUseItems, 6).ToString());
                parameters.Add("entershop", EnterShopCount.ToString());

                GameEntry.Sdk.SendEvent("level_complete", parameters);
            }

            /// <summary>
            /// Counts how many times child appears in lists; an empty list gives 0.
            /// </summary>
            private int CaclListChildCount(List<int> lists, int child)
            {
                var count = 0;
                foreach (var item in lists)
                {
                    if (item == child)
                    {
                        count++;
                    }
                }
                return count;
            }

            /// <summary>
            /// 已切除百分比
            /// </summary>
            /// <returns></returns>
            public int GetRemainPrecent()
            {
                // Returns the removed share, truncated: a total of 200 with 50 remaining gives 75.
                return (int)((LevelTotalPolyArea - LevelRemainPolyArea) / LevelTotalPolyArea * 100);
            }

            /// <summary>
            /// 当前星级
            /// </summary>
            private void caclCurrentStar()
            {
                // Stars come from the level row's thresholds applied to the current SlashScore.
                LevelStar = LevelStaticData.calcStarCount(SlashScore);
            }

            /// <summary>
            /// 计算百分比增加分数
            /// </summary>
            void caclPrecentScore(float precent)
            {
                // addScore is 290–309 points per percent removed, since the int Random.Range
                // excludes 310; SlashBaseScore collects these raw points for the time bonus.
                precent *= 100;
                var addScore = (int)(UnityEngine.Random.Range(290, 310) * precent);
                SlashAreaScore += addScore;
                // Slash updates SlashMaxPercent before calling here, so a new largest slice
                // matches by equality and records its points.
                if (precent >= SlashMaxPercent * 100)
                {
                    SlashMaxPercentScore = addScore;
                }

                SlashBaseScore += addScore;
                // The multiplier depends on slice size: 1.1 for 6–15%, 1.3 for over 15–25%, 1.7
                // for over 25–50%, 2 for over 50%, and 1 otherwise. Example: a 10% slice with roll
                // 300 gives 3000 raw points, adds 3300 to SlashScore and adds 300 to
                // SlashNumScore.
                var bonus = 1f;
                if (precent >= 6 && precent <= 15)
                {
                    bonus = 1.1f;
                }
                else if (precent > 15 && precent <= 25)
                {
                    bonus = 1.3f;
                }
                else if (precent > 25 && precent <= 50)
                {
                    bonus = 1.7f;
                }
                else if (precent > 50)
                {
                    bonus = 2f;
                }
                var addSlashScore = (int)(bonus * addScore);
                SlashNumScore += (int)((bonus - 1) * addScore);
                SlashScore += addSlashScore;
            }

            /// <summary>
            /// 更新战斗时间
            /// </summary>
            public void UpdateBattleTime(float deltaTime)
            {
                // Time only accrues while the controller reports that it is running.
                if (!controller.isRunning()) return;
                SlashBattleTime += deltaTime;
            }

            /// <summary>
            /// Ids 1 to 4 depend on the controller's counts. Id 1 needs darts or hit obstacles, 2
            /// needs darts, 3 needs obstacles, and 4 needs darts that are not all bamboo darts. Any
            /// other id is always usable.
            /// </summary>
            public bool CanUseItem(int itemID)
            {
                switch (itemID)
                {
                    case 1:
                        return controller.GetGameInfo(GameInfoType.DartCount) != 0 || controller.GetGameInfo(GameInfoType.HitObstacleCount) != 0;
                    case 2:
                        return controller.GetGameInfo(GameInfoType.DartCount) != 0;
                    case 3:
                        return controller.GetGameInfo(GameInfoType.ObstacleCount) != 0;
                    case 4:
                        var num = controller.GetGameInfo(GameInfoType.DartCount);
                        var bambooNum = controller.GetGameInfo(GameInfoType.BambooDartCount);
                        return (num != 0 && num != bambooNum);
                }
                return true;
            }

            public void UseItem(int itemId)
            {
                // Each call appends, so repeated uses are counted separately.
                UseItems.Add(itemId);
            }

            public void AddDropItem(int itemId)
            {
                DropItems.Add(itemId);
            }

            public void AddInvalidItem(int itemId)
            {
                InvalidItems.Add(itemId);
            }

            public void UseDropItems(int itemId)
            {
                DropUseItems.Add(itemId);
            }

            /// <summary>
            /// Picks the first feedback row whose range holds the percentage, exclusive of AreaMin
            /// and inclusive of AreaMax, so rows 0–10 and 10–20 put exactly 10% in the first. With
            /// no match, no event fires.
            /// </summary>
            public void checkFallback(float removePercent)
            {
                var precent = removePercent * 100;
                var dataTable = GameEntry.DataTable.GetDataTable<DRFeedback>();
                DRFeedback drFeedback = null;
                for (int i=0; i< dataTable.Count; ++i)
                {
                    var item = dataTable[i];
                    if(item.AreaMin < precent && item.AreaMax >= precent)
                    {
                        drFeedback = item;
                        break;
                    }
                }

                if (drFeedback == null) return;

                GameEntry.Event.Fire(this, new BattleUIFeedbackArgs(drFeedback.Text, drFeedback.TopColor, drFeedback.BottomColor, drFeedback.FontSize));
            }
        }
    }
}
