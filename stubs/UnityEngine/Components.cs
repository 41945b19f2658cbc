// Stand-in for the Unity engine's built-in components and services (Camera, Screen, Application, Animator, audio, Sprite, 2D colliders, JsonUtility).
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;

        public static Camera main
        {
            get { return Host.All().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        // Linear maps: world units are screen pixels, world origin at the screen centre.
        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z); }
        public Vector3 WorldToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width + 0.5f, p.y / Screen.height + 0.5f, p.z); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 here, where Unity reports the size of the real screen or window.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static string persistentDataPath
        {
            get
            {
                // Takes IG_SAVE_DIR, or else a folder under the user's home, and creates it on
                // every read, where Unity returns its own folder for each platform.
                string dir = Environment.GetEnvironmentVariable("IG_SAVE_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".idlegangster");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static bool CanStreamedLevelBeLoaded(string levelName) { return Host._scenes.ContainsKey(levelName); }

        /// <summary>
        /// Only logs the address, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    // Records what the scripts ask of it; nothing animates.
    public class Animator : Behaviour
    {
        public float speed = 1;
        public string State { get; private set; }
        public string Trigger { get; private set; }
        public bool isInitialized { get { return true; } }
        public void Play(string stateName) { State = stateName; }
        public void SetTrigger(string name) { Trigger = name; }
        public void Rebind() { State = null; Trigger = null; }
    }

    public class AudioClip : Object { }

    // No sound: it only records whether it was told to play.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Sprite : Object { }

    public class Collider : Component { }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal bool Overlaps(BoxCollider2D o)
        {
            Vector3 a = transform.position + (Vector3)offset, b = o.transform.position + (Vector3)o.offset;
            return Math.Abs(a.x - b.x) * 2 < size.x + o.size.x && Math.Abs(a.y - b.y) * 2 < size.y + o.size.y;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), _options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, _options); }
    }
}
