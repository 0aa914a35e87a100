// Stand-in for UnityEngine's Time, Input, Screen, Camera, LayerMask, PlayerPrefs, Debug,
// Application, RectTransformUtility and SpriteRenderer (the Unity engine is not on this machine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Game time: every frame is 1/60 s, scaled by timeScale; realtimeSinceStartup counts the
    /// frames' unscaled time (the Player paces frames to the clock, --fast runs the same clock faster).
    /// </summary>
    public static class Time
    {
        private const double FrameSeconds = 1.0 / 60.0;
        private const float FixedStep = 0.02f;
        internal static double now;
        internal static int frameCount;
        private static double real;
        private static double fixedBacklog;
        private static float frameDelta;
        private static bool inFixedStep;
        private static float scale = 1f;

        /// <summary> Scaled seconds of the frame, or the fixed step while fixed-step coroutines run. </summary>
        public static float deltaTime
        {
            get { return inFixedStep ? FixedStep : frameDelta; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)real; }
        }

        internal static void BeginFrame()
        {
            frameCount++;
            frameDelta = (float)(FrameSeconds * scale);
            now += FrameSeconds * scale;
            real += FrameSeconds;
            fixedBacklog += FrameSeconds * scale;
        }

        /// <summary> True while fixed steps (0.02 s of scaled time each) are due this frame. </summary>
        internal static bool NextFixedStep()
        {
            inFixedStep = fixedBacklog + 1e-6 >= FixedStep;
            if (inFixedStep)
            {
                fixedBacklog -= FixedStep;
            }
            return inFixedStep;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    /// <summary> Set by the Player: a touch lands at the middle of the object's rect; `back` presses Escape for a frame. </summary>
    public static class Input
    {
        internal static Vector3 mouse;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    /// <summary> A portrait 720 x 1280 device whose dpi is unknown (0, as Unity reports it then). </summary>
    public static class Screen
    {
        public static int width
        {
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }

        public static float dpi
        {
            get { return 0f; }
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public enum RenderingPath
    {
        UsePlayerSettings = -1,
        VertexLit = 0,
        Forward = 1,
        DeferredShading = 3
    }

    /// <summary> A camera looking down +z from its transform, over the whole screen. </summary>
    public sealed class Camera : Behaviour
    {
        [SerializeField]
        private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField]
        private Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField]
        private bool m_Orthographic;
        [SerializeField]
        private float m_OrthographicSize = 5f;
        [SerializeField]
        private float m_FieldOfView = 60f;
        [SerializeField]
        private float m_Depth;
        [SerializeField]
        private int m_CullingMask = -1;
        [SerializeField]
        private float m_NearClipPlane = 0.3f;
        [SerializeField]
        private float m_FarClipPlane = 1000f;
        [SerializeField]
        private RenderingPath m_RenderingPath = RenderingPath.UsePlayerSettings;

        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public RenderingPath renderingPath { get { return m_RenderingPath; } set { m_RenderingPath = value; } }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary> The first enabled camera on an active object tagged MainCamera. </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in StandInEngine.SceneObjects())
                {
                    Camera cam = go.GetComponent<Camera>();
                    if ("MainCamera" == go.tag && null != cam && cam.isActiveAndEnabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary> Half the view's height at distance z in front of the camera. </summary>
        private float HalfHeight(float z)
        {
            return m_Orthographic ? m_OrthographicSize : z * (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad / 2f);
        }

        /// <summary> Viewport (0..1 across the screen, z = distance from the camera) to world space. </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float half = HalfHeight(position.z);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * half * aspect, (position.y - 0.5f) * 2f * half, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary> World space to screen pixels (origin bottom-left), z = distance from the camera. </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeight(local.z);
            return new Vector3((local.x / (2f * half * aspect) + 0.5f) * Screen.width, (local.y / (2f * half) + 0.5f) * Screen.height, local.z);
        }
    }

    public sealed class FlareLayer : Behaviour
    {
    }

    public sealed class GUILayer : Behaviour
    {
    }

    public sealed class AudioListener : Behaviour
    {
    }

    /// <summary> Draws a sprite at its transform's world position (the Player's `screen` lists it). </summary>
    public sealed class SpriteRenderer : Component
    {
        [SerializeField]
        private Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    /// <summary> Unity's built-in layers, plus the game's own "Comet" layer as the first user layer. </summary>
    public struct LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Comet" };

        public static int NameToLayer(string layerName)
        {
            return null == layerName ? -1 : Array.IndexOf(names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary> Whether the screen point (pixels, origin bottom-left) lies in the rect's screen area. </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return null != rect && rect.m_ScreenRect.Contains(screenPoint);
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return null == cam ? worldPoint : cam.WorldToScreenPoint(worldPoint);
        }
    }

    /// <summary> Int and string values kept in a JSON file, written on Save() and when the Player quits. </summary>
    public static class PlayerPrefs
    {
        private static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
        private static string file;

        internal static void Open(string path)
        {
            file = path;
            values.Clear();
            if (File.Exists(path))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        values[p.Name] = JsonValueKind.Number == p.Value.ValueKind ? p.Value.GetInt32() : (object)p.Value.GetString();
                    }
                }
            }
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            if (null == file)
            {
                return;
            }
            using (FileStream stream = File.Create(file))
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                writer.WriteStartObject();
                foreach (KeyValuePair<string, object> pair in values)
                {
                    if (pair.Value is int)
                    {
                        writer.WriteNumber(pair.Key, (int)pair.Value);
                    }
                    else
                    {
                        writer.WriteString(pair.Key, (string)pair.Value);
                    }
                }
                writer.WriteEndObject();
            }
        }
    }

    /// <summary> Prints each line on standard output as it happens. </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(null == message ? "Null" : message.ToString());
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Log("warning: " + message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Log("error: " + message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        /// <summary> The exception and its stack, without the frames of the reflection that called the script. </summary>
        public static void LogException(Exception exception)
        {
            List<string> lines = new List<string>();
            foreach (string line in exception.ToString().Split('\n'))
            {
                if (!line.Contains(" System.Reflection.") && !line.Contains(" System.RuntimeMethodHandle."))
                {
                    lines.Add(line.TrimEnd('\r'));
                }
            }
            Log("exception: " + string.Join("\n", lines));
        }
    }

    public enum SystemLanguage
    {
        ChineseSimplified,
        ChineseTraditional,
        English,
        Japanese,
        Korean,
        Unknown
    }

    public static class Application
    {
        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary> The Player's version (Unity's bundle version). </summary>
        public static string version
        {
            get
            {
                Assembly player = Assembly.GetEntryAssembly();
                return null == player ? string.Empty : player.GetName().Version.ToString(2);
            }
        }

        /// <summary> The device's language, from the process's UI culture. </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "zh": return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                return SystemLanguage.Unknown;
            }
        }

        /// <summary> The device would open a browser; here the address is printed. </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }

        /// <summary> The Player ends after this frame as Unity does. </summary>
        public static void Quit()
        {
            StandInEngine.QuitRequested = true;
        }
    }
}
