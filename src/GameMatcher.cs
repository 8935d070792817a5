/*
 * Provides a cached matcher for each component of the game context, plus small helpers that build
 * compound matchers. Entitas systems and groups use these matchers to select GameEntity instances.
 * Each static property builds its matcher on first read by passing one index from
 * GameComponentsLookup to Matcher<GameEntity>.AllOf. It then attaches the lookup's componentNames
 * table, stores the matcher in its private static field and returns that same object on every
 * later read. The four AllOf and AnyOf methods at the end forward straight to the library and
 * build a new matcher on each call, with no caching and no names table. The only shared state is
 * the set of static fields, which are filled lazily and never cleared here.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Has only static members, so callers read GameMatcher.Position and the like without creating an
/// instance. Every component index and the names table come from GameComponentsLookup.
/// </summary>
public sealed class GameMatcher {

    /// <summary>
    /// Backing caches for the properties below, one per component. Each starts null and is assigned
    /// once, the first time its property is read, and nothing in this class sets one back to null.
    /// </summary>
    private static IMatcher<GameEntity> _matcherAsset;
    private static IMatcher<GameEntity> _matcherColor;
    private static IMatcher<GameEntity> _matcherCutInfo;
    private static IMatcher<GameEntity> _matcherCutInfoListener;
    private static IMatcher<GameEntity> _matcherDardToBamboo;
    private static IMatcher<GameEntity> _matcherDartColor;
    private static IMatcher<GameEntity> _matcherDartColorListener;
    private static IMatcher<GameEntity> _matcherDartDoom;
    private static IMatcher<GameEntity> _matcherDartDragonChild;
    private static IMatcher<GameEntity> _matcherDartDragon;
    private static IMatcher<GameEntity> _matcherDartEffect;
    private static IMatcher<GameEntity> _matcherDartEffectListener;
    private static IMatcher<GameEntity> _matcherDartFissionChild;
    private static IMatcher<GameEntity> _matcherDartFission;
    private static IMatcher<GameEntity> _matcherDartFissionRecovery;
    private static IMatcher<GameEntity> _matcherDartIgnoreObstacle;
    private static IMatcher<GameEntity> _matcherDartInfo;
    private static IMatcher<GameEntity> _matcherDartMove;
    private static IMatcher<GameEntity> _matcherDartSlash;
    private static IMatcher<GameEntity> _matcherDestroyFrame;
    private static IMatcher<GameEntity> _matcherDestroyed;
    private static IMatcher<GameEntity> _matcherEffectStatus;
    private static IMatcher<GameEntity> _matcherElectric;
    private static IMatcher<GameEntity> _matcherElectricPod;
    private static IMatcher<GameEntity> _matcherGameColorListener;
    private static IMatcher<GameEntity> _matcherGameDestroyedListener;
    private static IMatcher<GameEntity> _matcherGameEffectStatusListener;
    private static IMatcher<GameEntity> _matcherGamePositionListener;
    private static IMatcher<GameEntity> _matcherGameTeardownListener;
    private static IMatcher<GameEntity> _matcherID;
    private static IMatcher<GameEntity> _matcherIgnoreObstruct;
    private static IMatcher<GameEntity> _matcherItemBonus;
    private static IMatcher<GameEntity> _matcherItemInfo;
    private static IMatcher<GameEntity> _matcherItemPowerBlade;
    private static IMatcher<GameEntity> _matcherMainContrller;
    private static IMatcher<GameEntity> _matcherMainInfo;
    private static IMatcher<GameEntity> _matcherMainShape;
    private static IMatcher<GameEntity> _matcherObstacleInfo;
    private static IMatcher<GameEntity> _matcherPathInfo;
    private static IMatcher<GameEntity> _matcherPathMove;
    private static IMatcher<GameEntity> _matcherPosition;
    private static IMatcher<GameEntity> _matcherRotate;
    private static IMatcher<GameEntity> _matcherRotateListener;
    private static IMatcher<GameEntity> _matcherSettings;
    private static IMatcher<GameEntity> _matcherShapeHurt;
    private static IMatcher<GameEntity> _matcherShapeInfo;
    private static IMatcher<GameEntity> _matcherSlashInfo;
    private static IMatcher<GameEntity> _matcherTeardown;
    private static IMatcher<GameEntity> _matcherTutorial;
    private static IMatcher<GameEntity> _matcherTutorialNext;
    private static IMatcher<GameEntity> _matcherTutorialStep;
    private static IMatcher<GameEntity> _matcherVelocity;

    /// <summary>
    /// Accepts any GameEntity that carries the Asset component, whatever else it carries. The first
    /// read finds _matcherAsset null, then builds and stores the matcher. A second read finds the
    /// field set and returns the stored object, so both reads yield the same reference.
    /// </summary>
    public static IMatcher<GameEntity> Asset {
        get {
            // Null is the only sign that the matcher has not been built yet, so the building
            // branch runs once per field in the ordinary case.
            if (_matcherAsset == null) {
                // AllOf returns an interface type, and the cast to the concrete
                // Matcher<GameEntity> is what lets the next line assign componentNames. With a
                // single index, AllOf means just that one component must be present.
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Asset);
                // Hands the matcher the table that maps component indices to names, so its text
                // form can show names instead of bare numbers. The index passed above must be a
                // valid position in this same table.
                matcher.componentNames = GameComponentsLookup.componentNames;
                // The field is assigned only after componentNames is set, so the cached object is
                // complete whenever a later read returns it.
                _matcherAsset = matcher;
            }

            return _matcherAsset;
        }
    }

    /// <summary>
    /// Same build-once pattern, keyed on GameComponentsLookup.Color. DartColor and
    /// GameColorListener below use their own indices, so an entity that carries only one of those
    /// does not match this matcher.
    /// </summary>
    public static IMatcher<GameEntity> Color {
        get {
            if (_matcherColor == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Color);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherColor = matcher;
            }

            return _matcherColor;
        }
    }

    public static IMatcher<GameEntity> CutInfo {
        get {
            if (_matcherCutInfo == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.CutInfo);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCutInfo = matcher;
            }

            return _matcherCutInfo;
        }
    }

    /// <summary>
    /// Requires the CutInfoListener index, which is separate from CutInfo. An entity that holds
    /// only CutInfo fails this matcher, and an entity that holds only CutInfoListener fails the
    /// CutInfo matcher above.
    /// </summary>
    public static IMatcher<GameEntity> CutInfoListener {
        get {
            if (_matcherCutInfoListener == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.CutInfoListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCutInfoListener = matcher;
            }

            return _matcherCutInfoListener;
        }
    }

    /// <summary>
    /// Passes GameComponentsLookup.DardToBamboo with that exact spelling. The property, its field
    /// and the lookup member share the name, so a rename has to cover all three together.
    /// </summary>
    public static IMatcher<GameEntity> DardToBamboo {
        get {
            if (_matcherDardToBamboo == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DardToBamboo);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDardToBamboo = matcher;
            }

            return _matcherDardToBamboo;
        }
    }

    /// <summary>
    /// Requires DartColor alone. An entity with Color but no DartColor is rejected here, even
    /// though the plain Color matcher above would accept it.
    /// </summary>
    public static IMatcher<GameEntity> DartColor {
        get {
            if (_matcherDartColor == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DartColor);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDartColor = matcher;
            }

            return _matcherDartColor;
        }
    }

    public static IMatcher<GameEntity> DartColorListener {
        get {
            if (_matcherDartColorListener == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DartColorListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDartColorListener = matcher;
            }

            return _matcherDartColorListener;
        }
    }

    public static IMatcher<GameEntity> DartDoom {
        get {
            if (_matcherDartDoom == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DartDoom);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDartDoom = matcher;
            }

            return _matcherDartDoom;
        }
    }

    /// <summary>
    /// Built from its own index and independent of DartDragon below. An entity that holds
    /// DartDragon but not DartDragonChild is not matched here.
    /// </summary>
    public static IMatcher<GameEntity> DartDragonChild {
        get {
            if (_matcherDartDragonChild == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DartDragonChild);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDartDragonChild = matcher;
            }

            return _matcherDartDragonChild;
        }
    }

    public static IMatcher<GameEntity> DartDragon {
        get {
            if (_matcherDartDragon == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DartDragon);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDartDragon = matcher;
            }

            return _matcherDartDragon;
        }
    }

    public static IMatcher<GameEntity> DartEffect {
        get {
            if (_matcherDartEffect == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DartEffect);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDartEffect = matcher;
            }

            return _matcherDartEffect;
        }
    }

    public static IMatcher<GameEntity> DartEffectListener {
        get {
            if (_matcherDartEffectListener == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DartEffectListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDartEffectListener = matcher;
            }

            return _matcherDartEffectListener;
        }
    }

    public static IMatcher<GameEntity> DartFissionChild {
        get {
            if (_matcherDartFissionChild == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DartFissionChild);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDartFissionChild = matcher;
            }

            return _matcherDartFissionChild;
        }
    }

    public static IMatcher<GameEntity> DartFission {
        get {
            if (_matcherDartFission == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DartFission);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDartFission = matcher;
            }

            return _matcherDartFission;
        }
    }

    /// <summary>
    /// DartFission, DartFissionChild and DartFissionRecovery each have their own index and cache.
    /// Matching two of them at once needs the AllOf helper at the end of the class.
    /// </summary>
    public static IMatcher<GameEntity> DartFissionRecovery {
        get {
            if (_matcherDartFissionRecovery == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DartFissionRecovery);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDartFissionRecovery = matcher;
            }

            return _matcherDartFissionRecovery;
        }
    }

    public static IMatcher<GameEntity> DartIgnoreObstacle {
        get {
            if (_matcherDartIgnoreObstacle == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DartIgnoreObstacle);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDartIgnoreObstacle = matcher;
            }

            return _matcherDartIgnoreObstacle;
        }
    }

    /// <summary>
    /// Requires DartInfo only. Entities with DartMove, DartSlash or other Dart-prefixed components
    /// but no DartInfo are rejected.
    /// </summary>
    public static IMatcher<GameEntity> DartInfo {
        get {
            if (_matcherDartInfo == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DartInfo);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDartInfo = matcher;
            }

            return _matcherDartInfo;
        }
    }

    public static IMatcher<GameEntity> DartMove {
        get {
            if (_matcherDartMove == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DartMove);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDartMove = matcher;
            }

            return _matcherDartMove;
        }
    }

    public static IMatcher<GameEntity> DartSlash {
        get {
            if (_matcherDartSlash == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DartSlash);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDartSlash = matcher;
            }

            return _matcherDartSlash;
        }
    }

    public static IMatcher<GameEntity> DestroyFrame {
        get {
            if (_matcherDestroyFrame == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.DestroyFrame);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDestroyFrame = matcher;
            }

            return _matcherDestroyFrame;
        }
    }

    /// <summary>
    /// Distinct from DestroyFrame above and from GameDestroyedListener below, since each reads a
    /// different index. For example, an entity that has DestroyFrame but no Destroyed component is
    /// rejected by this matcher.
    /// </summary>
    public static IMatcher<GameEntity> Destroyed {
        get {
            if (_matcherDestroyed == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Destroyed);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDestroyed = matcher;
            }

            return _matcherDestroyed;
        }
    }

    public static IMatcher<GameEntity> EffectStatus {
        get {
            if (_matcherEffectStatus == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.EffectStatus);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherEffectStatus = matcher;
            }

            return _matcherEffectStatus;
        }
    }

    public static IMatcher<GameEntity> Electric {
        get {
            if (_matcherElectric == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Electric);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherElectric = matcher;
            }

            return _matcherElectric;
        }
    }

    public static IMatcher<GameEntity> ElectricPod {
        get {
            if (_matcherElectricPod == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.ElectricPod);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherElectricPod = matcher;
            }

            return _matcherElectricPod;
        }
    }

    /// <summary>
    /// Matches on the GameColorListener index, not the Color one. A group built from this matcher
    /// therefore leaves out entities that carry only Color.
    /// </summary>
    public static IMatcher<GameEntity> GameColorListener {
        get {
            if (_matcherGameColorListener == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.GameColorListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGameColorListener = matcher;
            }

            return _matcherGameColorListener;
        }
    }

    public static IMatcher<GameEntity> GameDestroyedListener {
        get {
            if (_matcherGameDestroyedListener == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.GameDestroyedListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGameDestroyedListener = matcher;
            }

            return _matcherGameDestroyedListener;
        }
    }

    public static IMatcher<GameEntity> GameEffectStatusListener {
        get {
            if (_matcherGameEffectStatusListener == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.GameEffectStatusListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGameEffectStatusListener = matcher;
            }

            return _matcherGameEffectStatusListener;
        }
    }

    /// <summary>
    /// The Listener-named properties are built exactly like the plain ones. They differ only in the
    /// lookup index they pass, here GamePositionListener instead of Position.
    /// </summary>
    public static IMatcher<GameEntity> GamePositionListener {
        get {
            if (_matcherGamePositionListener == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.GamePositionListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGamePositionListener = matcher;
            }

            return _matcherGamePositionListener;
        }
    }

    public static IMatcher<GameEntity> GameTeardownListener {
        get {
            if (_matcherGameTeardownListener == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.GameTeardownListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGameTeardownListener = matcher;
            }

            return _matcherGameTeardownListener;
        }
    }

    /// <summary>
    /// Cached in _matcherID. Like every matcher here, it checks only that the component is present,
    /// not the value it holds, so two entities with different values in it both match.
    /// </summary>
    public static IMatcher<GameEntity> ID {
        get {
            if (_matcherID == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.ID);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherID = matcher;
            }

            return _matcherID;
        }
    }

    public static IMatcher<GameEntity> IgnoreObstruct {
        get {
            if (_matcherIgnoreObstruct == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.IgnoreObstruct);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherIgnoreObstruct = matcher;
            }

            return _matcherIgnoreObstruct;
        }
    }

    public static IMatcher<GameEntity> ItemBonus {
        get {
            if (_matcherItemBonus == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.ItemBonus);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherItemBonus = matcher;
            }

            return _matcherItemBonus;
        }
    }

    public static IMatcher<GameEntity> ItemInfo {
        get {
            if (_matcherItemInfo == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.ItemInfo);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherItemInfo = matcher;
            }

            return _matcherItemInfo;
        }
    }

    public static IMatcher<GameEntity> ItemPowerBlade {
        get {
            if (_matcherItemPowerBlade == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.ItemPowerBlade);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherItemPowerBlade = matcher;
            }

            return _matcherItemPowerBlade;
        }
    }

    /// <summary>
    /// Spelled as in GameComponentsLookup.MainContrller. Changing the lookup member's name without
    /// updating this call would stop the class from compiling.
    /// </summary>
    public static IMatcher<GameEntity> MainContrller {
        get {
            if (_matcherMainContrller == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.MainContrller);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherMainContrller = matcher;
            }

            return _matcherMainContrller;
        }
    }

    public static IMatcher<GameEntity> MainInfo {
        get {
            if (_matcherMainInfo == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.MainInfo);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherMainInfo = matcher;
            }

            return _matcherMainInfo;
        }
    }

    public static IMatcher<GameEntity> MainShape {
        get {
            if (_matcherMainShape == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.MainShape);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherMainShape = matcher;
            }

            return _matcherMainShape;
        }
    }

    public static IMatcher<GameEntity> ObstacleInfo {
        get {
            if (_matcherObstacleInfo == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.ObstacleInfo);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherObstacleInfo = matcher;
            }

            return _matcherObstacleInfo;
        }
    }

    public static IMatcher<GameEntity> PathInfo {
        get {
            if (_matcherPathInfo == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.PathInfo);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPathInfo = matcher;
            }

            return _matcherPathInfo;
        }
    }

    public static IMatcher<GameEntity> PathMove {
        get {
            if (_matcherPathMove == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.PathMove);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPathMove = matcher;
            }

            return _matcherPathMove;
        }
    }

    /// <summary>
    /// Accepts an entity that holds Position, with or without Velocity. To require both, pass this
    /// and Velocity to the AllOf helper at the end of the class.
    /// </summary>
    public static IMatcher<GameEntity> Position {
        get {
            if (_matcherPosition == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Position);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPosition = matcher;
            }

            return _matcherPosition;
        }
    }

    public static IMatcher<GameEntity> Rotate {
        get {
            if (_matcherRotate == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Rotate);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRotate = matcher;
            }

            return _matcherRotate;
        }
    }

    public static IMatcher<GameEntity> RotateListener {
        get {
            if (_matcherRotateListener == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.RotateListener);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRotateListener = matcher;
            }

            return _matcherRotateListener;
        }
    }

    public static IMatcher<GameEntity> Settings {
        get {
            if (_matcherSettings == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Settings);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSettings = matcher;
            }

            return _matcherSettings;
        }
    }

    public static IMatcher<GameEntity> ShapeHurt {
        get {
            if (_matcherShapeHurt == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.ShapeHurt);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherShapeHurt = matcher;
            }

            return _matcherShapeHurt;
        }
    }

    public static IMatcher<GameEntity> ShapeInfo {
        get {
            if (_matcherShapeInfo == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.ShapeInfo);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherShapeInfo = matcher;
            }

            return _matcherShapeInfo;
        }
    }

    public static IMatcher<GameEntity> SlashInfo {
        get {
            if (_matcherSlashInfo == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.SlashInfo);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSlashInfo = matcher;
            }

            return _matcherSlashInfo;
        }
    }

    /// <summary>
    /// Separate from GameTeardownListener above. Like every getter here, it reads only static data
    /// from GameComponentsLookup and the library, so reading it does not need any context to exist
    /// yet.
    /// </summary>
    public static IMatcher<GameEntity> Teardown {
        get {
            if (_matcherTeardown == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Teardown);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTeardown = matcher;
            }

            return _matcherTeardown;
        }
    }

    /// <summary>
    /// Tutorial, TutorialNext and TutorialStep each get their own matcher and field, and each
    /// property requires exactly one component. An entity at any stage is matched only by the
    /// properties whose components it actually carries.
    /// </summary>
    public static IMatcher<GameEntity> Tutorial {
        get {
            if (_matcherTutorial == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Tutorial);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTutorial = matcher;
            }

            return _matcherTutorial;
        }
    }

    public static IMatcher<GameEntity> TutorialNext {
        get {
            if (_matcherTutorialNext == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.TutorialNext);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTutorialNext = matcher;
            }

            return _matcherTutorialNext;
        }
    }

    public static IMatcher<GameEntity> TutorialStep {
        get {
            if (_matcherTutorialStep == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.TutorialStep);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTutorialStep = matcher;
            }

            return _matcherTutorialStep;
        }
    }

    /// <summary>
    /// The last cached matcher. A new component needs its own field, a property of this same shape
    /// and an entry in GameComponentsLookup before it can be matched this way.
    /// </summary>
    public static IMatcher<GameEntity> Velocity {
        get {
            if (_matcherVelocity == null) {
                var matcher = (Matcher<GameEntity>)Matcher<GameEntity>.AllOf(GameComponentsLookup.Velocity);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherVelocity = matcher;
            }

            return _matcherVelocity;
        }
    }

    /// <summary>
    /// Builds an uncached matcher that requires every listed component index. Unlike the properties
    /// above, it sets no componentNames, and each call returns a new object. For example,
    /// AllOf(GameComponentsLookup.Position, GameComponentsLookup.Velocity) accepts an entity with
    /// both components and rejects one with Position only.
    /// </summary>
    public static IAllOfMatcher<GameEntity> AllOf(params int[] indices) {
        return Matcher<GameEntity>.AllOf(indices);
    }

    /// <summary>
    /// Combines existing matchers by the component indices they carry and requires all of them.
    /// GameMatcher.AllOf(GameMatcher.Position, GameMatcher.Velocity) expresses the same requirement
    /// as the index form traced above.
    /// </summary>
    public static IAllOfMatcher<GameEntity> AllOf(params IMatcher<GameEntity>[] matchers) {
        return Matcher<GameEntity>.AllOf(matchers);
    }

    /// <summary>
    /// Requires at least one of the listed indices to be present. With Position and Velocity, an
    /// entity holding only Velocity matches, while one holding neither does not.
    /// </summary>
    public static IAnyOfMatcher<GameEntity> AnyOf(params int[] indices) {
        return Matcher<GameEntity>.AnyOf(indices);
    }

    /// <summary>
    /// Matcher form of AnyOf, which forwards straight to the library like the other three helpers.
    /// It is rebuilt on every call, so a caller that uses the same combination often can keep the
    /// result in its own field.
    /// </summary>
    public static IAnyOfMatcher<GameEntity> AnyOf(params IMatcher<GameEntity>[] matchers) {
        return Matcher<GameEntity>.AnyOf(matchers);
    }
}
