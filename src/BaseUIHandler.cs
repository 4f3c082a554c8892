/*
 * Gives UI panels a lazily found CanvasGroup, made fully opaque on Start, plus four empty
 * appear/disappear hooks that subclasses override.
 */
using UnityEngine;

public class BaseUIHandler : GarnoNo.RGMonoBehaviour 
{
    private CanvasGroup _cg = null;
    
    protected CanvasGroup cg
    {
        get
        {
            return _cg ?? (_cg = GetComponent<CanvasGroup>());
        }
    }

    protected void Start()
    {
        // Starts the panel visible whatever alpha the CanvasGroup was saved with.
        cg.alpha = 1f;
    }

    public virtual void AppearStarted()
    {
        
    }

    public virtual void AppearCompleted()
    {
        
    }

    public virtual void DisappearStarted()
    {
        
    }

    public virtual void DisappearCompleted()
    {
        
    }
}
