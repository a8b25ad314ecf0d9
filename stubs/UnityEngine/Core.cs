// Stand-in for the Unity engine (not Unity): objects, components, the behaviour life cycle,
// coroutines and the transform hierarchy, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    public class Object
    {
        public virtual string name { get; set; }
        /// <summary>
        /// Any non-null reference counts as true in this stub. In Unity, a destroyed object also
        /// converts to false.
        /// </summary>
        public static implicit operator bool(Object o) => o is not null;

        /// <summary>
        /// Results come in creation order in this stub, while Unity promises no order for
        /// FindObjectsOfType.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        // Only components of objects active in the hierarchy are found, as in Unity.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            World.components.Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool held;
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        /// <summary>
        /// The default name here is "GameObject", whereas Unity's is "New Game Object".
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            held = World.loading;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            World.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !held && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            World.HierarchyChanged(this, was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            World.components.Add(c);
            World.FillSerialized(c);
            if (c is Behaviour b && activeInHierarchy) World.Activate(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws. Among
        /// matches, the first one created wins.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            World.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool awoken, started;
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (awoken && gameObject.activeInHierarchy) World.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        internal bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal double resumeAt;
        internal int lastFrame;
        internal bool done;

        // Runs to the next yield; a WaitForSeconds sets when it may go on, anything else waits a frame.
        internal void Step()
        {
            lastFrame = World.frame;
            try
            {
                // A coroutine stopped during its own step stays stopped.
                done = !routine.MoveNext() || done;
                // Any yielded value other than WaitForSeconds waits one frame here, including a
                // Coroutine. Unity waits for a yielded Coroutine to finish.
                resumeAt = !done && routine.Current is WaitForSeconds w ? World.time + w.seconds : 0;
            }
            catch (Exception e)
            {
                done = true;
                Host.Error(owner, "coroutine", e);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Run(routine, null);

        public Coroutine StartCoroutine(string methodName) =>
            Run((IEnumerator)World.FindMethod(GetType(), methodName).Invoke(this, null), methodName);

        // As in Unity, stopping by name stops only coroutines that were started by that name.
        public void StopCoroutine(string methodName) => Stop(c => c.methodName == methodName);

        public void StopAllCoroutines() => Stop(c => true);

        Coroutine Run(IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = this, routine = routine, methodName = methodName };
            c.Step();
            if (!c.done) World.coroutines.Add(c);
            return c;
        }

        void Stop(Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in World.coroutines.Where(c => c.owner == this && match(c))) c.done = true;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                bool was = gameObject.activeInHierarchy;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
                World.HierarchyChanged(gameObject, was);
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : parentTransform.rotation.inverse * value;
        }

        internal Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            Vector3 v = localRotation.inverse * (inParent - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    /// <summary>The scene and the frame loop that the host drives.</summary>
    internal static class World
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        internal static double time;
        internal static float delta;
        internal static bool loading;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Message methods are found by name, private ones and those of base classes included.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            // A message method whose parameter count differs from the arguments given is skipped.
            // Unity also calls collision messages such as OnCollisionEnter when they are declared
            // without a parameter.
            if (m == null || m.GetParameters().Length != args.Length) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Host.Error(c, message, e.InnerException); }
        }

        // Public and [SerializeField] fields left null get what the engine's serializer gives them.
        internal static void FillSerialized(Component c)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, string.Empty);
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft == typeof(AnimationCurve)) f.SetValue(c, new AnimationCurve());
                }
        }

        internal static void Activate(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void HierarchyChanged(GameObject o, bool was)
        {
            if (was == o.activeInHierarchy) return;
            foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
            {
                if (was && b.awoken && b.enabled) Send(b, "OnDisable");
                else if (!was) Activate(b);
            }
            if (was) foreach (Coroutine c in coroutines.Where(c => c.owner.gameObject == o)) c.done = true;
            foreach (Transform child in o.transform.children.ToList())
                if (child.gameObject.activeSelf) HierarchyChanged(child.gameObject, was);
        }

        internal static void Each(string message)
        {
            foreach (Behaviour b in components.OfType<Behaviour>().ToList())
                if (b.isActiveAndEnabled) Send(b, message);
        }

        internal static void Unload()
        {
            foreach (Behaviour b in components.OfType<Behaviour>().ToList())
                if (b.awoken && b.isActiveAndEnabled) Send(b, "OnDisable");
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            Physics.touching.Clear();
        }
    }
}
