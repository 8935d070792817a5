/*
 * Back targets for a resource bar, with None as the zero default.
 */
using UnityEngine;

namespace BralaVik
{
    public enum ResourceBarBackEnum
    {
        None,
        Pop,
        Login,
        Main,
    }
}
