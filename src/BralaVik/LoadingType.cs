/*
 * Loading screen kinds; None is the zero default, followed by Main and Battle.
 */
using UnityEngine;

namespace BralaVik
{
    public enum LoadingType
    {
        None,
        Main,
        Battle,
    }
}
