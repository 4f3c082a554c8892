// Stand-in for TextMesh Pro's TMPro.TMP_TextUtilities (package not available here).
using UnityEngine;

namespace TMPro
{
    public static class TMP_TextUtilities
    {
        /// <summary>
        /// The index in textInfo.linkInfo of the link whose shown characters hold the screen point,
        /// or -1. Without a camera (a screen overlay canvas) world space is screen space.
        /// </summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            Vector3 world = position;
            if (camera != null)
            {
                float depth = camera.WorldToScreenPoint(text.transform.position).z;
                world = camera.ScreenToWorldPoint(new Vector3(position.x, position.y, depth));
            }
            Vector3 local = text.transform.InverseTransformPoint(world);
            Vector2 point = new Vector2(local.x, local.y);

            TMP_LinkInfo[] links = text.textInfo.linkInfo;
            for (int i = 0; i < links.Length; i++)
            {
                int end = links[i].linkTextfirstCharacterIndex + links[i].linkTextLength;
                for (int c = links[i].linkTextfirstCharacterIndex; c < end; c++)
                {
                    if (text.shownText[c] != '\n' && text.CharacterRect(c).Contains(point))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
