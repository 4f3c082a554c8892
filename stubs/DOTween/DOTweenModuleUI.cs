// Stand-in for DOTween's DG.Tweening.DOTweenModuleUI (UI shortcuts).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Make(target, () => target.color, c => target.color = c, endValue, duration);
        }

        /// <summary>
        /// Tweens the alpha only; the colour's other channels are left as they are each frame.
        /// </summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.color.a, a =>
            {
                Color color = target.color;
                color.a = a;
                target.color = color;
            }, endValue, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Make(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);
        }
    }
}
