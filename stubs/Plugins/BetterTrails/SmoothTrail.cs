// Stand-in for Better Trails' SmoothTrail (PigeonCoopToolkit.Effects.Trails): nothing is drawn; it
// holds whether the trail emits.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    public class SmoothTrail : MonoBehaviour
    {
        public bool Emit = true;
    }
}
