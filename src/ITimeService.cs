/// <summary>
/// Time source with scaled and unscaled deltas, plus a settable speed that can be read back.
/// </summary>
public interface ITimeService
{
    float DeltaTime();
    float RealtimeSinceStartup();
    float CurTime();
    float UnscaledDeltaTime();
    void SetTimeSpeed(float timeSpeed);
    float GetTimeSpeed();
}
