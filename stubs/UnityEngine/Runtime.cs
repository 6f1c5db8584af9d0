// Stand-in for the Unity engine (not Unity): time, input, application, console, resources, assets,
// audio, animation and the editor attributes that the game's scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Escape
    }

    /// <summary>A key is down for the one frame in which the host presses it.</summary>
    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Host.keys.Contains(key); }
        /// <summary>
        /// The same check as GetKey, so it is true in every frame the host's key set holds the key,
        /// not only in the frame the key went down as in Unity.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key); }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at false, even where Unity would report true.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>Reads files under the Resources/ folder beside the running program.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                : null;
            if (file == null)
                return null;
            bool png = Path.GetExtension(file) == ".png";
            if (typeof(T) == typeof(TextAsset) && !png)
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
            if (typeof(T) == typeof(Sprite) && png)
            {
                byte[] header = File.ReadAllBytes(file);
                return new Sprite { name = Path.GetFileName(path), rect = new Rect(0, 0, BigEndian(header, 16), BigEndian(header, 20)) } as T;
            }
            return null;
        }

        private static int BigEndian(byte[] bytes, int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Public with a parameterless constructor, so that XmlSerializer accepts a Sprite[] field.</summary>
    public class Sprite : Object
    {
        [System.Xml.Serialization.XmlIgnore]
        public Rect rect { get; internal set; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [NonSerialized] internal readonly List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// Only records the clip and plays no sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] internal readonly List<string> triggers = new List<string>();
        /// <summary>
        /// Only records the trigger name and drives no animation state.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>Loads the scenes that the host registered, at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Host.pendingScene = sceneBuildIndex; }
        public static void LoadScene(string sceneName) { Host.pendingScene = Host.scenes.FindIndex(s => s.Key == sceneName); }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.activeScene }; }
    }
}
