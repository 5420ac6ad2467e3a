// Stand-in for the Unity engine (UnityEngine) so that the game's scripts run here:
// objects, components, transforms and the frame loop that the host (example/) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// A component passed here is removed at once in this stub, whereas Unity delays all
        /// destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Engine.Copy(original, null, map);
            foreach (var component in map.Values.OfType<Component>())
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object target && map.TryGetValue(target, out var mapped))
                            field.SetValue(component, mapped);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool destroyed;
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Matches the exact name only, with no active check and no hierarchy paths, unlike Unity's
        /// Find, which takes paths such as "A/B" and skips inactive objects.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            return own != null ? own : transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public IEnumerable<Component> GetComponents() => components;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class SerializeField : Attribute { }

    public class CreateAssetMenu : Attribute
    {
        public string fileName, menuName;
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // as set in the editor's hierarchy: the local position stays
        public Transform parent
        {
            get => _parent;
            // Unity's parent setter keeps the world position instead, changing localPosition to
            // compensate.
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
        }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        /// <summary>
        /// Only direct children by exact name here, while Unity's Transform.Find also follows paths
        /// such as "Arm/Hand".
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
    }

    // The frame loop and the scene, driven by the host as Unity's player would.
    public static class Engine
    {
        class Routine
        {
            public Behaviour owner;
            public IEnumerator steps;
            public int frame;
            public float until;
        }

        internal static readonly List<GameObject> objects = new();
        static readonly List<GameObject> doomed = new();
        static readonly List<Routine> routines = new();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new();
        static int frame;
        public static string scene;
        public static Action<string> builder;
        public static IEnumerable<GameObject> Objects => objects;

        public static void Reset()
        {
            objects.Clear(); doomed.Clear(); routines.Clear();
            Physics.touching.Clear();
            PlayerPrefs.values.Clear();
            Input.Release();
            Time.timeScale = 1; Time.time = 0; frame = 0;
        }

        public static void Load(string name)
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear(); routines.Clear();
            scene = name;
            builder(name);
        }

        // takes a prefab out of the scene: it is not updated nor found
        public static GameObject Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (var child in prefab.transform.children) Prefab(child.gameObject);
            return prefab;
        }

        public static void Step()
        {
            // No Awake or OnEnable is ever sent here, unlike Unity, which calls Awake when an
            // object is created or instantiated.
            foreach (var b in Behaviours(false)) { b.started = true; Send(b, "Start"); }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs once per frame here, while Unity runs it as many times as
                // elapsed time needs, possibly none.
                foreach (var b in Behaviours(true)) Send(b, "FixedUpdate");
                Physics.Step();
            }
            foreach (var b in Behaviours(true)) Send(b, "Update");
            RunRoutines();
            foreach (var b in Behaviours(true)) Send(b, "LateUpdate");
            Time.time += Time.deltaTime;
            frame++;
            foreach (var o in doomed) Remove(o);
            doomed.Clear();
            Input.pressed.Clear();
        }

        static List<Behaviour> Behaviours(bool started) =>
            objects.SelectMany(o => o.components.OfType<Behaviour>()).Where(b => b.enabled && b.started == started).ToList();

        // engine messages are found by name, private ones too
        internal static void Send(Behaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { method?.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        internal static void StartRoutine(Behaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (Advance(routine)) routines.Add(routine);
        }

        static bool Advance(Routine routine)
        {
            if (!routine.steps.MoveNext()) return false;
            routine.frame = frame;
            routine.until = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        static void RunRoutines()
        {
            foreach (var routine in routines.ToList())
            {
                if (routine.owner.gameObject.destroyed) routines.Remove(routine);
                else if (routine.frame < frame && Time.time >= routine.until && !Advance(routine)) routines.Remove(routine);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject o) doomed.Add(o);
            else if (obj is Component c) c.gameObject.components.Remove(c);
        }

        static void Remove(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
            o.transform.parent = null;
            foreach (var child in o.transform.children.ToList()) Remove(child.gameObject);
        }

        internal static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { layer = original.layer };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.components.Where(c => c is not Transform))
            {
                var clone = copy.Attach(component.Clone());
                if (clone is Behaviour b) b.started = false;
                map[component] = clone;
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }
    }
}
