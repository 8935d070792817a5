// Stand-in for Entitas's systems (the system interfaces, ReactiveSystem<T>, MultiReactiveSystem<T,C>
// and Systems): a reactive system runs only when its collectors hold entities that pass Filter, then
// clears them; Systems runs its children in the order they were added.
using System.Collections.Generic;

namespace Entitas {

    public interface ISystem {
    }

    public interface IInitializeSystem : ISystem {
        void Initialize();
    }

    public interface IExecuteSystem : ISystem {
        void Execute();
    }

    public interface ICleanupSystem : ISystem {
        void Cleanup();
    }

    public interface ITearDownSystem : ISystem {
        void TearDown();
    }

    public interface IReactiveSystem : IExecuteSystem {
        void Deactivate();
    }

    static class ReactiveRun {

        // Takes the entities of the collectors that pass filter (retained by owner while executing),
        // clears the collectors, and executes when any passed.
        internal static void Run<TEntity>(ICollector[] collectors, System.Func<TEntity, bool> filter,
                                          System.Action<List<TEntity>> execute, List<TEntity> buffer, object owner)
            where TEntity : class, IEntity {
            foreach (var collector in collectors) {
                if (collector.count == 0) {
                    continue;
                }
                foreach (var entity in collector.GetCollectedEntities<TEntity>()) {
                    if (filter(entity) && !buffer.Contains(entity)) {
                        entity.Retain(owner);
                        buffer.Add(entity);
                    }
                }
                collector.ClearCollectedEntities();
            }
            if (buffer.Count == 0) {
                return;
            }
            try {
                execute(buffer);
            } finally {
                foreach (var entity in buffer) {
                    entity.Release(owner);
                }
                buffer.Clear();
            }
        }
    }

    public abstract class ReactiveSystem<TEntity> : IReactiveSystem where TEntity : class, IEntity {

        readonly ICollector[] _collectors;
        readonly List<TEntity> _buffer = new List<TEntity>();

        protected ReactiveSystem(IContext<TEntity> context) {
            _collectors = new ICollector[] { GetTrigger(context) };
        }

        protected ReactiveSystem(ICollector<TEntity> collector) {
            _collectors = new ICollector[] { collector };
        }

        protected abstract ICollector<TEntity> GetTrigger(IContext<TEntity> context);
        protected abstract bool Filter(TEntity entity);
        protected abstract void Execute(List<TEntity> entities);

        /// <summary>
        /// Entitas's ReactiveSystem also has Activate and Clear. This stub has neither, so a
        /// deactivated system here cannot be turned back on through the system itself.
        /// </summary>
        public void Deactivate() {
            _collectors[0].Deactivate();
        }

        public void Execute() {
            ReactiveRun.Run(_collectors, Filter, Execute, _buffer, this);
        }
    }

    // A reactive system over collectors of several contexts, whose entities share the type TEntity.
    public abstract class MultiReactiveSystem<TEntity, TContexts> : IReactiveSystem
        where TEntity : class, IEntity where TContexts : class, IContexts {

        readonly ICollector[] _collectors;
        readonly List<TEntity> _buffer = new List<TEntity>();

        protected MultiReactiveSystem(TContexts contexts) {
            _collectors = GetTrigger(contexts);
        }

        protected abstract ICollector[] GetTrigger(TContexts contexts);
        protected abstract bool Filter(TEntity entity);
        protected abstract void Execute(List<TEntity> entities);

        public void Deactivate() {
            foreach (var collector in _collectors) {
                collector.Deactivate();
            }
        }

        public void Execute() {
            ReactiveRun.Run(_collectors, Filter, Execute, _buffer, this);
        }
    }

    public class Systems : IInitializeSystem, IExecuteSystem, ICleanupSystem, ITearDownSystem {

        readonly List<IInitializeSystem> _initializeSystems = new List<IInitializeSystem>();
        readonly List<IExecuteSystem> _executeSystems = new List<IExecuteSystem>();
        readonly List<ICleanupSystem> _cleanupSystems = new List<ICleanupSystem>();
        readonly List<ITearDownSystem> _tearDownSystems = new List<ITearDownSystem>();

        public Systems Add(ISystem system) {
            if (system is IInitializeSystem initializeSystem) {
                _initializeSystems.Add(initializeSystem);
            }
            if (system is IExecuteSystem executeSystem) {
                _executeSystems.Add(executeSystem);
            }
            if (system is ICleanupSystem cleanupSystem) {
                _cleanupSystems.Add(cleanupSystem);
            }
            if (system is ITearDownSystem tearDownSystem) {
                _tearDownSystems.Add(tearDownSystem);
            }
            return this;
        }

        public void Initialize() {
            foreach (var system in _initializeSystems) {
                system.Initialize();
            }
        }

        public void Execute() {
            foreach (var system in _executeSystems) {
                system.Execute();
            }
        }

        public void Cleanup() {
            foreach (var system in _cleanupSystems) {
                system.Cleanup();
            }
        }

        public void TearDown() {
            foreach (var system in _tearDownSystems) {
                system.TearDown();
            }
        }

        /// <summary>
        /// Entitas's Systems also offers ActivateReactiveSystems and ClearReactiveSystems, which
        /// this stub does not have.
        /// </summary>
        public void DeactivateReactiveSystems() {
            foreach (var system in _executeSystems) {
                if (system is IReactiveSystem reactiveSystem) {
                    reactiveSystem.Deactivate();
                }
                if (system is Systems systems) {
                    systems.DeactivateReactiveSystems();
                }
            }
        }
    }
}
