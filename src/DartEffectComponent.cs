/*
 * Holds an effect node name; changes raise an event on the same entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Event(EventTarget.Self)]
public class DartEffectComponent : IComponent
{
	public string EffectNodeName;
}
