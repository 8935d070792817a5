/*
 * Gathers the string and number constants used as layer names, save-data keys, ad event names and
 * setting keys. Several keys are format templates that callers fill with string.Format, so their
 * {0} placeholder must be kept. Layer ids are resolved from the layer names once, when the Layer
 * class is first used.
 */
namespace BralaVik
{
    /// <summary>
    /// 游戏常用常量。
    /// </summary>
    public static partial class Constant
    {
        /// <summary>
        /// Layer相关常量
        /// </summary>
        public static class Layer
        {
            public const string DefaultLayerName = "Default";
            public const string UILayerName = "UI";
            public const string TargetableObjectLayerName = "Targetable Object";
            
            /// <summary>
            /// LayerMask.NameToLayer returns -1 for a layer name not defined in the project, and
            /// these fields keep that value for the rest of the run.
            /// </summary>
            public static readonly int DefaultLayerId = UnityEngine.LayerMask.NameToLayer(DefaultLayerName);
            public static readonly int UILayerId = UnityEngine.LayerMask.NameToLayer(UILayerName);
            public static readonly int TargetableObjectLayerId = UnityEngine.LayerMask.NameToLayer(TargetableObjectLayerName);
        }
        
        /// <summary>
        /// Keys and templates for saved progress. Changing one points lookups at a different key,
        /// so values saved under the old key are no longer found.
        /// </summary>
        public static class SaveData
        {
            //加密密钥
            public static readonly string EncodePassword = "ENCODE_PASSWORD_PLACEHOLDER";

            /// <summary>
            /// 游戏版本
            /// </summary>
            public static readonly string ParamDataVersion = "params.data_version";

            public static readonly string ParamOpenLevelNum = "params.open_level_num";

            public static readonly string ParamMaxLevelID = "params.open_max_level_id";

            public static readonly string ParamTotalGetStarts = "params.total_get_starts";

            /// <summary>
            /// Example: string.Format(LevelData, 3) gives level_3.
            /// </summary>
            public static readonly string LevelData = "level_{0}";
            public static readonly string Param = "Params";
            public static readonly string LevelPhase = "params.LevelPhase";
            public static readonly string NewLevelPhase = "params.LevelPhaseSaveData";
            public static readonly string NewLevelData = "params.LevelData";
            public static readonly string Gold = "params.Gold";
            /// <summary>
            /// Example: string.Format(ParamItem, 2) gives params.Item_2, and ParamMoneyUnlockPhase
            /// fills the same way.
            /// </summary>
            public static readonly string ParamItem = "params.Item_{0}";
            public static readonly string ParamMoneyUnlockPhase = "params.PhaseUnlock_{0}";
            public static readonly string UserId = "UserId";
            
            public static readonly int DataVersion = 2;
            /// <summary>
            /// 版本号标志
            /// </summary>
            public static readonly string DataVersionKey = "version";
        }

        public static class AD
        {
            public const string LEVEL_ENTER = "level_enter";
            public const string LEVEL_END = "level_end";
            public const string INTERSTITIAL = "Interstitial";
            public const string STAGE_UNLOCK = "stage_unlock";
            public const string STAGEREWARD_GET = "stageReward_get";
            public const string BUYITEM = "buyitem";
            public const string VIDEO = "video";
            public const string LEVEL_COMPLETE = "level_complete";
            public const string GUIDE = "guide";
            //具体金额
            public const string COIN = "coin";
            public const string LEVEL = "level";
            public const string STAR = "star";
            public const string GUARD = "guard";
            public const string BOMB = "bomb";
            public const string FIRESLADE = "fireslade";
            /// <summary>
            /// Example: string.Format(STAGE_STAR, 2) gives stage_star_2.
            /// </summary>
            public const string STAGE_STAR = "stage_star_{0}";
            
        }

        public static class Items
        {
            /// <summary>
            /// Example: string.Format(ItemNumber, 5) gives Item.num_5.
            /// </summary>
            public const string ItemNumber = "Item.num_{0}";
        }

        public static class Setting
        {
            public const string Language = "Setting.Language";
            public const string QualityLevel = "Setting.QualityLevel";
            /// <summary>
            /// Filled with a sound group name: Music gives Setting.MusicMuted, the same text as
            /// MusicMuted below, so both forms address one setting.
            /// </summary>
            public const string SoundGroupMuted = "Setting.{0}Muted";
            /// <summary>
            /// With Sound, this template gives Setting.SoundVolume, the same text as SoundVolume
            /// below.
            /// </summary>
            public const string SoundGroupVolume = "Setting.{0}Volume";
            public const string MusicMuted = "Setting.MusicMuted";
            public const string MusicVolume = "Setting.MusicVolume";
            public const string SoundMuted = "Setting.SoundMuted";
            public const string VibrateMuted = "Setting.VibrateMuted";
            public const string SoundVolume = "Setting.SoundVolume";
            public const string UISoundMuted = "Setting.UISoundMuted";
            public const string UISoundVolume = "Setting.UISoundVolume";
            public const string Notification = "Setting.Notification";
            public const string Mail = "support@helpdesk.example";
        }
    }
}
