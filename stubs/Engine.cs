// Plain stand-in for Unity's player loop, time, input, application and console, so that the
// game's scripts run here; not the engine. The host (example/) builds the scenes, runs the frames
// and hands on the pointer and the keys through Engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 1f / 30;
        public static bool quit;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> destroys = new List<GameObject>();
        internal static readonly List<(MonoBehaviour script, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly Dictionary<GameObject, HashSet<(Collider, Collider)>> touching = new Dictionary<GameObject, HashSet<(Collider, Collider)>>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool building;
        internal static int? pendingLoad;
        static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static GameObject pressed;

        public static IEnumerable<GameObject> roots => scene.Where(go => go.transform.parent == null).ToList();

        /// <summary>
        /// One frame: OnEnable and Start for new scripts, Update, due Invokes, the trigger step,
        /// destroys, a pending scene load, then the key presses are cleared.
        /// </summary>
        public static void Frame()
        {
            keysDown = keysPressed;
            keysPressed = new HashSet<KeyCode>();
            Time.time += Time.deltaTime;
            // Scripts get no Awake here, unlike Unity, which calls Awake before OnEnable;
            // LateUpdate and FixedUpdate are never sent either.
            foreach (MonoBehaviour script in Running())
            {
                Enable(script);
            }
            foreach (MonoBehaviour script in Running().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (MonoBehaviour script in Running())
            {
                if (script.gameObject.activeInHierarchy && script.enabled && script.started)
                {
                    Send(script, "Update");
                }
            }
            foreach (var due in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(due);
                if (scene.Contains(due.script.gameObject))
                {
                    Send(due.script, due.method);
                }
            }
            TriggerStep();
            foreach (GameObject go in destroys.ToList())
            {
                Remove(go);
            }
            destroys.Clear();
            if (pendingLoad is int index)
            {
                pendingLoad = null;
                foreach (GameObject go in roots)
                {
                    Remove(go);
                }
                invokes.Clear();
                touching.Clear();
                pressed = null;
                building = true;
                SceneManager.active = index;
                SceneManager.scenes[index]();
                building = false;
            }
            keysDown.Clear();
        }

        /// <summary>
        /// Takes the object and its children out of the scene, as a prefab asset that Instantiate copies.
        /// </summary>
        public static void Asset(GameObject go)
        {
            foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(true))
            {
                scene.Remove(t.gameObject);
            }
        }

        /// <summary>
        /// The key goes down in the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            keysPressed.Add(key);
        }

        public static void PointerDown(GameObject go)
        {
            pressed = go;
            Pointer<IPointerDownHandler>(go, h => h.OnPointerDown(new PointerEventData()));
        }

        /// <summary>
        /// A release over the object that the pointer went down on also clicks it.
        /// </summary>
        public static void PointerUp(GameObject go)
        {
            Pointer<IPointerUpHandler>(go, h => h.OnPointerUp(new PointerEventData()));
            if (pressed == go)
            {
                Pointer<IPointerClickHandler>(go, h => h.OnPointerClick(new PointerEventData()));
            }
            pressed = null;
        }

        /// <summary>
        /// Handlers are looked up on this object alone; Unity's event system also passes a pointer
        /// event up to the nearest parent that handles it.
        /// </summary>
        static void Pointer<T>(GameObject go, Action<T> send)
        {
            if (go.activeInHierarchy)
            {
                foreach (T handler in go.components.OfType<T>().ToList())
                {
                    send(handler);
                }
            }
        }

        internal static IEnumerable<MonoBehaviour> Running()
        {
            return scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();
        }

        internal static void Enable(MonoBehaviour script)
        {
            if (!script.enableSent && script.enabled)
            {
                script.enableSent = true;
                Send(script, "OnEnable");
            }
        }

        /// <summary>
        /// Calls a script's method by name, as Unity's messages do; what it throws is logged.
        /// </summary>
        internal static void Send(MonoBehaviour script, string method, object arg = null)
        {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(script, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        static void Remove(GameObject go)
        {
            if (!scene.Contains(go))
            {
                return;
            }
            foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(true))
            {
                foreach (MonoBehaviour script in t.gameObject.components.OfType<MonoBehaviour>())
                {
                    Send(script, "OnDestroy");
                }
                scene.Remove(t.gameObject);
                touching.Remove(t.gameObject);
            }
            go.transform.SetParent(null);
        }

        /// <summary>
        /// For each object with an enabled CharacterController: its colliders against the others,
        /// where either is a trigger; OnTriggerEnter and OnTriggerExit go to both objects.
        /// </summary>
        static void TriggerStep()
        {
            List<Collider> colliders = Physics.Colliders().ToList();
            foreach (GameObject go in scene.Where(g => g.activeInHierarchy && g.components.OfType<CharacterController>().Any(c => c.enabled)).ToList())
            {
                HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
                foreach (Collider mine in colliders.Where(c => c.gameObject == go))
                {
                    foreach (Collider other in colliders.Where(c => c.gameObject != go && (mine.isTrigger || c.isTrigger)))
                    {
                        if (mine.bounds.Intersects(other.bounds))
                        {
                            now.Add((mine, other));
                        }
                    }
                }
                touching.TryGetValue(go, out HashSet<(Collider, Collider)> before);
                touching[go] = now;
                foreach (var (mine, other) in now.Where(p => before == null || !before.Contains(p)))
                {
                    mine.gameObject.SendMessage("OnTriggerEnter", other);
                    other.gameObject.SendMessage("OnTriggerEnter", mine);
                }
                foreach (var (mine, other) in before?.Where(p => !now.Contains(p)) ?? Enumerable.Empty<(Collider, Collider)>())
                {
                    mine.gameObject.SendMessage("OnTriggerExit", other);
                    other.gameObject.SendMessage("OnTriggerExit", mine);
                }
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        internal static float time;
        /// <summary>
        /// This is a fixed 1/30 s scaled by timeScale, whereas Unity measures the real time between
        /// frames.
        /// </summary>
        public static float deltaTime => Engine.step * timeScale;
        public static float unscaledDeltaTime => Engine.step;
    }

    /// <summary>
    /// Only these keys exist here, numbered from 0 in this order, unlike Unity, where A is 97 and
    /// Space is 32.
    /// </summary>
    public enum KeyCode
    {
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public static class Application
    {
        /// <summary>
        /// This is a settable field here; in Unity it is read-only and set by the player.
        /// </summary>
        public static string persistentDataPath = "";

        /// <summary>
        /// Sends OnApplicationQuit to the running scripts, then ends the run.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour script in Engine.Running())
            {
                Engine.Send(script, "OnApplicationQuit");
            }
            Engine.quit = true;
        }
    }

    /// <summary>
    /// Unity's console is standard error here.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        /// <summary>
        /// The two points are written as text and the color is ignored, whereas Unity draws the
        /// line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
            Console.Error.WriteLine("DrawLine " + start + " " + end);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped; Unity shows it above the field in the Inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }
}
