// The typed commands of the start, standing in for the engine's input (buttons, dropdowns, clicks,
// keys) and screen (show). One frame runs after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Commands
{
    /// <summary>
    /// Types named before the dot in a command are looked up by simple name in these two assemblies
    /// only: the one holding EditManager and the one holding Application.
    /// </summary>
    private static readonly Assembly[] assemblies = { typeof(EditManager).Assembly, typeof(Application).Assembly };

    /// <summary>
    /// Runs one command line and then always tries to advance one frame. Errors from the command
    /// are logged rather than thrown, so a bad line never stops the input loop.
    /// </summary>
    public void Execute(string line)
    {
        try
        {
            Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        catch (Exception e)
        {
            // Reflection wraps anything a called method throws in TargetInvocationException, so
            // the inner exception is logged to show the real error.
            Engine.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
        }
        // After `quit` the engine reports HasQuit, and no further frame is run.
        if (!Engine.HasQuit)
            Engine.Frame();
    }

    private void Run(string[] words)
    {
        switch (words[0])
        {
            case "click":
                // The optional third word is a zero-based index among the active objects with that
                // name, in hierarchy order. For example, "click Toggle 1" picks the second active
                // object named Toggle. Every IPointerClickHandler on that object receives its own
                // fresh event.
                var target = Objects().Where(o => o.name == words[1] && o.activeInHierarchy).ElementAt(words.Length > 2 ? int.Parse(words[2]) : 0);
                foreach (var handler in target.GetComponents<IPointerClickHandler>())
                    handler.OnPointerClick(new PointerEventData());
                return;
            case "key":
                // The key name is matched without regard to case, so "key escape" gives
                // KeyCode.Escape.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                return;
            case "wait":
                // The number is seconds of simulated time. It is parsed with the invariant
                // culture, so "0.5" reads the same in any locale.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "show":
                Show();
                return;
            case "quit":
                Application.Quit();
                return;
        }
        // Any other command must have the form Name.member followed by arguments. For example,
        // "GameGrid.cellSize 80" finds the GameGrid object and sets the cellSize field of its
        // GameGrid component to 80f.
        int dot = words[0].IndexOf('.');
        if (dot < 0)
            throw new ArgumentException("Unknown command: " + words[0]);
        Call(words[0].Substring(0, dot), words[0].Substring(dot + 1), words.Skip(1).ToArray());
    }

    /// <summary>Live objects in hierarchy order, hidden ones left out.</summary>
    public static IEnumerable<GameObject> Objects()
    {
        // The roots are copied first, so roots added or removed while this lazy sequence is
        // consumed do not disturb it. A root with any hide flag is skipped along with its whole
        // subtree, but inactive prefabs are still included.
        return Engine.Roots.ToArray().Where(root => root.gameObject.hideFlags == HideFlags.None).SelectMany(Tree).Select(t => t.gameObject);
    }

    /// <summary>
    /// Depth-first pre-order: a transform, then each child's whole subtree in sibling order.
    /// </summary>
    private static IEnumerable<Transform> Tree(Transform transform)
    {
        yield return transform;
        for (int i = 0; i < transform.childCount; i++)
            foreach (var child in Tree(transform.GetChild(i)))
                yield return child;
    }

    /// <summary>A member of a scene object's components, or of a component type's first live one, or a static one.</summary>
    private static void Call(string name, string member, string[] args)
    {
        // OrderBy is stable, so active objects come first in hierarchy order, followed by inactive
        // ones. An inactive object such as a prefab is used only when no active object has the
        // name.
        var go = Objects().OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault(o => o.name == name);
        IEnumerable<(Type, object)> targets;
        if (go != null)
        {
            targets = go.GetComponents<Component>().Select(c => (c.GetType(), (object)c));
        }
        else
        {
            // When no object has the name, the first type with that simple name is used instead.
            var type = assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name);
            if (type == null)
                throw new ArgumentException("No object or type named " + name);
            // For a component type, the first live instance found is the target. The Unity bool
            // test treats a destroyed object as none, and with no instance only static members can
            // match.
            var live = typeof(Component).IsAssignableFrom(type) ? UnityEngine.Object.FindObjectOfType(type) : null;
            targets = new[] { (type, live ? (object)live : null) };
        }
        foreach (var (type, instance) in targets)
        {
            // Instance members are only searched when there is an instance to call them on.
            var flags = BindingFlags.Public | BindingFlags.Static | (instance != null ? BindingFlags.Instance : 0);
            // Overloads are tried in the order reflection returns them, and the first one whose
            // parameters all convert is called. Generic method definitions are skipped because
            // they cannot be invoked without type arguments.
            foreach (var method in type.GetMethods(flags).Where(m => m.Name == member && !m.IsGenericMethodDefinition))
            {
                var values = Convert(method.GetParameters(), args);
                if (values == null)
                    continue;
                var result = method.Invoke(method.IsStatic ? null : instance, values);
                if (method.ReturnType != typeof(void))
                    Console.WriteLine(Format(result));
                return;
            }
            // Fields and properties are only considered after no method of that name fitted. With
            // no arguments the member's value is printed; otherwise only the first argument is
            // used to set it.
            var field = type.GetField(member, flags);
            var property = type.GetProperty(member, flags);
            // This component lacks the member, so the search moves on to the next component of the
            // same object.
            if (field == null && property == null)
                continue;
            object value;
            if (args.Length == 0)
                Console.WriteLine(Format(field != null ? field.GetValue(instance) : property.GetValue(instance)));
            else if (!TryConvert(args[0], field != null ? field.FieldType : property.PropertyType, out value))
                throw new ArgumentException("Can't set " + member + " to " + args[0]);
            else if (field != null)
                field.SetValue(instance, value);
            else
                property.SetValue(instance, value);
            return;
        }
        // Reached only when no component, and no type, had a member that matched both the name and
        // the arguments.
        throw new ArgumentException(name + " has no " + member + " taking " + args.Length + " argument(s) of those types");
    }

    /// <summary>
    /// Returns null when there are more arguments than parameters, or when a parameter left without
    /// an argument has no default. For example, with f(int a, bool b = false), ["3"] gives [3,
    /// false], and ["3", "x", "y"] gives null.
    /// </summary>
    private static object[] Convert(ParameterInfo[] parameters, string[] args)
    {
        if (args.Length > parameters.Length || parameters.Skip(args.Length).Any(p => !p.IsOptional))
            return null;
        var values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            if (i >= args.Length)
                values[i] = parameters[i].DefaultValue;
            else if (!TryConvert(args[i], parameters[i].ParameterType, out values[i]))
                return null;
        }
        return values;
    }

    /// <summary>int, float, bool, string, enum, or the name of a scene object holding a component of that type.</summary>
    private static bool TryConvert(string text, Type type, out object value)
    {
        // Conversions are checked in this order: string, enum (case-insensitive), component, then
        // anything ChangeType handles. For a component, the first object with that name that
        // actually holds the component wins, whether it is active or not.
        value = null;
        try
        {
            if (type == typeof(string))
                value = text;
            else if (type.IsEnum)
                value = Enum.Parse(type, text, true);
            else if (typeof(Component).IsAssignableFrom(type))
                value = Objects().Where(o => o.name == text).Select(o => o.GetComponent(type)).FirstOrDefault(c => c);
            else
                value = System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
        {
            return false;
        }
        // A null result counts as a failure. So a component name that matches nothing rejects that
        // overload, and no argument can ever pass null.
        return value != null;
    }

    /// <summary>
    /// Null values and destroyed Unity objects print as "null", and live Unity objects print their
    /// name. Strings, bools, enums and primitives print in the invariant culture. Anything else,
    /// such as a Vector3 or Color, is printed as JsonUtility's JSON of its fields.
    /// </summary>
    private static string Format(object value)
    {
        if (value == null)
            return "null";
        if (value is UnityEngine.Object o)
            return o ? o.name : "null";
        if (value is string || value is bool || value is Enum || value.GetType().IsPrimitive)
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        return JsonUtility.ToJson(value);
    }

    /// <summary>One line for each active object holding a Text, Image, Toggle, Dropdown or AudioSource.</summary>
    private static void Show()
    {
        // Only active objects are listed, in hierarchy order. Each line looks like
        // "Editor/Inspector/TileInspector/IsBlock: Toggle off". A Dropdown shows its option texts
        // followed by the selected index.
        foreach (var go in Objects().Where(o => o.activeInHierarchy))
        {
            var parts = new List<string>();
            parts.AddRange(go.GetComponents<Text>().Select(text => "Text \"" + text.text + "\""));
            parts.AddRange(go.GetComponents<Image>().Select(image => "Image " + image.color));
            parts.AddRange(go.GetComponents<Toggle>().Select(toggle => "Toggle " + (toggle.isOn ? "on" : "off")));
            parts.AddRange(go.GetComponents<Dropdown>().Select(d => "Dropdown [" + string.Join(", ", d.options.Select(option => option.text)) + "] " + d.value));
            parts.AddRange(go.GetComponents<AudioSource>().Select(a => "AudioSource " + (a.clip ? a.clip.name : "-") + (a.isPlaying ? " playing" : "")));
            if (parts.Count == 0)
                continue;
            var path = go.name;
            // The slash-separated path is built by prepending each parent's name up to the root.
            for (var t = go.transform.parent; t != null; t = t.parent)
                path = t.name + "/" + path;
            Console.WriteLine(path + ": " + string.Join(", ", parts));
        }
    }
}
