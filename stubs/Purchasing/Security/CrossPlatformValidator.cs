// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security).
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine.Purchasing.Security
{
    /// <summary>
    /// Unity IAP throws subclasses of this, such as InvalidSignatureException; this stub throws
    /// only the base type.
    /// </summary>
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
    }

    /// <summary>
    /// Empty, whereas Unity IAP's GooglePlayReceipt carries the product id, transaction id and
    /// purchase date.
    /// </summary>
    public class GooglePlayReceipt : IPurchaseReceipt
    {
    }

    /// <summary>
    /// Checks a unified Unity IAP receipt: Google Play purchase data signed with the Google Play
    /// tangle key, for this app's bundle identifier. Only the stand-in store issues such receipts
    /// (Apple receipts are not issued, so the Apple certificate goes unused).
    /// </summary>
    public class CrossPlatformValidator
    {
        private const string GooglePlayStore = "GooglePlay";
        private static readonly JsonSerializerOptions ReceiptJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly byte[] _googleKey;
        private readonly string _bundleId;

        /// <summary>
        /// appleRootCert is ignored: Unity IAP checks App Store receipts against it, while this
        /// stub rejects every store but GooglePlay.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            _googleKey = googlePublicKey;
            _bundleId = appBundleId;
        }

        /// <summary>
        /// Throws IAPSecurityException for malformed data, another store, a wrong signature or
        /// another app's purchase.
        /// </summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            string store, json, signature, packageName;
            try
            {
                var receipt = ParseObject(unityIAPReceipt);
                store = (string)receipt["Store"];
                var payload = ParseObject((string)receipt["Payload"]);
                json = (string)payload["json"];
                signature = (string)payload["signature"];
                var purchase = ParseObject(json);
                packageName = (string)purchase["packageName"];
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException)
            {
                throw new IAPSecurityException("Invalid receipt data");
            }

            if (store != GooglePlayStore)
            {
                throw new IAPSecurityException("Store not supported: " + store);
            }
            // Compares an HMAC-SHA256 keyed with the Google key, whereas Unity IAP verifies an RSA
            // signature against that public key.
            if (signature != Sign(json, _googleKey))
            {
                throw new IAPSecurityException("Invalid signature");
            }

            if (packageName != _bundleId)
            {
                throw new IAPSecurityException("Invalid bundle id: " + packageName);
            }

            return new IPurchaseReceipt[] { new GooglePlayReceipt() };
        }

        /// <summary>
        /// The receipt the stand-in store attaches to an approved purchase.
        /// </summary>
        internal static string IssueGooglePlayReceipt(string productId, string transactionId, string packageName)
        {
            var purchase = new JsonObject
            {
                ["orderId"] = transactionId,
                ["packageName"] = packageName,
                ["productId"] = productId,
                ["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                ["purchaseState"] = 0
            }.ToJsonString(ReceiptJson);

            var payload = new JsonObject
            {
                ["json"] = purchase,
                ["signature"] = Sign(purchase, GooglePlayTangle.Data())
            }.ToJsonString(ReceiptJson);

            return new JsonObject
            {
                ["Store"] = GooglePlayStore,
                ["TransactionID"] = transactionId,
                ["Payload"] = payload
            }.ToJsonString(ReceiptJson);
        }

        private static JsonObject ParseObject(string text)
        {
            var node = text == null ? null : JsonNode.Parse(text) as JsonObject;
            if (node == null)
            {
                throw new IAPSecurityException("Invalid receipt data");
            }
            return node;
        }

        private static string Sign(string data, byte[] key)
        {
            using (var hmac = new HMACSHA256(key ?? new byte[0]))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(data ?? string.Empty)));
            }
        }
    }
}
