// Stand-in for Entitas.VisualDebugging.Unity's DebugSystems: Systems shown in the editor under a
// GameObject of their name. Only the type and its gameObject are needed (GameController casts to it).
using UnityEngine;

namespace Entitas.VisualDebugging.Unity {

    public class DebugSystems : Systems {

        public GameObject gameObject { get; private set; }

        public DebugSystems(string name) {
            gameObject = new GameObject(name);
        }
    }
}
