/// <summary>
/// Supplies one cached matcher per GameInfo component, used to build groups such as the
/// single-entity lookups in GameInfoContext, plus factories for combined matchers. Each property
/// builds its matcher on first read and stores it in a static field, so every later read returns
/// that same instance. All the per-component matchers come from CreateMatcher, which attaches the
/// GameInfo name table to the matcher.
/// </summary>
public sealed class GameInfoMatcher {

    /// <summary>
    /// Backing caches for the properties below, one per component index; each starts null and is
    /// assigned once, on first access.
    /// </summary>
    static Entitas.IMatcher<GameInfoEntity> _matcherAsset;
    static Entitas.IMatcher<GameInfoEntity> _matcherGameInfoTeardownListener;
    static Entitas.IMatcher<GameInfoEntity> _matcherGameTips;
    static Entitas.IMatcher<GameInfoEntity> _matcherGameTipsListener;
    static Entitas.IMatcher<GameInfoEntity> _matcherItemShield;
    static Entitas.IMatcher<GameInfoEntity> _matcherItemShieldListener;
    static Entitas.IMatcher<GameInfoEntity> _matcherPause;
    static Entitas.IMatcher<GameInfoEntity> _matcherSliceInfo;
    static Entitas.IMatcher<GameInfoEntity> _matcherSliceInfoListener;
    static Entitas.IMatcher<GameInfoEntity> _matcherStateInfo;
    static Entitas.IMatcher<GameInfoEntity> _matcherStateInfoListener;
    static Entitas.IMatcher<GameInfoEntity> _matcherTeardown;
    static Entitas.IMatcher<GameInfoEntity> _matcherVibrate;
    static Entitas.IMatcher<GameInfoEntity> _matcherVibrateListener;

    /// <summary>
    /// Builds an all-of matcher over a single index. The cast to the concrete Matcher type gives
    /// access to its componentNames property, which is set to the GameInfo name table.
    /// </summary>
    static Entitas.IMatcher<GameInfoEntity> CreateMatcher(int index) {
        var matcher = (Entitas.Matcher<GameInfoEntity>)Entitas.Matcher<GameInfoEntity>.AllOf(index);
        matcher.componentNames = GameInfoComponentsLookup.componentNames;
        return matcher;
    }

    /// <summary>
    /// Matches entities that have AssetComponent. The first read builds the matcher through
    /// CreateMatcher, and later reads reuse the cached instance.
    /// </summary>
    public static Entitas.IMatcher<GameInfoEntity> Asset {
        get {
            if (_matcherAsset == null) {
                _matcherAsset = CreateMatcher(GameInfoComponentsLookup.Asset);
            }
            return _matcherAsset;
        }
    }

    public static Entitas.IMatcher<GameInfoEntity> GameInfoTeardownListener {
        get {
            if (_matcherGameInfoTeardownListener == null) {
                _matcherGameInfoTeardownListener = CreateMatcher(GameInfoComponentsLookup.GameInfoTeardownListener);
            }
            return _matcherGameInfoTeardownListener;
        }
    }

    public static Entitas.IMatcher<GameInfoEntity> GameTips {
        get {
            if (_matcherGameTips == null) {
                _matcherGameTips = CreateMatcher(GameInfoComponentsLookup.GameTips);
            }
            return _matcherGameTips;
        }
    }

    public static Entitas.IMatcher<GameInfoEntity> GameTipsListener {
        get {
            if (_matcherGameTipsListener == null) {
                _matcherGameTipsListener = CreateMatcher(GameInfoComponentsLookup.GameTipsListener);
            }
            return _matcherGameTipsListener;
        }
    }

    /// <summary>
    /// Used by GameInfoContext's ItemShield accessors to find the shield entity through its group.
    /// </summary>
    public static Entitas.IMatcher<GameInfoEntity> ItemShield {
        get {
            if (_matcherItemShield == null) {
                _matcherItemShield = CreateMatcher(GameInfoComponentsLookup.ItemShield);
            }
            return _matcherItemShield;
        }
    }

    public static Entitas.IMatcher<GameInfoEntity> ItemShieldListener {
        get {
            if (_matcherItemShieldListener == null) {
                _matcherItemShieldListener = CreateMatcher(GameInfoComponentsLookup.ItemShieldListener);
            }
            return _matcherItemShieldListener;
        }
    }

