// The Game context's entity: of the component API for the 52 components of GameComponentsLookup, the
// members that the I*Entity interfaces below require or that src/ and host/ call,
// written in the form Entitas.CodeGeneration gives RenderEntity and GameInfoEntity.
public sealed class GameEntity : Entitas.Entity, IAssetEntity, IColorEntity, IDestroyFrameEntity, IDestroyedEntity, IEffectStatusEntity, IPositionEntity, ITeardownEntity, IViewEntity {

    /// <summary>
    /// Reads the Asset slot through its index in GameComponentsLookup and casts the result.
    /// Entitas's GetComponent throws when the slot is empty, so callers test hasAsset first when
    /// the component may be absent.
    /// </summary>
    public AssetComponent asset { get { return (AssetComponent)GetComponent(GameComponentsLookup.Asset); } }
    public bool hasAsset { get { return HasComponent(GameComponentsLookup.Asset); } }

    /// <summary>
    /// CreateComponent can hand back a pooled AssetComponent that still holds an earlier name, so
    /// the field is written before AddComponent. AddComponent throws if the entity already has an
    /// Asset; use ReplaceAsset for a later change.
    /// </summary>
    public void AddAsset(string newAssetName) {
        var index = GameComponentsLookup.Asset;
        var component = CreateComponent<AssetComponent>(index);
        component.AssetName = newAssetName;
        AddComponent(index, component);
    }

