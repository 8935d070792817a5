/*
 * Area options for a dissolve effect: RectTransform, Fit or Character.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public enum EffectArea
    {
        RectTransform,
        Fit,
        Character,
    }
}
