/// <summary>
/// Item table IDs (DRItems.Id) that ItemHandleSystem handles.
/// </summary>
public enum ItemType
{
    Shield = 1,
    DartBomb = 2,
    SuperSlash = 3,
    DartTrans = 4,
    SlowTime = 5,
    GetCoin = 6
}

/// <summary>
/// Item table IDs with a special drop (BattleConst.Item_Coin_ID).
/// </summary>
public enum ItemId
{
    ItemCoin = BattleConst.Item_Coin_ID
}

/// <summary>
/// DRItems.TimeType: no effect slot, a use count, or a countdown.
/// </summary>
public enum ItemTimeTypeEnum
{
    Instant = 0,
    Permanent = 1,
    Time = 2
}
