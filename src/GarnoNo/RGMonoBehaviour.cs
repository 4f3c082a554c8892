/*
 * Gives every script built on it lazy shortcuts to common components on its own GameObject. Each
 * property pairs a private backing field with a getter that calls GetComponent on its first read
 * and keeps the result, so later reads skip the search. The fields are independent: nothing fills
 * them in advance, and no accessor depends on another.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GarnoNo
{
    /// <summary>
    /// MonoBehaviour with cached shortcuts to the components the game's scripts use most; each is
    /// looked up on first use.
    /// </summary>
    public class RGMonoBehaviour : MonoBehaviour
    {
        private SpriteRenderer _spriteRenderer;
        public SpriteRenderer spriteRenderer
        {
            // Only components on this same GameObject are found, not those on its children or
            // parents.
            get { return _spriteRenderer ?? (_spriteRenderer = GetComponent<SpriteRenderer>()); }
        }

        private MeshRenderer _meshRenderer;
        public MeshRenderer meshRenderer
        {
            get { return _meshRenderer ?? (_meshRenderer = GetComponent<MeshRenderer>()); }
        }

        private MeshFilter _meshFilter;
        public MeshFilter meshFilter
        {
            get { return _meshFilter ?? (_meshFilter = GetComponent<MeshFilter>()); }
        }

        private Image _image;
        public Image image
        {
            get { return _image ?? (_image = GetComponent<Image>()); }
        }

        private RectTransform _rectTransform;
        public RectTransform rectTransform
        {
            // This is null unless the object's transform is a RectTransform, as it is on UI
            // elements.
            get { return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>()); }
        }

        private Rigidbody2D _rigidbody2d;
        public Rigidbody2D rigidbody2d
        {
            get { return _rigidbody2d ?? (_rigidbody2d = GetComponent<Rigidbody2D>()); }
        }

        private TrailRenderer _trailRenderer;
        public TrailRenderer trailRenderer
        {
            get { return _trailRenderer ?? (_trailRenderer = GetComponent<TrailRenderer>()); }
        }

        private ParticleSystem _particleSystem;
        public ParticleSystem particleSystem
        {
            get { return _particleSystem ?? (_particleSystem = GetComponent<ParticleSystem>()); }
        }
    }
}
