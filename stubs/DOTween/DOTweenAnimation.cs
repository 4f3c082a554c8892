// Stand-in for DOTween Pro's DG.Tweening.DOTweenAnimation component (a tween set up in the inspector).
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType
    {
        None = 0,
        Rotate = 3,
        Scale = 5,
        Color = 6,
        Fade = 7
    }
}

namespace DG.Tweening
{
    /// <summary>
    /// Builds its tween on Awake from the serialized settings, on this object's transform (Rotate,
    /// Scale) or its Graphic (Color, Fade); the tween's target is this GameObject.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool isRelative;
        public bool autoPlay = true;
        public bool autoKill = true;
        // Scale: true tweens to endValueFloat on every axis.
        public bool optionalBool0;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Color endValueColor = Color.white;

        public Tween tween;

        private void Awake()
        {
            tween = CreateTween();
            if (tween == null)
                return;

            tween.target = gameObject;
            tween.SetDelay(delay).SetLoops(loops, loopType).SetEase(easeType);
            tween.autoKill = autoKill;
            if (isRelative)
                tween.SetRelative();
            tween.isPlaying = autoPlay;
        }

        private Tween CreateTween()
        {
            switch (animationType)
            {
                case DOTweenAnimationType.Rotate:
                    return transform.DORotate(endValueV3, duration);
                case DOTweenAnimationType.Scale:
                    return optionalBool0 ? transform.DOScale(endValueFloat, duration) : transform.DOScale(endValueV3, duration);
                case DOTweenAnimationType.Color:
                    Graphic graphic = GetComponent<Graphic>();
                    return graphic != null ? graphic.DOColor(endValueColor, duration) : null;
                case DOTweenAnimationType.Fade:
                    Graphic fadeGraphic = GetComponent<Graphic>();
                    return fadeGraphic != null ? fadeGraphic.DOFade(endValueFloat, duration) : null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Kills every tween on this GameObject, this component's own included.
        /// </summary>
        public void DOKill()
        {
            DOTween.Kill(gameObject);
            tween = null;
        }

        private void OnDestroy()
        {
            tween?.Kill();
            tween = null;
        }
    }
}
