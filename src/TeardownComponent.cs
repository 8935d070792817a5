/*
 * A Teardown flag in all four contexts, raising per-entity teardown events.
 */
using Entitas.CodeGeneration.Attributes;

[Game, Render, Input, GameInfo, Event(EventTarget.Self)]
public class TeardownComponent : Entitas.IComponent {
}
