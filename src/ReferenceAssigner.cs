/*
 * Adds an editor menu command (Ctrl/Cmd+F8) that fills reference fields on the selected scene
 * object's component, using the matching component inside a game-manager prefab. The component
 * type comes from the script in a fixed folder that carries the selected object's name, so the
 * object name must match the script file name. The prefab is found once by an asset search and
 * then cached in a static field.
 */
using GarnoNo;
using System.Linq;
using UnityEditor;
using UnityEngine;

public class ReferenceAssigner
{
	private static GameObject mainAssets;
	private static string targetFolderPath = "Assets/_HyperCasualGame_Ruby_2020/Scripts";
	[MenuItem("Game/Set References %F8")]
	static void SetReferences()
	{

		if (mainAssets == null)
		{
			string[] path = AssetDatabase.FindAssets("GAMEMANAGER t:Prefab");
			mainAssets = AssetDatabase.LoadAssetAtPath<GameObject>(AssetDatabase.GUIDToAssetPath(path.FirstOrDefault()));
		}

		string selectionPath = targetFolderPath + "/" + Selection.activeObject.name + ".cs";

		var componentType = AssetDatabase.LoadAssetAtPath<MonoScript>(selectionPath).GetClass()
		;
		// The selection is the scene object; its component of that type takes the references.
		var sceneComponent = (Selection.activeObject as GameObject).GetComponent(componentType);
		var referenceComponent = mainAssets.GetComponentInChildren(componentType) as Component;
		// Only public fields are used, and of those only fields typed GameObject, Component or a
		// Component subclass.
		var fieldsOfComponent = componentType.GetFields()
			.Where(x => x.FieldType.IsSubclassOf(typeof(Component)) || x.FieldType == typeof(Component) || x.FieldType == typeof(GameObject));

		// Registering undo before any change lets the whole assignment be reverted in one step.
		Undo.RegisterCompleteObjectUndo(sceneComponent, "Set References");
		foreach (var field in fieldsOfComponent)
		{
			bool isPrefab = PrefabUtility.IsPartOfPrefabAsset(referenceComponent);
			if (isPrefab)
				PrefabUtility.RecordPrefabInstancePropertyModifications(referenceComponent);
			else
				Undo.RecordObject(referenceComponent, "");


			// Auto component fields take the object's own component; other GameObject and Component
			// fields copy the prefab's value directly.
			if (field.CustomAttributes.Any(y => y.AttributeType == typeof(AutoComponentAttribute)))
				field.SetValue(sceneComponent, sceneComponent.GetComponent(field.FieldType));
			else if (field.FieldType == typeof(GameObject))
				field.SetValue(sceneComponent, (field.GetValue(referenceComponent) as GameObject));
			else if (typeof(Component).IsAssignableFrom(field.FieldType))
				field.SetValue(sceneComponent, (field.GetValue(referenceComponent) as Component));
			else
				field.SetValue(sceneComponent, mainAssets.GetComponentInChildren(field.FieldType, true));
			if(isPrefab)
				sceneComponent.gameObject.RecordPrefabInstancePropertyModifications();
			else
				Undo.FlushUndoRecordObjects();
		}
		
	}
}
