// Stand-in for Unity's engine: objects, components and the messages Unity sends them.
// Written for this project from its callers; not Unity's code.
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
        internal bool destroyed;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && Dead(this);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = GameObject.CloneTree(original, null, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) c.Remap(map);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (clone.live) GameObject.Activate(clone);
            return clone;
        }

        /// <summary>Sends OnDisable and removes the object (or component) at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Host.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).Root.dontDestroy = true;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        /// <summary>Stand-in only: marks a root built as a prefab asset; assets get no messages.</summary>
        public bool isPrefab;
        internal bool dontDestroy;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this, awakened = true };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.live && o.activeInHierarchy);

        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;
        internal bool live => !destroyed && !Root.isPrefab;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!live || was == activeInHierarchy) return;
            if (value) Activate(this); else Deactivate(this);
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!c.awakened)
                {
                    c.awakened = true;
                    Host.Send(c, "Awake");
                }
                if (c is Behaviour b && b.enabled) Host.Send(c, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour m) m.routines.Clear();
                if (c is Behaviour b && b.enabled && c.awakened) Host.Send(c, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            // Unity's serializer leaves serialized arrays and lists empty, not null.
            for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null
                        && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                        f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            components.Add(c);
            if (live && activeInHierarchy)
            {
                c.awakened = true;
                Host.Send(c, "Awake");
                if (c is Behaviour b && b.enabled) Host.Send(c, "OnEnable");
            }
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>This object and its active children, as Unity's default (includeInactive false).</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>(components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in transform.children)
                if (child.gameObject.activeSelf) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        /// <summary>Calls the named method on every script of this active object (how the host delivers
        /// what Unity's physics, renderer and animator send).</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray()) Host.Send(c, methodName, value);
        }

        internal static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = go;
            map[original.transform] = go.transform;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            go.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component copy = c.Copy();
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awakened, started;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal Component Copy()
        {
            var copy = (Component)MemberwiseClone();
            copy.awakened = copy.started = false;
            if (copy is MonoBehaviour m)
            {
                m.invokes = new List<MonoBehaviour.Invocation>();
                m.routines = new List<MonoBehaviour.Routine>();
            }
            return copy;
        }

        /// <summary>Points references into the cloned hierarchy at the clones; arrays and lists are copied,
        /// as Unity's serializer gives each instance its own.</summary>
        internal void Remap(Dictionary<Object, Object> map)
        {
            object Map(object v) => v is Object o && map.TryGetValue(o, out Object n) ? n : v;
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(this);
                    if (v is MonoBehaviour.Invocation || v is MonoBehaviour.Routine || t == typeof(MonoBehaviour)) continue;
                    if (v is Array a)
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i)), i);
                        v = copy;
                    }
                    else if (v is IList list)
                    {
                        var copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object item in list) copy.Add(Map(item));
                        v = copy;
                    }
                    else if (v is IDictionary)
                        v = Activator.CreateInstance(v.GetType(), v);
                    f.SetValue(this, Map(v));
                }
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (awakened && gameObject.live && gameObject.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        internal class Invocation { public string method; public float due, rate; }
        internal class Routine { public IEnumerator steps; public float until; public AsyncOperation load; }
        internal List<Invocation> invokes = new List<Invocation>();
        internal List<Routine> routines = new List<Routine>();

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Invocation { method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke() => invokes.Clear();

        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { steps = routine };
            routines.Add(r);
            Host.Step(this, r);
            return new Coroutine();
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex, frame;
        public bool isDone { get; internal set; }
    }
}
