// Stand-in for Entitas's entity core (IComponent, IEntity, Entity, ContextInfo, IAERC/SafeAERC,
// EntitasException): an entity holds its components by index, tells its context of every change so
// groups stay up to date, and counts who retains it.
using System;
using System.Collections.Generic;

namespace Entitas {

    public interface IComponent {
    }

    public class EntitasException : Exception {

        public EntitasException(string message, string hint)
            : base(hint != null ? message + "\n" + hint : message) {
        }
    }

    public class ContextInfo {

        public readonly string name;
        public readonly string[] componentNames;

        /// <summary>
        /// componentTypes is ignored and not stored, unlike Entitas, whose ContextInfo keeps it in
        /// a componentTypes field.
        /// </summary>
        public ContextInfo(string name, string[] componentNames, Type[] componentTypes) {
            this.name = name;
            this.componentNames = componentNames;
        }
    }

    // Automatic entity reference counting: who holds on to an entity.
    public interface IAERC {
        int retainCount { get; }
        void Retain(object owner);
        void Release(object owner);
    }

    // Keeps the owners, so one owner can neither retain twice nor release what it does not hold.
    public sealed class SafeAERC : IAERC {

        readonly IEntity _entity;
        readonly HashSet<object> _owners = new HashSet<object>();

        public SafeAERC(IEntity entity) {
            _entity = entity;
        }

        public int retainCount { get { return _owners.Count; } }

        public void Retain(object owner) {
            if (!_owners.Add(owner)) {
                throw new EntitasException("Entity " + _entity + " is already retained by " + owner + "!",
                    "An owner retains an entity once.");
            }
        }

        public void Release(object owner) {
            if (!_owners.Remove(owner)) {
                throw new EntitasException("Entity " + _entity + " is not retained by " + owner + "!",
                    "An owner releases only an entity it retained.");
            }
        }
    }

    public interface IEntity {
        ContextInfo contextInfo { get; }
        bool isEnabled { get; }
        bool HasComponent(int index);
        IComponent GetComponent(int index);
        void Retain(object owner);
        void Release(object owner);
    }

    // What an entity reports to the context that made it.
    interface IEntityOwner {
        // previous == null: added; next == null: removed; both: replaced.
        void OnComponentChanged(Entity entity, int index, IComponent previous, IComponent next);
        void OnDestroy(Entity entity);
        void OnReleased(Entity entity);
    }

    /// <summary>
    /// Entitas entities raise public events such as OnComponentAdded, OnComponentReplaced and
    /// OnEntityReleased, and anyone may subscribe to them. This stub reports only to its one
    /// IEntityOwner, so no outside listener can be attached.
    /// </summary>
    public class Entity : IEntity {

        IEntityOwner _owner;
        IComponent[] _components;
        Stack<IComponent>[] _componentPools;
        IAERC _aerc;

        public ContextInfo contextInfo { get; private set; }
        public int creationIndex { get; private set; }
        public bool isEnabled { get; private set; }
        public int retainCount { get { return _aerc.retainCount; } }

        internal void Initialize(IEntityOwner owner, int creationIndex, int totalComponents,
                                 Stack<IComponent>[] componentPools, ContextInfo contextInfo, IAERC aerc) {
            _owner = owner;
            _components = new IComponent[totalComponents];
            _componentPools = componentPools;
            _aerc = aerc;
            this.contextInfo = contextInfo;
            this.creationIndex = creationIndex;
            isEnabled = true;
        }

        public bool HasComponent(int index) {
            return _components[index] != null;
        }

        public IComponent GetComponent(int index) {
            var component = _components[index];
            if (component == null) {
                throw new EntitasException("Cannot get component '" + ComponentName(index) + "' from " + this + "!",
                    "Check hasX before reading it.");
            }
            return component;
        }

        public void AddComponent(int index, IComponent component) {
            CheckEnabled("add", index);
            if (_components[index] != null) {
                throw new EntitasException("Cannot add component '" + ComponentName(index) + "' to " + this + "!",
                    "It already has one: use ReplaceX, or check hasX first.");
            }
            _components[index] = component;
            _owner.OnComponentChanged(this, index, null, component);
        }

        // Adds when absent; otherwise swaps and reports a replacement (so Added collectors fire again).
        public void ReplaceComponent(int index, IComponent component) {
            CheckEnabled("replace", index);
            var previous = _components[index];
            // Entitas adds only when the component is not null. Here a null component on an absent
            // index still goes to AddComponent, which stores null and reports a change with both
            // sides null.
            if (previous == null) {
                AddComponent(index, component);
                return;
            }
            _components[index] = component;
            _owner.OnComponentChanged(this, index, previous, component);
            if (previous != component) {
                GetComponentPool(index).Push(previous);
            }
        }

        public void RemoveComponent(int index) {
            CheckEnabled("remove", index);
            if (_components[index] == null) {
                throw new EntitasException("Cannot remove component '" + ComponentName(index) + "' from " + this + "!",
                    "It has none: check hasX first.");
            }
            TakeComponent(index);
        }

        void TakeComponent(int index) {
            var previous = _components[index];
            _components[index] = null;
            _owner.OnComponentChanged(this, index, previous, null);
            GetComponentPool(index).Push(previous);
        }

        // Components are shared per context and index: a removed or replaced one is reused.
        public Stack<IComponent> GetComponentPool(int index) {
            return _componentPools[index] ?? (_componentPools[index] = new Stack<IComponent>());
        }

        public T CreateComponent<T>(int index) where T : new() {
            var pool = GetComponentPool(index);
            return pool.Count > 0 ? (T)pool.Pop() : new T();
        }

        // Removes every component and takes the entity out of its context.
        public void Destroy() {
            CheckEnabled("destroy", -1);
            _owner.OnDestroy(this);
        }

        internal void RemoveAllComponents() {
            for (int i = 0; i < _components.Length; i++) {
                if (_components[i] != null) {
                    TakeComponent(i);
                }
            }
            isEnabled = false;
        }

        public void Retain(object owner) {
            _aerc.Retain(owner);
        }

        public void Release(object owner) {
            _aerc.Release(owner);
            if (_aerc.retainCount == 0) {
                _owner.OnReleased(this);
            }
        }

        void CheckEnabled(string action, int index) {
            if (!isEnabled) {
                throw new EntitasException("Cannot " + action + (index >= 0 ? " component '" + ComponentName(index) + "'" : "")
                    + " on " + this + "!", "The entity was destroyed.");
            }
        }

        string ComponentName(int index) {
            var names = contextInfo.componentNames;
            return names != null && index < names.Length ? names[index] : index.ToString();
        }

        public override string ToString() {
            return contextInfo.name + "Entity_" + creationIndex;
        }
    }
}
