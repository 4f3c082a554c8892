using GarnoNo;

/// <summary>
/// Concrete subclass so Unity can serialize the scene list.
/// </summary>
[System.Serializable]
public class Reorderable_Scene : ReorderableList<SceneField>
{ }
