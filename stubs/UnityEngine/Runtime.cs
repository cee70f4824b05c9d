// Stand-in for the Unity engine's runtime services: Resources (level data, prefabs as JSON, placeholder assets),
// JsonUtility, PlayerPrefs kept in a file, Time, Screen, Application and Debug.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The same asset object on each load; null when absent.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (!assets.TryGetValue(key, out Object asset))
                assets[key] = asset = LoadAsset(typeof(T), Path.Combine(AppContext.BaseDirectory, "Resources", path));
            return asset as T;
        }

        private static Object LoadAsset(Type type, string file)
        {
            string name = Path.GetFileName(file);
            if (type == typeof(TextAsset))
            {
                string found = new[] { ".json", ".txt" }.Select(e => file + e).FirstOrDefault(File.Exists);
                return found == null ? null : new TextAsset { name = name, text = File.ReadAllText(found) };
            }
            if (type == typeof(GameObject))
                return File.Exists(file + ".prefab") ? Prefab.Load(File.ReadAllText(file + ".prefab")) : null;
            string extension = type == typeof(Material) ? ".mat" : type == typeof(Sprite) ? ".png" : type == typeof(AudioClip) ? ".wav" : null;
            if (extension == null || !File.Exists(file + extension))
                return null;
            // Material, Sprite and AudioClip come back as empty objects carrying only a name when
            // the file exists, where Unity loads the asset's real data.
            Object placeholder = (Object)Activator.CreateInstance(type);
            placeholder.name = name;
            return placeholder;
        }
    }

    /// <summary>
    /// Builds a prefab from JSON: { name, tag, active, position, rotation, scale, components: [ { type, field: value } ], children }.
    /// A GameObject or component field takes a path under the root ("" the root); a Vector3 takes "x,y,z".
    /// </summary>
    internal static class Prefab
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Load(string json)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            List<(Component, JsonElement)> fills = new List<(Component, JsonElement)>();
            Engine.loadingAsset = true;
            GameObject root = Build(document.RootElement, null, fills);
            Engine.loadingAsset = false;
            foreach ((Component component, JsonElement element) in fills)
            {
                foreach (JsonProperty p in element.EnumerateObject().Where(p => p.Name != "type"))
                {
                    FieldInfo field = component.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    Type t = field.FieldType;
                    object value = typeof(Object).IsAssignableFrom(t) ? Find(root, p.Value.GetString(), t)
                        : t == typeof(Vector3) ? Vector(p.Value.GetString())
                        : p.Value.Deserialize(t);
                    field.SetValue(component, value);
                }
            }
            return root;
        }

        private static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> fills)
        {
            GameObject go = new GameObject(e.GetProperty("name").GetString());
            go.transform.SetParent(parent, false);
            if (e.TryGetProperty("tag", out JsonElement tag))
                go.tag = tag.GetString();
            if (e.TryGetProperty("active", out JsonElement active))
                go.active = active.GetBoolean();
            if (e.TryGetProperty("position", out JsonElement position))
                go.transform.localPosition = Vector(position.GetString());
            if (e.TryGetProperty("rotation", out JsonElement rotation))
                go.transform.localRotation = Quaternion.Euler(Vector(rotation.GetString()));
            if (e.TryGetProperty("scale", out JsonElement scale))
                go.transform.localScale = Vector(scale.GetString());
            if (e.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                    fills.Add((go.AddComponent(FindType(c.GetProperty("type").GetString())), c));
            }
            if (e.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                    Build(child, go.transform, fills);
            }
            return go;
        }

        private static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                    .SelectMany(a => a.GetTypes())
                    .First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                types[name] = type;
            }
            return type;
        }

        private static Object Find(GameObject root, string path, Type type)
        {
            Transform t = root.transform;
            if (path != "")
            {
                foreach (string part in path.Split('/'))
                    t = t.children.First(c => c.name == part);
            }
            return type == typeof(GameObject) ? t.gameObject : t.gameObject.GetComponent(type);
        }

        private static Vector3 Vector(string text)
        {
            float[] v = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also fills public properties and skips private fields, whereas Unity's
        /// JsonUtility fills only serializable fields, private ones marked SerializeField included,
        /// and never properties.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>Kept in PlayerPrefs.json in the working folder across runs; Save writes it.</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static readonly Dictionary<string, string> prefs = File.Exists(FileName)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FileName))
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
        public static void Save() => File.WriteAllText(FileName, JsonSerializer.Serialize(prefs));
    }

    public static class Time
    {
        /// <summary>
        /// The stopwatch starts when Time is first used, so realtimeSinceStartup counts from then,
        /// not from the start of the player as in Unity.
        /// </summary>
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, with a fixed default of 1080 by 1920; Unity's Screen.width and height are
        /// read-only and report the actual screen.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Application
    {
        /// <summary>The program's version, major.minor.</summary>
        public static string version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString(2) ?? "1.0";
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Writes to standard output with an "Error: " prefix, where Unity logs an entry marked as
        /// an error.
        /// </summary>
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
