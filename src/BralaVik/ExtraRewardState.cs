/*
 * Extra reward levels with explicit values 0 to 2, so casts to int stay the same even if members
 * are reordered.
 */
using UnityEngine;

namespace BralaVik
{
    internal enum ExtraRewardState
    {
        None = 0,
        Double = 1,
        Max = 2,
    }
}
