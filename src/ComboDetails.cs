using UnityEngine;

/// <summary>
/// Combo tuning: the number of quick hits that starts a combo.
/// </summary>
[CreateAssetMenu(menuName = "Scriptable Objects/Combo Details")]
public class ComboDetails : ScriptableObject
{
    public int MinimumCombo = 3;
}
