/*
 * Stores an asset name; registered in the Game, Render and GameInfo contexts.
 */
using Entitas;

[Game]
[Render]
[GameInfo]
public class AssetComponent : IComponent
{
    public string AssetName;
}
