/// <summary>
/// Tutorial step kinds; several come in on/off pairs, such as PAUSE and RESUME.
/// </summary>
public enum TutorialType
{
    NONE,
    HAND,
    PAUSE,
    RESUME,
    UIMASK,
    REDLINE,
    DROPITEM,
    DELAYTIME,
    UIFULLMASK,
    PAUSEINPUT,
    RESUMEINPUT,
    SHOWBUYITEM,
    ENABLESKILL,
    DISENABLESKILL,
    DARTREMOVEMOVE
}
