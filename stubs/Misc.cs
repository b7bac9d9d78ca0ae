// Stand-in for Unity's inspector attributes, Debug, assets, audio, lights, renderers, settings, Screen, Cursor, PlayerPrefs, Application and LayerMask
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute
    {
        public MultilineAttribute() { }
        public MultilineAttribute(int lines) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Console.Error.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogException(Exception exception)
        {
            if (exception == null) { Console.Error.WriteLine("Null"); return; }
            while (exception is System.Reflection.TargetInvocationException && exception.InnerException != null)
                exception = exception.InnerException;
            string line = exception.GetType().FullName + ": " + exception.Message;
            string trace = exception.StackTrace;
            if (!string.IsNullOrEmpty(trace)) line += "\n" + trace;
            Console.Error.WriteLine(line);
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        /// <summary>
        /// SetFloat and SetVector discard their values here, while Unity stores them on the
        /// material.
        /// </summary>
        public void SetFloat(string name, float value) { }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color v) ? v : Color.clear; }
        public void SetVector(string name, Vector4 value) { }
    }

    public class Light : Behaviour
    {
        [SerializeField] float m_Intensity = 1f;
        public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        /// <summary>
        /// Both calls do nothing here; Unity starts playback.
        /// </summary>
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        internal static void Reset() { volume = 1f; }
    }

    public class Animator : Behaviour
    {
        [SerializeField] float m_Speed = 1f;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        /// <summary>
        /// Any name is stored here; Unity only keeps parameters its controller defines and warns on
        /// others.
        /// </summary>
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// The getter returns the assigned material itself; Unity's Renderer.material makes and
        /// returns a copy for this renderer on first access.
        /// </summary>
        public Material material { get { return m_Material; } set { m_Material = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component { }

    public class ParticleSystemRenderer : Renderer { }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color fogColor;
        public static float fogDensity;
        public static Light sun;
        public static float ambientIntensity;

        static RenderSettings() { Reset(); }
        internal static void Reset()
        {
            skybox = null;
            fogColor = Color.gray;
            fogDensity = 0.01f;
            sun = null;
            ambientIntensity = 1f;
        }
    }

    public static class DynamicGI
    {
        public static void UpdateEnvironment() { }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
        public static float lodBias = 1f;
        public static int maximumLODLevel;

        /// <summary>
        /// The level is ignored here, unlike Unity, which applies that quality level's settings.
        /// </summary>
        public static void SetQualityLevel(int index) { }
        internal static void Reset() { vSyncCount = 1; lodBias = 1f; maximumLODLevel = 0; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }

        /// <summary>
        /// The new size shows at once and fullscreen is ignored; Unity applies the change after the
        /// current frame and also switches fullscreen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
        internal static void Reset() { width = 1920; height = 1080; }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;
        internal static void Reset() { visible = true; lockState = CursorLockMode.None; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                values = File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
                return values;
            }
        }

        /// <summary>
        /// Each SetString writes the whole JSON file at once; Unity keeps changes in memory until
        /// Save or quitting.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void Save()
        {
            var v = Values;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(v));
        }
        internal static void Reset() { values = null; file = null; }
    }

    public static class Application
    {
        static string dataPath;

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) persistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn");
                return dataPath;
            }
            internal set { dataPath = value; if (!string.IsNullOrEmpty(value)) Directory.CreateDirectory(value); }
        }
        public static void Quit() { Engine.RequestQuit(); }
        internal static void Reset() { dataPath = null; }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Only Unity's built-in layer names are known, so a layer a project defines gives -1 here,
        /// where Unity returns its index.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                default: return -1;
            }
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
