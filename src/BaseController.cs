/*
 * Declares the abstract contract that concrete level-controller MonoBehaviours implement for race
 * and tutorial flags, game info, background color, shake, vibration and slow effect.
 */
using UnityEngine;

public abstract class BaseController : MonoBehaviour
{
	// 是否赛跑的关卡
	public abstract bool isRunning();
	public abstract bool isTutorial();

	public abstract int GetGameInfo(GameInfoType type);
	public abstract void ChangeBackgroundColor(Color topColor, Color bottomColor);
	public abstract void Shake(float magnitude, float time, bool shakeBackground, float maxMagnitudeTime, bool useUnscaledTime);
	/// <summary>
	/// The argument order is swapped here: strength becomes magnitude and duration becomes time,
	/// with background shake off, maxMagnitudeTime zero and scaled time.
	/// </summary>
	public void Shake(float duration, float strength) { Shake(strength, duration, false, 0f, false); }
	public abstract void TriggerVibrate(Impact impact, float time);
	public abstract void ChangeSlowEffect(bool isShow);
}
