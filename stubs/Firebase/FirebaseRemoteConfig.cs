// Stand-in for Firebase Remote Config (Firebase.RemoteConfig): serves the defaults it is given; a fetch completes at once with nothing new.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        private readonly string _value;

        internal ConfigValue(string value)
        {
            _value = value;
        }

        /// <summary>
        /// 0 for a key with no value.
        /// </summary>
        public long LongValue
        {
            get { return string.IsNullOrEmpty(_value) ? 0 : Convert.ToInt64(_value, CultureInfo.InvariantCulture); }
        }
    }

    public static class FirebaseRemoteConfig
    {
        private static readonly Dictionary<string, string> _defaults = new Dictionary<string, string>();

        /// <summary>
        /// Replaces the defaults; values are kept as text, as Firebase stores them.
        /// </summary>
        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            _defaults.Clear();
            foreach (var pair in defaults)
            {
                _defaults[pair.Key] = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
            }
            Console.WriteLine("[Firebase] Remote config defaults: " + string.Join(", ", _defaults.Select(p => p.Key + "=" + p.Value)));
        }

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            Console.WriteLine("[Firebase] Remote config fetched (cache expiration " + cacheExpiration + "): no server values");
            return Task.CompletedTask;
        }

        /// <summary>
        /// False: no fetched values to activate, so the defaults stay in force.
        /// </summary>
        public static bool ActivateFetched()
        {
            return false;
        }

        public static ConfigValue GetValue(string key)
        {
            string value;
            _defaults.TryGetValue(key, out value);
            return new ConfigValue(value);
        }
    }
}
