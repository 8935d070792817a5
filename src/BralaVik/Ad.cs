/*
 * Gates interstitial and rewarded-video ads behind level, gold, SDK readiness, cooldown and
 * per-day count checks, all through the single instance held in instance. Each Check method
 * returns false at the first failing condition and logs why. On success it records in Type which
 * kind of ad was approved. Ad thresholds are read once from DRParam in the constructor.
 * Interstitials share a real-time cooldown in BeforePlayInterstitialTime, while rewarded videos
 * share one per-day counter kept in save data under a key built from the local date; some checks
 * bump that counter themselves and others leave it to AddRewardPlayCount.
 */
using GameFramework;

namespace BralaVik
{
    public static partial class Logic
    {
        public class Ad
        {
            /// <summary>
            /// Built when the class is first used; the constructor reads save data and the DRParam
            /// table, so both must be ready by then.
            /// </summary>
            public static Ad instance = new Ad();
            public enum AD_Type
            {
                Game_ReStart,
                Game_NextLevel,
                Game_LeaveShop,
                Game_BuyItem,
                Game_LevelExtraGold,
                Game_PhaseExtraReward,
            }

            /// <summary>
            /// Real-time seconds since startup at the last approved interstitial; because it starts
            /// at 0, the first interstitial also waits Interstitial_Interval seconds from launch.
            /// </summary>
            public float BeforePlayInterstitialTime;
            public float BeforePlayRewardVideoTime;

            /// <summary>
            /// Number of upcoming interstitial checks to suppress; CheckRestartInterstitialAD
            /// consumes one per call before testing anything else, and doing so does not restart
            /// the cooldown.
            /// </summary>
            public int VideoCounteractInterstitial;
            private int Interstitial_Level;
            private int Interstitial_Interval;
            private int RewardVideo_Level;
            private int RewardVideo_Coins;
            private int RewardVideo_GetCoin;
            private int ToolsVideo_ShowTime;
            private int RewardVideo_ShowTime;
            private Utility.SaveData _SaveData;
            private AD_Type _type;

            /// <summary>
            /// Format for the per-day rewarded-video counter key; the {0} slot receives
            /// RealDayTime(), so each local day starts a fresh count at zero while earlier days'
            /// keys stay in save data.
            /// </summary>
            private string ToDaySaveConstString = "__RewardVideoCount{0}";
            /// <summary>
            /// Thresholds are read once here, so later changes to the parameter table do not reach
            /// an existing instance.
            /// </summary>
            private Ad()
            {
                _SaveData = Utility.SaveData.instance;
                Log.Info("---------------------ToDay: {0}---------------------", RealDayTime());
                BeforePlayRewardVideoTime = 0;
                BeforePlayInterstitialTime = 0;
                RewardVideo_Coins = DRParam.GetIntParam("RewardVideo_Coins");
                RewardVideo_Level = DRParam.GetIntParam("RewardVideo_Level");
                Interstitial_Level = DRParam.GetIntParam("Interstitial_Level");
                RewardVideo_GetCoin = DRParam.GetIntParam("RewardVideo_GetCoin");
                Interstitial_Interval = DRParam.GetIntParam("Interstitial_Interval");
                ToolsVideo_ShowTime = DRParam.GetIntParam("ToolsVideo_ShowTime");
                RewardVideo_ShowTime = DRParam.GetIntParam("RewardVideo_ShowTime");
            }

            /// <summary>
            /// Reflects the last ad kind approved by a Check method; failed checks return before
            /// touching it and leave it unchanged.
            /// </summary>
            public AD_Type Type
            {
                get
                {
                    return _type;
                }
                private set
                {

                }
            }

            /// <summary>
            /// Local calendar date as the year plus zero-padded month and day (D2 turns month 3
            /// into 03), so the string changes at local midnight and keeps a fixed width.
            /// </summary>
            private string RealDayTime()
            {
                System.DateTime now = System.DateTime.Today;
                return string.Format("{0}{1:D2}{2:D2}", now.Year, now.Month, now.Day);
            }

            /// <summary>
            /// Unscaled seconds since the app started, so pausing or changing the time scale does
            /// not stretch the interstitial cooldown.
            /// </summary>
            private float RealGameTime()
            {
                return UnityEngine.Time.realtimeSinceStartup;
            }

