/// <summary>
/// Holds GameInfo entities and gives typed access to three components that each live on at most one
/// entity: ItemShield, Pause and StateInfo. Each accessor finds its entity through the group for
/// that component's matcher and GetSingleEntity, which yields null when the group is empty, so the
/// has-properties are null checks. Set creates a new entity and refuses when one already exists.
/// Replace updates the existing entity in place or falls back to Set. Remove destroys the whole
/// entity.
/// </summary>
public sealed class GameInfoContext : Entitas.Context<GameInfoEntity> {

    /// <summary>
    /// Passes the component count, a starting creation index of 0, the context name with both
    /// lookup tables, and a factory that gives each entity an Entitas SafeAERC reference counter.
    /// </summary>
    public GameInfoContext()
        : base(
            GameInfoComponentsLookup.TotalComponents,
            0,
            new Entitas.ContextInfo(
                "GameInfo",
                GameInfoComponentsLookup.componentNames,
                GameInfoComponentsLookup.componentTypes
            ),
            (entity) => new Entitas.SafeAERC(entity)
        ) {
    }

    public GameInfoEntity itemShieldEntity { get { return GetGroup(GameInfoMatcher.ItemShield).GetSingleEntity(); } }
    /// <summary>
    /// Valid only while hasItemShield is true, because with no shield entity the lookup yields null
    /// before the component is read.
    /// </summary>
    public ItemShieldComponent itemShield { get { return itemShieldEntity.itemShield; } }
    public bool hasItemShield { get { return itemShieldEntity != null; } }

    /// <summary>
    /// A second call without a Remove in between throws instead of creating another entity, which
    /// keeps the single-entity lookups valid.
    /// </summary>
    public GameInfoEntity SetItemShield(bool newAdd, int newCount) {
        if (hasItemShield) {
            throw new Entitas.EntitasException("Could not set ItemShield!\n" + this + " already has an entity with ItemShieldComponent!",
                "You should check if the context already has a itemShieldEntity before setting it or use context.ReplaceItemShield().");
        }
        var entity = CreateEntity();
        entity.AddItemShield(newAdd, newCount);
        return entity;
    }

    /// <summary>
    /// Use this when the shield may already exist. A first call with count 3 creates the entity; a
    /// later call with count 2 swaps the component on that same entity.
    /// </summary>
    public void ReplaceItemShield(bool newAdd, int newCount) {
        var entity = itemShieldEntity;
        if (entity == null) {
            entity = SetItemShield(newAdd, newCount);
        } else {
            entity.ReplaceItemShield(newAdd, newCount);
        }
    }

    /// <summary>
    /// Expects the shield entity to exist and destroys the entity itself, so any other component
    /// added to that entity is lost too.
    /// </summary>
    public void RemoveItemShield() {
        itemShieldEntity.Destroy();
    }

    public GameInfoEntity pauseEntity { get { return GetGroup(GameInfoMatcher.Pause).GetSingleEntity(); } }
    public PauseComponent pause { get { return pauseEntity.pause; } }
    public bool hasPause { get { return pauseEntity != null; } }

    public GameInfoEntity SetPause(float newOldTimeScale) {
        if (hasPause) {
            throw new Entitas.EntitasException("Could not set Pause!\n" + this + " already has an entity with PauseComponent!",
                "You should check if the context already has a pauseEntity before setting it or use context.ReplacePause().");
        }
        var entity = CreateEntity();
        entity.AddPause(newOldTimeScale);
        return entity;
    }

    public void ReplacePause(float newOldTimeScale) {
        var entity = pauseEntity;
        if (entity == null) {
            entity = SetPause(newOldTimeScale);
        } else {
            entity.ReplacePause(newOldTimeScale);
        }
    }

    public void RemovePause() {
        pauseEntity.Destroy();
    }

    public GameInfoEntity stateInfoEntity { get { return GetGroup(GameInfoMatcher.StateInfo).GetSingleEntity(); } }
    public StateInfoComponent stateInfo { get { return stateInfoEntity.stateInfo; } }
    public bool hasStateInfo { get { return stateInfoEntity != null; } }

    public GameInfoEntity SetStateInfo(BattleState newState) {
        if (hasStateInfo) {
            throw new Entitas.EntitasException("Could not set StateInfo!\n" + this + " already has an entity with StateInfoComponent!",
                "You should check if the context already has a stateInfoEntity before setting it or use context.ReplaceStateInfo().");
        }
        var entity = CreateEntity();
        entity.AddStateInfo(newState);
        return entity;
    }

    /// <summary>
    /// Follows the same create-or-replace pattern for the battle state: the first call creates the
    /// entity, and later calls replace the component on it.
    /// </summary>
    public void ReplaceStateInfo(BattleState newState) {
        var entity = stateInfoEntity;
        if (entity == null) {
            entity = SetStateInfo(newState);
        } else {
            entity.ReplaceStateInfo(newState);
        }
    }

    public void RemoveStateInfo() {
        stateInfoEntity.Destroy();
    }
}