    /// <summary>
    /// Works on both an empty and a filled slot. ReplaceComponent adds the component when it is
    /// absent and otherwise swaps in the new instance. The replace event fires even when the name
    /// is the same as before.
    /// </summary>
    public void ReplaceAsset(string newAssetName) {
        var index = GameComponentsLookup.Asset;
        var component = CreateComponent<AssetComponent>(index);
        component.AssetName = newAssetName;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Entitas throws when the entity has no Asset, so guard with hasAsset when presence is unsure.
    /// </summary>
    public void RemoveAsset() {
        RemoveComponent(GameComponentsLookup.Asset);
    }

    /// <summary>
    /// Editing fields on the returned component changes the data but raises no Entitas event.
    /// Observers of Color learn of a change only through ReplaceColor.
    /// </summary>
    public ColorComponent color { get { return (ColorComponent)GetComponent(GameComponentsLookup.Color); } }
    public bool hasColor { get { return HasComponent(GameComponentsLookup.Color); } }

    /// <summary>
    /// UnityEngine.Color is a struct, so the component keeps its own copy of the value passed.
    /// </summary>
    public void AddColor(UnityEngine.Color newColor) {
        var index = GameComponentsLookup.Color;
        var component = CreateComponent<ColorComponent>(index);
        component.Color = newColor;
        AddComponent(index, component);
    }

    /// <summary>
    /// This is the path that notifies reactive systems of a new color. It succeeds whether or not a
    /// Color is attached yet.
    /// </summary>
    public void ReplaceColor(UnityEngine.Color newColor) {
        var index = GameComponentsLookup.Color;
        var component = CreateComponent<ColorComponent>(index);
        component.Color = newColor;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no Color is attached.
    /// </summary>
    public void RemoveColor() {
        RemoveComponent(GameComponentsLookup.Color);
    }

    /// <summary>
    /// The getter throws when the entity has no CutInfo; check hasCutInfo before reading it.
    /// </summary>
    public CutInfoComponent cutInfo { get { return (CutInfoComponent)GetComponent(GameComponentsLookup.CutInfo); } }
    public bool hasCutInfo { get { return HasComponent(GameComponentsLookup.CutInfo); } }

    /// <summary>
    /// ReplaceComponent adds when the slot is empty, so this method also attaches the first
    /// CutInfo. Both ShapePoint arrays are kept by reference, not copied. A caller that edits them
    /// afterwards changes the attached data without a replace event.
    /// </summary>
    public void ReplaceCutInfo(iSlash.ShapePoint[] newShapePoints1, iSlash.ShapePoint[] newShapePoints2, UnityEngine.Vector2 newPoint1, UnityEngine.Vector2 newPoint2, bool newUsingFirstShape, bool newFirstShapeIsToTheRightOfCut, float newCutInterval) {
        var index = GameComponentsLookup.CutInfo;
        var component = CreateComponent<CutInfoComponent>(index);
        component.shapePoints1 = newShapePoints1;
        component.shapePoints2 = newShapePoints2;
        component.point1 = newPoint1;
        component.point2 = newPoint2;
        component.usingFirstShape = newUsingFirstShape;
        component.firstShapeIsToTheRightOfCut = newFirstShapeIsToTheRightOfCut;
        component.cutInterval = newCutInterval;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Holds the List of ICutInfoListener objects for this entity. The add and remove helpers below
    /// reuse one List instance across replacements rather than building a new one.
    /// </summary>
    public CutInfoListenerComponent cutInfoListener { get { return (CutInfoListenerComponent)GetComponent(GameComponentsLookup.CutInfoListener); } }
    public bool hasCutInfoListener { get { return HasComponent(GameComponentsLookup.CutInfoListener); } }

    /// <summary>
    /// Stores newValue as given. Passing the list currently attached re-fires the replace event
    /// without changing its contents.
    /// </summary>
    public void ReplaceCutInfoListener(System.Collections.Generic.List<ICutInfoListener> newValue) {
        var index = GameComponentsLookup.CutInfoListener;
        var component = CreateComponent<CutInfoListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// This overload without arguments drops the whole component and every listener in it. It
    /// differs from the overload below that removes a single listener.
    /// </summary>
    public void RemoveCutInfoListener() {
        RemoveComponent(GameComponentsLookup.CutInfoListener);
    }

    /// <summary>
    /// When a list is already attached, the new listener is added to that same List in place. The
    /// Replace call then publishes the change, so old and new component share one List. List.Add
    /// allows duplicates, so registering the same listener twice leaves two entries.
    /// </summary>
    public void AddCutInfoListener(ICutInfoListener value) {
        var listeners = hasCutInfoListener
            ? cutInfoListener.value
            : new System.Collections.Generic.List<ICutInfoListener>();
        listeners.Add(value);
        ReplaceCutInfoListener(listeners);
    }

    /// <summary>
    /// Reads cutInfoListener without a presence check, so it throws on an entity that has no
    /// CutInfoListener. List.Remove drops only the first match and does nothing if the listener is
    /// not there. Example: one listener, removed, gives Count 0, so the component is removed. With
    /// removeComponentWhenEmpty false, an empty list stays attached through a replace.
    /// </summary>
    public void RemoveCutInfoListener(ICutInfoListener value, bool removeComponentWhenEmpty = true) {
        var listeners = cutInfoListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveCutInfoListener();
        } else {
            ReplaceCutInfoListener(listeners);
        }
    }

    /// <summary>
    /// Reading this getter on an entity without DardToBamboo throws. Check with
    /// HasComponent(GameComponentsLookup.DardToBamboo) when presence is unsure.
    /// </summary>
    public DardToBambooComponent dardToBamboo { get { return (DardToBambooComponent)GetComponent(GameComponentsLookup.DardToBamboo); } }
    /// <summary>
    /// Add-only in this class. A second call on the same entity throws, because AddComponent
    /// refuses a slot that is already filled.
    /// </summary>
    public void AddDardToBamboo(int newToDartID) {
        var index = GameComponentsLookup.DardToBamboo;
        var component = CreateComponent<DardToBambooComponent>(index);
        component.ToDartID = newToDartID;
        AddComponent(index, component);
    }

    /// <summary>
    /// DartColor carries a color and an interval time that always travel together.
    /// </summary>
    public DartColorComponent dartColor { get { return (DartColorComponent)GetComponent(GameComponentsLookup.DartColor); } }
    public bool hasDartColor { get { return HasComponent(GameComponentsLookup.DartColor); } }

    /// <summary>
    /// Both fields are written on every call because the pooled instance may hold values from an
    /// earlier use. To change only one of them, pass the other from dartColor.
    /// </summary>
    public void ReplaceDartColor(UnityEngine.Color newColor, float newIntervalTime) {
        var index = GameComponentsLookup.DartColor;
        var component = CreateComponent<DartColorComponent>(index);
        component.Color = newColor;
        component.IntervalTime = newIntervalTime;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// The listener list for DartColor changes. It is handled exactly like the CutInfo listener
    /// list.
    /// </summary>
    public DartColorListenerComponent dartColorListener { get { return (DartColorListenerComponent)GetComponent(GameComponentsLookup.DartColorListener); } }
    public bool hasDartColorListener { get { return HasComponent(GameComponentsLookup.DartColorListener); } }

    /// <summary>
    /// Installs newValue as the attached list. Adds the component if absent and raises a replace
    /// event otherwise.
    /// </summary>
    public void ReplaceDartColorListener(System.Collections.Generic.List<IDartColorListener> newValue) {
        var index = GameComponentsLookup.DartColorListener;
        var component = CreateComponent<DartColorListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes the component and with it every registered IDartColorListener.
    /// </summary>
    public void RemoveDartColorListener() {
        RemoveComponent(GameComponentsLookup.DartColorListener);
    }

    /// <summary>
    /// The first registration on an entity creates the List and attaches the component. Later ones
    /// extend the same List in place before replacing.
    /// </summary>
    public void AddDartColorListener(IDartColorListener value) {
        var listeners = hasDartColorListener
            ? dartColorListener.value
            : new System.Collections.Generic.List<IDartColorListener>();
        listeners.Add(value);
        ReplaceDartColorListener(listeners);
    }

    /// <summary>
    /// Throws when no DartColorListener component exists. When the last listener goes and
    /// removeComponentWhenEmpty is true, the component is removed instead of replaced.
    /// </summary>
    public void RemoveDartColorListener(IDartColorListener value, bool removeComponentWhenEmpty = true) {
        var listeners = dartColorListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveDartColorListener();
        } else {
            ReplaceDartColorListener(listeners);
        }
    }

    /// <summary>
    /// Read only after DartDoom has been added; the getter throws otherwise.
    /// </summary>
    public DartDoomComponent dartDoom { get { return (DartDoomComponent)GetComponent(GameComponentsLookup.DartDoom); } }
    /// <summary>
    /// ElapsedExplodeTime comes from the caller rather than being reset here. A fresh countdown
    /// therefore needs the caller to pass the starting elapsed value explicitly. Add-only, so a
    /// second call on the same entity throws.
    /// </summary>
    public void AddDartDoom(float newExplodeTime, float newElapsedExplodeTime, DoomDartStatus newStatus) {
        var index = GameComponentsLookup.DartDoom;
        var component = CreateComponent<DartDoomComponent>(index);
        component.ExplodeTime = newExplodeTime;
        component.ElapsedExplodeTime = newElapsedExplodeTime;
        component.Status = newStatus;
        AddComponent(index, component);
    }

    /// <summary>
    /// Holds a mother ID and a distance for a child dart. The getter throws when the component is
    /// absent.
    /// </summary>
    public DartDragonChildComponent dartDragonChild { get { return (DartDragonChildComponent)GetComponent(GameComponentsLookup.DartDragonChild); } }
    /// <summary>
    /// MotherComponentID is a plain int. Nothing here looks up or checks the entity it names.
    /// </summary>
    public void AddDartDragonChild(int newMotherComponentID, float newDistance) {
        var index = GameComponentsLookup.DartDragonChild;
        var component = CreateComponent<DartDragonChildComponent>(index);
        component.MotherComponentID = newMotherComponentID;
        component.Distance = newDistance;
        AddComponent(index, component);
    }

    /// <summary>
    /// DartEffect carries a single effect node name string.
    /// </summary>
    public DartEffectComponent dartEffect { get { return (DartEffectComponent)GetComponent(GameComponentsLookup.DartEffect); } }
    public bool hasDartEffect { get { return HasComponent(GameComponentsLookup.DartEffect); } }

    /// <summary>
    /// The name is stored exactly as passed, null or empty included. Attaches the component if
    /// absent.
    /// </summary>
    public void ReplaceDartEffect(string newEffectNodeName) {
        var index = GameComponentsLookup.DartEffect;
        var component = CreateComponent<DartEffectComponent>(index);
        component.EffectNodeName = newEffectNodeName;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Listener list for DartEffect changes, managed like the other listener lists on this entity.
    /// </summary>
    public DartEffectListenerComponent dartEffectListener { get { return (DartEffectListenerComponent)GetComponent(GameComponentsLookup.DartEffectListener); } }
    public bool hasDartEffectListener { get { return HasComponent(GameComponentsLookup.DartEffectListener); } }

    /// <summary>
    /// Stores the given List by reference as the attached listener collection.
    /// </summary>
    public void ReplaceDartEffectListener(System.Collections.Generic.List<IDartEffectListener> newValue) {
        var index = GameComponentsLookup.DartEffectListener;
        var component = CreateComponent<DartEffectListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Drops the component together with all IDartEffectListener entries.
    /// </summary>
    public void RemoveDartEffectListener() {
        RemoveComponent(GameComponentsLookup.DartEffectListener);
    }

    /// <summary>
    /// Mutates the current List when one is attached, so the previous and new component objects see
    /// the same listeners.
    /// </summary>
    public void AddDartEffectListener(IDartEffectListener value) {
        var listeners = hasDartEffectListener
            ? dartEffectListener.value
            : new System.Collections.Generic.List<IDartEffectListener>();
        listeners.Add(value);
        ReplaceDartEffectListener(listeners);
    }

    /// <summary>
    /// Reads dartEffectListener directly, so an entity without the component makes this throw.
    /// Removing a listener that was never added still triggers the replace or remove step that
    /// follows.
    /// </summary>
    public void RemoveDartEffectListener(IDartEffectListener value, bool removeComponentWhenEmpty = true) {
        var listeners = dartEffectListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveDartEffectListener();
        } else {
            ReplaceDartEffectListener(listeners);
        }
    }

    /// <summary>
    /// Child-side data of a fission dart: its speed and the ID of the mother it belongs to.
    /// </summary>
    public DartFissionChildComponent dartFissionChild { get { return (DartFissionChildComponent)GetComponent(GameComponentsLookup.DartFissionChild); } }
    /// <summary>
    /// Add-only here; adding a second DartFissionChild to the same entity throws.
    /// </summary>
    public void AddDartFissionChild(float newFissionSpeed, int newMotherComponentID) {
        var index = GameComponentsLookup.DartFissionChild;
        var component = CreateComponent<DartFissionChildComponent>(index);
        component.FissionSpeed = newFissionSpeed;
        component.MotherComponentID = newMotherComponentID;
        AddComponent(index, component);
    }

    /// <summary>
    /// Parent-side fission state. It is read only after AddDartFission has attached it.
    /// </summary>
    public DartFissionComponent dartFission { get { return (DartFissionComponent)GetComponent(GameComponentsLookup.DartFission); } }
    /// <summary>
    /// All nine fields are set in one call; there is no replace variant in this class. The
    /// FissionChildComponentIDs array is kept by reference, so later edits to it show up on the
    /// component without an event.
    /// </summary>
    public void AddDartFission(float newCalcTime, float newFissionTime, float newRecoveryTime, int newFissionChildCount, int newRecoveryChildCount, float newFissionIntervalTime, float newRecoveryIntervalTime, int[] newFissionChildComponentIDs, FissionDartStatus newStatus) {
        var index = GameComponentsLookup.DartFission;
        var component = CreateComponent<DartFissionComponent>(index);
        component.CalcTime = newCalcTime;
        component.FissionTime = newFissionTime;
        component.RecoveryTime = newRecoveryTime;
        component.FissionChildCount = newFissionChildCount;
        component.RecoveryChildCount = newRecoveryChildCount;
        component.FissionIntervalTime = newFissionIntervalTime;
        component.RecoveryIntervalTime = newRecoveryIntervalTime;
        component.FissionChildComponentIDs = newFissionChildComponentIDs;
        component.Status = newStatus;
        AddComponent(index, component);
    }

    /// <summary>
    /// Presence test for DartFissionRecovery; its data is not exposed as a property in this class.
    /// </summary>
    public bool hasDartFissionRecovery { get { return HasComponent(GameComponentsLookup.DartFissionRecovery); } }

    /// <summary>
    /// Attaches a recovery marker carrying one int ComponentID. A second add on the same entity
    /// throws.
    /// </summary>
    public void AddDartFissionRecovery(int newComponentID) {
        var index = GameComponentsLookup.DartFissionRecovery;
        var component = CreateComponent<DartFissionRecoveryComponent>(index);
        component.ComponentID = newComponentID;
        AddComponent(index, component);
    }

    /// <summary>
    /// Fallback instance for the DartIgnoreObstacle flag when the component pool is empty. Being
    /// static, the same object can sit on many entities at once, so the component must hold no
    /// per-entity data.
    /// </summary>
    static readonly DartIgnoreObstacleComponent dartIgnoreObstacleComponent = new DartIgnoreObstacleComponent();

    /// <summary>
    /// Exposes the flag component as a bool. Reading tests presence; setting true attaches it and
    /// false detaches it.
    /// </summary>
    public bool isDartIgnoreObstacle {
        get { return HasComponent(GameComponentsLookup.DartIgnoreObstacle); }
        set {
            // Returning early on an unchanged value makes repeated sets harmless. Without it a
            // second true would call AddComponent on a filled slot and throw, and a second false
            // would try to remove an absent component.
            if (value != isDartIgnoreObstacle) {
                var index = GameComponentsLookup.DartIgnoreObstacle;
                if (value) {
                    // A pooled instance is preferred over the shared static one.
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : dartIgnoreObstacleComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// DartInfo bundles the table ID, speed, radius and hierarchy of a dart.
    /// </summary>
    public DartInfoComponent dartInfo { get { return (DartInfoComponent)GetComponent(GameComponentsLookup.DartInfo); } }
    public bool hasDartInfo { get { return HasComponent(GameComponentsLookup.DartInfo); } }

    /// <summary>
    /// Add throws if DartInfo is already present; ReplaceDartInfo handles later updates.
    /// </summary>
    public void AddDartInfo(int newTableID, float newSpeed, float newRadius, int newHierarchy) {
        var index = GameComponentsLookup.DartInfo;
        var component = CreateComponent<DartInfoComponent>(index);
        component.TableID = newTableID;
        component.Speed = newSpeed;
        component.Radius = newRadius;
        component.Hierarchy = newHierarchy;
        AddComponent(index, component);
    }

    /// <summary>
    /// Every field is rewritten. To change the speed alone, pass TableID, Radius and Hierarchy back
    /// in from dartInfo.
    /// </summary>
    public void ReplaceDartInfo(int newTableID, float newSpeed, float newRadius, int newHierarchy) {
        var index = GameComponentsLookup.DartInfo;
        var component = CreateComponent<DartInfoComponent>(index);
        component.TableID = newTableID;
        component.Speed = newSpeed;
        component.Radius = newRadius;
        component.Hierarchy = newHierarchy;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Shared fallback for the DartMove flag, with the same one-instance-on-many-entities rule as
    /// the other flag fallbacks.
    /// </summary>
    static readonly DartMoveComponent dartMoveComponent = new DartMoveComponent();

    /// <summary>
    /// Presence of DartMove is the whole state. Setting the same value twice does nothing because
    /// of the equality check below.
    /// </summary>
    public bool isDartMove {
        get { return HasComponent(GameComponentsLookup.DartMove); }
        set {
            if (value != isDartMove) {
                var index = GameComponentsLookup.DartMove;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : dartMoveComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// DartSlash presence and its CanSlash value are separate. An entity can carry the component
    /// with CanSlash false.
    /// </summary>
    public DartSlashComponent dartSlash { get { return (DartSlashComponent)GetComponent(GameComponentsLookup.DartSlash); } }
    public bool hasDartSlash { get { return HasComponent(GameComponentsLookup.DartSlash); } }

    /// <summary>
    /// Add-only, so the CanSlash value chosen here cannot be switched through this class. Re-adding
    /// throws.
    /// </summary>
    public void AddDartSlash(bool newCanSlash) {
        var index = GameComponentsLookup.DartSlash;
        var component = CreateComponent<DartSlashComponent>(index);
        component.CanSlash = newCanSlash;
        AddComponent(index, component);
    }

    /// <summary>
    /// Destroyed stores a DestroyType describing how the entity was destroyed.
    /// </summary>
    public DestroyedComponent destroyed { get { return (DestroyedComponent)GetComponent(GameComponentsLookup.Destroyed); } }
    public bool hasDestroyed { get { return HasComponent(GameComponentsLookup.Destroyed); } }

    /// <summary>
    /// Throws if the entity already carries Destroyed. Marking twice goes through ReplaceDestroyed
    /// instead.
    /// </summary>
    public void AddDestroyed(DestroyType newType) {
        var index = GameComponentsLookup.Destroyed;
        var component = CreateComponent<DestroyedComponent>(index);
        component.Type = newType;
        AddComponent(index, component);
    }

    /// <summary>
    /// Switches the DestroyType, or attaches Destroyed if absent, and raises the matching event.
    /// </summary>
    public void ReplaceDestroyed(DestroyType newType) {
        var index = GameComponentsLookup.Destroyed;
        var component = CreateComponent<DestroyedComponent>(index);
        component.Type = newType;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when Destroyed is not attached.
    /// </summary>
    public void RemoveDestroyed() {
        RemoveComponent(GameComponentsLookup.Destroyed);
    }

    /// <summary>
    /// DestroyFrame holds one int frame value.
    /// </summary>
    public DestroyFrameComponent destroyFrame { get { return (DestroyFrameComponent)GetComponent(GameComponentsLookup.DestroyFrame); } }
    public bool hasDestroyFrame { get { return HasComponent(GameComponentsLookup.DestroyFrame); } }

    /// <summary>
    /// Add throws on a second call; use ReplaceDestroyFrame to move the frame.
    /// </summary>
    public void AddDestroyFrame(int newFrame) {
        var index = GameComponentsLookup.DestroyFrame;
        var component = CreateComponent<DestroyFrameComponent>(index);
        component.Frame = newFrame;
        AddComponent(index, component);
    }

    /// <summary>
    /// Rewrites the frame and notifies observers even when the number is unchanged.
    /// </summary>
    public void ReplaceDestroyFrame(int newFrame) {
        var index = GameComponentsLookup.DestroyFrame;
        var component = CreateComponent<DestroyFrameComponent>(index);
        component.Frame = newFrame;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when DestroyFrame is absent.
    /// </summary>
    public void RemoveDestroyFrame() {
        RemoveComponent(GameComponentsLookup.DestroyFrame);
    }

    /// <summary>
    /// EffectStatus presence and its Status bool are separate. An entity may have the component
    /// with Status false.
    /// </summary>
    public EffectStatusComponent effectStatus { get { return (EffectStatusComponent)GetComponent(GameComponentsLookup.EffectStatus); } }
    public bool hasEffectStatus { get { return HasComponent(GameComponentsLookup.EffectStatus); } }

    /// <summary>
    /// First attachment only; a second AddEffectStatus on the same entity throws.
    /// </summary>
    public void AddEffectStatus(bool newStatus) {
        var index = GameComponentsLookup.EffectStatus;
        var component = CreateComponent<EffectStatusComponent>(index);
        component.Status = newStatus;
        AddComponent(index, component);
    }

    /// <summary>
    /// Toggling Status goes through here so that EffectStatus observers get a replace event.
    /// </summary>
    public void ReplaceEffectStatus(bool newStatus) {
        var index = GameComponentsLookup.EffectStatus;
        var component = CreateComponent<EffectStatusComponent>(index);
        component.Status = newStatus;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when EffectStatus is absent.
    /// </summary>
    public void RemoveEffectStatus() {
        RemoveComponent(GameComponentsLookup.EffectStatus);
    }

    /// <summary>
    /// Electric links two pods by their int IDs.
    /// </summary>
    public ElectricComponent electric { get { return (ElectricComponent)GetComponent(GameComponentsLookup.Electric); } }
    public bool hasElectric { get { return HasComponent(GameComponentsLookup.Electric); } }

    /// <summary>
    /// The two IDs are stored as given. Nothing here checks that they differ or that the pods
    /// exist.
    /// </summary>
    public void AddElectric(int newPodComponentID1, int newPodComponentID2) {
        var index = GameComponentsLookup.Electric;
        var component = CreateComponent<ElectricComponent>(index);
        component.PodComponentID1 = newPodComponentID1;
        component.PodComponentID2 = newPodComponentID2;
        AddComponent(index, component);
    }

    /// <summary>
    /// ElectricPod carries one float radius.
    /// </summary>
    public ElectricPodComponent electricPod { get { return (ElectricPodComponent)GetComponent(GameComponentsLookup.ElectricPod); } }
    public bool hasElectricPod { get { return HasComponent(GameComponentsLookup.ElectricPod); } }

    /// <summary>
    /// Add-only; a second ElectricPod on the same entity throws.
    /// </summary>
    public void AddElectricPod(float newRadius) {
        var index = GameComponentsLookup.ElectricPod;
        var component = CreateComponent<ElectricPodComponent>(index);
        component.radius = newRadius;
        AddComponent(index, component);
    }

    /// <summary>
    /// Read access to the GameColorListener list. It throws when the component is absent, like the
    /// other getters.
    /// </summary>
    public GameColorListenerComponent gameColorListener { get { return (GameColorListenerComponent)GetComponent(GameComponentsLookup.GameColorListener); } }
    public bool hasGameColorListener { get { return HasComponent(GameComponentsLookup.GameColorListener); } }

    /// <summary>
    /// Listener list for Destroyed changes on this entity.
    /// </summary>
    public GameDestroyedListenerComponent gameDestroyedListener { get { return (GameDestroyedListenerComponent)GetComponent(GameComponentsLookup.GameDestroyedListener); } }
    public bool hasGameDestroyedListener { get { return HasComponent(GameComponentsLookup.GameDestroyedListener); } }

    /// <summary>
    /// Installs the given List as the attached listener set.
    /// </summary>
    public void ReplaceGameDestroyedListener(System.Collections.Generic.List<IGameDestroyedListener> newValue) {
        var index = GameComponentsLookup.GameDestroyedListener;
        var component = CreateComponent<GameDestroyedListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes every IGameDestroyedListener by dropping the component.
    /// </summary>
    public void RemoveGameDestroyedListener() {
        RemoveComponent(GameComponentsLookup.GameDestroyedListener);
    }

    /// <summary>
    /// Adds to the existing List in place when there is one, then replaces so the change is
    /// published.
    /// </summary>
    public void AddGameDestroyedListener(IGameDestroyedListener value) {
        var listeners = hasGameDestroyedListener
            ? gameDestroyedListener.value
            : new System.Collections.Generic.List<IGameDestroyedListener>();
        listeners.Add(value);
        ReplaceGameDestroyedListener(listeners);
    }

    /// <summary>
    /// Throws without a GameDestroyedListener component. With removeComponentWhenEmpty true,
    /// removing the last entry detaches the component.
    /// </summary>
    public void RemoveGameDestroyedListener(IGameDestroyedListener value, bool removeComponentWhenEmpty = true) {
        var listeners = gameDestroyedListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveGameDestroyedListener();
        } else {
            ReplaceGameDestroyedListener(listeners);
        }
    }

    /// <summary>
    /// Listener list for EffectStatus changes.
    /// </summary>
    public GameEffectStatusListenerComponent gameEffectStatusListener { get { return (GameEffectStatusListenerComponent)GetComponent(GameComponentsLookup.GameEffectStatusListener); } }
    public bool hasGameEffectStatusListener { get { return HasComponent(GameComponentsLookup.GameEffectStatusListener); } }

    /// <summary>
    /// Stores newValue by reference as the attached listeners.
    /// </summary>
    public void ReplaceGameEffectStatusListener(System.Collections.Generic.List<IGameEffectStatusListener> newValue) {
        var index = GameComponentsLookup.GameEffectStatusListener;
        var component = CreateComponent<GameEffectStatusListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Drops the component and all IGameEffectStatusListener entries.
    /// </summary>
    public void RemoveGameEffectStatusListener() {
        RemoveComponent(GameComponentsLookup.GameEffectStatusListener);
    }

    /// <summary>
    /// The first call creates the List; later calls extend it in place.
    /// </summary>
    public void AddGameEffectStatusListener(IGameEffectStatusListener value) {
        var listeners = hasGameEffectStatusListener
            ? gameEffectStatusListener.value
            : new System.Collections.Generic.List<IGameEffectStatusListener>();
        listeners.Add(value);
        ReplaceGameEffectStatusListener(listeners);
    }

    /// <summary>
    /// Reads the component unguarded, so it throws when absent. Only the first matching entry is
    /// removed.
    /// </summary>
    public void RemoveGameEffectStatusListener(IGameEffectStatusListener value, bool removeComponentWhenEmpty = true) {
        var listeners = gameEffectStatusListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveGameEffectStatusListener();
        } else {
            ReplaceGameEffectStatusListener(listeners);
        }
    }

    /// <summary>
    /// Listener list for Position changes, managed like the other listener lists.
    /// </summary>
    public GamePositionListenerComponent gamePositionListener { get { return (GamePositionListenerComponent)GetComponent(GameComponentsLookup.GamePositionListener); } }
    public bool hasGamePositionListener { get { return HasComponent(GameComponentsLookup.GamePositionListener); } }

    /// <summary>
    /// Attaches or replaces the list, raising a replace event when one was present.
    /// </summary>
    public void ReplaceGamePositionListener(System.Collections.Generic.List<IGamePositionListener> newValue) {
        var index = GameComponentsLookup.GamePositionListener;
        var component = CreateComponent<GamePositionListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes all IGamePositionListener entries at once.
    /// </summary>
    public void RemoveGamePositionListener() {
        RemoveComponent(GameComponentsLookup.GamePositionListener);
    }

    /// <summary>
    /// Duplicate registration is possible, since List.Add does not check for existing entries.
    /// </summary>
    public void AddGamePositionListener(IGamePositionListener value) {
        var listeners = hasGamePositionListener
            ? gamePositionListener.value
            : new System.Collections.Generic.List<IGamePositionListener>();
        listeners.Add(value);
        ReplaceGamePositionListener(listeners);
    }

    /// <summary>
    /// When the list empties and removeComponentWhenEmpty is true, the component is removed rather
    /// than replaced with an empty list.
    /// </summary>
    public void RemoveGamePositionListener(IGamePositionListener value, bool removeComponentWhenEmpty = true) {
        var listeners = gamePositionListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveGamePositionListener();
        } else {
            ReplaceGamePositionListener(listeners);
        }
    }

    /// <summary>
    /// Listener list for the Teardown flag.
    /// </summary>
    public GameTeardownListenerComponent gameTeardownListener { get { return (GameTeardownListenerComponent)GetComponent(GameComponentsLookup.GameTeardownListener); } }
    public bool hasGameTeardownListener { get { return HasComponent(GameComponentsLookup.GameTeardownListener); } }

    /// <summary>
    /// Stores the given List as the attached listener collection.
    /// </summary>
    public void ReplaceGameTeardownListener(System.Collections.Generic.List<IGameTeardownListener> newValue) {
        var index = GameComponentsLookup.GameTeardownListener;
        var component = CreateComponent<GameTeardownListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes every IGameTeardownListener by dropping the component.
    /// </summary>
    public void RemoveGameTeardownListener() {
        RemoveComponent(GameComponentsLookup.GameTeardownListener);
    }

    /// <summary>
    /// Reuses the attached List in place, then replaces so the addition is published.
    /// </summary>
    public void AddGameTeardownListener(IGameTeardownListener value) {
        var listeners = hasGameTeardownListener
            ? gameTeardownListener.value
            : new System.Collections.Generic.List<IGameTeardownListener>();
        listeners.Add(value);
        ReplaceGameTeardownListener(listeners);
    }

    /// <summary>
    /// Throws when GameTeardownListener is absent. Passing false keeps an empty list attached after
    /// the last removal.
    /// </summary>
    public void RemoveGameTeardownListener(IGameTeardownListener value, bool removeComponentWhenEmpty = true) {
        var listeners = gameTeardownListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveGameTeardownListener();
        } else {
            ReplaceGameTeardownListener(listeners);
        }
    }

    /// <summary>
    /// IDComponent holds the entity's int ID. The getter throws when none is attached.
    /// </summary>
    public IDComponent iD { get { return (IDComponent)GetComponent(GameComponentsLookup.ID); } }
    /// <summary>
    /// Only an add exists for ID in this class, so a second AddID on the same entity throws.
    /// </summary>
    public void AddID(int newID) {
        var index = GameComponentsLookup.ID;
        var component = CreateComponent<IDComponent>(index);
        component.ID = newID;
        AddComponent(index, component);
    }

    /// <summary>
    /// Shared fallback for the IgnoreObstruct flag, attached when the pool is empty.
    /// </summary>
    static readonly IgnoreObstructComponent ignoreObstructComponent = new IgnoreObstructComponent();

    /// <summary>
    /// Bool view of the IgnoreObstruct flag. Setting it to its current value is a no-op.
    /// </summary>
    public bool isIgnoreObstruct {
        get { return HasComponent(GameComponentsLookup.IgnoreObstruct); }
        set {
            if (value != isIgnoreObstruct) {
                var index = GameComponentsLookup.IgnoreObstruct;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : ignoreObstructComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// ItemBonus holds a table ID and the starting position of a bonus item.
    /// </summary>
    public ItemBonusComponent itemBonus { get { return (ItemBonusComponent)GetComponent(GameComponentsLookup.ItemBonus); } }
    /// <summary>
    /// InitPosition is a Vector2 struct, so the component keeps its own copy. Add-only; re-adding
    /// throws.
    /// </summary>
    public void AddItemBonus(int newTableID, UnityEngine.Vector2 newInitPosition) {
        var index = GameComponentsLookup.ItemBonus;
        var component = CreateComponent<ItemBonusComponent>(index);
        component.TableID = newTableID;
        component.InitPosition = newInitPosition;
        AddComponent(index, component);
    }

    /// <summary>
    /// ItemInfo keys the item by a string ID, unlike the int IDComponent.
    /// </summary>
    public ItemInfoComponent itemInfo { get { return (ItemInfoComponent)GetComponent(GameComponentsLookup.ItemInfo); } }
    /// <summary>
    /// Info is stored by reference as passed. Add-only, so a second call on the same entity throws.
    /// </summary>
    public void AddItemInfo(string newID, ItemInfo newInfo) {
        var index = GameComponentsLookup.ItemInfo;
        var component = CreateComponent<ItemInfoComponent>(index);
        component.ID = newID;
        component.Info = newInfo;
        AddComponent(index, component);
    }

    /// <summary>
    /// Shared fallback instance for the ItemPowerBlade flag.
    /// </summary>
    static readonly ItemPowerBladeComponent itemPowerBladeComponent = new ItemPowerBladeComponent();

    /// <summary>
    /// Bool view of the ItemPowerBlade flag. Only real changes reach AddComponent or
    /// RemoveComponent.
    /// </summary>
    public bool isItemPowerBlade {
        get { return HasComponent(GameComponentsLookup.ItemPowerBlade); }
        set {
            if (value != isItemPowerBlade) {
                var index = GameComponentsLookup.ItemPowerBlade;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : itemPowerBladeComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Holds the BaseController reference for this entity.
    /// </summary>
    public MainContrllerComponent mainContrller { get { return (MainContrllerComponent)GetComponent(GameComponentsLookup.MainContrller); } }
    /// <summary>
    /// Throws if a MainContrller is already attached; swap controllers with ReplaceMainContrller.
    /// </summary>
    public void AddMainContrller(BaseController newController) {
        var index = GameComponentsLookup.MainContrller;
        var component = CreateComponent<MainContrllerComponent>(index);
        component.Controller = newController;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replaces the controller reference, or attaches it if none is present, and raises the replace
    /// event.
    /// </summary>
    public void ReplaceMainContrller(BaseController newController) {
        var index = GameComponentsLookup.MainContrller;
        var component = CreateComponent<MainContrllerComponent>(index);
        component.Controller = newController;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Shared fallback for the MainInfo flag.
    /// </summary>
    static readonly MainInfoComponent mainInfoComponent = new MainInfoComponent();

    /// <summary>
    /// Bool view of the MainInfo flag, guarded against repeated sets.
    /// </summary>
    public bool isMainInfo {
        get { return HasComponent(GameComponentsLookup.MainInfo); }
        set {
            if (value != isMainInfo) {
                var index = GameComponentsLookup.MainInfo;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : mainInfoComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// MainShape keeps the original vertex array under the name OriginVetices.
    /// </summary>
    public MainShapeComponent mainShape { get { return (MainShapeComponent)GetComponent(GameComponentsLookup.MainShape); } }
    /// <summary>
    /// The array is stored by reference; later edits to it change the component silently.
    /// </summary>
    public void AddMainShape(iSlash.ShapePoint[] newOriginVetices) {
        var index = GameComponentsLookup.MainShape;
        var component = CreateComponent<MainShapeComponent>(index);
        component.OriginVetices = newOriginVetices;
        AddComponent(index, component);
    }

    /// <summary>
    /// Installs a new vertex array and raises a replace event. It also works when no MainShape is
    /// attached yet.
    /// </summary>
    public void ReplaceMainShape(iSlash.ShapePoint[] newOriginVetices) {
        var index = GameComponentsLookup.MainShape;
        var component = CreateComponent<MainShapeComponent>(index);
        component.OriginVetices = newOriginVetices;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// ObstacleInfo wraps one ObstacleInfo object.
    /// </summary>
    public ObstacleInfoComponent obstacleInfo { get { return (ObstacleInfoComponent)GetComponent(GameComponentsLookup.ObstacleInfo); } }
    public bool hasObstacleInfo { get { return HasComponent(GameComponentsLookup.ObstacleInfo); } }

    /// <summary>
    /// Add-only; the Info reference is stored as passed and a second add throws.
    /// </summary>
    public void AddObstacleInfo(ObstacleInfo newInfo) {
        var index = GameComponentsLookup.ObstacleInfo;
        var component = CreateComponent<ObstacleInfoComponent>(index);
        component.Info = newInfo;
        AddComponent(index, component);
    }

    /// <summary>
    /// PathInfo holds a speed, a rotate value and a RotateType.
    /// </summary>
    public PathInfoComponent pathInfo { get { return (PathInfoComponent)GetComponent(GameComponentsLookup.PathInfo); } }
    public bool hasPathInfo { get { return HasComponent(GameComponentsLookup.PathInfo); } }

    /// <summary>
    /// All three fields are set together. A second add on the same entity throws.
    /// </summary>
    public void AddPathInfo(float newSpeed, float newRotateValue, RotateType newType) {
        var index = GameComponentsLookup.PathInfo;
        var component = CreateComponent<PathInfoComponent>(index);
        component.Speed = newSpeed;
        component.RotateValue = newRotateValue;
        component.Type = newType;
        AddComponent(index, component);
    }

    /// <summary>
    /// PathMove holds movement state along a list of points.
    /// </summary>
    public PathMoveComponent pathMove { get { return (PathMoveComponent)GetComponent(GameComponentsLookup.PathMove); } }
    /// <summary>
    /// Path is kept by reference, not copied. CurrTargetPathIndex is stored as passed, without
    /// comparison to Path.Count.
    /// </summary>
    public void AddPathMove(float newSpeed, System.Collections.Generic.List<UnityEngine.Vector2> newPath, int newCurrTargetPathIndex, MoveFromToStatus newStatus) {
        var index = GameComponentsLookup.PathMove;
        var component = CreateComponent<PathMoveComponent>(index);
        component.Speed = newSpeed;
        component.Path = newPath;
        component.CurrTargetPathIndex = newCurrTargetPathIndex;
        component.Status = newStatus;
        AddComponent(index, component);
    }

    /// <summary>
    /// Position holds a Vector2; reading the getter throws when it is absent.
    /// </summary>
    public PositionComponent position { get { return (PositionComponent)GetComponent(GameComponentsLookup.Position); } }
    public bool hasPosition { get { return HasComponent(GameComponentsLookup.Position); } }

    /// <summary>
    /// Throws if Position already exists; later moves use ReplacePosition.
    /// </summary>
    public void AddPosition(UnityEngine.Vector2 newPosition) {
        var index = GameComponentsLookup.Position;
        var component = CreateComponent<PositionComponent>(index);
        component.Position = newPosition;
        AddComponent(index, component);
    }

    /// <summary>
    /// Each call raises a replace event, even for an unchanged vector. Observers of Position see
    /// every call.
    /// </summary>
    public void ReplacePosition(UnityEngine.Vector2 newPosition) {
        var index = GameComponentsLookup.Position;
        var component = CreateComponent<PositionComponent>(index);
        component.Position = newPosition;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when Position is absent.
    /// </summary>
    public void RemovePosition() {
        RemoveComponent(GameComponentsLookup.Position);
    }

    /// <summary>
    /// Rotate holds one float value.
    /// </summary>
    public RotateComponent rotate { get { return (RotateComponent)GetComponent(GameComponentsLookup.Rotate); } }
    public bool hasRotate { get { return HasComponent(GameComponentsLookup.Rotate); } }

    /// <summary>
    /// Add-only for the first value; a second call throws.
    /// </summary>
    public void AddRotate(float newValue) {
        var index = GameComponentsLookup.Rotate;
        var component = CreateComponent<RotateComponent>(index);
        component.Value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Updates the rotation, or attaches it if absent, with a replace event on each call.
    /// </summary>
    public void ReplaceRotate(float newValue) {
        var index = GameComponentsLookup.Rotate;
        var component = CreateComponent<RotateComponent>(index);
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Listener list for Rotate changes.
    /// </summary>
    public RotateListenerComponent rotateListener { get { return (RotateListenerComponent)GetComponent(GameComponentsLookup.RotateListener); } }
    public bool hasRotateListener { get { return HasComponent(GameComponentsLookup.RotateListener); } }

    /// <summary>
    /// Stores the given List by reference as the attached listener set.
    /// </summary>
    public void ReplaceRotateListener(System.Collections.Generic.List<IRotateListener> newValue) {
        var index = GameComponentsLookup.RotateListener;
        var component = CreateComponent<RotateListenerComponent>(index);
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Drops the component and every IRotateListener.
    /// </summary>
    public void RemoveRotateListener() {
        RemoveComponent(GameComponentsLookup.RotateListener);
    }

    /// <summary>
    /// Extends the current List in place when present, then replaces to publish it.
    /// </summary>
    public void AddRotateListener(IRotateListener value) {
        var listeners = hasRotateListener
            ? rotateListener.value
            : new System.Collections.Generic.List<IRotateListener>();
        listeners.Add(value);
        ReplaceRotateListener(listeners);
    }

    /// <summary>
    /// Throws when RotateListener is absent. Removing the last listener detaches the component
    /// unless removeComponentWhenEmpty is false.
    /// </summary>
    public void RemoveRotateListener(IRotateListener value, bool removeComponentWhenEmpty = true) {
        var listeners = rotateListener.value;
        listeners.Remove(value);
        if (removeComponentWhenEmpty && listeners.Count == 0) {
            RemoveRotateListener();
        } else {
            ReplaceRotateListener(listeners);
        }
    }

    /// <summary>
    /// Settings holds six float measurements set together.
    /// </summary>
    public SettingsComponent settings { get { return (SettingsComponent)GetComponent(GameComponentsLookup.Settings); } }
    /// <summary>
    /// All six values come from the caller in one call. Add-only, so a second call throws.
    /// </summary>
    public void AddSettings(float newBaseHeight, float newBevelHeight, float newBevelInset, float newCornerBevel, float newUpperHeight, float newUpperInset) {
        var index = GameComponentsLookup.Settings;
        var component = CreateComponent<SettingsComponent>(index);
        component.BaseHeight = newBaseHeight;
        component.BevelHeight = newBevelHeight;
        component.BevelInset = newBevelInset;
        component.CornerBevel = newCornerBevel;
        component.UpperHeight = newUpperHeight;
        component.UpperInset = newUpperInset;
        AddComponent(index, component);
    }

    /// <summary>
    /// ShapeHurt holds a start time, duration, interval and ObstacleStatus.
    /// </summary>
    public ShapeHurtComponent shapeHurt { get { return (ShapeHurtComponent)GetComponent(GameComponentsLookup.ShapeHurt); } }
    public bool hasShapeHurt { get { return HasComponent(GameComponentsLookup.ShapeHurt); } }

    /// <summary>
    /// Every field is written because CreateComponent may return a pooled instance with old values.
    /// A second add throws.
    /// </summary>
    public void AddShapeHurt(float newStartTime, float newDuration, float newIntervalTime, ObstacleStatus newStatus) {
        var index = GameComponentsLookup.ShapeHurt;
        var component = CreateComponent<ShapeHurtComponent>(index);
        component.StartTime = newStartTime;
        component.Duration = newDuration;
        component.IntervalTime = newIntervalTime;
        component.Status = newStatus;
        AddComponent(index, component);
    }

    /// <summary>
    /// ShapeInfo keeps the shape point arrays with the original and current area.
    /// </summary>
    public ShapeInfoComponent shapeInfo { get { return (ShapeInfoComponent)GetComponent(GameComponentsLookup.ShapeInfo); } }
    public bool hasShapeInfo { get { return HasComponent(GameComponentsLookup.ShapeInfo); } }

    /// <summary>
    /// Both arrays are stored by reference. The two areas are stored as given, with no check that
    /// the current area is at most the original.
    /// </summary>
    public void AddShapeInfo(iSlash.ShapePoint[] newShapes, iSlash.ShapePoint[] newRemoveShapes, float newOriginArea, float newCurrentArea) {
        var index = GameComponentsLookup.ShapeInfo;
        var component = CreateComponent<ShapeInfoComponent>(index);
        component.shapes = newShapes;
        component.removeShapes = newRemoveShapes;
        component.originArea = newOriginArea;
        component.currentArea = newCurrentArea;
        AddComponent(index, component);
    }

    /// <summary>
    /// To update only currentArea, pass shapes, removeShapes and originArea back in from shapeInfo.
    /// Otherwise they are overwritten.
    /// </summary>
    public void ReplaceShapeInfo(iSlash.ShapePoint[] newShapes, iSlash.ShapePoint[] newRemoveShapes, float newOriginArea, float newCurrentArea) {
        var index = GameComponentsLookup.ShapeInfo;
        var component = CreateComponent<ShapeInfoComponent>(index);
        component.shapes = newShapes;
        component.removeShapes = newRemoveShapes;
        component.originArea = newOriginArea;
        component.currentArea = newCurrentArea;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// SlashInfo holds a SlashStatus and the time of the first intersection.
    /// </summary>
    public SlashInfoComponent slashInfo { get { return (SlashInfoComponent)GetComponent(GameComponentsLookup.SlashInfo); } }
    /// <summary>
    /// Add throws if SlashInfo already exists; later updates use ReplaceSlashInfo.
    /// </summary>
    public void AddSlashInfo(SlashStatus newStatus, float newFirstIntersectionTime) {
        var index = GameComponentsLookup.SlashInfo;
        var component = CreateComponent<SlashInfoComponent>(index);
        component.Status = newStatus;
        component.FirstIntersectionTime = newFirstIntersectionTime;
        AddComponent(index, component);
    }

    /// <summary>
    /// Rewrites both fields, or attaches them if absent, and raises the replace event.
    /// </summary>
    public void ReplaceSlashInfo(SlashStatus newStatus, float newFirstIntersectionTime) {
        var index = GameComponentsLookup.SlashInfo;
        var component = CreateComponent<SlashInfoComponent>(index);
        component.Status = newStatus;
        component.FirstIntersectionTime = newFirstIntersectionTime;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Shared fallback for the Teardown flag when the pool is empty.
    /// </summary>
    static readonly TeardownComponent teardownComponent = new TeardownComponent();

    /// <summary>
    /// Bool view of the Teardown flag. Setting it to its current value does nothing.
    /// </summary>
    public bool isTeardown {
        get { return HasComponent(GameComponentsLookup.Teardown); }
        set {
            if (value != isTeardown) {
                var index = GameComponentsLookup.Teardown;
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

    /// <summary>
    /// Tutorial holds the level ID, the current tutorial index and the list of steps.
    /// </summary>
    public TutorialComponent tutorial { get { return (TutorialComponent)GetComponent(GameComponentsLookup.Tutorial); } }
    /// <summary>
    /// TutorialLists is stored by reference. Add-only, so a second call throws.
    /// </summary>
    public void AddTutorial(int newLevelID, int newTutorialIndex, System.Collections.Generic.List<TutorialInfo> newTutorialLists) {
        var index = GameComponentsLookup.Tutorial;
        var component = CreateComponent<TutorialComponent>(index);
        component.LevelID = newLevelID;
        component.TutorialIndex = newTutorialIndex;
        component.TutorialLists = newTutorialLists;
        AddComponent(index, component);
    }

    /// <summary>
    /// Advancing the tutorial means calling this with the new TutorialIndex and the same level and
    /// list.
    /// </summary>
    public void ReplaceTutorial(int newLevelID, int newTutorialIndex, System.Collections.Generic.List<TutorialInfo> newTutorialLists) {
        var index = GameComponentsLookup.Tutorial;
        var component = CreateComponent<TutorialComponent>(index);
        component.LevelID = newLevelID;
        component.TutorialIndex = newTutorialIndex;
        component.TutorialLists = newTutorialLists;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// TutorialNext carries a string dictionary of parameters.
    /// </summary>
    public TutorialNextComponent tutorialNext { get { return (TutorialNextComponent)GetComponent(GameComponentsLookup.TutorialNext); } }
    /// <summary>
    /// The dictionary is kept by reference, not copied. A second add on the same entity throws.
    /// </summary>
    public void AddTutorialNext(System.Collections.Generic.Dictionary<string, string> newParam) {
        var index = GameComponentsLookup.TutorialNext;
        var component = CreateComponent<TutorialNextComponent>(index);
        component.Param = newParam;
        AddComponent(index, component);
    }

    /// <summary>
    /// TutorialStep wraps one TutorialInfo.
    /// </summary>
    public TutorialStepComponent tutorialStep { get { return (TutorialStepComponent)GetComponent(GameComponentsLookup.TutorialStep); } }
    public bool hasTutorialStep { get { return HasComponent(GameComponentsLookup.TutorialStep); } }

    /// <summary>
    /// Add-only; adding a second step to the same entity throws.
    /// </summary>
    public void AddTutorialStep(TutorialInfo newInfo) {
        var index = GameComponentsLookup.TutorialStep;
        var component = CreateComponent<TutorialStepComponent>(index);
        component.Info = newInfo;
        AddComponent(index, component);
    }

    /// <summary>
    /// Velocity holds a Vector2 value.
    /// </summary>
    public VelocityComponent velocity { get { return (VelocityComponent)GetComponent(GameComponentsLookup.Velocity); } }
    /// <summary>
    /// Throws if Velocity already exists; later changes use ReplaceVelocity.
    /// </summary>
    public void AddVelocity(UnityEngine.Vector2 newValue) {
        var index = GameComponentsLookup.Velocity;
        var component = CreateComponent<VelocityComponent>(index);
        component.Value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Sets a new velocity, or attaches it if absent, with a replace event each call.
    /// </summary>
    public void ReplaceVelocity(UnityEngine.Vector2 newValue) {
        var index = GameComponentsLookup.Velocity;
        var component = CreateComponent<VelocityComponent>(index);
        component.Value = newValue;
        ReplaceComponent(index, component);
    }
}
