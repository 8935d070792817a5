// Stand-in for Entitas's matchers (IMatcher<T>, IAllOfMatcher<T>, IAnyOfMatcher<T>, Matcher<T>) and
// triggers (GroupEvent, TriggerOnEvent<T>, Added/AddedOrRemoved): which component indices an
// entity must have all of, any of, or none of. Two matchers with the same indices are equal, so a
// context keeps one group for both.
using System.Collections.Generic;
using System.Linq;

namespace Entitas {

    public interface IMatcher<TEntity> where TEntity : class, IEntity {
        // Every index the matcher looks at.
        int[] indices { get; }
        bool Matches(TEntity entity);
    }

    public interface IAnyOfMatcher<TEntity> : IMatcher<TEntity> where TEntity : class, IEntity {
        IMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers);
    }

    public interface IAllOfMatcher<TEntity> : IAnyOfMatcher<TEntity> where TEntity : class, IEntity {
    }

    public class Matcher<TEntity> : IAllOfMatcher<TEntity> where TEntity : class, IEntity {

        int[] _allOf = new int[0];
        int[] _anyOf = new int[0];
        int[] _noneOf = new int[0];

        public string[] componentNames { get; set; }

        public int[] indices { get { return _allOf.Concat(_anyOf).Concat(_noneOf).Distinct().ToArray(); } }

        Matcher() {
        }

        public static IAllOfMatcher<TEntity> AllOf(params int[] indices) {
            return new Matcher<TEntity> { _allOf = Merge(indices) };
        }

        /// <summary>
        /// Matchers of any size are merged here. Entitas throws a MatcherException when one of the
        /// given matchers has other than exactly one index.
        /// </summary>
        public static IAllOfMatcher<TEntity> AllOf(params IMatcher<TEntity>[] matchers) {
            return new Matcher<TEntity> { _allOf = Merge(IndicesOf(matchers)), componentNames = NamesOf(matchers) };
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params int[] indices) {
            return new Matcher<TEntity> { _anyOf = Merge(indices) };
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers) {
            return new Matcher<TEntity> { _anyOf = Merge(IndicesOf(matchers)), componentNames = NamesOf(matchers) };
        }

        public IMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers) {
            _noneOf = Merge(IndicesOf(matchers));
            return this;
        }

        public bool Matches(TEntity entity) {
            return _allOf.All(entity.HasComponent)
                && (_anyOf.Length == 0 || _anyOf.Any(entity.HasComponent))
                && !_noneOf.Any(entity.HasComponent);
        }

        static int[] Merge(IEnumerable<int> indices) {
            return indices.Distinct().OrderBy(i => i).ToArray();
        }

        static IEnumerable<int> IndicesOf(IMatcher<TEntity>[] matchers) {
            return matchers.SelectMany(m => m.indices);
        }

        static string[] NamesOf(IMatcher<TEntity>[] matchers) {
            var matcher = matchers.FirstOrDefault() as Matcher<TEntity>;
            return matcher != null ? matcher.componentNames : null;
        }

        public override bool Equals(object obj) {
            var other = obj as Matcher<TEntity>;
            return other != null && _allOf.SequenceEqual(other._allOf)
                && _anyOf.SequenceEqual(other._anyOf) && _noneOf.SequenceEqual(other._noneOf);
        }

        public override int GetHashCode() {
            int hash = 17;
            foreach (var list in new[] { _allOf, _anyOf, _noneOf }) {
                hash = hash * 31 + list.Length;
                foreach (var i in list) {
                    hash = hash * 31 + i;
                }
            }
            return hash;
        }

        public override string ToString() {
            return Part("AllOf", _allOf) + Part("AnyOf", _anyOf) + Part("NoneOf", _noneOf);
        }

        string Part(string name, int[] list) {
            if (list.Length == 0) {
                return "";
            }
            return name + "(" + string.Join(", ", list.Select(i =>
                componentNames != null && i < componentNames.Length ? componentNames[i] : i.ToString())) + ")";
        }
    }

    public enum GroupEvent {
        Added,
        Removed,
        AddedOrRemoved
    }

    public struct TriggerOnEvent<TEntity> where TEntity : class, IEntity {

        public readonly IMatcher<TEntity> matcher;
        public readonly GroupEvent groupEvent;

        public TriggerOnEvent(IMatcher<TEntity> matcher, GroupEvent groupEvent) {
            this.matcher = matcher;
            this.groupEvent = groupEvent;
        }
    }

    /// <summary>
    /// This stub gives only Added and AddedOrRemoved. Entitas also has Removed, so here
    /// GroupEvent.Removed can be reached only through the TriggerOnEvent constructor.
    /// </summary>
    public static class TriggerOnEventMatcherExtension {

        public static TriggerOnEvent<TEntity> Added<TEntity>(this IMatcher<TEntity> matcher) where TEntity : class, IEntity {
            return new TriggerOnEvent<TEntity>(matcher, GroupEvent.Added);
        }

        public static TriggerOnEvent<TEntity> AddedOrRemoved<TEntity>(this IMatcher<TEntity> matcher) where TEntity : class, IEntity {
            return new TriggerOnEvent<TEntity>(matcher, GroupEvent.AddedOrRemoved);
        }
    }
}
