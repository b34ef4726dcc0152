// Stand-in for Unity's engine services (Unity is not available here): Time, Input, Screen,
// Application, Debug, PlayerPrefs on a file, and the components that only hold their values
// because nothing is drawn or heard (renderers, sprites, textures, audio, particles, canvas).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        private static bool mouseDown;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Settable here so a test can tilt the device; in Unity it is read-only and comes from the
        /// accelerometer.
        /// </summary>
        public static Vector3 acceleration { get; set; }

        /// <summary>
        /// Only button 0 is seen here, and it stays down until EndFrame; Unity reports each button
        /// for the one frame it went down.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        /// <summary>Mouse button 0 goes down at this screen point for the next frame.</summary>
        public static void PressMouse(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            mouseDown = true;
        }

        internal static void EndFrame() { mouseDown = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes; in Unity these are read-only and give the real screen.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static float dpi = 320;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, OSXPlayer, tvOS }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate;

        public static string identifier = "com.example.slotgame";

        /// <summary>
        /// Always LinuxPlayer here; Unity reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>This machine's network as the game sees it; the host or a test may change it.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
            Player.QuitRequested = true;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here; Unity gives true only in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class LayerMask
    {
        /// <summary>
        /// A fixed list here; Unity reads layer names from the project's tags and layers settings.
        /// </summary>
        private static readonly List<string> Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Reels" };

        public static int NameToLayer(string layerName) { return Layers.IndexOf(layerName); }
    }

    /// <summary>PlayerPrefs kept in a text file: PLAYERPREFS_FILE, or playerprefs.txt in the
    /// working folder.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string file;

        public static string FilePath
        {
            get { return file ?? (file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"); }
            set
            {
                file = value;
                values = null;
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Uri.UnescapeDataString(parts[1]);
                    string raw = Uri.UnescapeDataString(parts[2]);
                    if (parts[0] == "i") values[key] = int.Parse(raw, CultureInfo.InvariantCulture);
                    else if (parts[0] == "f") values[key] = float.Parse(raw, CultureInfo.InvariantCulture);
                    else values[key] = raw;
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void SetFloat(string key, float value) { Values[key] = value; }

        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string raw = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                lines.Add(type + "\t" + Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(raw));
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Copies nothing here; Unity reads pixels from the active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }
    }

    /// <summary>Blank pixels: nothing is rendered into it.</summary>
    public class RenderTexture : Object
    {
        public int width;
        public int height;

        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        /// <summary>
        /// Rect, pivot and pixelsPerUnit are ignored here; Unity uses them to cut and scale the
        /// sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, name = "Sprite" };
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;

        public void Play() { }

        public void Stop() { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class ParticleSystem : Component
    {
        public void Play() { }

        public void Stop() { }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
