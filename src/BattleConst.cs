/*
 * Holds string keys for battle sound effects and tutorial prefabs, plus one fixed item id, so
 * battle code names these assets in one place.
 */
using UnityEngine;

internal static class BattleConst
{
    /// <summary>
    /// Each sound key equals its constant name with the leading Sound_ removed. For example,
    /// Sound_Effect_Battle_SliceStar maps to Effect_Battle_SliceStar, so keep that pattern when
    /// adding keys.
    /// </summary>
    public const string Sound_Effect_Battle_SliceStar = "Effect_Battle_SliceStar";
    public const string Sound_Effect_Battle_SliceSucess = "Effect_Battle_SliceSucess";
    public const string Sound_Effect_Battle_SliceUnsuccess = "Effect_Battle_SliceUnsuccess"; //没有命中，外边被剩下了
    public const string Sound_Effect_Battle_SliceFail = "Effect_Battle_SliceFail"; //砍了自己
    public const string Sound_Effect_Battle_SliceOver = "Effect_Battle_SliceOver"; //本关砍完了

    public const string Sound_Effect_Battle_Item_Use_Guard = "Effect_Battle_Item_Use_Guard";
    public const string Sound_Effect_Battle_Item_ShieldBroke = "Effect_Battle_Item_ShieldBroke";

    public const string Sound_Effect_Battle_Item_Use_Slow = "Effect_Battle_Item_Use_Slow";

    public const string Sound_Effect_Battle_Item_Use_Bomb = "Effect_Battle_Item_Use_Bomb";
    public const string Sound_Effect_Battle_Item_Use_FireSlade = "Effect_Battle_Item_Use_FireSlade";
    public const string Sound_Effect_Battle_Item_Use_Transform = "Effect_Battle_Item_Use_Transform"; //大刀变成刀山
    public const string Sound_Effect_Battle_Item_Get_Coin = "Effect_Battle_Item_Get_Coin";

    /// <summary>
    /// Prefab keys carry the same P_ prefix as the prefab names in BattleEffect.
    /// </summary>
    public const string Prefeb_TutorialHand = "P_TutorialHand";
    public const string Prefeb_TutorialRedLineHand = "P_TutorialRedLineHand";

    /// <summary>
    /// Being const, this id is copied into each caller when it is compiled.
    /// </summary>
    public const int Item_Coin_ID = 6;
}
