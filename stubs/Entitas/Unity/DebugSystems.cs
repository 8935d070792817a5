// Stand-in for Entitas.VisualDebugging.Unity's DebugSystems: Systems shown in the editor under a
// GameObject of their name. Nothing makes one here; only the type and its gameObject are needed
// (GameController casts to it).
using UnityEngine;

namespace Entitas.VisualDebugging.Unity {

    public class DebugSystems : Systems {

        public GameObject gameObject { get; }
    }
}