            /// <summary>
            /// Checks run in order: suppression credit, the level being played
            /// (Statistics.instance.LevelData, set by Statistics.init), highest level reached, SDK
            /// readiness, then cooldown. Both level values must reach Interstitial_Level.
            /// </summary>
            public bool CheckRestartInterstitialAD()
            {
                if (VideoCounteractInterstitial > 0)
                {
                    Log.Info("---------------------[----][插屏广告]有抵消插屏次数: {0}---------------------", VideoCounteractInterstitial);
                    VideoCounteractInterstitial--;
                    return false;
                }
                if (Logic.Statistics.instance.LevelData.id < Interstitial_Level)
                {
                    Log.Info("---------------------[----][插屏广告]未达到等级条件: {0}/{1}---------------------", Logic.Statistics.instance.LevelData.id, Interstitial_Level);
                    return false;
                }
                if (Logic.Common.MaxLevelId < Interstitial_Level)
                {
                    Log.Info("---------------------[----][插屏广告]未达到条件：{0}/{1}---------------------", Logic.Common.MaxLevelId, Interstitial_Level);
                    return false;
                }
                if (!GameEntry.Sdk.IsInterstitialReady())
                {
                    Log.Info("---------------------[----][插屏广告]未准备好---------------------");
                    return false;
                }
                // Example: with Interstitial_Interval 60, a last approval at 100 s and now at 130
                // s, the interval is 30 < 60, so no ad.
                var interval = RealGameTime() - BeforePlayInterstitialTime;
                if (interval < Interstitial_Interval)
                {
                    Log.Info("---------------------[----][插屏广告]倒计时未结束：{0}/{1}---------------------", interval, Interstitial_Interval);
                    return false;
                }
                // Only an approval restarts the cooldown; every rejection path leaves the
                // timestamp alone.
                BeforePlayInterstitialTime = RealGameTime();
                _type = AD_Type.Game_ReStart;
                Log.Info("---------------------[----][插屏广告]---------------------");
                return true;
            }

            /// <summary>
            /// Runs the full restart check, including its cooldown update and credit consumption,
            /// then relabels the approval as next-level; a rejection leaves Type as it was.
            /// </summary>
            public bool CheckNextLevelInterstitialAD()
            {
                var b = CheckRestartInterstitialAD();
                if (b)
                {
                    _type = AD_Type.Game_NextLevel;
                }
                return b;
            }

            /// <summary>
            /// Offers a rewarded video when the player's gold is below RewardVideo_Coins, up to
            /// RewardVideo_ShowTime approvals per day. Unlike the relive and buy-item checks, this
            /// one increments the shared daily counter itself when it approves.
            /// </summary>
            public bool CheckCoinLessRewardVideoAD()
            {
                if (Logic.Common.MaxLevelId < RewardVideo_Level)
                {
                    Log.Info("---------------------[离开商店][激励广告]未达到等级条件: {0}/{1}---------------------", Logic.Common.MaxLevelId, RewardVideo_Level);
                    return false;
                }

                if (Logic.Common.Gold >= RewardVideo_Coins)
                {
                    Log.Info("---------------------[离开商店][激励广告]玩家金币大于限制金币: {0}/{1}---------------------", Logic.Common.Gold, RewardVideo_Coins);
                    return false;
                }

                if (!GameEntry.Sdk.IsRewardVideoReady())
                {
                    Log.Info("---------------------[离开商店][激励广告]未准备好---------------------");
                    return false;
                }

                // A missing key means nothing has been counted today, so count starts at 0.
                int count = 0;
                var today = RealDayTime();
                var key = string.Format(ToDaySaveConstString, RealDayTime());
                if (_SaveData.KeyExists(key))
                {
                    count = _SaveData.Load<int>(key);
                    Log.Info("---------------------[离开商店][激励广告]今日：{0}，播放次数：{1}---------------------", today, count);
                }

                // Example: with RewardVideo_ShowTime 5, a stored count of 5 rejects, while a count
                // of 4 approves and saves 5.
                if (count >= RewardVideo_ShowTime)
                {
                    Log.Info("---------------------[离开商店][激励广告]今日：{0}，播放次数到顶：{1}/{2}---------------------", today, count, RewardVideo_ShowTime);
                    return false;
                }

                // Counted here at approval, before any video result is known.
                _SaveData.Save(key, count + 1);
                _type = AD_Type.Game_LeaveShop;

                Log.Info("---------------------[离开商店][激励广告]播放成功---------------------");
                return true;
            }

            /// <summary>
            /// Returns the configured coin amount for a rewarded video; it does not add any gold
            /// itself.
            /// </summary>
            public int PlayRewardVideoADGetCoin()
            {
                return RewardVideo_GetCoin;
            }

