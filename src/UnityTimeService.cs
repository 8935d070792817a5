/*
 * Implements ITimeService over UnityEngine.Time; Destroy restores a time scale of 1.
 */
using UnityEngine;

public sealed class UnityTimeService : AbsService, ITimeService
{
    public UnityTimeService()
    {
    }

    public float DeltaTime()
    {
        // The fixed step is scaled by timeScale, so 0.02 at scale 0.5 gives 0.01, whatever the
        // actual frame time.
        return Time.fixedDeltaTime * Time.timeScale;
    }

    /// <summary>
    /// Returns the real time in seconds sincethe game started.
    /// </summary>
    public float RealtimeSinceStartup() {
        // Unaffected by timeScale, so slash cut intervals measure real time.
        return Time.realtimeSinceStartup;
    }

    public float CurTime()
    {
        return Time.time;
    }

    public float UnscaledDeltaTime() {
        return Time.unscaledDeltaTime;
    }

    public void SetTimeSpeed(float timeSpeed) {
		Time.timeScale = timeSpeed;
	}

    public float GetTimeSpeed()
    {
        return Time.timeScale;
    }

    public override void Destroy()
    {
        SetTimeSpeed(1f);
    }
}
