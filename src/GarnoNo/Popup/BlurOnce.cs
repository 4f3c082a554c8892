/*
 * Shows a blurred still of the scene while it is enabled. Half a frame after being enabled, it
 * renders every listed camera into a half-size temporary texture, lowest depth first, and runs the
 * material over the result. The result is copied into a texture shown by the image. A moment later
 * the cameras are switched off so only the still remains, and disabling turns them back on.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GarnoNo.Popup
{
    public class BlurOnce : MonoBehaviour
    {
        [SerializeField] private List<Camera> cameraList;
        [SerializeField] private RawImage image;
        [SerializeField] private Material material;
        WaitForSeconds waitTime = new WaitForSeconds(0.3f);
        WaitForEndOfFrame frameEnd = new WaitForEndOfFrame();
        private Coroutine screenShotRoutine;
        private Texture2D tex;
        public  void OnEnable()
        {
            image.enabled = false;
            screenShotRoutine = StartCoroutine(TakeScreenShot());
        }
        protected IEnumerator TakeScreenShot()
        {
            // The image is hidden during this wait, so the capture does not include the previous
            // still.
            yield return new WaitForSeconds(0.1f);
            yield return frameEnd;
            // A 1920×1080 screen gives a 960×540 capture.
            int height = (int)(Screen.height * 0.5f);
            int width = (int)(Screen.width * 0.5f);
            RenderTexture rt = RenderTexture.GetTemporary(width, height, 24);
            rt.MarkRestoreExpected();

            // Ascending depth, so higher-depth cameras draw over the lower ones.
            cameraList = cameraList.OrderBy(p => p.depth).ToList();
            foreach (Camera cam in cameraList)
            {
                cam.targetTexture = rt;
                cam.Render();
            }

            Graphics.Blit(null, rt, material);

            //Convert to normal texture; the still of an earlier enable is released
            if (tex != null)
                Destroy(tex);
            tex = new Texture2D(width, height, TextureFormat.RGB24, false);
            // Reads from the active render target, which the blit has just left on rt.
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();

            image.texture = tex;
            image.enabled = true;

            foreach (Camera cam in cameraList)
            {
                cam.targetTexture = null;
            }
            RenderTexture.active = null;
            RenderTexture.ReleaseTemporary(rt);

            yield return waitTime;
            foreach (Camera cam in cameraList)
            {
                cam.enabled = false;
            }
        }
        /// <summary>
        /// Stops any pending capture so cameras are not disabled after the popup has gone, then
        /// re-enables every camera that still exists.
        /// </summary>
        private void OnDisable()
        {
            if (screenShotRoutine != null)
            {
                StopCoroutine(screenShotRoutine);
                screenShotRoutine = null;
            }
            foreach (Camera cam in cameraList)
            {
                if (cam != null)
                {
                    cam.enabled = true;
                }
            }
        }
    }
}