            /// <summary>
            /// Reads the same daily counter as the gold check but compares it with
            /// ToolsVideo_ShowTime and does not increment it; AddRewardPlayCount is the public
            /// method that bumps this counter.
            /// </summary>
            public bool CheckReliveRewardVideoAD()
            {
                if (Logic.Common.MaxLevelId < RewardVideo_Level)
                {
                    Log.Info("---------------------[购买复活][激励广告]未达到等级条件: {0}/{1}---------------------", Logic.Common.MaxLevelId, RewardVideo_Level);
                    return false;
                }

                if (!GameEntry.Sdk.IsRewardVideoReady())
                {
                    Log.Info("---------------------[购买复活][激励广告]未准备好---------------------");
                    return false;
                }
                int count = 0;
                var today = RealDayTime();
                var key = string.Format(ToDaySaveConstString, today);
                if (_SaveData.KeyExists(key))
                {
                    count = _SaveData.Load<int>(key);
                    Log.Info("---------------------[购买复活][激励广告]今日：{0}，播放次数：{1}---------------------", today, count);
                }

                if (count >= ToolsVideo_ShowTime)
                {
                    Log.Info("---------------------[购买复活][激励广告]今日：{0}，播放到顶：{1}/{2}---------------------", today, count, RewardVideo_ShowTime);
                    return false;
                }

                _type = AD_Type.Game_BuyItem;

                Log.Info("---------------------[购买复活][激励广告]播放成功---------------------");

                return true;
            }

            /// <summary>
            /// needCoin is the item price, and the video is offered only when gold is strictly
            /// below it: needCoin 50 with 50 gold rejects, and with 49 gold the checks continue.
            /// The daily limit and the non-incrementing counter match CheckReliveRewardVideoAD.
            /// </summary>
            public bool CheckBuyItemCoinRewardVideoAD(int needCoin)
            {
                if (Logic.Common.MaxLevelId < RewardVideo_Level)
                {
                    Log.Info("---------------------[购买道具][激励广告]未达到等级条件: {0}/{1}---------------------", Logic.Common.MaxLevelId, RewardVideo_Level);
                    return false;
                }

                if (needCoin <= Logic.Common.Gold)
                {
                    Log.Info("---------------------[购买道具][激励广告]玩家金币大于限制金币: {0}/{1}---------------------", Logic.Common.Gold, needCoin);
                    return false;
                }

                if (!GameEntry.Sdk.IsRewardVideoReady())
                {
                    Log.Info("---------------------[购买道具][激励广告]未准备好---------------------");
                    return false;
                }
                int count = 0;
                var today = RealDayTime();
                var key = string.Format(ToDaySaveConstString, today);
                if (_SaveData.KeyExists(key))
                {
                    count = _SaveData.Load<int>(key);
                    Log.Info("---------------------[购买道具][激励广告]今日：{0}，播放次数：{1}---------------------", today, count);
                }

                if (count >= ToolsVideo_ShowTime)
                {
                    Log.Info("---------------------[购买道具][激励广告]今日：{0}，播放到顶：{1}/{2}---------------------", today, count, RewardVideo_ShowTime);
                    return false;
                }

                _type = AD_Type.Game_BuyItem;

                Log.Info("---------------------[购买道具][激励广告]播放成功---------------------");
                
                return true;
            }

            /// <summary>
            /// Only the level and readiness are checked; this method neither limits by nor adds to
            /// the daily counter.
            /// </summary>
            public bool CheckLevelExtraRewardVideoAD()
            {
                if (Logic.Common.MaxLevelId < RewardVideo_Level)
                {
                    Log.Info("---------------------[ 关卡额外奖励][激励广告]未达到等级条件: {0}/{1}---------------------", Logic.Common.MaxLevelId, RewardVideo_Level);
                    return false;
                }

                if (!GameEntry.Sdk.IsRewardVideoReady())
                {
                    Log.Info("---------------------[ 关卡额外奖励][激励广告]未准备好---------------------");
                    return false;
                }

                _type = AD_Type.Game_LevelExtraGold;
                return true;
            }


            /// <summary>
            /// Same gating as CheckLevelExtraRewardVideoAD, but the approval is labelled as a phase
            /// reward.
            /// </summary>
            public bool CheckPhaseRewardVideoAD()
            {
                if (Logic.Common.MaxLevelId < RewardVideo_Level)
                {
                    Log.Info("---------------------[ 阶段额外奖励][激励广告]未达到等级条件: {0}/{1}---------------------", Logic.Common.MaxLevelId, RewardVideo_Level);
                    return false;
                }

                if (!GameEntry.Sdk.IsRewardVideoReady())
                {
                    Log.Info("---------------------[阶段额外奖励][激励广告]未准备好---------------------");
                    return false;
                }

                _type = AD_Type.Game_PhaseExtraReward;
                return true;
            }

            /// <summary>
            /// Read-modify-write of today's counter: a missing key counts as 0, so the first call
            /// of a day saves 1. Each call adds one regardless of the per-day limits, which only
            /// the Check methods enforce.
            /// </summary>
            public void AddRewardPlayCount()
            {
                int count = 0;
                var key = string.Format(ToDaySaveConstString, RealDayTime());
                if (_SaveData.KeyExists(key))
                {
                    count = _SaveData.Load<int>(key);
                }
                _SaveData.Save(key, count + 1);
            }
        }
    }
}
