/// <summary>
/// Adds typed accessors to Input entities for five components: two flags, Clean and Teardown, and
/// three data components, Input, InputTeardownListener and Intersection. Data components are filled
/// through CreateComponent, which draws from the per-index pool, and are then handed to
/// AddComponent or ReplaceComponent. Flags carry no data, so setting one reuses a pooled instance
/// or a single static shared instance. The listener component also has list-style helpers that add
/// or remove one listener and write the list back with a replace.
/// </summary>
public sealed class InputEntity : Entitas.Entity, ITeardownEntity {

    /// <summary>
    /// Fallback instances used by the flag setters when the pool for that index is empty. Because
    /// they hold no data, one instance can serve every entity.
    /// </summary>
    static readonly CleanComponent cleanComponent = new CleanComponent();
    static readonly TeardownComponent teardownComponent = new TeardownComponent();

    public bool isClean {
        get { return HasComponent(InputComponentsLookup.Clean); }
        set {
            // Skipping equal values makes the setter idempotent. Setting true twice does not reach
            // AddComponent again, and setting false on an entity without the flag does not reach
            // RemoveComponent.
            if (value != isClean) {
                var index = InputComponentsLookup.Clean;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : cleanComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    public InputComponent input { get { return (InputComponent)GetComponent(InputComponentsLookup.Input); } }
    public bool hasInput { get { return HasComponent(InputComponentsLookup.Input); } }

    public void AddInput(UnityEngine.Vector2 newValue) {
        var index = InputComponentsLookup.Input;
        var component = CreateComponent<InputComponent>(index);
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceInput(UnityEngine.Vector2 newValue) {
        var index = InputComponentsLookup.Input;
        // Replace always takes a fresh or pooled component instead of editing the current one, so
        // the stored value changes only through ReplaceComponent.
        var component = CreateComponent<InputComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveInput() {
        RemoveComponent(InputComponentsLookup.Input);
    }

    public InputTeardownListenerComponent inputTeardownListener { get { return (InputTeardownListenerComponent)GetComponent(InputComponentsLookup.InputTeardownListener); } }
    public bool hasInputTeardownListener { get { return HasComponent(InputComponentsLookup.InputTeardownListener); } }

    public void AddInputTeardownListener(System.Collections.Generic.List<IInputTeardownListener> newValue) {
        var index = InputComponentsLookup.InputTeardownListener;
        var component = CreateComponent<InputTeardownListenerComponent>(index);
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceInputTeardownListener(System.Collections.Generic.List<IInputTeardownListener> newValue) {
        var index = InputComponentsLookup.InputTeardownListener;
        var component = CreateComponent<InputTeardownListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveInputTeardownListener() {
        RemoveComponent(InputComponentsLookup.InputTeardownListener);
    }

    /// <summary>
    /// Appends to the existing list in place, or starts a new list on first use, then replaces the
    /// component so the change goes through ReplaceComponent. Adding the same listener twice leaves
    /// two entries.
    /// </summary>
    public void AddInputTeardownListener(IInputTeardownListener value) {
        var listeners = hasInputTeardownListener
            ? inputTeardownListener.value
            : new System.Collections.Generic.List<IInputTeardownListener>();
        listeners.Add(value);
        ReplaceInputTeardownListener(listeners);
    }

    /// <summary>
    /// Requires the listener component to be present, and List.Remove drops only the first matching
    /// entry. With [a, b], removing b writes back [a]. Removing a next empties the list and removes
    /// the component, unless removeComponentWhenEmpty is false, in which case the empty list is
    /// kept.
    /// </summary>
    public void RemoveInputTeardownListener(IInputTeardownListener value, bool removeComponentWhenEmpty = true) {
        var listeners = inputTeardownListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveInputTeardownListener();
        } else {
            ReplaceInputTeardownListener(listeners);
        }
    }

    public IntersectionComponent intersection { get { return (IntersectionComponent)GetComponent(InputComponentsLookup.Intersection); } }
    public bool hasIntersection { get { return HasComponent(InputComponentsLookup.Intersection); } }

    public void AddIntersection(System.Collections.Generic.List<iSlash.IntersectionPoint> newIntList, iSlash.IntersectionPoint newLastPoint) {
        var index = InputComponentsLookup.Intersection;
        var component = CreateComponent<IntersectionComponent>(index);
        component.IntList = newIntList;
        component.LastPoint = newLastPoint;
        AddComponent(index, component);
    }

    public void ReplaceIntersection(System.Collections.Generic.List<iSlash.IntersectionPoint> newIntList, iSlash.IntersectionPoint newLastPoint) {
        var index = InputComponentsLookup.Intersection;
        var component = CreateComponent<IntersectionComponent>(index);
        component.IntList = newIntList;
        component.LastPoint = newLastPoint;
        ReplaceComponent(index, component);
    }

    public void RemoveIntersection() {
        RemoveComponent(InputComponentsLookup.Intersection);
    }

    public bool isTeardown {
        get { return HasComponent(InputComponentsLookup.Teardown); }
        set {
            if (value != isTeardown) {
                var index = InputComponentsLookup.Teardown;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : teardownComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}
