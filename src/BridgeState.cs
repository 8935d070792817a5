/*
 * Enumerates the UI-side battle commands, with UIStart as the zero default.
 */
using UnityEngine;

public enum BridgeState 
{
    UIStart,
    UIPause,
    UIResume,
    UIRestart,
    UIWinner,
    UIRelive,
    UIQuit,
    UIPreQuit,
}
