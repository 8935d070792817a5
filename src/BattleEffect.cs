/*
 * Collects the asset keys for battle effects, shape prefabs and materials, so systems that spawn
 * visuals look the names up here.
 */
using UnityEngine;

internal static class BattleEffect
{
    /// <summary>
    /// Effect_Trail and Effect_Slash hold the same key, so both load P_SlashRay, and changing one
    /// leaves the other as it was.
    /// </summary>
    public const string Effect_Trail = "P_SlashRay";

    public const string Effect_ClickEdge = "P_ClickEdgeEffect";

    public const string Effect_MoveEffect = "P_MoveEffect";

    public const string Effect_Slash = "P_SlashRay";

    public const string Effect_DoomDart = "P_SplitDart_Brust";

    public const string Effect_Fession_Split = "EffectSplit";

    public const string Effect_Fession_Recycle = "EffectRecycle";

    public const string Effect_Transform = "P_Transform";

    /// <summary>
    /// The _Power variants name the same base assets with a _Fire suffix, so P_ClickEdgeEffect
    /// becomes P_ClickEdgeEffect_Fire.
    /// </summary>
    public const string Effect_ClickEdge_Power = "P_ClickEdgeEffect_Fire";

    public const string Effect_MoveEffect_Power = "P_MoveEffect_Fire";

    public const string Effect_Slash_Power = "P_SlashRay_Fire";

    public const string Effect_ItemBonud = "P_DropItem";

    public const string Effect_ItemBonud_GoldClick = "P_GoldNum";

    public const string Shape_Edge = "P_ObstacleEdge";

    public const string Shape_Obstacle = "P_Obstacle";
    public const string Shape_ObstacleWithAnchor = "P_ObstacleWithAnchor";
    public const string Shape_Main = "MainShape1";

    public const string Material_Electric = "M_Electric";
    public const string Material_Obstacle = "M_Iron";
    public const string Material_OutObstacle = "M_OutIron";

    public const string Prefeb_RedFork = "P_RedFork";
}
