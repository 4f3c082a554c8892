using UnityEngine;

namespace GarnoNo.Haptic
{
    /// <summary>
    /// Vibrates the device for game feedback unless the player turned haptics off; that setting
    /// is kept in PlayerPrefs.
    /// </summary>
    public static class RubyHapticManager
    {
        private const string DisabledKey = "HapticDisabled";

        public static bool IsDisabled
        {
            get { return PlayerPrefs.GetInt(DisabledKey, 0) == 1; }
            set
            {
                PlayerPrefs.SetInt(DisabledKey, value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        public static void Haptic(HapticTypes type)
        {
            if (IsDisabled)
            {
                return;
            }
            // The handheld API has one vibration only, so every type gives the same one.
            Handheld.Vibrate();
        }
    }
}
