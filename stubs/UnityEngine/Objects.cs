// Stands in for Unity so that the scripts can run here: objects, components, the frame loop,
// coroutines, input and the host side that drives them. Not Unity: only what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// In this stub only null counts as false; Unity also gives false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object o) => o is not null;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Host.Sync();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// An undefined tag gives an empty array here, whereas Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => Host.objects.Where(o => o.activeInHierarchy && o.transform.Under(transform)).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Transform parent;

        internal bool Under(Transform ancestor) => this == ancestor || (parent != null && parent.Under(ancestor));
    }

    public class RectTransform : Transform
    {
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool wasActive;

        internal bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;

        internal virtual void Changed(bool active)
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private readonly List<Coroutine> coroutines = new List<Coroutine>();
        private bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        private void Resume(Coroutine coroutine)
        {
            bool more = false;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            if (!more)
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.resumeAt = Time.time + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime);
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && Time.time + 0.0001f >= coroutine.resumeAt)
                {
                    Resume(coroutine);
                }
            }
        }

        // Messages are found by name, private or not, as Unity does; Start comes before the first of the others.
        internal void Send(string message, object argument = null)
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            if (!started && message != "OnEnable")
            {
                started = true;
                Send("Start");
            }
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal override void Changed(bool active)
        {
            if (active)
            {
                Send("OnEnable");
            }
            else
            {
                // No OnDisable is sent in this stub, unlike Unity, which calls it when a behaviour
                // is disabled or its object deactivated.
                coroutines.Clear();
            }
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal float resumeAt;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        internal static int frames;

        /// <summary>
        /// Every frame here lasts 0.02 s, while Unity's deltaTime varies with the frame rate.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => frames * deltaTime;
    }

    public enum KeyCode
    {
        Space = 32
    }

    public static class Input
    {
        public static float GetAxisRaw(string axisName) => Host.axes.TryGetValue(axisName, out float value) ? value : 0f;

        public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// This range never reaches maxInclusive, unlike Unity's float Range, which can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Quitting only sets Host.quit here, whereas Unity's player would close.
        /// </summary>
        public static void Quit() => Host.quit = true;

        /// <summary>
        /// The URL is printed rather than opened in a browser as Unity would.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    // The host's side: what Unity's player does around the scripts. A frame is one fixed step:
    // FixedUpdate, the physics step, Update, then the coroutines.
    public static class Host
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool quit;
        internal static bool loading;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();

        public static void Press(KeyCode key) => keysPressed.Add(key);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.frames++;
            keysDown = keysPressed;
            keysPressed = new HashSet<KeyCode>();
            Send("FixedUpdate");
            Physics2D.Step();
            Send("Update");
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>().Where(b => b.isActiveAndEnabled))
            {
                behaviour.StepCoroutines();
            }
        }

        private static void Send(string message) => Array.ForEach(All<MonoBehaviour>(), behaviour => behaviour.Send(message));

        internal static T[] All<T>() => objects.SelectMany(o => o.components).OfType<T>().ToArray();

        // A behaviour that has become active gets OnEnable; one that has gone inactive loses its coroutines.
        internal static void Sync()
        {
            foreach (Behaviour behaviour in loading ? new Behaviour[0] : All<Behaviour>())
            {
                bool now = behaviour.isActiveAndEnabled;
                if (now != behaviour.wasActive)
                {
                    behaviour.wasActive = now;
                    behaviour.Changed(now);
                }
            }
        }
    }
}
