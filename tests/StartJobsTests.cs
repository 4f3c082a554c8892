/*
 * Runs two start-up jobs. The first is the editor menu item that copies references from the
 * game-manager prefab into the selected component and fills AutoComponent fields from the selected
 * object itself. The test registers a prefab at the asset path the item loads and finds the item
 * by reflection through its MenuItem attribute. The second runs a console session through
 * Program.Main, with standard input and HOME redirected, then checks the printed values and the
 * single progress file saved under HOME.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;
using Xunit;

public class StartJobsTests : GameTest
{
    [Fact]
    public void SetReferences_MenuItem_CopiesTheGameManagerPrefabsReferencesIntoTheSelectedComponent()
    {
        var prefab = Engine.MakePrefab(new GameObject("GAMEMANAGER"));
        var holder = new GameObject("LevelEditorBase");
        holder.transform.SetParent(prefab.transform);
        var reference = holder.AddComponent<LevelEditorBase>();
        Set(reference, "TargetsParent", prefab.transform, "LastSelectedItem", holder, "BaseCollider", holder.AddComponent<BoxCollider2D>());
        // The menu item loads the prefab from this asset path, so the prefab must be registered
        // before the item is invoked.
        AssetDatabase.Register("Assets/Prefabs/GAMEMANAGER.prefab", prefab);
        var selected = new GameObject("LevelEditorBase").AddComponent<LevelEditorBase>();
        Selection.activeObject = selected.gameObject;

        // Single requires exactly one static method whose MenuItem path starts with "Game/Set
        // References".
        var menuItem = typeof(ReferenceAssigner).Assembly.GetTypes()
            .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Single(m => m.GetCustomAttribute<MenuItem>()?.menuItem.StartsWith("Game/Set References") == true);
        menuItem.Invoke(null, null);

        Assert.Same(prefab.transform, selected.TargetsParent);
        Assert.Same(holder, selected.LastSelectedItem);
        Assert.Same(reference.BaseCollider, selected.BaseCollider);
        // LevelHandler was never set on the prefab's component, so it stays null on the selected
        // one.
        Assert.Null(selected.LevelHandler);

        // The prefab also gets an AutoFilled child. The selected object must still get its own
        // BoxCollider2D, not the prefab's.
        new GameObject("AutoFilled", typeof(BoxCollider2D), typeof(AutoFilled)).transform.SetParent(prefab.transform);
        var own = new GameObject("AutoFilled", typeof(BoxCollider2D), typeof(AutoFilled));
        Selection.activeObject = own;
        menuItem.Invoke(null, null);
        Assert.Same(own.GetComponent<BoxCollider2D>(), own.GetComponent<AutoFilled>().Collider);
    }

    [Fact]
    public void Example_SessionFromStandardInput_PlaysTheFirstLevelAndSavesProgress()
    {
        // HOME is pointed at a new temp directory so the saved progress lands there. The finally
        // block restores HOME and standard input.
        string home = Directory.CreateTempSubdirectory().FullName, oldHome = Environment.GetEnvironmentVariable("HOME");
        TextReader oldIn = Console.In;
        string output;
        try
        {
            Environment.SetEnvironmentVariable("HOME", home);
            Console.SetIn(new StringReader("tick 1\nget GAMEMANAGER LevelManager CurrentLevel\nthrow 0 12\ntick 3\nget GAMEMANAGER GameManager targets\nsend NextButton NextsLevel\ntick 1\nget GAMEMANAGER LevelManager CurrentLevel\nsend GAMEMANAGER RewardPremium\nget GAMEMANAGER UserDataManager Currency\nquit\n"));
            output = Printed(Program.Main);
        }
        finally
        {
            Console.SetIn(oldIn);
            Environment.SetEnvironmentVariable("HOME", oldHome);
        }

        string[] lines = output.Split('\n').Select(l => l.Trim()).ToArray();
        // Keeping only these exact lines drops log noise while still checking the order of the
        // answers.
        Assert.Equal(new[] { "Level1", "[]", "Level2", "?", "0" }, lines.Where(l => l == "Level1" || l == "Level2" || l == "[]" || l == "?" || l == "0"));
        Assert.True(Debug.ErrorCount == 0, output);
        // Single requires exactly one file under HOME, and that file must hold the current level.
        Assert.Contains("CurrentLevel", File.ReadAllText(Directory.GetFiles(home, "*", SearchOption.AllDirectories).Single()));
    }
}

/// <summary>A script whose field ReferenceAssigner fills from its own object.</summary>
public class AutoFilled : MonoBehaviour
{
    [GarnoNo.AutoComponent] public BoxCollider2D Collider;
}
