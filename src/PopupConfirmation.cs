using GarnoNo.Popup;

/// <summary>
/// Base of the purchase confirmation popups (PopupBallConfirmation, PopupPatternConfirmation).
/// </summary>
public class PopupConfirmation : PopupBase
{
}
