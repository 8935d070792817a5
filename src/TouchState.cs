/// <summary>
/// Touch phases reported by IInputService.CurTouchState, with TouchNone as the zero default.
/// </summary>
public enum TouchState
{
    TouchNone,
    TouchStart,
    TouchDown,
    TouchUp
}
