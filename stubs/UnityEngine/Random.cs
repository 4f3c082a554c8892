// Stand-in for Unity's UnityEngine.Random (engine not available here).
namespace UnityEngine
{
    /// <summary>Random numbers as Unity gives them: int Range excludes max, float Range includes it.</summary>
    public static class Random
    {
        /// <summary>
        /// Draws from an unseeded System.Random, so a run cannot be repeated from a seed; Unity's
        /// Random can be seeded through InitState.
        /// </summary>
        private static System.Random _random = new System.Random();

        public static float value => (float)(_random.Next(0, 16777217) / 16777216.0);

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return _random.Next(minInclusive, maxExclusive);
            return maxExclusive + 1 + _random.Next(0, minInclusive - maxExclusive);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * Mathf.PI * 2f;
                float radius = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
            }
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
        {
            float h = Mathf.Lerp(hueMin, hueMax, value);
            float s = Mathf.Lerp(saturationMin, saturationMax, value);
            float v = Mathf.Lerp(valueMin, valueMax, value);
            Color color = Color.HSVToRGB(h, s, v, true);
            color.a = Mathf.Lerp(alphaMin, alphaMax, value);
            return color;
        }
    }
}
