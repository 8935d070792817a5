// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): no device to shake, so a haptic asked
// for prints one line `[haptic] <type>`.
using System;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { LightImpact, MediumImpact, HeavyImpact }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
            Console.Out.WriteLine("[haptic] " + type);
        }
    }
}
