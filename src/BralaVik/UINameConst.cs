/*
 * Holds the asset names of the game's UI forms as shared static strings, so code that opens or
 * closes a screen refers to one field instead of a literal.
 */
namespace BralaVik
{
    /// <summary>
    /// Several values differ from their field names, such as LevelUI naming "U_CheckpointUI" and
    /// ConfirmUI naming "U_AttentionUI", so when renaming a field keep its string value exactly as
    /// it is, because that string is what is matched.
    /// </summary>
    public class UINameConst
    {
        public static readonly string StartUI = "U_StartUI";
        public static readonly string LevelUI = "U_CheckpointUI";
        public static readonly string BattleUI = "U_BattleUI";
        public static readonly string EndUI = "U_EndUI";
        public static readonly string LoadUI = "U_LoadUI";
        public static readonly string OpenRewardUI = "U_OpenRewardUI";
        public static readonly string ReadyUI = "U_ReadyUI";
        public static readonly string ReviewRewardUI = "U_ReviewRewadUI";
        public static readonly string SettingUI = "U_SettingUI";
        public static readonly string ShopUI = "U_ShoplUI";
        public static readonly string WinUI = "U_WinUI";
        public static readonly string BattlePauseUI = "U_BattlePauseUI";
        public static readonly string BattleShopUI = "U_BattleShoplUI";
        public static readonly string BattleSuccessUI = "U_BattleSuccessUI";
        public static readonly string BattleFailUI = "U_BattleFailUI";
        public static readonly string MaskUI = "U_MaskUI";
        public static readonly string TutorialBuyItemUI = "U_TutorialBuyItemUI";
        public static readonly string BuyItemUI = "U_BuyItemsUI";
        public static readonly string LifeItemsUI = "U_LifeItemsUI";
        public static readonly string ResourceBarUI = "U_ResourceBarUI";
        public static readonly string GoldResourceBarUI = "U_TitleGoldBartUI";
        public static readonly string VideoCoinUI = "U_VideoCoinUI";
        public static readonly string ConfirmUI = "U_AttentionUI";
        public static readonly string BattleFinishUI = "U_StageFinish";
        public static readonly string BattleVideoRewardUI = "U_BattleVideoRewardUI";
        public static readonly string BattleFailPhaseProgressUI = "U_StageFailUI";
        public static readonly string TipMessageUI = "U_TipMessageUI";
    }
}
