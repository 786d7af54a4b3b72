// Stand-in for Unity's engine services: Debug (to standard output), Application, PlayerPrefs (kept
// in one JSON file named by the UNITY_PLAYERPREFS setting), Resources (files under Resources/ and
// prefabs registered by the host, paths case-insensitive), and the asset types (textures,
// materials, shaders, meshes, renderers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>Every line logged, for the host to read back (it also goes to standard output).</summary>
        public static event Action<LogType, string> logged;
        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : $"[{type}] {text}");
            logged?.Invoke(type, text);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context is ignored; Unity keeps it so that the console entry links to that object.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }


    public static class Application
    {
        /// <summary>
        /// Always true; Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>True once Quit was called; the host ends at the end of that frame.</summary>
        public static bool quitRequested { get; private set; }
        public static event Action quitting;
        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            Debug.Log("Application.Quit");
            quitting?.Invoke();
        }
    }

    /// <summary>Saved settings, kept in one JSON file so that they survive a restart.</summary>
    public static class PlayerPrefs
    {
        public const string DefaultFile = "playerprefs.json";
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        public static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") is string p && p.Length > 0 ? p : DefaultFile;

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom)) ?? new Dictionary<string, JsonElement>()
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        /// <summary>
        /// Every Set writes the whole file at once, as DeleteKey does; Unity keeps changes in
        /// memory until Save or quitting.
        /// </summary>
        static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        /// <summary>Forgets the in-memory copy, so the next read comes from the file (a restart).</summary>
        public static void Reload() => values = null;
    }

    /// <summary>Assets under the Resources folder: files on disk, and prefabs the host registers by path.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static string root;

        /// <summary>The Resources folder: the UNITY_RESOURCES setting, else the nearest "Resources" folder above the program.</summary>
        public static string Root
        {
            get
            {
                if (root != null) return root;
                root = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
                for (var d = new DirectoryInfo(AppContext.BaseDirectory); root == null && d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) root = Path.Combine(d.FullName, "Resources");
                return root ?? "Resources";
            }
            set => root = value;
        }

        static string Norm(string p) => p.Replace('\\', '/').Trim('/');

        /// <summary>Registers a prefab or asset under a Resources path (the host's part).</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) foreach (GameObject g in go.transform.Walk()) { g.isAsset = true; EngineLoop.RemoveRoot(g); }
            registered[Norm(path)] = asset;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            path = Norm(path);
            if (registered.TryGetValue(path, out Object o) && type.IsInstanceOfType(o)) return o;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).FirstOrDefault(f =>
                string.Equals(Path.GetFileNameWithoutExtension(f), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase) && FromFile(f, type) != null);
            return file == null ? null : FromFile(file, type);
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type type)
        {
            path = Norm(path);
            var list = new List<Object>();
            string dir = Directory.Exists(Root) ? FindDir(Root, path) : null;
            if (dir != null)
                foreach (string f in Directory.GetFiles(dir).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal))
                    if (FromFile(f, type) is Object o) list.Add(o);
            foreach (var pair in registered.OrderBy(p => p.Key, StringComparer.Ordinal))
                if (type.IsInstanceOfType(pair.Value) && string.Equals(Norm(Path.GetDirectoryName(pair.Key) ?? ""), path, StringComparison.OrdinalIgnoreCase))
                    list.Add(pair.Value);
            return list.ToArray();
        }

        static string FindDir(string baseDir, string rel)
        {
            string d = baseDir;
            foreach (string part in rel.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                d = Directory.GetDirectories(d).FirstOrDefault(x => string.Equals(Path.GetFileName(x), part, StringComparison.OrdinalIgnoreCase));
                if (d == null) return null;
            }
            return d;
        }

        static Object FromFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string key = file + "|" + ext;
            if (!loaded.TryGetValue(key, out Object o))
            {
                // Only .wav and .png load, and a .png loads as a blank 1x1 Texture2D; Unity reads
                // the image's size and pixels and loads many other asset types.
                o = ext == ".wav" ? AudioClip.FromWav(file) : ext == ".png" ? new Texture2D(1, 1) { name = Path.GetFileNameWithoutExtension(file) } : null;
                loaded[key] = o;
            }
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }

    }


    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Gives a new Shader for any name, never null; Unity returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>Named colours, floats and textures; "_Color" is the main colour.</summary>
    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public int renderQueue { get; set; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            foreach (var p in source.props) props[p.Key] = p.Value;
        }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetColor(string prop, Color c) => props[prop] = c;
        public Color GetColor(string prop) => props.TryGetValue(prop, out object v) && v is Color c ? c : Color.white;
        public void SetFloat(string prop, float f) => props[prop] = f;
        public float GetFloat(string prop) => props.TryGetValue(prop, out object v) && v is float f ? f : 0f;
        public void SetInt(string prop, int i) => props[prop] = (float)i;
        public void SetTexture(string prop, Texture t) => props[prop] = t;
        public Texture GetTexture(string prop) => props.TryGetValue(prop, out object v) ? v as Texture : null;
    }

    public class Mesh : Object
    {
        /// <summary>
        /// These arrays are kept and returned as they are; Unity's getters and setters copy them,
        /// so changing an element here changes the mesh.
        /// </summary>
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Vector3[] normals { get; set; }
        public Vector2[] uv { get; set; }
        /// <summary>
        /// A fixed unit box unless set; Unity's bounds follow the vertices and are recalculated
        /// when triangles are assigned.
        /// </summary>
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// Both properties give the same object; Unity's mesh getter makes and keeps a copy of a
        /// shared mesh on first access.
        /// </summary>
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    /// <summary>Draws nothing; keeps its materials (one instance each, made on first use) and its enabled flag.</summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        [NonSerialized] bool instanced;
        /// <summary>
        /// A box at the position sized by lossyScale, ignoring any mesh; Unity's bounds enclose
        /// what is rendered, in world space.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);

        /// <summary>
        /// The getter hands out the stored array itself, where Unity returns a copy, so writing an
        /// element here replaces a material.
        /// </summary>
        public Material[] sharedMaterials { get => m_Materials; set { m_Materials = value; instanced = false; } }
        public Material material
        {
            get { Instance(); if (m_Materials.Length == 0) m_Materials = new[] { new Material((Shader)null) }; return m_Materials[0]; }
            set { m_Materials = new[] { value }; instanced = true; }
        }
        public Material[] materials
        {
            get { Instance(); return m_Materials; }
            set { m_Materials = value; instanced = true; }
        }
        void Instance()
        {
            if (instanced) return;
            instanced = true;
            m_Materials = m_Materials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Canvas : Behaviour { }
    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

}
