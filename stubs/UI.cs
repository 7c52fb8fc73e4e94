// Stand-ins for Unity's UI (UnityEngine.UI, UnityEngine.Events), scene manager (UnityEngine.SceneManagement) and
// TextMeshPro (TMPro): plain fields and calls.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners = () => { };
        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
        /// <summary>
        /// Unlike Unity, where a UI Image already carries a RectTransform in place of its
        /// Transform, this stub adds one on first use when the object has none.
        /// </summary>
        public RectTransform rectTransform => GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>();
    }

    // The host clicks it with onClick.Invoke().
    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded = (scene, mode) => { };

        // Happens at the start of the next frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex };
        internal static void Loaded() => sceneLoaded(GetActiveScene(), LoadSceneMode.Single);
    }
}
