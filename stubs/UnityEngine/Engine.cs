// A plain stand-in for Unity's engine loop and static services (Unity is not rebuilt here): frames
// run on simulated time, and Host is the one small class through which its host drives them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame advances time by a fixed 0.02 seconds here, so Run(1) steps 50 frames; in
        /// Unity the frame length follows the real frame rate.
        /// </summary>
        const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<KeyValuePair<Object, double>> timedDestroys = new List<KeyValuePair<Object, double>>();
        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static Vector3 mousePosition;
        internal static double gameTime;
        internal static double unscaledTime;
        internal static int frameCount;
        static int sceneToLoad = -1;
        internal static bool building;

        public static bool QuitRequested { get; internal set; }

        public static void Register(int buildIndex, Action build)
        {
            builders[buildIndex] = build;
        }

        // The root objects of the loaded scene, in the order they were made.
        public static List<GameObject> Roots
        {
            get { return objects.FindAll(o => o.transform.parent == null); }
        }

        public static void LoadScene(int buildIndex)
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                Remove(gameObject);
            }
            coroutines.Clear();
            timedDestroys.Clear();
            touching.Clear();
            Console.WriteLine("Scene " + buildIndex + " loaded");
            building = true;
            builders[buildIndex]();
            building = false;
        }

        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void Tap(Vector3 screenPoint)
        {
            mousePosition = screenPoint;
            pressed.Add(KeyCode.Mouse0);
        }

        public static void Drag(float deltaX)
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                var handler = gameObject.GetComponent<EventSystems.IDragHandler>();
                if (handler != null && gameObject.activeInHierarchy)
                {
                    handler.OnDrag(new EventSystems.PointerEventData { delta = new Vector2(deltaX, 0) });
                    return;
                }
            }
        }

        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / FrameTime); frames > 0; frames--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frameCount++;
            unscaledTime += FrameTime;
            gameTime += FrameTime * Time.timeScale;
            keysDown.Clear();
            keysDown.UnionWith(pressed);
            pressed.Clear();

            foreach (MonoBehaviour behaviour in ActiveBehaviours())
            {
                if (!behaviour.started && behaviour.enabled && Object.Alive(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in ActiveBehaviours())
            {
                if (behaviour.started && behaviour.enabled && Object.Alive(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && Object.Alive(coroutine.owner) && Object.Alive(coroutine.owner.gameObject) && coroutine.Ready)
                {
                    coroutine.Step();
                }
            }
            coroutines.RemoveAll(c => c.done || !Object.Alive(c.owner) || !Object.Alive(c.owner.gameObject));
            // Trigger messages come after Update and coroutines in each frame here, unlike Unity,
            // which runs its physics step and trigger messages before Update.
            SendTriggers();

            for (int i = timedDestroys.Count - 1; i >= 0; i--)
            {
                if (gameTime >= timedDestroys[i].Value - 1e-6)
                {
                    Object target = timedDestroys[i].Key;
                    timedDestroys.RemoveAt(i);
                    Remove(target);
                }
            }
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                LoadScene(index);
            }
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.activeInHierarchy)
                {
                    foreach (Component component in gameObject.components)
                    {
                        if (component is MonoBehaviour behaviour)
                        {
                            behaviours.Add(behaviour);
                        }
                    }
                }
            }
            return behaviours;
        }

        static void Call(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return;
            }
            Guard(() =>
            {
                object result = method.Invoke(behaviour, args);
                if (result is System.Collections.IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
                return true;
            });
        }

        // Runs a script's code as Unity does: an exception is logged and the frame goes on.
        internal static bool Guard(Func<bool> code)
        {
            try
            {
                return code();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                return false;
            }
        }

        static void SendTriggers()
        {
            List<Collider> colliders = Physics.EnabledColliders();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            foreach (Collider trigger in colliders)
            {
                // Only a BoxCollider can act as a trigger here; in Unity any collider type can.
                if (!(trigger is BoxCollider box) || !box.isTrigger)
                {
                    continue;
                }
                foreach (Collider other in colliders)
                {
                    bool anyBody = Object.Alive(trigger.GetComponent<Rigidbody>()) || Object.Alive(other.GetComponent<Rigidbody>());
                    if (other.gameObject == trigger.gameObject || !anyBody || !trigger.Meets(other.Min, other.Max))
                    {
                        continue;
                    }
                    var pair = new KeyValuePair<Collider, Collider>(trigger, other);
                    now.Add(pair);
                    if (!touching.Contains(pair))
                    {
                        // Only the scripts on the trigger's own object get OnTriggerEnter here,
                        // and no stay or exit message is sent, unlike Unity, which also calls the
                        // other object's scripts and sends OnTriggerStay and OnTriggerExit.
                        foreach (Component component in trigger.gameObject.components.ToArray())
                        {
                            if (component is MonoBehaviour behaviour && Object.Alive(behaviour))
                            {
                                Call(behaviour, "OnTriggerEnter", other);
                            }
                        }
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        internal static void Destroy(Object target, float delay)
        {
            if (Object.Alive(target))
            {
                timedDestroys.Add(new KeyValuePair<Object, double>(target, delay < 0 ? 0 : gameTime + delay));
            }
        }

        internal static void RequestScene(int buildIndex)
        {
            sceneToLoad = buildIndex;
        }

        static void Remove(Object target)
        {
            if (!Object.Alive(target))
            {
                return;
            }
            if (target is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    Remove(child.gameObject);
                }
                if (gameObject.transform.parentTransform != null)
                {
                    gameObject.transform.parentTransform.children.Remove(gameObject.transform);
                }
                foreach (Component component in gameObject.components)
                {
                    component.destroyed = true;
                }
                objects.Remove(gameObject);
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            target.destroyed = true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        Escape,
        Mouse0
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keysDown.Contains(key);
        }

        public static Vector3 mousePosition { get { return Host.mousePosition; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            // Only prints the address here; Unity opens it in the browser or the app that handles
            // it.
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit()
        {
            // Prints and sets QuitRequested, which ends the read loop in Program, rather than
            // closing the application as Unity does in a built player.
            Console.WriteLine("Application.Quit");
            Host.QuitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and are lost when the process ends, unlike Unity,
        /// which saves them between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class QualitySettings
    {
        static int level = 3;

        public static void SetQualityLevel(int index)
        {
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
        public static float ambientIntensity = 1;
        public static bool fog;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Gizmos
    {
        public static Color color;

        /// <summary>
        /// Draws nothing here; Unity draws the box in the Scene view.
        /// </summary>
        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.RequestScene(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call)
        {
            calls += call;
        }

        public void Invoke(T0 arg0)
        {
            if (calls != null)
            {
                calls(arg0);
            }
        }
    }
}
