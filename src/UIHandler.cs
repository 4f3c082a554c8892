/*
 * Sequences menu fades over a serialized list of MenuFadeHandler, found by their Type, and returns
 * the total delay so callers can schedule what follows.
 */
using System.Collections.Generic;
using System.Linq;
using GarnoNo;
using GarnoNo.Haptic;
using UnityEngine;

public class UIHandler : RGMonoBehaviour
{
    [SerializeField] private List<MenuFadeHandler> uis = null;

    /// <summary>
    /// The result sums the Disappear time of from, then betweenDelay, then what Appear on to
    /// returns, and Appear receives the running delay as its start offset. For example, Disappear
    /// returning 0.3 with betweenDelay 0.2 calls Appear(0.5). A missing handler is logged and its
    /// share, including betweenDelay when from is missing, is left out.
    /// </summary>
    public float Transition(UIHandlerType fromType, UIHandlerType toType, float betweenDelay = 0)
    {
        MenuFadeHandler from = uis.FirstOrDefault( (MenuFadeHandler o) => o.Type == fromType );
        MenuFadeHandler to   = uis.FirstOrDefault( (MenuFadeHandler o) => o.Type == toType );

        float currentDelay = 0;

        if( from )
        {
            currentDelay += from.Disappear() + betweenDelay;
        }
        else
        {
            Debug.LogErrorFormat("Null From Type: {0}", fromType);
        }

        if( to )
        {
            currentDelay += to.Appear(currentDelay);
        }
        else
        {
            Debug.LogErrorFormat("Null To Type: {0}", toType);
        }

        return currentDelay;
    }

    public float TransitionTo(UIHandlerType toType, float initialDelay = 0)
    {
        MenuFadeHandler to = uis.FirstOrDefault( (MenuFadeHandler o) => o.Type == toType );

        float currentDelay = initialDelay;

        if( to )
        {
            currentDelay += to.Appear(currentDelay);
        }
        else
        {
            Debug.LogErrorFormat("Null To Type: {0}", toType);
        }

        return currentDelay;
    }

    /// <summary>
    /// Unlike the lookups by Type above, this indexes the list by the enum's integer value, so it
    /// relies on the list order matching UIHandlerType.
    /// </summary>
    public float FadeOutSingle(UIHandlerType ui)
    {
        return uis[(int)ui].Disappear();
    }
}
