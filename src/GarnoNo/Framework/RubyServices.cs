using System;
using System.Collections.Generic;

namespace GarnoNo.Framework
{

    /// Holds one instance per service type; RubyServiceLocator fills it and the framework reads it.

    public static class RubyServices
    {
        private const string TAG = "Services";

        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// Registers the service under T, replacing any earlier one.
        public static void AddService<T>(T service) where T : class
        {
            services[typeof(T)] = service;
        }

        /// Returns the service registered under T, or null when none is.
        public static T GetService<T>() where T : class
        {
            object service;
            if (services.TryGetValue(typeof(T), out service))
            {
                return (T)service;
            }

            RubyLog.LogE(TAG, "No service registered for " + typeof(T).Name);
            return null;
        }
    }
}
