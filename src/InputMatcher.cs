/// <summary>
/// Provides one lazily built, statically cached matcher per Input component, each an all-of matcher
/// over a single index with the Input name table attached. Its AllOf and AnyOf factories build a
/// new, uncached matcher on each call. InputContext reads Intersection to locate its single
/// intersection entity.
/// </summary>
public sealed class InputMatcher {

    static Entitas.IMatcher<InputEntity> _matcherClean;
    static Entitas.IMatcher<InputEntity> _matcherInput;
    static Entitas.IMatcher<InputEntity> _matcherInputTeardownListener;
    static Entitas.IMatcher<InputEntity> _matcherIntersection;
    static Entitas.IMatcher<InputEntity> _matcherTeardown;

    /// <summary>
    /// The cast to the concrete Matcher type gives access to componentNames, so each cached matcher
    /// carries the Input name table.
    /// </summary>
    static Entitas.IMatcher<InputEntity> CreateMatcher(int index) {
        var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(index);
        matcher.componentNames = InputComponentsLookup.componentNames;
        return matcher;
    }

    public static Entitas.IMatcher<InputEntity> Clean {
        get {
            if (_matcherClean == null) {
                _matcherClean = CreateMatcher(InputComponentsLookup.Clean);
            }
            return _matcherClean;
        }
    }

    public static Entitas.IMatcher<InputEntity> Input {
        get {
            if (_matcherInput == null) {
                _matcherInput = CreateMatcher(InputComponentsLookup.Input);
            }
            return _matcherInput;
        }
    }

    public static Entitas.IMatcher<InputEntity> InputTeardownListener {
        get {
            if (_matcherInputTeardownListener == null) {
                _matcherInputTeardownListener = CreateMatcher(InputComponentsLookup.InputTeardownListener);
            }
            return _matcherInputTeardownListener;
        }
    }

    public static Entitas.IMatcher<InputEntity> Intersection {
        get {
            if (_matcherIntersection == null) {
                _matcherIntersection = CreateMatcher(InputComponentsLookup.Intersection);
            }
            return _matcherIntersection;
        }
    }

    public static Entitas.IMatcher<InputEntity> Teardown {
        get {
            if (_matcherTeardown == null) {
                _matcherTeardown = CreateMatcher(InputComponentsLookup.Teardown);
            }
            return _matcherTeardown;
        }
    }

    /// <summary>
    /// AllOf(InputComponentsLookup.Input, InputComponentsLookup.Clean), for example, matches only
    /// entities holding both components; no componentNames are attached here.
    /// </summary>
    public static Entitas.IAllOfMatcher<InputEntity> AllOf(params int[] indices) {
        return Entitas.Matcher<InputEntity>.AllOf(indices);
    }

    public static Entitas.IAllOfMatcher<InputEntity> AllOf(params Entitas.IMatcher<InputEntity>[] matchers) {
        return Entitas.Matcher<InputEntity>.AllOf(matchers);
    }

    /// <summary>
    /// An entity matches this any-of counterpart when it has at least one of the listed components.
    /// </summary>
    public static Entitas.IAnyOfMatcher<InputEntity> AnyOf(params int[] indices) {
        return Entitas.Matcher<InputEntity>.AnyOf(indices);
    }

    public static Entitas.IAnyOfMatcher<InputEntity> AnyOf(params Entitas.IMatcher<InputEntity>[] matchers) {
        return Entitas.Matcher<InputEntity>.AnyOf(matchers);
    }
}
