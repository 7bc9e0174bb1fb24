// The console's commands play the player's part (and the physics engine's trigger calls); see README.md.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Source.Masters;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boot must run once before Run, because Run's commands look objects up in whatever scene the
/// engine has loaded, and Out is shared by every command's output.
/// </summary>
public static class GameConsole
{
    /// <summary>
    /// Seconds per simulated frame. The wait command divides by it and rounds, so "wait 1" runs 50
    /// frames, "wait 0.03" runs 2 (1.5 rounds to even), and anything below 0.01 s runs none.
    /// </summary>
    public const float FrameTime = 0.02f;
    /// <summary>
    /// All command output and every error line go through this writer, so replacing it redirects or
    /// captures the whole console.
    /// </summary>
    public static TextWriter Out = Console.Out;

    // Starts the player: a new engine, the persistent data folder, the bundle identifier, a development
    // build or not, the assets and scenes, then the first scene (Menu) and its first frame.
    public static void Boot(string dataPath, string bundleIdentifier, bool developmentBuild = true)
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = dataPath;
        // Set before Start because the Menu builder reads Application.bundleIdentifier when it
        // forms the rating window's address.
        Application.bundleIdentifier = bundleIdentifier;
        Debug.isDebugBuild = developmentBuild;
        // The data file is read from the program's own directory, not from the persistent data
        // path. File.ReadAllText throws if it is missing, so Boot fails before any scene starts.
        Scenes.Register(Path.Combine(AppContext.BaseDirectory, "Assets", "Data", "DataContainer.json"));
        EngineHost.Start();
        EngineHost.Frame(FrameTime);
    }

    // Runs one command; false when the session ends.
    public static bool Run(string line)
    {
        // Words are split on single spaces with empty entries dropped, so repeated spaces are
        // harmless. No argument can contain a space, except the tail of call, which is joined
        // again.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        // Every failure is caught below and the session goes on. This includes a missing word
        // (w[1] out of range), a bad number and an object that is not found.
        try
        {
            switch (w[0])
            {
                case "wait":
                    for (int i = (int)Math.Round(Parse<float>(w[1]) / FrameTime); i > 0; i--) EngineHost.Frame(FrameTime);
                    break;
                case "call":
                    // Everything after the method name becomes one argument joined by single
                    // spaces, so "call X M a  b" passes "a b". With no tail, arg is null and every
                    // parameter gets its default.
                    Call(Find(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                    break;
                case "enter":
                case "exit":
                    // The target receives the trigger message with the Collider of the second
                    // named object, which defaults to the player's truck. DontRequireReceiver lets
                    // a target without a handler pass silently.
                    Find(w[1]).SendMessage(w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit",
                        Find(w.Length > 2 ? w[2] : "player").GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
                    break;
                case "set":
                    Set(Find(w[1]), w[2], w[3]);
                    break;
                case "move":
                    Find("player").transform.position = new Vector3(Parse<float>(w[1]), Parse<float>(w[2]), Parse<float>(w[3]));
                    break;
                case "key":
                    // Key names match case-insensitively, so "key escape" works. Enum.Parse also
                    // accepts a numeric string.
                    EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    // Only quit ends the session here; Program's loop also stops at the end of
                    // input.
                    return false;
                default:
                    Out.WriteLine("unknown command: " + w[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps an exception thrown inside an invoked method in
            // TargetInvocationException, so the inner message is printed to show the game's own
            // error.
            Out.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
        }
        return true;
    }

    static GameObject Find(string name)
    {
        // "player" is the GameMaster's current truck rather than a scene lookup. GameObject.Find
        // sees only active objects, so a hidden screen cannot be named until it is shown.
        GameObject go = name == "player" ? (GameMaster.instance ? GameMaster.instance.playerCar : null) : GameObject.Find(name);
        if (!go) throw new ArgumentException("no active object named " + name);
        return go;
    }

    static T Parse<T>(string value) { return (T)Parse(value, typeof(T)); }

    /// <summary>
    /// Enums parse by name, ignoring case. Everything else goes through Convert.ChangeType with the
    /// invariant culture, so "1.5" needs a dot in any locale and "true" gives a bool.
    /// </summary>
    static object Parse(string value, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, value, true);
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    // What a button does: the method on the object itself or on the first of its components that has it.
    static void Call(GameObject go, string method, string arg)
    {
        // The GameObject itself is tried first, then its components in GetComponents order. The
        // first target with a matching method wins and the rest are skipped.
        foreach (object target in new object[] { go }.Concat(go.GetComponents<Component>()))
        {
            // GetMethods without flags returns public methods only. Matching is by name with at
            // most three parameters, and among overloads the first one returned is used.
            MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 3);
            if (m == null) continue;
            // Only the first parameter takes the command's argument, parsed to its type. Every
            // other parameter, and the first one when no tail was given, takes its declared
            // default, otherwise a zeroed value type, otherwise null. For example, "call
            // GarageMaster ChangeTruck 1" passes 1, while a bare "call GarageMaster ChangeTruck"
            // passes 0.
            object[] args = m.GetParameters().Select((p, i) => i == 0 && arg != null ? Parse(arg, p.ParameterType)
                : p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            object result = m.Invoke(target, args);
            // Non-void results are printed through WriteLine(object).
            if (m.ReturnType != typeof(void)) Out.WriteLine(result);
            return;
        }
        throw new ArgumentException(go.name + " has no method " + method);
    }

    static void Set(GameObject go, string field, string value)
    {
        // Unlike Call, only components are searched, not the GameObject. Only public fields are
        // found, not properties, and the first component that has the field gets the value.
        foreach (Component c in go.GetComponents<Component>())
        {
            FieldInfo f = c.GetType().GetField(field);
            if (f == null) continue;
            f.SetValue(c, Parse(value, f.FieldType));
            return;
        }
        throw new ArgumentException(go.name + " has no field " + field);
    }

    /// <summary>
    /// Prints the scene name, every Text found, each filled Image's fill as two decimals (e.g.
    /// "FuelBar fill: 0.50"), each engine label and the last opened URL, if any.
    /// </summary>
    static void Show()
    {
        Out.WriteLine("scene: " + EngineHost.LoadedSceneName);
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) Out.WriteLine(t.name + ": " + t.text);
        foreach (Image i in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.type == Image.Type.Filled))
            Out.WriteLine(i.name + " fill: " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        foreach (string label in EngineHost.Labels) Out.WriteLine("label: " + label);
        if (EngineHost.LastUrl != null) Out.WriteLine("url: " + EngineHost.LastUrl);
    }
}
