/*
 * Declares plain data classes for saved values: the gold amount, each level's best results, and a
 * map from phase numbers to integers. Every member is a public get/set auto-property and each
 * class has a parameterless constructor, so reflection-based serializers can create and fill them.
 */
using cn.sharesdk.unity3d;

namespace BralaVik
{
    public static class CommonData
    {
        public class ParamData
        {
            public int Gold { get; set; }
        }

        public class LevelSaveData
        {
            public int id { get; set; }
            public int bestTime { get; set; }
            public int maxScore { get; set; }
            public int maxStars { get; set; }
            public int minSlashNum { get; set; }
            public float maxSlashPercent { get; set; }
        }

        public class LevelSavePhaseData
        {
            /// <summary>
            /// Starts out null, so code that writes to it must create the dictionary first.
            /// </summary>
            public System.Collections.Generic.Dictionary<int, int> phaseData { get; set; } 
        }
    }
}
