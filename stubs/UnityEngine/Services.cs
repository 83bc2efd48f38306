// Stand-in for the Unity engine (not Unity itself): time, input, screen, camera, scenes, storage,
// assets and devices. Art is missing, so every sprite and clip is a blank placeholder with a name;
// devices (sound, animation, vibration, Android calls) print one line each when used.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>Scaled seconds since the current scene was loaded.</summary>
        public static float timeSinceLevelLoad { get { return EngineHost.levelTime; } }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        /// <summary>Set by the host: the pointer in screen pixels from the bottom-left.</summary>
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }

        public static bool GetKey(KeyCode key) { return EngineHost.KeyHeld(key); }
    }

    public static class Screen
    {
        /// <summary>720 x 1280 unless the host turns or resizes the screen.</summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this stub ignores tags and
        /// returns the first live camera it finds.
        /// </summary>
        public static Camera main { get { return EngineHost.Live<Camera>().FirstOrDefault(); } }

        /// <summary>Orthographic, one world unit a pixel, the screen's centre at the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(position.x - Screen.width / 2f + p.x, position.y - Screen.height / 2f + p.y, position.z + p.z);
        }
    }

    public static class GL
    {
        /// <summary>
        /// Empty here; in Unity this clears the current render target.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public static class Application
    {
        /// <summary>Set by the host; by default a folder under the working directory.</summary>
        public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
        /// <summary>
        /// Always false here, while Unity returns true when running inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL " + url); }

        /// <summary>Asks the host to end; scripts get OnApplicationQuit.</summary>
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    /// <summary>Int values kept in a file under persistentDataPath, read at first use and written by Save().</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        internal static void Reload() { values = null; }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int eq = line.LastIndexOf('=');
                            if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return Values.TryGetValue(key, out int v) ? v : 0; }
        public static void SetInt(string key, int value) { Values[key] = value; }

        /// <summary>
        /// Values reach the file only through this call; Unity also writes PlayerPrefs when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Resources
    {
        /// <summary>Art is missing: a blank placeholder named after the path.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            // Unity returns null for a path with no asset; this stub never does and always returns
            // a new placeholder.
            return new T { name = path };
        }
    }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public string sortingLayerName = "Default";
        public bool flipX;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() { Console.WriteLine("AudioSource " + name + " plays " + (clip == null ? "nothing" : clip.name)); }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string trigger) { Console.WriteLine("Animator " + name + " SetTrigger " + trigger); }
    }

    public class Collider2D : Behaviour { }

    /// <summary>A box around its object's position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public static class Handheld
    {
        public static void Vibrate() { Console.WriteLine("Handheld.Vibrate"); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Console.WriteLine("new " + GetType().Name + " " + className + Args(args));
        }

        AndroidJavaObject(string returnedBy, bool returned)
        {
            className = returnedBy;
        }

        protected static string Args(object[] args)
        {
            return "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")";
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine(className + "." + methodName + Args(args));
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Console.WriteLine(className + "." + methodName + Args(args));
            return Result<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine(className + "." + fieldName);
            return Result<T>(fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Console.WriteLine(className + "." + methodName + Args(args));
            return Result<T>(methodName);
        }

        /// <summary>No Android runtime: a string names the member, an object stands for what it returned.</summary>
        T Result<T>(string member)
        {
            if (typeof(T) == typeof(string)) return (T)(object)member;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + member, true);
            return default(T);
        }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The load happens at the end of the frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.LoadAsync(sceneName); }

        public static Scene GetActiveScene() { return new Scene { name = EngineHost.sceneName }; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Unity returns false when the mixer exposes no parameter of that name; this stub stores
        /// any name and always returns true.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            Console.WriteLine("AudioMixer " + name + " = " + value);
            return true;
        }

        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public bool raycastTarget = true;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
        public bool raycastTarget = true;
    }

    public class GridLayoutGroup : Behaviour
    {
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        public Vector2 cellSize = new Vector2(100, 100);
        public Constraint constraint;
        public int constraintCount = 2;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
