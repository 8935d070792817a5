/*
 * Holds shared game constants and small mutable value records: z depths, fire, obstacle, item and
 * throw-tip data, and vibration times. Each record's constructor fills its fields and resets any
 * elapsed counters to zero.
 */
using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Z坐标
/// </summary>
public static class ZCollection
{
    /// <summary>
    /// These are static but not readonly, so any code can change the depths at runtime.
    /// </summary>
    public static int ShapeZ = 0;
    public static int ObstcaleZ = -1;
    public static int EffectZ = -2;
}

public struct FireInfo
{
    /// <summary>
    /// A new fire record starts with its elapsed FireTime at zero, so only the on flag and the
    /// duration are supplied.
    /// </summary>
    public FireInfo(bool isOn,float duration)
    {
        FireOn = isOn;
        FireTime = 0;
        FireDuration = duration;
    }

    public bool FireOn;
    public float FireTime;
    public float FireDuration;
}

/// <summary>
/// 障碍物类型和数据
/// </summary>
public struct ObstacleInfo
{
    public ObstacleInfo(ObstacleType type, bool isBind)
    {
        Type = type;
        Bind = isBind;
    }

    public ObstacleType Type;
    public bool Bind; // 是否绑定
}

/// <summary>
/// 物品一些信息数据
/// </summary>
public struct ItemInfo
{
    //物品时间
    public float DurationTime;
    //物品持续时间
    public float Duration;
    //物品ID
    public int ID;
    //物品状态
    public ItemState State;

    /// <summary>
    /// A new item always starts in ItemInit with DurationTime at zero, so callers supply only the
    /// ID and Duration.
    /// </summary>
    public ItemInfo(int id,float duration)
    {
        ID = id;
        State = ItemState.ItemInit;
        DurationTime = 0;
        Duration = duration;
    }
}

/// <summary>
/// 出手提示类型
/// </summary>
public struct TipsInfo
{
    public Vector2 Start;
    public Vector2 End;
    public TipsType ShowType;

    public TipsInfo(Vector2 start,Vector2 end,TipsType type)
    {
        Start = start;
        End = end;
        ShowType = type;
    }
}

public class VibreateTime
{
    /// <summary>
    /// These are also mutable statics, rising from 0.5 for light to 1 for heavy.
    /// </summary>
    public static float LightVibrateTime = 0.5f;
    public static float MediumVibrateTime = 0.8f;
    public static float HeavyVibrateTime = 1f;
}
