/*
 * Central names and settings shared across the game: keys for UI groups, sound names for music and
 * effects, asset and data-table paths, and the player's depth. Const members are copied into
 * callers as literals at compile time, while the static fields are read at runtime and can be
 * reassigned. ResourceInfosFilePath is a format string, so string.Format with "ui" yields
 * Assets/Game/Sources/UI/Generate/ui.asset. DataTablePath is built once from
 * Application.streamingAssetsPath when the class is first touched.
 */
namespace Game
{
    /// <summary>
    /// 游戏常量配置
    /// </summary>
    public class GameConst
    {
        #region 资源
        /// <summary>
        /// UI根节点，BattleForm
        /// </summary>
        public const string UI = "ui";

        /// <summary>
        /// UI根节点，BattleForm
        /// </summary>
        public const string Pop = "pop";

        /// <summary>
        /// UI菜单栏
        /// </summary>
        public const string ResourceBar = "resourceBar";

        /// <summary>
        /// 加载
        /// </summary>
        public const string Loading = "loading";

        /// <summary>
        /// UI菜单栏
        /// </summary>
        public const string Msg = "msg";

        /// <summary>
        /// 信息资源配置，UnityGameFramework/Game/BuildinResourceInfosAssetPath定义
        /// </summary>
        public static string ResourceInfosFilePath = "Assets/Game/Sources/UI/Generate/{0}.asset";

        #endregion

        /// <summary>
        /// 配置表说明文件路径。
        /// </summary>
        public static string DataTablePath = UnityEngine.Application.streamingAssetsPath + "/android/asset/datatable.dat";

        //--------------------声音--------------------------
        public const string Sound_Music = "Music";
        /// <summary>
        /// The sound names below are plain string constants, and const values are copied into each
        /// caller when it compiles, so changing one requires rebuilding every assembly that uses
        /// it.
        /// </summary>
        public const string Sound_Sound = "UISound";

        /// <summary>
        /// Each value repeats its constant's name without the Sound_ prefix; for example,
        /// Sound_Effect_UI_Button holds "Effect_UI_Button".
        /// </summary>
        public const string Sound_Effect_UI_Button = "Effect_UI_Button";
        public const string Sound_Effect_UI_PanelOut = "Effect_UI_PanelOut";
        public const string Sound_Effect_UI_PanelIn = "Effect_UI_PanelIn";

        public const string Sound_Effect_UI_Star = "Effect_UI_Star";
        public const string Sound_Effect_UI_Number = "Effect_UI_Number";
        public const string Sound_Effect_UI_Success = "Effect_UI_Success";
        public const string Sound_Effect_UI_Failure = "Effect_UI_Failure";
        public const string Sound_Effect_Battle_DeathParticle = "Effect_Battle_DeathParticle";

        //选关界面的背景音乐
        public const string Sound_Music_ChooseLevel = "Music_ChooseLevel";
        //游戏中的背景音乐
        public const string Sound_Music_GamePlay = "Music_GamePlay";
        //金币飞
        public const string Sound_Effect_UI_GetCoin = "Effect_UI_GetCoin";

        public const string Sound_Effect_UI_GameStart = "Effect_UI_GameStart";
        //新纪录
        public const string Sound_Effect_UI_Newrecord = "Effect_UI_Newrecord";

        public const string Sound_Effect_UI_StageFinish = "Effect_UI_StageFinish";
        public const string Sound_Effect_UI_StageFinish_Clear = "Effect_UI_StageFinish_Clear";
        //星星
        public const string Sound_Effect_UI_StageFinish_Star = "Effect_UI_StageFinish_Star";
        //获得奖励
        public const string Sound_Effect_UI_Stagefinish_getreward = "Effect_UI_Stagefinish_getreward";

        /// <summary>
        /// Effect_UI_RewardParticle sits outside the Effect_UI_StageReward prefix that the next
        /// three names share.
        /// </summary>
        public const string Sound_Effect_UI_RewardParticle = "Effect_UI_RewardParticle";
        public const string Sound_Effect_UI_StageReward_RewardShow = "Effect_UI_StageReward_RewardShow";

        public const string Sound_Effect_UI_StageReward_GiftShow = "Effect_UI_StageReward_GiftShow";
        public const string Sound_Effect_UI_StageReward_Tap = "Effect_UI_StageReward_Tap";

        //实线
        public const string Sound_Effect_UI_Check = "Effect_UI_Check";

        //虚线
        public const string Sound_Effect_UI_Cross = "Effect_UI_Cross";
        /// <summary>
        /// 玩家的z轴坐标
        /// </summary>
        public static float PlayerZOrder = -2.8f;
    }
}
