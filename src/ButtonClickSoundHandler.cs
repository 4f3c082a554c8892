/*
 * Plays the button-click sound when a pointer presses the Selectable on this object, but only
 * while it is interactable and the object is active in the hierarchy. The pointer-up handler
 * checks the same conditions plus a serialized flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Selectable))]
public class ButtonClickSoundHandler : GarnoNo.RGMonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Inspector toggle that OnPointerUp also requires.
    /// </summary>
    [SerializeField]
    private bool playPointerUpSound = true;

    private Selectable _selectable = null;

    private Selectable selectable
    {
        get
        {
            return _selectable ?? (_selectable = GetComponent<Selectable>());
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (selectable.interactable && gameObject.activeInHierarchy)
        {
            SoundManager.PlaySound(AudioTypes.ButtonClick, 2f, 60f, false);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (selectable.interactable && gameObject.activeInHierarchy && playPointerUpSound)
        {
        }
    }
}