    /// <summary>
    /// Used by GameInfoContext's Pause accessors to locate the pause entity.
    /// </summary>
    public static Entitas.IMatcher<GameInfoEntity> Pause {
        get {
            if (_matcherPause == null) {
                _matcherPause = CreateMatcher(GameInfoComponentsLookup.Pause);
            }
            return _matcherPause;
        }
    }

    public static Entitas.IMatcher<GameInfoEntity> SliceInfo {
        get {
            if (_matcherSliceInfo == null) {
                _matcherSliceInfo = CreateMatcher(GameInfoComponentsLookup.SliceInfo);
            }
            return _matcherSliceInfo;
        }
    }

    public static Entitas.IMatcher<GameInfoEntity> SliceInfoListener {
        get {
            if (_matcherSliceInfoListener == null) {
                _matcherSliceInfoListener = CreateMatcher(GameInfoComponentsLookup.SliceInfoListener);
            }
            return _matcherSliceInfoListener;
        }
    }

    /// <summary>
    /// Used by GameInfoContext's StateInfo accessors to locate the entity holding the battle state.
    /// </summary>
    public static Entitas.IMatcher<GameInfoEntity> StateInfo {
        get {
            if (_matcherStateInfo == null) {
                _matcherStateInfo = CreateMatcher(GameInfoComponentsLookup.StateInfo);
            }
            return _matcherStateInfo;
        }
    }

    public static Entitas.IMatcher<GameInfoEntity> StateInfoListener {
        get {
            if (_matcherStateInfoListener == null) {
                _matcherStateInfoListener = CreateMatcher(GameInfoComponentsLookup.StateInfoListener);
            }
            return _matcherStateInfoListener;
        }
    }

    public static Entitas.IMatcher<GameInfoEntity> Teardown {
        get {
            if (_matcherTeardown == null) {
                _matcherTeardown = CreateMatcher(GameInfoComponentsLookup.Teardown);
            }
            return _matcherTeardown;
        }
    }

    public static Entitas.IMatcher<GameInfoEntity> Vibrate {
        get {
            if (_matcherVibrate == null) {
                _matcherVibrate = CreateMatcher(GameInfoComponentsLookup.Vibrate);
            }
            return _matcherVibrate;
        }
    }

    public static Entitas.IMatcher<GameInfoEntity> VibrateListener {
        get {
            if (_matcherVibrateListener == null) {
                _matcherVibrateListener = CreateMatcher(GameInfoComponentsLookup.VibrateListener);
            }
            return _matcherVibrateListener;
        }
    }

    /// <summary>
    /// Builds a new all-of matcher from raw indices on every call, with no caching and no
    /// componentNames assigned. For example, AllOf(GameInfoComponentsLookup.Pause,
    /// GameInfoComponentsLookup.StateInfo) matches only entities that hold both components.
    /// </summary>
    public static Entitas.IAllOfMatcher<GameInfoEntity> AllOf(params int[] indices) {
        return Entitas.Matcher<GameInfoEntity>.AllOf(indices);
    }

    /// <summary>
    /// Does the same as the index overload but combines existing matchers, such as
    /// GameInfoMatcher.ItemShield and GameInfoMatcher.Vibrate, into one all-of matcher.
    /// </summary>
    public static Entitas.IAllOfMatcher<GameInfoEntity> AllOf(params Entitas.IMatcher<GameInfoEntity>[] matchers) {
        return Entitas.Matcher<GameInfoEntity>.AllOf(matchers);
    }

    /// <summary>
    /// An entity matches this any-of counterpart when it has at least one of the given components.
    /// For example, AnyOf(GameInfoComponentsLookup.Vibrate, GameInfoComponentsLookup.Pause) matches
    /// an entity that holds only PauseComponent.
    /// </summary>
    public static Entitas.IAnyOfMatcher<GameInfoEntity> AnyOf(params int[] indices) {
        return Entitas.Matcher<GameInfoEntity>.AnyOf(indices);
    }

    /// <summary>
    /// Builds an any-of matcher over existing matchers; like the other factories, it returns a new
    /// matcher on each call.
    /// </summary>
    public static Entitas.IAnyOfMatcher<GameInfoEntity> AnyOf(params Entitas.IMatcher<GameInfoEntity>[] matchers) {
        return Entitas.Matcher<GameInfoEntity>.AnyOf(matchers);
    }
}
