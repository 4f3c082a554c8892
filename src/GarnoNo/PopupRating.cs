/*
 * Rating prompt: OK runs the OnOkButtonPressed callback and then closes the popup, while "No
 * thanks" just closes it.
 */
using UnityEngine;
using GarnoNo.Popup;
using GarnoNo;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GarnoNo
{ 
    public class PopupRating : PopupBase
    {
        public UnityAction OnOkButtonPressed;

        public void OnOkPressed()
        {
            if (OnOkButtonPressed != null)
            {
                OnOkButtonPressed();
            }

            Close();
        }

        public void OnNoThanksPressed()
        {
            Close();
        }
    }
}
