/// <summary>
/// Vibration strengths passed to IGameService.TriggerVibrate and IVibrateListener, ordered lightest
/// first.
/// </summary>
public enum Impact
{
    Light,
    Medium,
    Heavy
}
