/*
 * Blur levels for UI effects, ordered from None to DetailBlur.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public enum BlurMode
    {
        None,
        FastBlur,
        MediumBlur,
        DetailBlur,
  
    }
}
