/*
 * Ball confirmation popup that inherits all its behaviour from PopupConfirmation.
 */
using GarnoNo;
using UnityEngine;
using UnityEngine.UI;

public class PopupBallConfirmation : PopupConfirmation 
{

}
