// Stand-in for the Unity engine (UnityEngine): rendering, audio, particles, camera, input and resources, plainly.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class TrailRenderer : Component
    {
        public bool emitting;
    }

    public class Camera : Component
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        // A blank clip: only its length counts here.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float pitch = 1;
        double startTime = -1;

        // Plays until the clip's length has passed, or on and on when looping.
        public bool isPlaying => startTime >= 0 && clip != null && (loop || Engine.now - startTime < clip.length);
        public void Play() => startTime = Engine.now;
        public void Stop() => startTime = -1;
    }

    public class ParticleSystem : Component
    {
        // Stand in for main.duration and main.stopAction = Disable.
        public float duration = 1;
        public bool disableOnStop;
        double startTime = -1;

        public void Play() => startTime = Engine.now;
        public void Stop() => startTime = -1;

        internal override void Tick()
        {
            if (startTime < 0 || Engine.now - startTime < duration)
                return;
            Stop();
            if (disableOnStop)
                gameObject.SetActive(false);
        }
    }

    public enum KeyCode { LeftArrow, RightArrow }

    // Fed by the host through Engine.Press and Engine.Release; true for the one frame that follows.
    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            assets.TryGetValue(path, out var asset);
            return asset as T ?? (asset as GameObject)?.GetComponent<T>();
        }
    }
}
