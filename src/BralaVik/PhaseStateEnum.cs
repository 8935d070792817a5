/*
 * Names the phases a state page can show, starting with Pass.
 */
using UnityEngine;

namespace BralaVik
{
    public enum PhaseStateEnum
    {
        Pass,
        Battle,
        Stars,
        Level
    }
}
