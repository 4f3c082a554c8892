/*
 * Base for assets that report whether they are unlocked; PatternDetails overrides IsUnlocked.
 */
using UnityEngine;

public abstract class UnlockableDetails : ScriptableObject
{
	public virtual bool IsUnlocked { get; private set; }
}
