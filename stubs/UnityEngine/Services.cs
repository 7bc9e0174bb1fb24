// Stand-in for the game engine (not the engine itself): time, logs, prefs, the application, input,
// GUI labels, ray casts against plain sphere colliders, and components that only keep their state
// (no rendering, physics simulation or audio).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            realtimeSinceStartup += dt;
        }
        internal static void Reset() { timeScale = 1f; deltaTime = realtimeSinceStartup = 0f; }
    }

    public static class Debug
    {
        // A development build; the host may change it.
        public static bool isDebugBuild { get; set; } = true;
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception, Object context = null) { Console.WriteLine("Exception: " + exception + (context ? " in " + context : "")); }
    }

    // Kept in a small file in the persistent data path, as the engine keeps them between runs.
    public static class PlayerPrefs
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }
        public static bool HasKey(string key) { return Read().ContainsKey(key); }
        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            // Each SetInt writes the file at once. Unity keeps changes in memory and writes them
            // on PlayerPrefs.Save or when the application quits.
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }
        public static void DeleteAll() { File.Delete(FilePath); }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(EngineHost.PersistentDataPath); return EngineHost.PersistentDataPath; }
        }
        /// <summary>
        /// Always true here. In Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        // The host sets it, as the build settings would.
        public static string bundleIdentifier { get; set; } = "";
        public static int loadedLevel { get { return EngineHost.LoadedScene; } }
        public static void LoadLevel(int index) { EngineHost.LoadScene(index); }
        // No browser here: the address is written to the console and kept for the host.
        public static void OpenURL(string url)
        {
            EngineHost.LastUrl = url;
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return EngineHost.keysUp.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 and never updated, whereas Unity reports the current screen or
        /// window size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class GUI
    {
        /// <summary>
        /// The position is ignored and the text is only recorded for the host. Unity draws the
        /// label, and only inside OnGUI.
        /// </summary>
        public static void Label(Rect position, string text) { EngineHost.labels.Add(text); }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static class Physics
    {
        // Every enabled collider of an active object is taken as a sphere round its transform; a ray
        // that starts inside a collider does not hit it.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled) continue;
                Vector3 centre = c.transform.position, o = origin - centre;
                float radius = c.Radius, b = Vector3.Dot(o, d), k = o.sqrMagnitude - radius * radius;
                if (k <= 0f || b * b - k < 0f) continue;
                float t = -b - (float)Math.Sqrt(b * b - k);
                if (t >= 0f && t <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = t, point = origin + d * t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
    }

    public class Collider : Behaviour
    {
        internal virtual float Radius { get { return 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(s.x, Math.Max(s.y, s.z)); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override float Radius { get { Vector3 s = Vector3.Scale(size, transform.lossyScale); return 0.5f * Math.Max(s.x, Math.Max(s.y, s.z)); } }
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
    }

    public class MeshRenderer : Behaviour { }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, with or without a clip. In Unity it turns false when
        /// the clip ends, and Play without a clip plays nothing.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class RenderSettings
    {
        public static Color fogColor, ambientSkyColor;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : default(Color); }
    }

    public class Animation : Behaviour
    {
        public string playing;
        /// <summary>
        /// Any name is accepted and true is returned. Unity returns false when no clip of that name
        /// exists.
        /// </summary>
        public bool Play(string animation) { playing = animation; return true; }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            so.name = typeof(T).Name;
            return so;
        }
    }

    public static class JsonUtility
    {
        // Public fields only; enums by name or number.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) Fill(doc.RootElement, objectToOverwrite);
        }

        static void Fill(JsonElement e, object target)
        {
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (f != null) f.SetValue(target, Read(p.Value, f.FieldType, f.GetValue(target)));
            }
        }

        static object Read(JsonElement e, Type type, object current)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (type.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt32());
            if (type == typeof(string)) return e.GetString();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type.IsPrimitive) return Convert.ChangeType(e.GetDouble(), type);
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                JsonElement[] items = e.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(element, items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Read(items[i], element, null), i);
                return array;
            }
            object obj = current ?? Activator.CreateInstance(type, true);
            Fill(e, obj);
            return obj;
        }
    }

    // Attributes that only mark fields or classes for the editor.
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}
