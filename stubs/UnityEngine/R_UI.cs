// Stand-in for Unity's UnityEngine.UI components: Graphic, Image, RawImage, Selectable, Button, Toggle, Canvas, CanvasGroup (engine not available here).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>The root of a UI hierarchy; worldCamera is null for a screen overlay.</summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private Camera m_Camera;

        public Camera worldCamera
        {
            get => m_Camera;
        }

        /// <summary>The outermost canvas this one is nested in (itself when it is not nested).</summary>
        public Canvas rootCanvas
        {
            get
            {
                Canvas[] canvases = GetComponentsInParent<Canvas>();
                return canvases.Length > 0 ? canvases[canvases.Length - 1] : this;
            }
        }
    }

    /// <summary>
    /// Fades and locks a UI subtree: alpha multiplies its graphics, interactable false turns off
    /// every Selectable below it, blocksRaycasts false lets touches through.
    /// </summary>
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;

        public float alpha
        {
            get => m_Alpha;
            set => m_Alpha = Mathf.Clamp01(value);
        }

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        public bool blocksRaycasts
        {
            get => m_BlocksRaycasts;
            set => m_BlocksRaycasts = value;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Something drawn on a canvas in its RectTransform's rect. Once made dirty, its mesh (a quad in
    /// color by default) is built anew when next looked at, and every BaseMeshEffect on the object
    /// then modifies it, as a canvas rebuild does in Unity.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [System.NonSerialized] private List<UIVertex> _vertices;

        public virtual Color color
        {
            get => m_Color;
            set
            {
                if (m_Color != value)
                {
                    m_Color = value;
                    SetVerticesDirty();
                }
            }
        }

        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>The nearest canvas at or above this object.</summary>
        public Canvas canvas => GetComponentInParent<Canvas>();

        /// <summary>
        /// Stand-in only: the vertices of the mesh as drawn (Unity hands them to the
        /// CanvasRenderer, which is not here).
        /// </summary>
        public IReadOnlyList<UIVertex> vertices
        {
            get
            {
                if (_vertices == null)
                {
                    VertexHelper helper = new VertexHelper();
                    OnPopulateMesh(helper);
                    foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
                    {
                        effect.ModifyMesh(helper);
                    }
                    _vertices = helper.ToList();
                }
                return _vertices;
            }
        }

        public virtual void SetVerticesDirty()
        {
            _vertices = null;
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            AddQuad(vh);
        }

        /// <summary>A quad: four vertices in this graphic's colour.</summary>
        internal void AddQuad(VertexHelper vh)
        {
            for (int i = 0; i < 4; i++)
            {
                vh.AddVert(new UIVertex { color = color });
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture
        {
            get => m_Texture;
            set => m_Texture = value;
        }
    }

    /// <summary>
    /// A control that takes input while interactable and no CanvasGroup above it forbids it.
    /// targetGraphic is the Graphic it tints, by default the one on its own object.
    /// </summary>
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        public Graphic targetGraphic
        {
            get => m_TargetGraphic != null ? m_TargetGraphic : GetComponent<Graphic>();
        }

        public Image image
        {
            get => targetGraphic as Image;
        }

        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            foreach (CanvasGroup group in GetComponentsInParent<CanvasGroup>())
            {
                if (group.enabled && !group.interactable)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>A click (OnPointerClick with the left button) on an active, interactable button raises onClick.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => m_OnClick ?? (m_OnClick = new ButtonClickedEvent());
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }
            onClick.Invoke();
        }
    }

    /// <summary>An on/off switch: each change of isOn raises onValueChanged; a click flips it.</summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get => m_OnValueChanged ?? (m_OnValueChanged = new ToggleEvent());
        }

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }
    }
}
