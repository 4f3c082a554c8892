using GarnoNo.Popup;
using UnityEngine.Events;

/// <summary>
/// Yes/no popup: the confirm button runs OnConfirm, either button closes it.
/// </summary>
public class PopupConfirmation : PopupBase
{
    public UnityAction OnConfirm;

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    public void OnConfirmButtonTap()
    {
        OnConfirm?.Invoke();
        Close();
    }

    public void OnCancelButtonTap()
    {
        Close();
    }
}
