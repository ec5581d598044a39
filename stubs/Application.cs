// Stand-in for the Unity engine's services (a host that cannot be had here): application paths,
// PlayerPrefs kept in a file, Resources registered by the player, WWW over local files, the log,
// the frame clock and the math the scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        static string s_persistentDataPath;
        static string s_temporaryCachePath;

        public static string persistentDataPath
        {
            get { return Engine.PathOutsideConstructor(s_persistentDataPath); }
            internal set { s_persistentDataPath = value; }
        }

        public static string temporaryCachePath
        {
            get { return Engine.PathOutsideConstructor(s_temporaryCachePath); }
            internal set { s_temporaryCachePath = value; }
        }

        // The StreamingAssets folder next to the program.
        public static string streamingAssetsPath
        {
            get { return Engine.PathOutsideConstructor(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets")); }
        }
    }

    // Strings kept in a file under persistentDataPath, read on first use and written by Save.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        using (BinaryReader reader = new BinaryReader(File.OpenRead(FilePath)))
                        {
                            for (int count = reader.ReadInt32(); count > 0; count--)
                            {
                                s_values[reader.ReadString()] = reader.ReadString();
                            }
                        }
                    }
                }
                return s_values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(FilePath)))
            {
                writer.Write(Values.Count);
                foreach (KeyValuePair<string, string> pair in Values)
                {
                    writer.Write(pair.Key);
                    writer.Write(pair.Value);
                }
            }
        }

        internal static void Unload()
        {
            s_values = null;
        }
    }

    // The objects of the build's Resources folders, which the player registers by name.
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_objects = new Dictionary<string, Object>();

        public static void Register(string path, Object obj)
        {
            s_objects[path] = obj;
        }

        // Null for a name that was not registered.
        public static Object Load(string path)
        {
            Object obj;
            s_objects.TryGetValue(path, out obj);
            return obj;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        internal static void Clear()
        {
            s_objects.Clear();
        }
    }

    // Reads a local file, given as a plain path or a file:// URL; a missing file gives empty bytes
    // and an error.
    public class WWW
    {
        readonly string m_path;

        public WWW(string url)
        {
            m_path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            if (File.Exists(m_path))
            {
                bytes = File.ReadAllBytes(m_path);
            }
            else
            {
                bytes = new byte[0];
                error = "File not found: " + m_path;
            }
        }

        public byte[] bytes { get; private set; }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public string error { get; private set; }

        /// <summary>
        /// Always true, since the constructor has already read the file. In Unity, WWW downloads in
        /// the background, and isDone stays false until the download finishes.
        /// </summary>
        public bool isDone { get { return true; } }

        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            // Ignores its three arguments and loads no audio. The clip carries only the file name
            // and a state, which is Failed when the bytes are empty.
            return new AudioClip { name = Path.GetFileName(m_path), loadState = bytes.Length > 0 ? AudioDataLoadState.Loaded : AudioDataLoadState.Failed };
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception);
        }
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }

        /// <summary>
        /// A fixed sixtieth of a second per frame, where Unity gives the measured duration of the
        /// last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
    }

    public static class Mathf
    {
        public static float Ceil(float f)
        {
            return (float)Math.Ceiling(f);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        /// <summary>
        /// Keeps the angles as given, where Unity computes the rotation's quaternion components
        /// from them.
        /// </summary>
        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { eulerAngles = euler };
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
    }
}
