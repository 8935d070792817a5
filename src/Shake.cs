/*
 * Shakes the object for a set duration, then disables itself. Each shaking frame puts the object
 * at a random XY point within the current magnitude of the world origin, keeping its starting z.
 * StartShake only raises the magnitude and duration when the new values exceed the current ones.
 * OnEnable records the starting position, which is restored when the shake ends or Reset is
 * called.
 */
using Entitas;
using UnityEngine;

public class Shake : MonoBehaviour
{
    private Vector3 pos;
    private Vector3 defaultPos;
    private bool isShaking = false;
    private float _magnitude;
    private float curMagnitude;
    private float _time = 0;
    private float curTime;
    private bool _useUnscaledTime;
    /// <summary>
    /// Fraction of the duration, from 0 to 1, at which the magnitude peaks; 0 means start at full
    /// strength and fade out.
    /// </summary>
    private float _maxMagnitudeTime;  //比0~1的时间。
    private float frameTime = 0;

    public void StartShake(float magnitude, float time, float maxMagnitudeTime = 0.0f, bool useUnscaledTime = false)
    {
        // A new request overrides only the values it exceeds, e.g. a running 0.5 shake stays at
        // 0.5 when 0.3 is asked for.
        bool newMagnitude = curMagnitude < magnitude;
        bool newTime = curTime < time;

        if (newMagnitude)
        {
            curMagnitude = magnitude;
            _magnitude = magnitude;
        }

        if (newTime)
        {
            curTime = time;
            _time = time;
        }

        // Once unscaled time is requested during a shake, it stays in use until the shake ends.
        if (!isShaking || useUnscaledTime)
        {
            _useUnscaledTime = useUnscaledTime;
        }

        if (!isShaking || newTime)
        {
            _maxMagnitudeTime = maxMagnitudeTime;
        }

        isShaking = true;
        enabled = true;
    }

    public void Reset()
    {
        if (!isShaking)
            return;
        transform.position = defaultPos;
        isShaking = false;
        enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        var timeScale = _useUnscaledTime ? 1 : Time.timeScale;
        if (curTime < 0)
        {
            transform.position = defaultPos;
            curMagnitude = 0;
            curTime = 0;
            _time = 0;
            _maxMagnitudeTime = 0;
            isShaking = false;
            enabled = false;
        }
        else
        {
            var shakeThisFrame = true;
            // When the time scale is not 1, frames are skipped: frameTime resets to 1 on a shaking
            // frame and drops by timeScale on each skipped frame. At 0.5, for example, the object
            // shakes every third frame.
            if ( timeScale != 1 )
            {
                if ( frameTime > 0 )
                {
                    frameTime -= timeScale;
                    shakeThisFrame = false;
                }
                else
                {
                    frameTime = 1;
                }
            }
            if ( shakeThisFrame )
            {
                // t runs from 0 to 1 as curTime falls. With a peak at 0.25, t = 0.125 gives half
                // the full magnitude.
                var t = 1f - (curTime / _time);
                if (_maxMagnitudeTime == 0)
                {
                    curMagnitude = Mathf.Lerp(_magnitude, 0f, t);
                }
                else
                {
                    if (t < _maxMagnitudeTime)
                    {
                        curMagnitude = Mathf.Lerp(0, _magnitude, t / _maxMagnitudeTime);
                    }
                    else
                    {
                        curMagnitude = Mathf.Lerp(_magnitude, 0,  (t - _maxMagnitudeTime) / (1f - _maxMagnitudeTime));
                    }
                }
                pos = Random.insideUnitCircle * curMagnitude;
                pos.z = defaultPos.z;
                transform.position = pos;
            }
        }
        // The countdown runs on skipped frames too, and with unscaled time it follows the real
        // frame time.
        curTime -= Time.unscaledDeltaTime * timeScale;
    }

    void OnEnable()
    {
        defaultPos = transform.position;
    }
}
