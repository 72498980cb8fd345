// Vibration stand-in (not the real vibration plug-in): vibration is a device, so a haptic call does
// nothing here.
namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
        }
    }
}
