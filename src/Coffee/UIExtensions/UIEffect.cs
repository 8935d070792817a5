/*
 * Declares the color and tone mode choices for Coffee.UIExtensions UI effects.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public enum ColorMode
    {
        Multiply,
        Fill,
        Add,
        Subtract
    }

    public enum ToneMode
    {
        None,
        Grayscale,
        Sepia,
        Nega,
        Pixel,
        Mono,
        Cutoff,
        Hue,
    }
}
