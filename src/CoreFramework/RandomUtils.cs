using System;

namespace CoreFramework
{

    // ---------------------------------------------------------------------------------------------

    public static class RandomUtils
    {
        public const int k_defaultSeed = -1;

        private static Random s_random = new Random();

        /// <summary>
        /// Gets if the randomly chosen number falls into the percentage passed through.
        /// </summary>
        /// <returns><c>true</c>, if random success was touched, <c>false</c> otherwise.</returns>
        /// <param name="percentageChance">Percentage chance.</param>
        public static bool IsRandomSuccess(int percentageChance)
        {
            // The int Range excludes 100, so 0 never succeeds and 100 always does. A chance of 25
            // succeeds on rolls 0 to 24.
            return UnityEngine.Random.Range(0, 100) < percentageChance;
        }


        /// <summary>
        /// Gets the is random success.
        /// </summary>
        /// <returns><c>true</c>, if random success was touched, <c>false</c> otherwise.</returns>
        /// <param name="probability">Probability, 0 - 1</param>
        public static bool IsRandomSuccess(float probability)
        {
            // The float Range includes both ends and the test uses <=, so 1 always succeeds and 0
            // succeeds only on an exact 0 roll.
            return UnityEngine.Random.Range(0f, 1f) <= probability;
        }

        public static T RandomEnum<T>()
        {
            Type type = typeof(T);
            Array values = Enum.GetValues(type);
            // System.Random is not thread-safe, so every call shares one locked instance.
            lock (s_random)
            {
                object value = values.GetValue(s_random.Next(values.Length));
                return (T)Convert.ChangeType(value, type);
            }
        }
    }
}
