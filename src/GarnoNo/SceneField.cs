/*
 * Holds the inspector data for one scene: an asset reference, a numeric id, a name, and flags for
 * darkness and whether it can repeat. The repeat count is stored in PlayerPrefs rather than on the
 * object, under a key built from the id, so it lasts across sessions. For example, id 3 uses the
 * key "3LevelRepeatCount". The class also converts implicitly to its scene name.
 */
using System;
using UnityEngine;

namespace GarnoNo
{
    [Serializable]
    public class SceneField
    {
        // ================================================
        // INSPECTOR VARIABLES
        // ================================================
        [SerializeField]
        private bool isDark;

        [SerializeField]
        private UnityEngine.Object sceneAsset;

        [SerializeField]
        private int id;

        [SerializeField]
        private bool canRepeat = true;

        [SerializeField]
        private string sceneName = string.Empty;

        // ================================================
        // GETTER/SETTERS
        // ================================================
        public int RepeatCount { get => PlayerPrefs.GetInt(ID + "LevelRepeatCount", 0); set => PlayerPrefs.SetInt(ID + "LevelRepeatCount", value); }

        public int ID => id;
        public string SceneName => sceneName;

        public bool CanRepeat { get => canRepeat; set => canRepeat = value; }

        public bool IsDark { get => isDark; set => isDark = value; }

        // make sceneField assignable to string
        public static implicit operator string(SceneField sceneField)
        {
            // Converting a null SceneField throws NullReferenceException here; it does not yield a
            // null string.
            return sceneField.SceneName;
        }
    }
}
