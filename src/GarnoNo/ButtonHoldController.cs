/*
 * Turns a press-and-hold on the button into repeated OnHoldTap(false) calls that come faster the
 * longer the hold lasts. ButtonTapped sends OnHoldTap(true) only when the press produced no hold
 * repeat. OnPointerDown starts a hold and OnPointerUp ends it; Update counts only while both the
 * hold and the button's interactable flag are on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GarnoNo {
	[RequireComponent(typeof(Button))]
	public class ButtonHoldController : RGMonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{ 
	    private Button button;
	    /// <summary>
	    /// Looked up on first access and then cached.
	    /// </summary>
	    protected Button Button { get { return button ?? (button = GetComponent<Button>()); } }

	    public UnityAction<bool> OnHoldTap;

	    private bool isHolding = false;
	    private float timeCounter = 0;
	    private bool upgradedWithHold = false;

	    private float timeCheckToUpgrade = 20;

	    void Start () {
		
	    }

	    public void ButtonTapped()
	    {
	        if (!upgradedWithHold)
	        {
	            ProcessOnHoldTap(true);
	        }
	    }

	    public void ProcessOnHoldTap(bool isFirstTap = false)
	    {
	        if (OnHoldTap != null)
	        {
	            OnHoldTap(isFirstTap);
	        }
	    }
	    void Update()
	    {
	        if (!isHolding || !Button.interactable)
	            return;
	      
	        // Counts in sixtieths of a second, so a limit of 20 is about one third of a second.
	        timeCounter+= Time.deltaTime * 60;

	        if (timeCounter>= timeCheckToUpgrade)
	        {
	            // Each repeat shortens the next wait by 10, down to a floor of 2: a first hold
	            // waits 20, 10, 2, 2…; after a release resets the limit to 25, it waits 25, 15, 5,
	            // 2…
	            timeCheckToUpgrade = Mathf.Max(timeCheckToUpgrade-10, 2);
	            timeCounter = 0;
	            ProcessOnHoldTap();
	            // Stops ButtonTapped from also sending a first tap for this press.
	            upgradedWithHold = true;
	        }
	        
	    }
	    
	    
	    public void OnPointerDown( PointerEventData eventData)
	    {
	        isHolding = true;
	        upgradedWithHold = false;
	        timeCounter = 0;

	    }
	    public void OnPointerUp(PointerEventData eventData)
	    {
	        isHolding = false;
	        timeCheckToUpgrade = 25;
	    }
	}
}
