using System.Collections.Generic;
using System.Linq;
using GarnoNo;
using UnityEngine;

/// <summary>
/// The order of the level scenes and the boss level scenes. Past the end of a list, the levels
/// that can repeat come round in turn.
/// </summary>
[CreateAssetMenu(menuName = "Scriptable Objects/Level Order")]
public class LevelOrder : ScriptableObject
{
    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField]
    private Reorderable_Scene levels;

    [SerializeField]
    private Reorderable_Scene bossLevels;

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    public SceneField GetLevel(int index)
    {
        return GetFrom(levels, index);
    }

    public SceneField GetBossLevel(int index)
    {
        return GetFrom(bossLevels, index);
    }

    // ================================================
    // PRIVATE FUNCTIONS
    // ================================================
    /// <summary>
    /// With 5 levels of which the last 2 repeat, index 5 gives the 4th, 6 the 5th, 7 the 4th again.
    /// When none can repeat, the whole list repeats.
    /// </summary>
    private static SceneField GetFrom(Reorderable_Scene scenes, int index)
    {
        if (index < scenes.Count)
        {
            return scenes[index];
        }

        List<SceneField> repeatable = scenes.List.Where(scene => scene.CanRepeat).ToList();
        if (repeatable.Count == 0)
        {
            repeatable = scenes.List;
        }

        return repeatable[(index - scenes.Count) % repeatable.Count];
    }
}
