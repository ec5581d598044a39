// Stand-in for the Unity engine's components and assets (a host that cannot be had here): they keep
// what the scripts set on them, and nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ETC2_RGBA8
    }

    public enum FilterMode
    {
        Trilinear
    }

    public enum AudioType
    {
        MPEG
    }

    public enum AudioDataLoadState
    {
        Loaded,
        Failed
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public FilterMode filterMode;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear)
        {
        }

        // The image last loaded, kept as its encoded bytes.
        public byte[] imageBytes { get; private set; }

        public bool LoadImage(byte[] data)
        {
            imageBytes = data;
            return true;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public AudioDataLoadState loadState { get; internal set; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_material;

        // Each renderer has its own material.
        public Material material
        {
            get { return m_material ?? (m_material = new Material()); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public int fontSize;
        public Color color;
    }

    public class Camera : Component
    {
        // The cameras of the scene's active objects.
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> cameras = new List<Camera>();
                foreach (Component component in Engine.components)
                {
                    Camera camera = component as Camera;
                    if (camera != null && camera.gameObject.activeInHierarchy) cameras.Add(camera);
                }
                return cameras.ToArray();
            }
        }
    }

    public class Skybox : Component
    {
        public Material material;
    }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
    }

    // Keeps the bools and the last trigger set on it.
    public class Animator : Component
    {
        readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

        public string lastTrigger { get; private set; }

        public void SetBool(string name, bool value)
        {
            m_bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            m_bools.TryGetValue(name, out value);
            return value;
        }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
        }
    }

    // The speaker, a device: it keeps its state, and isPlaying is false while paused. Play starts
    // from the beginning; UnPause goes on from where Pause stopped.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        bool m_paused;
        float m_position;
        int m_positionFrame;

        public bool isPlaying { get; private set; }

        // The playback position in seconds: it runs with the frames while playing.
        public float time
        {
            get { return isPlaying ? m_position + (Time.frameCount - m_positionFrame) * Time.deltaTime : m_position; }
        }

        public void Play()
        {
            m_position = 0f;
            m_positionFrame = Time.frameCount;
            isPlaying = clip != null;
            m_paused = false;
        }

        public void Pause()
        {
            m_position = time;
            m_paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            if (m_paused) m_positionFrame = Time.frameCount;
            isPlaying = isPlaying || m_paused;
            m_paused = false;
        }
    }
}
