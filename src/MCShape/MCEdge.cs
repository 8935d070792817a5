/*
 * Holds a polygon edge as two vertex references plus a cut-type flag. Helpers merge cut types,
 * copy an edge with one endpoint swapped, and report whether the edge has been cut in either
 * winding direction. LayerCutInfo is a plain bundle of indices, intersection points and flags
 * describing one layer's cut.
 */
using iSlash;
using MCShape;
using UnityEngine;
using Sequence = DG.Tweening.Sequence;

namespace MCShape {
    struct LayerCutInfo {
        public bool valid;

        public int repeatStartIndex;
        public int repeatEndIndex;
        public int cutStartIndex;
        public int cutEndIndex;
        public bool cutSuccess;
        public bool mainShapeTangled;

        public iSlash.IntersectionPoint intersection1;
        public iSlash.IntersectionPoint intersection2;

        public Vector3 actualCutPointUsed1;
        public Vector3 actualCutPointUsed2;
        public Vector3 childIntersection1;
        public Vector3 childIntersection2;

        public bool addChildIntersection1;
        public bool addChildIntersection2;

        /// <summary>
        /// Prints only the cut index range and the two status flags, not the points.
        /// </summary>
        public override string ToString() {
            return "LayerCutInfo: " + "cutStartIndex, cutEndIndex: " + "(" + cutStartIndex + ", " + cutEndIndex + ")" + ", cutSuccess: " + cutSuccess + ", mainShapeTangled: " + mainShapeTangled;
        }
    }

    /// <summary>
    /// Represents an edge of a polygon shaped object.
    /// </summary>
    public class MCEdge {
        /// <summary>
        /// Cut type for the edge. Used by the object to store cutting history.
        /// </summary>
        public CutType cutType;

        /// <summary>
        /// First vertex of the edge.
        /// </summary>
        public MCVertex v1;

        /// <summary>
        /// Second vertex of the edge.
        /// </summary>
        public MCVertex v2;

        public MCEdge(MCVertex vertex1, MCVertex vertex2, CutType aCutType) {
            this.v1 = vertex1;
            this.v2 = vertex2;
            this.cutType = aCutType;
        }

        public static CutType CombineCutTypes(CutType type1, CutType type2) {
            // Merges two cut histories: equal types stay as they are, None yields the other type,
            // and any two different non-None types give Both. For example, Clockwise with
            // CounterClockwise gives Both, and so does Clockwise with Both.
            if (type1 == type2) {
                return type1;
            }

            if (type1 == CutType.None) {
                return type2;
            }

            if (type2 == CutType.None) {
                return type1;
            }

            return CutType.Both;
        }

        public MCEdge CopyWithChangedVertex(bool first, MCVertex v) {
            // Returns a new edge and leaves this one unchanged: when first is true v1 is replaced,
            // otherwise v2 is.
            MCEdge edge = new MCEdge(v1, v2, cutType);

            if (first) {
                edge.v1 = v;
            }
            else {
                edge.v2 = v;
            }

            return edge;
        }

        public MCVertex GetVertex(bool first) {
            return first ? v1 : v2;
        }

        public bool IsCutClockWise() {
            // Both counts as a cut in each direction, so this method and IsCutCounterClockWise
            // both return true for it.
            return cutType == CutType.Both || cutType == CutType.Clockwise;
        }

        public bool IsCutCounterClockWise() {
            return cutType == CutType.Both || cutType == CutType.CounterClockwise;
        }
    }
}
