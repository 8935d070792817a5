/// <summary>
/// Holds Input entities and offers typed access to the Intersection component, which is kept on at
/// most one entity. The entity is found through the Intersection group's GetSingleEntity, so
/// hasIntersection is a null check. Set creates a new entity and throws if one already exists,
/// Replace updates the entity or falls back to Set, and Remove destroys the whole entity.
/// </summary>
public sealed class InputContext : Entitas.Context<InputEntity> {

    public InputContext()
        : base(
            InputComponentsLookup.TotalComponents,
            0,
            new Entitas.ContextInfo(
                "Input",
                InputComponentsLookup.componentNames,
                InputComponentsLookup.componentTypes
            ),
            (entity) => new Entitas.SafeAERC(entity)
        ) {
    }

    public InputEntity intersectionEntity { get { return GetGroup(InputMatcher.Intersection).GetSingleEntity(); } }
    public IntersectionComponent intersection { get { return intersectionEntity.intersection; } }
    public bool hasIntersection { get { return intersectionEntity != null; } }

    /// <summary>
    /// The component stores the list by reference, so later changes the caller makes to that list
    /// show through intersection.IntList.
    /// </summary>
    public InputEntity SetIntersection(System.Collections.Generic.List<iSlash.IntersectionPoint> newIntList, iSlash.IntersectionPoint newLastPoint) {
        if (hasIntersection) {
            throw new Entitas.EntitasException("Could not set Intersection!\n" + this + " already has an entity with IntersectionComponent!",
                "You should check if the context already has a intersectionEntity before setting it or use context.ReplaceIntersection().");
        }
        var entity = CreateEntity();
        entity.AddIntersection(newIntList, newLastPoint);
        return entity;
    }

    public void ReplaceIntersection(System.Collections.Generic.List<iSlash.IntersectionPoint> newIntList, iSlash.IntersectionPoint newLastPoint) {
        var entity = intersectionEntity;
        if (entity == null) {
            entity = SetIntersection(newIntList, newLastPoint);
        } else {
            entity.ReplaceIntersection(newIntList, newLastPoint);
        }
    }

    /// <summary>
    /// Expects the intersection entity to exist and removes the entity along with every component
    /// on it.
    /// </summary>
    public void RemoveIntersection() {
        intersectionEntity.Destroy();
    }
}
