/// <summary>
/// A running combo; ComboManager holds none (null) between combos.
/// </summary>
[System.Serializable]
public struct Combo
{
}
