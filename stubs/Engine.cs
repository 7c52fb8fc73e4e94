// Stand-in for the Unity engine's player loop: scene loading, the lifecycle messages, coroutines and the frame.
// Engine's public members are the host's side: run frames, register scenes and resources, press and release keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal string name;
            internal object wait;
            internal double until;
            internal int frame, step;
            internal bool done;
        }

        /// <summary>
        /// Unlike Unity, every frame lasts exactly 1/60 s, so Time.deltaTime never varies; with
        /// 0.02 s fixed steps the first frame runs no FixedUpdate and each of the next five runs
        /// one.
        /// </summary>
        internal const float frameTime = 1 / 60f, fixedTime = 0.02f;
        internal static double now, fixedNow;
        internal static int frame, step, sceneIndex = -1, pendingScene = -1;
        internal static bool live;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroyQueue = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void AddScene(int buildIndex, Action build) => scenes[buildIndex] = build;
        public static void AddResource(string path, Object asset) => Resources.assets[path] = asset;
        public static void Press(KeyCode key) => Input.down.Add(key);
        public static void Release(KeyCode key) => Input.up.Add(key);

        public static void Run(float seconds)
        {
            for (double end = now + seconds - frameTime / 2; now < end;)
                Frame();
        }

        public static void Frame()
        {
            if (pendingScene >= 0)
                LoadScene();
            frame++;
            now += frameTime;
            foreach (var behaviour in Behaviours(false))
            {
                behaviour.started = true;
                if (Send(behaviour, "Start") is IEnumerator routine)
                    StartCoroutine(behaviour, routine, null);
            }
            while (fixedNow + fixedTime <= now + 1e-9)
            {
                fixedNow += fixedTime;
                step++;
                SendAll("FixedUpdate");
                Physics2D.Simulate(fixedTime);
                Resume(r => r.wait is WaitForFixedUpdate && r.step < step);
            }
            // No LateUpdate is sent here; Unity calls it after Update and the coroutines that
            // resume then.
            SendAll("Update");
            Resume(r => (r.wait == null || r.wait is WaitForSeconds) && r.frame < frame && now >= r.until);
            DG.Tweening.Core.TweenerCore.UpdateAll(frameTime);
            foreach (var component in Object.FindObjectsOfType<Component>())
                component.Tick();
            Resume(r => r.wait is WaitForEndOfFrame);
            Input.down.Clear();
            Input.up.Clear();
            foreach (var gameObject in destroyQueue.ToArray())
                DestroyNow(gameObject);
            destroyQueue.Clear();
        }

        static void LoadScene()
        {
            sceneIndex = pendingScene;
            pendingScene = -1;
            live = true;
            foreach (var gameObject in objects.Where(o => o.transform.parent == null && !o.kept).ToArray())
                DestroyNow(gameObject);
            int first = objects.Count;
            scenes[sceneIndex]();
            foreach (var gameObject in objects.Skip(first).Where(o => o.transform.parent == null && o.activeSelf).ToArray())
                Enable(gameObject);
            SceneManager.Loaded();
        }

        static IEnumerable<MonoBehaviour> Behaviours(bool started)
        {
            return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.awoken && b.started == started);
        }

        static void SendAll(string message)
        {
            foreach (var behaviour in Behaviours(true))
                if (behaviour.gameObject.activeInHierarchy && !behaviour.destroyed)
                    Send(behaviour, message);
        }

        // Calls a message method, public or private, by name; null when the script has none. As in Unity, an
        // exception is logged and the frame goes on.
        internal static object Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var key = (behaviour.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return method?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
                return null;
            }
        }

        // The object has just become active in the hierarchy: Awake (once) and OnEnable, down its active children.
        internal static void Enable(GameObject gameObject)
        {
            var children = gameObject.transform.children.ToArray();
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                Send(behaviour, "OnEnable");
            }
            foreach (var child in children.Where(c => c.gameObject.activeSelf))
                Enable(child.gameObject);
        }

        internal static void Disable(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToArray())
            {
                Send(behaviour, "OnDisable");
                StopCoroutines(r => r.owner == behaviour);
            }
            foreach (var child in gameObject.transform.children.Where(c => c.gameObject.activeSelf).ToArray())
                Disable(child.gameObject);
        }

        static void DestroyNow(GameObject gameObject)
        {
            if (gameObject.destroyed)
                return;
            if (gameObject.activeInHierarchy)
                Disable(gameObject);
            MarkDestroyed(gameObject);
            gameObject.transform.Attach(null);
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                Send(behaviour, "OnDestroy");
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            objects.Remove(gameObject);
            foreach (var child in gameObject.transform.children)
                MarkDestroyed(child.gameObject);
        }

        // Clones the whole hierarchy with its field values; references into it point at the clones.
        internal static T Clone<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            var root = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(root, map);
            // Only fields holding an Object directly are pointed at the clones; Unity's
            // Instantiate also remaps references inside serialized arrays and lists.
            foreach (var behaviour in map.Values.OfType<MonoBehaviour>())
                for (var type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(behaviour) is Object value && map.TryGetValue(value, out var clone))
                            field.SetValue(behaviour, clone);
            copy.transform.Attach(parent);
            place?.Invoke(copy.transform);
            if (copy.activeInHierarchy)
                Enable(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.angle = original.transform.angle;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }

        // Runs the routine at once up to its first yield, as Unity does.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            // On an inactive object the coroutine is dropped without a message, where Unity logs
            // an error.
            if (!owner.gameObject.activeInHierarchy)
                return;
            var routine = new Routine { owner = owner, body = body, name = name };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutines(Predicate<Routine> match)
        {
            foreach (var routine in routines.Where(r => match(r)))
                routine.done = true;
            routines.RemoveAll(match);
        }

        static void Resume(Func<Routine, bool> ready)
        {
            foreach (var routine in routines.ToArray())
                if (!routine.done && ready(routine))
                    Step(routine);
        }

        static void Step(Routine routine)
        {
            routine.frame = frame;
            routine.step = step;
            bool more = false;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            if (!more)
            {
                routine.done = true;
                routines.Remove(routine);
                return;
            }
            routine.wait = routine.body.Current;
            routine.until = routine.wait is WaitForSeconds wait ? now + wait.seconds : 0;
        }
    }
}
