// Stand-in for Entitas's entity indices (IEntityIndex, PrimaryEntityIndex<T,K>, EntityIndex<T,K>):
// look up entities by a component value, kept up to date by the group of that component.
using System;
using System.Collections.Generic;

namespace Entitas {

    public interface IEntityIndex {
        string name { get; }
    }

    /// <summary>
    /// An index here does not retain the entities it holds. Entitas indices retain each entity they
    /// add and release it on removal, which counts toward the entity's retainCount.
    /// </summary>
    public abstract class AbstractEntityIndex<TEntity, TKey> : IEntityIndex where TEntity : class, IEntity {

        readonly Func<TEntity, IComponent, TKey> _getKey;

        public string name { get; private set; }

        protected AbstractEntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey) {
            this.name = name;
            _getKey = getKey;
            var g = (Group<TEntity>)group;
            var keyIndex = g.matcher.indices[0];
            foreach (var entity in g.GetEntities()) {
                Add(getKey(entity, entity.GetComponent(keyIndex)), entity);
            }
            g.OnEntityAdded += (entity, index, component) => Add(_getKey(entity, component), entity);
            g.OnEntityRemoved += (entity, index, component) => Remove(_getKey(entity, component), entity);
            g.OnEntityUpdated += (entity, index, previous, next) => {
                Remove(_getKey(entity, previous), entity);
                Add(_getKey(entity, next), entity);
            };
        }

        protected abstract void Add(TKey key, TEntity entity);
        protected abstract void Remove(TKey key, TEntity entity);

        public override string ToString() {
            return name;
        }
    }

    // One entity a key; a second entity with the same key throws.
    public class PrimaryEntityIndex<TEntity, TKey> : AbstractEntityIndex<TEntity, TKey> where TEntity : class, IEntity {

        readonly Dictionary<TKey, TEntity> _index = new Dictionary<TKey, TEntity>();

        public PrimaryEntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey)
            : base(name, group, getKey) {
        }

        // null when no entity has the key.
        public TEntity GetEntity(TKey key) {
            TEntity entity;
            return _index.TryGetValue(key, out entity) ? entity : null;
        }

        protected override void Add(TKey key, TEntity entity) {
            if (_index.ContainsKey(key)) {
                throw new EntitasException("Entity for key '" + key + "' already exists in " + name + "!",
                    "Only one entity for a primary key is allowed.");
            }
            _index.Add(key, entity);
        }

        protected override void Remove(TKey key, TEntity entity) {
            _index.Remove(key);
        }
    }

    // Any number of entities a key.
    public class EntityIndex<TEntity, TKey> : AbstractEntityIndex<TEntity, TKey> where TEntity : class, IEntity {

        readonly Dictionary<TKey, HashSet<TEntity>> _index = new Dictionary<TKey, HashSet<TEntity>>();

        public EntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey)
            : base(name, group, getKey) {
        }

        public HashSet<TEntity> GetEntities(TKey key) {
            HashSet<TEntity> entities;
            if (!_index.TryGetValue(key, out entities)) {
                entities = new HashSet<TEntity>();
                _index.Add(key, entities);
            }
            return entities;
        }

        protected override void Add(TKey key, TEntity entity) {
            GetEntities(key).Add(entity);
        }

        protected override void Remove(TKey key, TEntity entity) {
            GetEntities(key).Remove(entity);
        }
    }
}
