// Stand-in for the store key classes Unity IAP's obfuscator generates (GooglePlayTangle, AppleTangle).
using System.Text;

namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        /// <summary>
        /// A fixed text, not a real Google Play public key.
        /// </summary>
        private static readonly byte[] data = Encoding.ASCII.GetBytes("stand-in Google Play license key");

        public static byte[] Data()
        {
            return (byte[])data.Clone();
        }
    }

    public class AppleTangle
    {
        private static readonly byte[] data = Encoding.ASCII.GetBytes("stand-in Apple root certificate");

        public static byte[] Data()
        {
            return (byte[])data.Clone();
        }
    }
}
