/*
 * Popup that closes itself once the lifetime passed to Init has run out, through a delayed Close.
 */
using GarnoNo;
using GarnoNo.Popup;
using GarnoNo.Framework;

public class PopupInputDisabler : PopupBase
{
    public void Init(float lifetime)
    {
        Close(lifetime);
    }
}
