/*
 * Game component with six floats for base, bevel and upper heights and insets.
 */
using Entitas;

[Game]
public class SettingsComponent : IComponent
{
    public float BaseHeight;
    public float BevelHeight;
    public float BevelInset;
    public float CornerBevel;
    public float UpperHeight;
    public float UpperInset;
}
