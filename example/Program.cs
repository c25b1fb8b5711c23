// The start: does the host's part of the Unity player and no more. It sets the device up from the
// flags, loads the first scene and turns each line of input into input for the engine and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Player
{
    /// <summary>
    /// One shared instance per class, made on first use by Instance and kept for the whole process,
    /// across scenes and repeated Run calls.
    /// </summary>
    static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

    public static void Main(string[] args)
    {
        Run(args, Console.In);
    }

    /// <summary>
    /// Arguments: the scene to load first, --tv (the device is an Android TV), --awesome (its media
    /// player is AwesomePlayer). Reads commands until quit or the end of the input.
    /// </summary>
    public static void Run(string[] args, TextReader input)
    {
        // The feature list is static, so it is cleared first; otherwise a TV feature added by an
        // earlier Run in the same process would stay.
        android.content.pm.PackageManager.features.Clear();
        if (args.Contains("--tv"))
            android.content.pm.PackageManager.features.Add("android.software.leanback");
        // Assigned on every Run rather than only set to true, so a run without --awesome turns it
        // back off.
        com.zalderex.androidnativemusic.MediaPlayerHelper.useAwesomePlayer = args.Contains("--awesome");
        // A Quit from an earlier run would otherwise end this run before its first line is read.
        EngineLoop.quit = false;
        Scenes.Register();
        // The first argument not starting with "--" names the scene. With args --tv 2 this runs
        // "scene 2" and loads by index; with no such argument it loads "menu".
        Execute("scene " + (args.FirstOrDefault(a => !a.StartsWith("--")) ?? "menu"));
        string line;
        // quit is tested before reading, so no further input line is consumed once a command has
        // quit.
        while (!EngineLoop.quit && (line = input.ReadLine()) != null)
            Execute(line);
    }

    /// <summary>
    /// Carries out one line of input; a wrong command prints an error line.
    /// </summary>
    public static void Execute(string line)
    {
        // A quoted run gives its inside without the quotes; otherwise each run of non-space
        // characters is a word. For example, call Ball "Set Speed" 3 gives call, Ball, Set Speed
        // and 3.
        List<string> words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
        if (words.Count == 0)
            return;
        // Joins with single spaces, so click Start Game and click "Start Game" both give Start
        // Game. Commands that take several arguments use words instead.
        string rest = string.Join(" ", words.Skip(1));
        try
        {
            switch (words[0])
            {
                case "click":
                    // Frame clears GUI.drawn before the OnGUI pass, so only a "[label]" entry
                    // drawn in the last frame can be clicked. Frame resets clicked at its end, so
                    // a click lasts exactly one frame.
                    if (!GUI.drawn.Contains("[" + rest + "]"))
                        throw new ArgumentException("no button '" + rest + "' on screen");
                    GUI.clicked = rest;
                    EngineLoop.Frame();
                    break;
                case "key":
                    // The key name is matched without regard to case; an unknown name throws,
                    // which ends up as an error line.
                    Input.Press(Enum.Parse<KeyCode>(rest, true));
                    EngineLoop.Frame();
                    break;
                case "axis":
                    // No frame runs here, so the axis value is first seen by the next frame that a
                    // later command runs.
                    Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "wait":
                    // The frame count is the seconds divided by the 0.02 step, rounded to even.
                    // wait 1 runs 50 frames, and wait 0.01 gives 0.5, which rounds to 0 frames.
                    // The loop stops early once a frame quits.
                    for (int n = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / EngineLoop.step); n > 0 && !EngineLoop.quit; n--)
                        EngineLoop.Frame();
                    break;
                case "focus":
                    // The message goes out at once, outside any frame. A coroutine the handler
                    // returns takes its first step immediately, and the rest of it waits for later
                    // frames.
                    EngineLoop.SendAll("OnApplicationFocus", bool.Parse(rest));
                    break;
                case "pause":
                    EngineLoop.SendAll("OnApplicationPause", bool.Parse(rest));
                    break;
                case "scene":
                    // Text that parses as an int loads by build index, anything else by name. The
                    // frame that follows runs the new scene's Start methods and its first OnGUI.
                    if (int.TryParse(rest, out int index))
                        SceneManager.LoadScene(index);
                    else
                        SceneManager.LoadScene(rest);
                    EngineLoop.Frame();
                    break;
                case "call":
                    // Arguments stay as separate words, so a quoted argument keeps its spaces. A
                    // missing target or method word throws, which gives an error line.
                    Call(words[1], words[2], words.Skip(3).ToArray());
                    break;
                case "show":
                    Show(Find(rest));
                    break;
                case "screen":
                    GUI.drawn.ForEach(Console.WriteLine);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    throw new ArgumentException("unknown command '" + words[0] + "'");
            }
        }
        catch (Exception e)
        {
            // Invoked methods do not wrap their exceptions, so the message printed is the original
            // one. Input then continues with the next line.
            Console.WriteLine("error: " + e.Message);
        }
    }

    static GameObject Find(string name)
    {
        // Inactive objects are found too; when names repeat, the first object in the list wins.
        GameObject go = EngineLoop.FindAny(name);
        if (go == null)
            throw new ArgumentException("no object '" + name + "'");
        return go;
    }

    /// <summary>
    /// A public method of a component on the object of that name, else of the class of that name:
    /// a static one, or one of the instance the player keeps. A returned IEnumerator runs as a
    /// coroutine of its component, as the game starts them.
    /// </summary>
    static void Call(string target, string methodName, string[] args)
    {
        // An object name takes precedence over a class of the same name.
        GameObject go = EngineLoop.FindAny(target);
        IEnumerable<object> targets;
        if (go != null)
        {
            targets = go.GetComponents<Component>();
        }
        else
        {
            // Searches the game's assembly, then UnityEngine's, comparing only the simple name, so
            // the namespace is ignored and the first match wins.
            Type type = new[] { typeof(ANADemo).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == target);
            if (type == null)
                throw new ArgumentException("no object or class '" + target + "'");
            targets = new object[] { type };
        }
        foreach (object owner in targets)
        {
            Type type = owner as Type ?? owner.GetType();
            // Overloads are tried in metadata token order, so the same command always picks the
            // same method. The first method whose parameters accept the arguments is called.
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Where(m => m.Name == methodName).OrderBy(m => m.MetadataToken))
            {
                object[] values = Convert(method.GetParameters(), args);
                if (values == null)
                    continue;
                // Given a class name, an instance method runs on the one shared instance from
                // Instance; given an object, it runs on the component itself.
                object instance = method.IsStatic ? null : owner is Type ? Instance(type) : owner;
                object result = method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, values, null);
                // An IEnumerator from a static method or a non-MonoBehaviour is not run; it falls
                // through to the next branch and is printed.
                if (result is IEnumerator routine && instance is MonoBehaviour behaviour)
                    behaviour.StartCoroutine(routine);
                else if (method.ReturnType != typeof(void))
                    Console.WriteLine("=> " + (result ?? "null"));
                // Only the first fitting method runs. If it throws, no later overload is tried.
                return;
            }
        }
        throw new ArgumentException("no method '" + methodName + "' on '" + target + "' that takes " + args.Length + " argument(s) like these");
    }

    static object Instance(Type type)
    {
        // Activator.CreateInstance needs a public parameterless constructor; without one it throws
        // and the call prints an error line.
        if (!instances.TryGetValue(type, out object instance))
            instances[type] = instance = Activator.CreateInstance(type);
        return instance;
    }

    /// <summary>
    /// The arguments for these parameters, the missing ones by default; null when they do not fit.
    /// </summary>
    static object[] Convert(ParameterInfo[] parameters, string[] args)
    {
        // Too many arguments, or a parameter without a default left unfilled, means no fit. For
        // (int a, bool b = true), args ["3"] give [3, true] and no args give null.
        if (args.Length > parameters.Length || parameters.Skip(args.Length).Any(p => !p.HasDefaultValue))
            return null;
        var values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            values[i] = i < args.Length ? Convert(parameters[i].ParameterType, args[i]) : parameters[i].DefaultValue;
            // Only a supplied argument's null means it failed to convert; a default value of null
            // still fits.
            if (values[i] == null && i < args.Length)
                return null;
        }
        return values;
    }

    static object Convert(Type type, string text)
    {
        float[] xyz;
        if (type == typeof(string) || type == typeof(object))
            return text;
        if (type == typeof(bool))
            return bool.TryParse(text, out bool b) ? b : null;
        if (type.IsEnum)
            return Enum.TryParse(type, text, true, out object e) ? e : null;
        // The text is parsed as a double and then changed to the target type, which rounds: "2.7"
        // for an int gives 3 and "2.5" gives 2. A value out of the type's range throws instead of
        // returning null.
        if (type.IsPrimitive)
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? System.Convert.ChangeType(d, type) : null;
        // Exactly three comma-separated numbers, as in 1,2,3, make a Vector3. Any other count
        // falls through to the object lookup, and a part that is not a number throws.
        if (type == typeof(Vector3) && (xyz = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray()).Length == 3)
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        // Any other type takes the name of an object: the object itself for a GameObject
        // parameter, else its component of that type. A missing component gives null, so that
        // overload does not fit.
        GameObject go = EngineLoop.FindAny(text);
        if (go == null)
            return null;
        return type == typeof(GameObject) ? go : go.GetComponent(type);
    }

    /// <summary>
    /// The object's active state, position and scale, and its components' public fields and
    /// properties of simple types.
    /// </summary>
    static void Show(GameObject go)
    {
        // Uses activeSelf, so an object inside an inactive parent can show as active.
        Console.WriteLine(go.name + ": active " + go.activeSelf + ", position " + go.transform.position + ", scale " + go.transform.localScale);
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            var values = new List<string>();
            // Members declared on UnityEngine.Object and Component are left out, so only the
            // script's own members and those of classes between it and Component appear.
            foreach (MemberInfo member in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance).Where(m => m.DeclaringType != typeof(UnityEngine.Object) && m.DeclaringType != typeof(Component)))
            {
                Type type = (member as FieldInfo)?.FieldType ?? (member as PropertyInfo)?.PropertyType;
                if (type == null || !(type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Vector3) || type == typeof(Color)))
                    continue;
                // A getter that throws aborts the whole show and prints an error line.
                object value = member is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)member).GetValue(c);
                values.Add(member.Name + " " + value);
            }
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", values));
        }
    }
}
