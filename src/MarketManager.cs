using System.Linq;
using GarnoNo;
using UnityEngine;

/// <summary>
/// Holds the market's balls and patterns; the selected ones come from UserDataManager's ids.
/// </summary>
public class MarketManager : MonoSingleton<MarketManager>
{
    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField] private BallDetailsReorderable ballDetails;
    [SerializeField] private PatternDetailsReorderable patternDetails;

    // ================================================
    // PUBLIC PROPERTIES
    // ================================================
    public BallDetails CurrentBallDetails
    {
        get
        {
            return ballDetails.List.FirstOrDefault(b => b.State == MarketState.Selected);
        }
    }

    public PatternDetails CurrentPatternDetails
    {
        get
        {
            return patternDetails.List.FirstOrDefault(p => p.State == MarketState.Selected);
        }
    }

    /// <summary>
    /// True when a locked ruby item costs no more than the player has.
    /// </summary>
    public bool CanAffordAnything
    {
        get
        {
            bool canAffordBall = ballDetails.List.Any(b => b.UnlockType == UnlockType.Ruby && !b.IsUnlocked && b.CanAfford);
            bool canAffordPattern = patternDetails.List.Any(p => p.UnlockType == UnlockType.Ruby && !p.IsUnlocked && p.CanAfford);

            return canAffordBall || canAffordPattern;
        }
    }

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    public void SelectBall(int id)
    {
        MonoSingleton<UserDataManager>.Instance.SelectedBallID = id;
    }

    public void SelectPattern(int id)
    {
        MonoSingleton<UserDataManager>.Instance.SelectedPatternID = id;

        // The wall takes the new pattern at once.
        SelectedPatternHandler wall = FindObjectOfType<SelectedPatternHandler>();
        if (wall != null)
        {
            wall.RefreshWallMaterial();
        }
    }
}
