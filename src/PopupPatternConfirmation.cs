/// <summary>
/// Adds no members of its own; all of its behavior comes from PopupConfirmation.
/// </summary>
public class PopupPatternConfirmation : PopupConfirmation
{
}
