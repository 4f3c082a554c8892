/*
 * On pointer release over this object's interactable, active Selectable, shows a
 * PopupInputDisabler through PopupManager and initialises it with 0.35.
 */
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Selectable))]
public class InputDisabler : RGMonoBehaviour, IPointerUpHandler
{
    Selectable _selectable;
    Selectable selectable
    {
        // Looked up lazily on first use and cached; RequireComponent keeps a Selectable on the
        // object.
        get { return _selectable ?? (_selectable = this.GetComponent<Selectable>()); }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releases over disabled controls or inactive objects show nothing.
        if (selectable.interactable 
            && this.gameObject.activeInHierarchy)
        {
            PopupInputDisabler popup = PopupManager.Instance.Show<PopupInputDisabler>(0f, false);
            popup.Init(0.35f);
        }
    }
}
