// Vibration stand-in (not the real vibration plug-in): vibration is a device, so a haptic call does
// nothing here; it only remembers the last kind asked for and how many calls came.
namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        /// <summary>The kind of the last haptic call (null before any).</summary>
        public static HapticTypes? LastHaptic { get; private set; }

        /// <summary>How many haptic calls came.</summary>
        public static int HapticCount { get; private set; }

        public static void Haptic(HapticTypes type)
        {
            LastHaptic = type;
            HapticCount++;
        }
    }
}
