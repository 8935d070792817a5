// Stand-in for Entitas's contexts (IContext, IContext<T>, IContexts, Context<T> and the context
// extensions): makes entities, keeps the groups of each matcher up to date as components change,
// holds the entity indices, and keeps destroyed entities that someone still retains.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Entitas {

    public interface IContexts {
    }

    public interface IContext {
        void DestroyAllEntities();
        void Reset();
    }

    public interface IContext<TEntity> : IContext where TEntity : class, IEntity {
        IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher);
    }

    public class Context<TEntity> : IContext<TEntity>, IEntityOwner where TEntity : Entity, new() {

        readonly int _totalComponents;
        readonly int _startCreationIndex;
        readonly Func<IEntity, IAERC> _aercFactory;
        readonly Stack<IComponent>[] _componentPools;
        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        readonly HashSet<TEntity> _retainedEntities = new HashSet<TEntity>();
        readonly Dictionary<IMatcher<TEntity>, Group<TEntity>> _groups = new Dictionary<IMatcher<TEntity>, Group<TEntity>>();
        readonly List<Group<TEntity>>[] _groupsForIndex;
        readonly Dictionary<string, IEntityIndex> _entityIndices = new Dictionary<string, IEntityIndex>();
        int _creationIndex;
        TEntity[] _entitiesCache;

        public ContextInfo contextInfo { get; private set; }

        /// <summary>
        /// No check is made here that contextInfo names totalComponents components, unlike Entitas,
        /// whose context throws when the two counts differ.
        /// </summary>
        public Context(int totalComponents, int startCreationIndex, ContextInfo contextInfo, Func<IEntity, IAERC> aercFactory) {
            _totalComponents = totalComponents;
            _startCreationIndex = startCreationIndex;
            _creationIndex = startCreationIndex;
            _aercFactory = aercFactory;
            _componentPools = new Stack<IComponent>[totalComponents];
            _groupsForIndex = new List<Group<TEntity>>[totalComponents];
            this.contextInfo = contextInfo;
        }

        /// <summary>
        /// This stub makes a new entity on every call and raises no event. Entitas first reuses a
        /// destroyed, fully released entity from a pool, and raises OnEntityCreated.
        /// </summary>
        public TEntity CreateEntity() {
            var entity = new TEntity();
            entity.Initialize(this, _creationIndex++, _totalComponents, _componentPools, contextInfo, _aercFactory(entity));
            entity.Retain(this);
            _entities.Add(entity);
            _entitiesCache = null;
            return entity;
        }

        public TEntity[] GetEntities() {
            return _entitiesCache ?? (_entitiesCache = _entities.ToArray());
        }

        // A member, not an extension: GameController calls it without `using Entitas`.
        public TEntity[] GetEntities(IMatcher<TEntity> matcher) {
            return GetGroup(matcher).GetEntities();
        }

        public IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher) {
            Group<TEntity> group;
            if (!_groups.TryGetValue(matcher, out group)) {
                group = new Group<TEntity>(matcher);
                foreach (var entity in _entities) {
                    group.HandleEntity(entity, -1, null, null);
                }
                _groups.Add(matcher, group);
                foreach (var index in matcher.indices) {
                    (_groupsForIndex[index] ?? (_groupsForIndex[index] = new List<Group<TEntity>>())).Add(group);
                }
            }
            return group;
        }

        public void AddEntityIndex(IEntityIndex entityIndex) {
            // This stub throws a plain EntitasException here and in GetEntityIndex. Entitas throws
            // a more specific subclass of EntitasException, so a catch on that subclass will not
            // match this stub.
            if (_entityIndices.ContainsKey(entityIndex.name)) {
                throw new EntitasException("Cannot add entity index '" + entityIndex.name + "' to " + this + "!",
                    "An index with that name already exists.");
            }
            _entityIndices.Add(entityIndex.name, entityIndex);
        }

        public IEntityIndex GetEntityIndex(string name) {
            IEntityIndex entityIndex;
            if (!_entityIndices.TryGetValue(name, out entityIndex)) {
                throw new EntitasException("Cannot get entity index '" + name + "' from " + this + "!",
                    "No index with that name was added.");
            }
            return entityIndex;
        }

        // Destroys every entity; throws afterwards when some destroyed entity is still retained.
        public void DestroyAllEntities() {
            foreach (var entity in GetEntities()) {
                entity.Destroy();
            }
            if (_retainedEntities.Count != 0) {
                throw new EntitasException(this + " still has " + _retainedEntities.Count + " retained entities: "
                    + string.Join(", ", _retainedEntities.Select(e => e + " (" + e.retainCount + ")")),
                    "Release every entity you retained (Unlink views, deactivate reactive systems) before destroying them all.");
            }
        }

        public void Reset() {
            DestroyAllEntities();
            _creationIndex = _startCreationIndex;
        }

        void IEntityOwner.OnComponentChanged(Entity entity, int index, IComponent previous, IComponent next) {
            var groups = _groupsForIndex[index];
            if (groups == null) {
                return;
            }
            var tEntity = (TEntity)entity;
            foreach (var group in groups) {
                group.HandleEntity(tEntity, index, previous, next);
            }
        }

        void IEntityOwner.OnDestroy(Entity entity) {
            var tEntity = (TEntity)entity;
            entity.RemoveAllComponents();
            _entities.Remove(tEntity);
            _entitiesCache = null;
            // Released by the context; whoever else still holds it keeps it here until released.
            _retainedEntities.Add(tEntity);
            entity.Release(this);
        }

        void IEntityOwner.OnReleased(Entity entity) {
            if (!entity.isEnabled) {
                _retainedEntities.Remove((TEntity)entity);
            }
        }

        public override string ToString() {
            return contextInfo.name;
        }
    }

    public static class ContextExtension {

        // Collects the entities entering the matcher's group.
        public static ICollector<TEntity> CreateCollector<TEntity>(this IContext<TEntity> context, IMatcher<TEntity> matcher) where TEntity : class, IEntity {
            return context.CreateCollector(matcher.Added());
        }

        public static ICollector<TEntity> CreateCollector<TEntity>(this IContext<TEntity> context, params TriggerOnEvent<TEntity>[] triggers) where TEntity : class, IEntity {
            var groups = new Group<TEntity>[triggers.Length];
            var groupEvents = new GroupEvent[triggers.Length];
            for (int i = 0; i < triggers.Length; i++) {
                groups[i] = (Group<TEntity>)context.GetGroup(triggers[i].matcher);
                groupEvents[i] = triggers[i].groupEvent;
            }
            return new Collector<TEntity>(groups, groupEvents);
        }
    }
}
