using UnityEngine;

public static class ComponentExtensions
{
    /// <summary>
    /// The component's transform as a RectTransform (null when it is a plain Transform).
    /// </summary>
    public static RectTransform rectTransform(this Component component)
    {
        return component.transform as RectTransform;
    }
}
