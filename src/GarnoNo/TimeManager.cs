using UnityEngine;

namespace GarnoNo
{
    /// <summary>
    /// The frame times the game's own animations and the player's controls advance by.
    /// </summary>
    public static class TimeManager
    {
        public static float DeltaTime
        {
            get { return Time.deltaTime; }
        }

        public static float PlayerDeltaTime
        {
            get { return Time.deltaTime; }
        }
    }
}
