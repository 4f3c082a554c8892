/*
 * A reward shown with its unlockable's market icon, read as a ball for stickers and as a pattern
 * otherwise, so the assigned asset's type must match.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Objects/" + nameof(UnlockableRewardDetails))]
public class UnlockableRewardDetails : RewardDetails
{
	public UnlockableDetails UnlockableDetails;

	public override Sprite Sprite
	{
		get
		{
			if (RewardType == RewardType.Sticker)
				return ((BallDetails)UnlockableDetails).MarketIcon;
			else
				return ((PatternDetails)UnlockableDetails).MarketIcon;
		}	
	}
}
