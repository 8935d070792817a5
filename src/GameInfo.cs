using Entitas;
using Entitas.CodeGeneration.Attributes;
using GameFramework;
using UnityEngine;


[Game, GameInfo]
public class AssetComponent : IComponent
{
}

[Game, GameInfo]
public class GameTipsComponent : IComponent
{
}

[Game, GameInfo]
public class GameTipsListenerComponent : IComponent
{
}

[Game, GameInfo]
public class VibrateComponent : IComponent
{
}

[Game, GameInfo]
public class VibrateListenerComponent : IComponent
{
}

[Game, GameInfo, Unique]
public class ItemShieldComponent : IComponent
{
    public bool add;
    public int count;
}

[Game, GameInfo]
public class ItemShieldListenerComponent : IComponent
{
}

[Game, GameInfo, Unique]
public class StateInfoComponent : IComponent
{
    public BattleState state;
}

[Game, GameInfo]
public class StateInfoListenerComponent : IComponent
{
}

[Game, GameInfo]
public class SliceInfoComponent : IComponent
{
}

[Game, GameInfo]
public class SliceInfoListenerComponent : IComponent
{
}

[Game, GameInfo, Unique]
public class PauseComponent : IComponent
{
    public float oldTimeScale = 1f;
}

[Game, Input, GameInfo]
public class TeardownComponent : IComponent
{
}

[Game, GameInfo]
public class GameInfoTeardownListenerComponent : IComponent
{
}
