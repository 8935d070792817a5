/*
 * Typed lookups into the game entity indices that Contexts registers, found by the same name
 * constants.
 */
using System.Collections.Generic;
using Entitas;

    public static class ContextsExtensions {
                             
        public static GameEntity GetEntityWithID(this GameContext context, int ID) {
            // The cast must match the index type registered under that name in
            // InitializeEntityIndices.
            return ((PrimaryEntityIndex<GameEntity, int>)context.GetEntityIndex(Contexts.ID)).GetEntity(ID);
        }

        public static System.Collections.Generic.HashSet<GameEntity> GetEntitiesWithItemInfo(this GameContext context, string ID) {
            return ((EntityIndex<GameEntity, string>)context.GetEntityIndex(Contexts.ItemInfo)).GetEntities(ID);
        }
    }
