// Stand-in for the Adjust Unity SDK (com.adjust.sdk): prints what it is asked to track.
using System;
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Production
    }

    public class AdjustConfig
    {
        internal readonly string appToken;
        internal readonly AdjustEnvironment environment;

        /// <summary>
        /// The third argument is ignored here; the Adjust SDK uses it to allow its logging to be
        /// suppressed.
        /// </summary>
        public AdjustConfig(string appToken, AdjustEnvironment environment, bool allowSuppressLogLevel)
        {
            this.appToken = appToken;
            this.environment = environment;
        }
    }

    public class AdjustEvent
    {
        internal readonly string eventToken;
        internal double? revenue;
        internal string currency;
        internal string transactionId;

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }

        public void setTransactionId(string transactionId)
        {
            this.transactionId = transactionId;
        }
    }

    public class Adjust
    {
        public static void start(AdjustConfig adjustConfig)
        {
            Console.WriteLine("[Adjust] Started, app token " + adjustConfig.appToken + ", " + adjustConfig.environment);
        }

        /// <summary>
        /// Only prints the event here; the Adjust SDK sends it to Adjust's servers.
        /// </summary>
        public static void trackEvent(AdjustEvent adjustEvent)
        {
            var details = new List<string> { "event " + adjustEvent.eventToken };
            if (adjustEvent.revenue.HasValue)
            {
                details.Add("revenue " + adjustEvent.revenue.Value + " " + adjustEvent.currency);
            }
            if (adjustEvent.transactionId != null)
            {
                details.Add("transaction " + adjustEvent.transactionId);
            }
            Console.WriteLine("[Adjust] " + string.Join(", ", details));
        }
    }
}
