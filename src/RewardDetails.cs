/*
 * Defines a reward asset. Its sprite is looked up from RewardManager by reward type. Stickers and
 * surprises always count as one, whatever amount is serialized.
 */
using GarnoNo;
using UnityEngine;


[CreateAssetMenu(menuName = "Scriptable Objects/"+ nameof(RewardDetails))]
public class RewardDetails : ScriptableObject
{
	public int Id;
	public RewardType RewardType;
	public bool RepeatadlyPickable;

	[SerializeField] int amount;

	public WinChanceGroup WinChanceGroup;
	public virtual Sprite Sprite => MonoSingleton<RewardManager>.Instance.SpriteOf(RewardType);
	public int Amount => RewardType switch
	{
		RewardType.Sticker => 1,
		RewardType.Surprise => 1,
		_ => amount,
	};
}
