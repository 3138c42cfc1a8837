// Stand-in for the Unity engine: objects, components and the frame loop that runs the scripts'
// lifecycle. Not the engine; only what the game's scripts, the example and the tests use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int count;
        internal readonly int id = ++count;
        internal bool destroyed;
        public string name;

        internal virtual bool Alive => !destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || !a.Alive, bNull = b is null || !b.Alive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => id;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Clone(source, map);
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                for (System.Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        {
                            f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
                        }
                    }
                }
            }
            copy.transform.SetParent(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)map[original];
        }

        private static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            // The clone keeps source.name, while Unity names a clone with "(Clone)" appended.
            var copy = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = copy.Attach((Component)System.Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in source.transform)
            {
                Transform childCopy = Clone(child.gameObject, map).transform;
                childCopy.SetParent(copy.transform);
                childCopy.localPosition = child.localPosition;
                childCopy.localRotation = child.localRotation;
            }
            return copy;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped))
            {
                return mapped;
            }
            if (value is System.Array array)
            {
                var copy = System.Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)System.Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            return value;
        }

        public static void Destroy(Object obj, float t = 0f) => Engine.pending.Add((obj, Time.time + t));

        public static T FindAnyObjectByType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Any type T is accepted here, including interfaces, while Unity's generic
        /// FindObjectsOfType requires T to derive from Object.
        /// </summary>
        public static T[] FindObjectsOfType<T>() =>
            Engine.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        /// <summary>
        /// Any string is accepted as a tag, while Unity throws for a tag not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new() => Attach(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Alive => !destroyed && gameObject.Alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            // Inactive children are searched here too, while Unity's GetComponentInChildren skips
            // inactive objects by default.
            foreach (Transform child in transform)
            {
                found = child.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine that
        /// StopCoroutine can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var running = new Engine.Routine { owner = this, body = routine };
            if (running.Resume())
            {
                Engine.coroutines.Add(running);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // Position and rotation ignore scale, which Unity applies from the parent's scale; no
            // scale exists here.
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    /// <summary>
    /// The host's side of the stand-in: the scene, the frame step, prefabs and the serializer.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> pending = new List<(Object, float)>();
        internal static readonly List<Routine> coroutines = new List<Routine>();
        private static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();

        /// <summary>Takes a built object out of the scene, to be used as a prefab by Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            scene.Remove(go);
            foreach (Transform child in go.transform)
            {
                Prefab(child.gameObject);
            }
            return go;
        }

        public static void Set(Object target, string field, object value) => Field(target, field).SetValue(target, value);

        public static T Get<T>(Object target, string field) => (T)Field(target, field).GetValue(target);

        private static FieldInfo Field(Object target, string field)
        {
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                {
                    return f;
                }
            }
            throw new System.MissingFieldException(target.GetType().Name, field);
        }

        public static void Clear()
        {
            // Objects are only marked destroyed and get no OnDestroy, which Unity does call when a
            // scene is unloaded.
            scene.ForEach(go => go.destroyed = true);
            scene.Clear();
            pending.Clear();
            coroutines.Clear();
            touching.Clear();
            Input.Reset();
            Time.time = 0;
            SceneManagement.SceneManager.requested = -1;
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            // Only Start and Update are called. Awake, OnEnable, FixedUpdate and LateUpdate never
            // run here, though Unity calls all of them.
            List<MonoBehaviour> scripts = Object.FindObjectsOfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour script in scripts.Where(s => s.enabled && !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Simulate(deltaTime);
            }
            Triggers();
            foreach (MonoBehaviour script in scripts.Where(s => s.started))
            {
                if (script.enabled && script.Alive && script.gameObject.activeInHierarchy)
                {
                    Call(script, "Update");
                }
            }
            coroutines.RemoveAll(r => !r.owner.Alive || !r.owner.gameObject.activeInHierarchy);
            foreach (Routine running in coroutines.Where(r => r.Due).ToList())
            {
                if (!running.Resume())
                {
                    coroutines.Remove(running);
                }
            }
            foreach (var due in pending.Where(p => p.at <= Time.time).ToList())
            {
                pending.Remove(due);
                DestroyNow(due.obj);
            }
            Input.EndFrame();
        }

        internal sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            private int frame;
            private float at;

            /// <summary>Resumes after the frame it yielded in, and once a WaitForSeconds has passed.</summary>
            internal bool Due => frame < Time.frameCount && Time.time >= at;

            /// <summary>Runs the coroutine to its next yield; false once it has ended.</summary>
            internal bool Resume()
            {
                if (!body.MoveNext())
                {
                    return false;
                }
                frame = Time.frameCount;
                at = body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
                return true;
            }
        }

        private static void Triggers()
        {
            SphereCollider[] colliders = Object.FindObjectsOfType<SphereCollider>();
            var now = new HashSet<(int, int)>();
            foreach (SphereCollider a in colliders)
            {
                // Any two overlapping spheres with at least one trigger get OnTriggerEnter, with
                // no Rigidbody needed as Unity requires. OnTriggerStay and OnTriggerExit are never
                // sent.
                foreach (SphereCollider b in colliders.Where(b => b.id > a.id && (a.isTrigger || b.isTrigger) && a.Overlaps(b)))
                {
                    now.Add((a.id, b.id));
                    if (!touching.Contains((a.id, b.id)))
                    {
                        Send(a.gameObject, "OnTriggerEnter", b);
                        Send(b.gameObject, "OnTriggerEnter", a);
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        private static void DestroyNow(Object obj)
        {
            if (!obj.Alive)
            {
                return;
            }
            if (obj is Component component)
            {
                Call(component, "OnDestroy");
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            var go = (GameObject)obj;
            foreach (Transform child in go.transform)
            {
                DestroyNow(child.gameObject);
            }
            Send(go, "OnDestroy");
            go.transform.SetParent(null);
            go.destroyed = true;
            scene.Remove(go);
        }

        private static void Send(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToList())
            {
                Call(script, message, args);
            }
        }

        private static void Call(Component target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
