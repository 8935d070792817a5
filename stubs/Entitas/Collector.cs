// Stand-in for Entitas's collectors (ICollector, ICollector<T>, Collector<T>): gathers, between two runs
// of a reactive system, the entities that entered (Added; a Replace counts as Added) or left (Removed)
// its groups, and retains them until cleared.
using System.Collections.Generic;
using System.Linq;

namespace Entitas {

    public interface ICollector {
        int count { get; }
        void Deactivate();
        void ClearCollectedEntities();
        IEnumerable<TCast> GetCollectedEntities<TCast>() where TCast : class;
    }

    public interface ICollector<TEntity> : ICollector where TEntity : class, IEntity {
    }

    public class Collector<TEntity> : ICollector<TEntity> where TEntity : class, IEntity {

        readonly Group<TEntity>[] _groups;
        readonly GroupEvent[] _groupEvents;
        readonly HashSet<TEntity> _collectedEntities = new HashSet<TEntity>();
        bool _active;

        /// <summary>
        /// Entitas's Collector throws when the numbers of groups and group events differ. This stub
        /// has no such check, so fewer events than groups fails with an index error in Subscribe.
        /// </summary>
        internal Collector(Group<TEntity>[] groups, GroupEvent[] groupEvents) {
            _groups = groups;
            _groupEvents = groupEvents;
            Activate();
        }

        public int count { get { return _collectedEntities.Count; } }

        public void Activate() {
            if (!_active) {
                _active = true;
                Subscribe(true);
            }
        }

        public void Deactivate() {
            if (_active) {
                _active = false;
                Subscribe(false);
            }
            ClearCollectedEntities();
        }

        void Subscribe(bool on) {
            for (int i = 0; i < _groups.Length; i++) {
                var group = _groups[i];
                if (_groupEvents[i] != GroupEvent.Removed) {
                    if (on) {
                        group.OnEntityAdded += Collect;
                        group.OnEntityUpdated += CollectUpdated;
                    } else {
                        group.OnEntityAdded -= Collect;
                        group.OnEntityUpdated -= CollectUpdated;
                    }
                }
                if (_groupEvents[i] != GroupEvent.Added) {
                    if (on) {
                        group.OnEntityRemoved += Collect;
                    } else {
                        group.OnEntityRemoved -= Collect;
                    }
                }
            }
        }

        public void ClearCollectedEntities() {
            foreach (var entity in _collectedEntities) {
                entity.Release(this);
            }
            _collectedEntities.Clear();
        }

        public IEnumerable<TCast> GetCollectedEntities<TCast>() where TCast : class {
            // Cast throws on an entity that is not a TCast. Entitas yields each entity through
            // "as", which gives null for such an entity.
            return _collectedEntities.Cast<TCast>();
        }

        void Collect(TEntity entity, int index, IComponent component) {
            if (_collectedEntities.Add(entity)) {
                entity.Retain(this);
            }
        }

        void CollectUpdated(TEntity entity, int index, IComponent previous, IComponent next) {
            Collect(entity, index, next);
        }
    }
}
