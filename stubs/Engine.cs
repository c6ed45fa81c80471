// Stand-in for the Unity engine, which is not here: GameObjects and their components, the
// messages Unity sends to scripts (found by name, whatever their access), coroutines, and the
// frame, which the host runs with EngineLoop.RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        // As in Unity, the object goes at the end of the frame.
        public static void Destroy(Object obj) => EngineLoop.destroyQueue.Add(obj);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        internal virtual void Kill() => destroyed = true;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public void SetActive(bool value)
        {
            // Deactivating sends no OnDisable here, unlike Unity, which calls it on each enabled
            // script of the object.
            bool activating = value && !activeSelf;
            activeSelf = value;
            if (activating)
            {
                foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
                    behaviour.Enable();
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf && component is MonoBehaviour behaviour)
                behaviour.Enable();
            return component;
        }

        /// <summary>
        /// A method that no script has is skipped silently here, unlike Unity, whose default
        /// SendMessage logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
                behaviour.Send(methodName, value);
        }

        /// <summary>
        /// Destroying sends neither OnDisable nor OnDestroy here, unlike Unity, which calls them on
        /// the object's scripts.
        /// </summary>
        internal override void Kill()
        {
            base.Kill();
            foreach (var component in components)
                component.Kill();
            scene.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so changing it sends no OnEnable or OnDisable, unlike
        /// Unity's enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class Transform : Component
    {
        public Vector3 position;

        // There is no hierarchy here, so the local position is the position.
        public Vector3 localPosition { get => position; set => position = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        const BindingFlags AnyAccess = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        bool awake;
        internal bool started;

        // Awake once, when the object is first active; OnEnable at each activation.
        internal void Enable()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake", null);
            }
            if (enabled)
                Send("OnEnable", null);
        }

        internal void Send(string methodName, object value)
        {
            var method = GetType().GetMethod(methodName, AnyAccess);
            if (method == null)
                return;
            try
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // As in Unity, the routine runs at once up to its first yield.
        public void StartCoroutine(IEnumerator routine) => EngineLoop.Resume(new EngineLoop.Routine { owner = this, steps = routine });

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)GetType().GetMethod(methodName, AnyAccess).Invoke(this, null));
    }

    // The host's side of the engine: it runs the frames.
    public static class EngineLoop
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
            public int frame;
        }

        static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static int frameCount;

        // One frame of the given length: Start where due, Update, the coroutines that are due, then
        // the destroyed objects go.
        public static void RunFrame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            var behaviours = GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
            bool Live(MonoBehaviour b) => b && b.enabled && b.gameObject.activeSelf;

            foreach (var behaviour in behaviours.Where(b => !b.started && Live(b)))
            {
                behaviour.started = true;
                behaviour.Send("Start", null);
            }
            foreach (var behaviour in behaviours.Where(b => b.started && Live(b)))
                behaviour.Send("Update", null);

            // A routine that started or yielded in this frame waits for the next one. WaitForSeconds
            // counts scaled time.
            foreach (var routine in routines.Where(r => r.frame < frameCount).ToArray())
            {
                if (!routine.owner || !routine.owner.gameObject.activeSelf)
                {
                    routines.Remove(routine);
                }
                else if ((routine.wait -= Time.deltaTime) <= 1e-5f)
                {
                    routines.Remove(routine);
                    Resume(routine);
                }
            }

            foreach (var obj in destroyQueue)
                obj.Kill();
            destroyQueue.Clear();
        }

        internal static void Resume(Routine routine)
        {
            try
            {
                if (!routine.steps.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            // Any other yielded value, such as a nested IEnumerator, only waits one frame here,
            // unlike Unity, which waits for the nested routine to finish.
            routine.wait = routine.steps.Current is WaitForSeconds delay ? delay.seconds : 0;
            routine.frame = frameCount;
            routines.Add(routine);
        }
    }
}
