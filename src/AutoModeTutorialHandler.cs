/*
 * Keeps a CanvasGroup reference that is looked up lazily; the Start and Update hooks have empty
 * bodies.
 */
using UnityEngine;
using DG.Tweening;
using GarnoNo;

public class AutoModeTutorialHandler : RGMonoBehaviour
{
    #region Variables
    private CanvasGroup _cg;

    #endregion

    #region Properties

    private CanvasGroup cg {
        get {
            // The first access calls GetComponent, and later accesses reuse the result cached in
            // _cg.
            return _cg ?? (_cg = GetComponent<CanvasGroup>());
        }
    }

    #endregion

    #region Unity

    void Start()
    {

    }

    void Update()
    {

    }

    #endregion
}
