/*
 * GameInfo component holding a TipsInfo; changes raise an event on the same entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[GameInfo]
[Event(EventTarget.Self)]
public class GameTipsComponent : IComponent
{
    public TipsInfo TipInfo;
}
