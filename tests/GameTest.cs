using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using GarnoNo.Framework;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine, fresh framework statics, and a way to build objects with
/// their serialized fields set before Awake, as a scene would.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Engine.Reset();
        // A region outside the GDPR, whatever the machine's locale; consent tests choose theirs.
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        // The game's static caches and hubs (services, events, last tapped items) outlive objects.
        foreach (var type in typeof(RubyFramework).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition) continue;
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
            {
                bool hub = typeof(Delegate).IsAssignableFrom(field.FieldType) || typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) || field.Name.StartsWith("_");
                if (hub && !field.IsInitOnly && !field.IsLiteral) field.SetValue(null, null);
            }
        }
    }

    public void Dispose()
    {
        Engine.Reset();
    }

    /// <summary>Sets (private) serialized fields by name, as the scene builder does.</summary>
    protected static T Set<T>(T target, params object[] pairs) => Scenes.Set(target, pairs);

    /// <summary>Reads a (private) field by name.</summary>
    protected static object Get(object target, string field) => Scenes.Field(target, field).GetValue(target);

    /// <summary>What the action prints to standard output, as the stand-ins report what they send.</summary>
    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return writer.ToString();
    }

    /// <summary>A new object with the components, under <paramref name="parent"/>.</summary>
    protected static GameObject Child(Component parent, string name, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>Builds an inactive object with T, lets <paramref name="setup"/> fill its fields, then activates it.</summary>
    protected static T Make<T>(Action<T> setup = null, string name = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        go.SetActive(false);
        var component = go.AddComponent<T>();
        setup?.Invoke(component);
        go.SetActive(true);
        return component;
    }
}
