/*
 * Loading popup that adds nothing to PopupBase; all of its behavior is inherited.
 */
using GarnoNo;
using GarnoNo.Popup;
using GarnoNo.Framework;

public class PopupLoading : PopupBase
{
}
