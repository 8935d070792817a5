// Stand-in for Entitas's groups (IGroup<T>, Group<T>): the entities of a context that match one
// matcher, updated at once whenever a component of interest is added, replaced or removed.
using System.Collections.Generic;
using System.Linq;

namespace Entitas {

    public interface IGroup<TEntity> where TEntity : class, IEntity {
        TEntity[] GetEntities();
        List<TEntity> GetEntities(List<TEntity> buffer);
        TEntity GetSingleEntity();
    }

    // Handlers get the entity, the component index and the component concerned
    // (for an update: the previous one and the new one).
    delegate void GroupChanged<TEntity>(TEntity entity, int index, IComponent component);
    delegate void GroupUpdated<TEntity>(TEntity entity, int index, IComponent previous, IComponent next);

    public class Group<TEntity> : IGroup<TEntity> where TEntity : class, IEntity {

        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        TEntity[] _entitiesCache;

        internal readonly IMatcher<TEntity> matcher;
        internal event GroupChanged<TEntity> OnEntityAdded;
        internal event GroupChanged<TEntity> OnEntityRemoved;
        internal event GroupUpdated<TEntity> OnEntityUpdated;

        internal Group(IMatcher<TEntity> matcher) {
            this.matcher = matcher;
        }

        public TEntity[] GetEntities() {
            return _entitiesCache ?? (_entitiesCache = _entities.ToArray());
        }

        public List<TEntity> GetEntities(List<TEntity> buffer) {
            buffer.Clear();
            buffer.AddRange(_entities);
            return buffer;
        }

        // null when empty; throws when more than one entity matches.
        public TEntity GetSingleEntity() {
            if (_entities.Count > 1) {
                throw new EntitasException("Cannot get the single entity from group " + matcher + "!",
                    "The group contains " + _entities.Count + " entities.");
            }
            return _entities.FirstOrDefault();
        }

        // A component at index changed (previous == null: added, next == null: removed);
        // index -1 means the entity is only being checked as it is.
        internal void HandleEntity(TEntity entity, int index, IComponent previous, IComponent next) {
            bool matches = entity.isEnabled && matcher.Matches(entity);
            bool contained = _entities.Contains(entity);
            if (matches && !contained) {
                _entities.Add(entity);
                _entitiesCache = null;
                OnEntityAdded?.Invoke(entity, index, next);
            } else if (!matches && contained) {
                _entities.Remove(entity);
                _entitiesCache = null;
                OnEntityRemoved?.Invoke(entity, index, previous ?? next);
            } else if (matches && previous != null && next != null) {
                OnEntityUpdated?.Invoke(entity, index, previous, next);
            }
        }

        public override string ToString() {
            return "Group(" + matcher + ")";
        }
    }
}
