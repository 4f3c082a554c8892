// The start: builds the scenes, then runs frames and the player's commands from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GarnoNo;
using GarnoNo.Framework;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static void Main()
    {
        // Saved under the user's home, so a second run goes on from the first.
        PlayerPrefs.FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".sling", "prefs.json");
        Scenes.Boot();
        Engine.Step();
        Console.WriteLine("Commands: tick SECONDS | send OBJECT METHOD [ARG] | throw X Y | get OBJECT COMPONENT MEMBER | quit");
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit"; PlayerPrefs.Save())
        {
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line);
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            GameObject target = w.Length > 2 ? GameObject.Find(w[1]) : null;
            float[] numbers = w.Skip(1).Select(word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
            if (w.Length == 2 && w[0] == "tick" && numbers[0] >= 0)
                Engine.Tick(numbers[0]);
            else if (w.Length == 3 && w[0] == "throw" && !numbers.Contains(float.NaN))
                MonoSingleton<GameManager>.Instance.ThrowBall(new Vector2(numbers[0], numbers[1])); // the player's drag on the sling
            else if (w.Length >= 3 && w[0] == "send" && target && Reachable(target, w[2]))
                target.SendMessage(w[2], Argument(target, w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null));
            else if (w.Length == 4 && w[0] == "get" && target)
                Console.WriteLine(Get(target.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == w[2]), w[3]) ?? "No " + w[2] + "." + w[3]);
            else if (w.Length > 0)
                Console.WriteLine(w.Length > 2 && !target ? "No active object named " + w[1] : "?");
        }
        PlayerPrefs.Save();
    }

    /// <summary>What a tap or the platform can call: a script's public method, or the Android activity's answer to RubyFramework.</summary>
    private static bool Reachable(GameObject target, string method)
    {
        return method == "Android_video" && target.GetComponent<RubyFramework>() || target.GetComponents<Component>()
            .Any(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Any(m => m.Name == method && !m.IsSpecialName && m.DeclaringType.IsSubclassOf(typeof(MonoBehaviour))));
    }

    /// <summary>The argument as the receiving method takes it, as a UI event hands its value on.</summary>
    private static object Argument(GameObject target, string method, string text)
    {
        foreach (Component component in target.GetComponents<Component>())
            for (Type type = component.GetType(); type != null; type = type.BaseType)
                foreach (ParameterInfo[] p in type.GetMethods(Members).Where(m => m.Name == method).Select(m => m.GetParameters()).Where(p => p.Length == 1))
                {
                    if (p[0].ParameterType == typeof(PointerEventData))
                        return new PointerEventData(null) { button = PointerEventData.InputButton.Left };
                    if (text != null && p[0].ParameterType.IsPrimitive && p[0].ParameterType != typeof(char))
                    {
                        try
                        {
                            return Convert.ChangeType(text, p[0].ParameterType, CultureInfo.InvariantCulture);
                        }
                        catch (FormatException)
                        {
                        }
                    }
                }
        return text;
    }

    /// <summary>A field or property of a component, as the screen would show it.</summary>
    private static object Get(Component component, string member)
    {
        for (Type type = component?.GetType(); type != null; type = type.BaseType)
        {
            object value = type.GetProperty(member, Members)?.GetValue(component) ?? type.GetField(member, Members)?.GetValue(component);
            if (value is IEnumerable items && !(value is string))
                return "[" + string.Join(", ", items.Cast<object>()) + "]";
            if (value != null)
                return value is SceneField scene ? scene.SceneName : value;
        }
        return null;
    }
}
