/*
 * Collects the renderers on this object and its children at Start, sets the current colour to
 * GlowColor, then registers with GlowController.
 */
using UnityEngine;

public class GlowShape : MonoBehaviour
{
    public Color GlowColor;
    public Renderer[] Renderers { get; private set; }
    
    /// <summary>
    /// 当前的颜色
    /// </summary>
    public Color CurrentColor => _currentColor;

    private Color _currentColor;
    private Color _targetColor;
    
    /// <summary>
    /// 颜色渐变值
    /// </summary>
    public float LerpFactor = 10;
    
    // Start is called before the first frame update
    void Start()
    {
        _currentColor = GlowColor;
        // Renderers stays null until Start runs, so it cannot be read any earlier.
        Renderers = GetComponentsInChildren<Renderer>();
        GlowController.RegisterObject(this);
    }
}
