/*
 * Loads a named asset for an entity within its Entitas context.
 */
using Entitas;

public interface IResourceService 
{
    void LoadAsset(IContext context, IEntity entity, string value);
    void LoadMainAsset(IContext context, IEntity entity, string value);
}
