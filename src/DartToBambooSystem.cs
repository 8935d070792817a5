/*
 * Replaces a dart with a new standard dart of the target ID when a DardToBamboo component is added
 * to it. The new dart copies the old dart's position, velocity, speed and radius. A transform
 * effect plays at that spot, and the old dart is marked destroyed. Entities without dart info are
 * filtered out because their speed and radius are needed.
 */
using Entitas;

public class DartToBambooSystem : ReactiveSystem<GameEntity>
{
    public DartToBambooSystem(IContext<GameEntity> context) : base(context)
    {
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.DardToBamboo.Added());
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasDartInfo;
    }

    protected override void Execute(System.Collections.Generic.List<GameEntity> entities)
    {
        foreach (var entity in entities)
        {
            var starBamboo = DartCreatorUtility.CreateStandardDart(entity.dardToBamboo.ToDartID, null);
            starBamboo.ReplacePosition(entity.position.Position);
            starBamboo.ReplaceVelocity(entity.velocity.Value);
            starBamboo.ReplaceDartInfo(entity.dardToBamboo.ToDartID,entity.dartInfo.Speed ,entity.dartInfo.Radius,1);
            entity.AddDestroyed(DestroyType.NormalDestroy);
            // The effect entity is created through the shared Contexts instance, not through the
            // context passed to the constructor.
            RenderEntity render = Contexts.sharedInstance.render.CreateEntity();
            render.AddAsset("P_Transform");
            render.AddPosition(entity.position.Position);
            render.AddDestroyFrame(2);
        }
    }
}
