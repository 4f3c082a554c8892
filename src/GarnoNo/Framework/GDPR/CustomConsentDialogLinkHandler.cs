/*
 * Handles clicks on TextMeshPro link tags in the consent dialog text. It finds the link under the
 * pointer, maps its link ID to a fixed privacy-policy URL and opens that URL in the in-app
 * browser. Unknown IDs and clicks outside any link do nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GarnoNo.Framework.GDPR
{
    public class CustomConsentDialogLinkHandler : RGMonoBehaviour, IPointerClickHandler
    {
        private TextMeshProUGUI textMeshPro;

        private void Awake()
        {
            // Cached once, because OnPointerClick depends on this component being on the same
            // object.
            textMeshPro = GetComponent<TextMeshProUGUI>();
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            // Hit-tests the current mouse position, not the position in eventData, using the root
            // canvas's world camera.
            int linkIndex = TMP_TextUtilities.FindIntersectingLink(textMeshPro,
                Input.mousePosition, textMeshPro.canvas.rootCanvas.worldCamera);

            // -1 means that no link lies under the pointer.
            if (linkIndex != -1)
            {
                TMP_LinkInfo linkInfo = textMeshPro.textInfo.linkInfo[linkIndex];
                string url = string.Empty;
                
                // The ID is the value written in the link tag, and matching is exact and
                // case-sensitive.
                switch (linkInfo.GetLinkID())
                {
                    case "google":
                    {
                        url = "https://policies.google.com/privacy";
                        break;
                    }

                    case "facebook":
                    {
                        url = "https://www.facebook.com/policy.php";
                        break;
                    }

                    case "mopub-privacy":
                    {
                        url = "https://www.mopub.com/legal/privacy";
                        break;
                    }

                    case "mopub-partners":
                    {
                        url = "https://www.mopub.com/legal/partners";
                        break;
                    }

                    case "garnono":
                    {
                        url = "http://studio.example/privacypolicy.html";
                        break;
                    }

                    case "valvivel":
                    {
                        url = "http://publisher.example/policy.html";
                        break;
                    }

                    case "tenjin":
                    {
                        url = "https://www.tenjin.io/privacy/";
                        break;
                    }

                    case "gameanalytics":
                    {
                        url = "https://gameanalytics.com/privacy";
                        break;
                    }
                }
                
                // An ID with no matching case leaves url empty, so the click is ignored.
                if (!string.IsNullOrEmpty(url))
                {
                    InAppBrowser.DisplayOptions displayOptions = new InAppBrowser.DisplayOptions();
                    // The title is fixed and is not taken from Application.productName.
                    displayOptions.pageTitle = "Sling Drift";
                    InAppBrowser.OpenURL(url, displayOptions);
                }
            }
        }
    }
}
