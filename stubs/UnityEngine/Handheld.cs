// Stand-in for Unity's UnityEngine.Handheld: vibration is printed.
using System;

namespace UnityEngine
{
    /// <summary>Phone features; Vibrate prints a line.</summary>
    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("Vibrate");
        }
    }
}
