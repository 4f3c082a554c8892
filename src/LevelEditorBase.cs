using System;
using System.Collections.Generic;
using UnityEngine;
using GarnoNo;
public class LevelEditorBase : RGMonoBehaviour
{
    public Vector3 TopLeft;
    public Vector3 BottomRight;
    public Texture2D TextureToLoad;
    public Texture2D TextureMap;
    public BoxCollider2D BaseCollider;
    public List<GameObject> SavedItems = new List<GameObject>();
    public List<GameObject> PlacedColliders = new List<GameObject>();
    public LevelHandler LevelHandler;
    public Transform ObstaclesParent;
    public Transform TargetsParent;
    /// <summary>
    /// Still public, so other code can set it, but it is kept out of the inspector.
    /// </summary>
    [HideInInspector]
    public GameObject LastSelectedItem;

    [Space]
    [Header("Auto Generation")]
    [Range(2, 10)]
    public int MinItemCount = 2;
    /// <summary>
    /// Inspector sliders limit the minimum to 2–10 and the maximum to 5–30.
    /// </summary>
    [Range(5, 30)]
    public int MaxItemCount = 10;
    public List<GameObject> AutoGenerateItems = new List<GameObject>();
}
