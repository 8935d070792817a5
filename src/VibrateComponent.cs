/*
 * A GameInfo component whose additions go to any-target Vibrate listeners.
 */
using Entitas.CodeGeneration.Attributes;

[GameInfo, Event(EventTarget.Any)]
public class VibrateComponent : Entitas.IComponent {
    public float Time;
    public Impact Impact;
}
