/*
 * Defines the states a battle moves through, with Battle_None as the zero default.
 */
using UnityEngine;

public enum BattleState
{
    Battle_None,
    Battle_Init,
    Battle_Running,
    Battle_Pause,
    Battle_PreEnd,
    Battle_Lose,
    Battle_WaitRelive,
    Battle_End,
}
