// Stand-in for the Adjust purchase verification SDK (com.adjust.sdk.purchase): every purchase verifies as passed.
using System;

namespace com.adjust.sdk.purchase
{
    public enum ADJPVerificationState
    {
        ADJPVerificationStatePassed
    }

    public class ADJPVerificationInfo
    {
        public ADJPVerificationState VerificationState { get; set; }
    }

    public class AdjustPurchase
    {
        /// <summary>
        /// Answers at once through the callback.
        /// </summary>
        public static void VerifyPurchaseAndroid(string itemSku, string itemToken, string developerPayload,
            Action<ADJPVerificationInfo> verificationInfoCallback, string sceneName = "AdjustPurchase")
        {
            Console.WriteLine("[Adjust] Verifying purchase of " + itemSku + " (" + developerPayload + "): passed");
            verificationInfoCallback?.Invoke(new ADJPVerificationInfo { VerificationState = ADJPVerificationState.ADJPVerificationStatePassed });
        }
    }
}
