// Stand-in for the core of the Unity engine (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour). The engine behaviour the scripts rely on runs for real: the lifecycle in
// Unity's order, Invoke on game time, SendMessage by reflection, active, inactive and destroyed objects.
// Nothing is rendered. Host (Host.cs) plays the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs scripts by reflection over an in-memory list of objects. It departs from Unity in a few
    /// places: destruction takes effect at once, clones share their lists and serializable class
    /// instances with the original, and each frame calls only Start, triggers, Update, invokes and
    /// LateUpdate.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal bool destroyed;
        private string objectName = string.Empty;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // As in Unity, a component made with new rather than AddComponent has no object and counts as null.
        static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed || (o is Component && ((Component)o).go == null);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return (object)a == (object)b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        /// <summary>
        /// Destruction happens at once, not at the end of the frame as in Unity, and Destroy does
        /// not call OnDestroy. The object leaves its parent's children and the scene list during
        /// the same Update.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
                Engine.DestroyTree(go);
            }
            else
            {
                Component c = obj as Component;
                if (c != null && c.go != null)
                {
                    Engine.Disable(c);
                    c.go.components.Remove(c);
                }
                obj.destroyed = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            return Instantiate(original, src.transform.position, src.transform.rotation);
        }

        /// <summary>
        /// Clones the hierarchy with its components' serialized fields; references inside the copied
        /// hierarchy point at the copies, as in Unity.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = Engine.CloneTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    Engine.CopyFields(pair.Key, pair.Value, map);
            }
            clone.name = src.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Refresh(clone);
            return map[original];
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.live)
                {
                    Component c = go.GetComponent(type);
                    if (c != null)
                        return c;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal bool asset;
        internal bool activeSelfField = true;
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool inScene
        {
            get
            {
                Transform root = transform;
                while (root.parent != null)
                    root = root.parent;
                return !destroyed && !root.gameObject.asset;
            }
        }

        internal bool live
        {
            get { return inScene && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value)
                return;
            activeSelfField = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T)
                    found.Add((T)c);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            if (!activeInHierarchy)
                return null;
            T own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (Transform child in transform)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return null;
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            if (!Engine.Message(this, methodName, value, true))
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName)
        {
            if (!Engine.Broadcast(this, methodName))
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Finds an active object in the scene by name.
        /// </summary>
        public static GameObject Find(string name)
        {
            // Only an exact name matches here; Unity also treats a name containing '/' as a path
            // through the hierarchy.
            foreach (GameObject go in Engine.objects)
            {
                if (go.name == name && go.live)
                    return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public T GetComponent<T>() where T : Component
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return go.GetComponentInChildren<T>();
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public GUITexture guiTexture
        {
            get { return GetComponent<GUITexture>(); }
        }

        public GUIText guiText
        {
            get { return GetComponent<GUIText>(); }
        }
    }

    /// <summary>
    /// Position, parent and children; world positions are found by translation alone.
    /// </summary>
    public sealed class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        /// <summary>
        /// Unlike Unity, localEulerAngles and rotation are separate fields here, so setting one
        /// leaves the other unchanged, and rotation is not combined with any parent's.
        /// </summary>
        public Vector3 localEulerAngles;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            for (Transform t = newParent; t != null; t = t.parentTransform)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot set the parent of " + name + " to its own child " + newParent.name);
                    return;
                }
            }
            Vector3 world = position;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
                position = world;
            Engine.Refresh(gameObject);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class Behaviour : Component
    {
        private bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                enabledField = value;
                if (go != null)
                    Engine.Refresh(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnabled;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, -1));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(i => i.target == this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// The scene and the calls into scripts.
    /// </summary>
    internal static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeat;

            public Invocation(MonoBehaviour target, string method, float time, float repeat)
            {
                this.target = target;
                this.method = method;
                this.time = time;
                this.repeat = repeat;
            }
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Invocation> invokes = new List<Invocation>();

        /// <summary>
        /// Awake when first active, then OnEnable or OnDisable as the component's state now asks.
        /// </summary>
        internal static void Refresh(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed)
                return;
            if (!mb.awoken && mb.go.live)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            bool on = mb.awoken && mb.go.live && mb.enabled && !mb.destroyed;
            if (on && !mb.onEnabled)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable");
            }
            else if (!on)
            {
                Disable(mb);
            }
        }

        internal static void Disable(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.onEnabled)
            {
                mb.onEnabled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                Refresh(c);
            foreach (Transform child in go.transform)
                Refresh(child.gameObject);
        }

        internal static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform)
                DestroyTree(child.gameObject);
            foreach (Component c in go.components)
            {
                Disable(c);
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
            invokes.RemoveAll(i => i.target.go == go);
        }

        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(src.name);
            copy.tag = src.tag;
            copy.activeSelfField = src.activeSelfField;
            copy.transform.localPosition = src.transform.localPosition;
            copy.transform.localEulerAngles = src.transform.localEulerAngles;
            copy.transform.rotation = src.transform.rotation;
            map[src] = copy;
            map[src.transform] = copy.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform)
                    continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Copies the fields Unity serializes: public or [SerializeField], not delegates.
        /// </summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Behaviour's private enabled flag is skipped here, so a clone's scripts come
                    // out enabled even where the original's were disabled, whereas Unity keeps the
                    // flag.
                    if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    object value = f.GetValue(from);
                    Array array = value as Array;
                    if (array != null)
                    {
                        array = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                            array.SetValue(Remap(array.GetValue(i), map), i);
                        value = array;
                    }
                    // Lists and instances of serializable classes are set by reference, so the
                    // original and the clone share them; Unity gives the clone its own copies,
                    // while here only arrays are copied.
                    f.SetValue(to, Remap(value, map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object copy;
            if ((object)o != null && map.TryGetValue(o, out copy))
                return copy;
            return value;
        }

        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// A script's own method by name, private ones and those of base classes included. With an
        /// argument, a one-parameter method that takes it comes first.
        /// </summary>
        static MethodInfo FindMethod(Type type, string name, object arg)
        {
            string key = type.FullName + "." + name + "/" + (arg == null ? "" : arg.GetType().FullName);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (arg != null && ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg))
                    {
                        found = m;
                        break;
                    }
                    if (ps.Length == 0 && found == null)
                        found = m;
                }
            }
            methods[key] = found;
            return found;
        }

        internal static bool Call(MonoBehaviour target, string name, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg);
            if (m == null)
                return false;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static bool Message(GameObject go, string name, object arg, bool all)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && (all || mb.enabled))
                    received |= Call(mb, name, arg);
            }
            return received;
        }

        internal static bool Broadcast(GameObject go, string name)
        {
            bool received = Message(go, name, null, true);
            foreach (Transform child in go.transform)
                received |= Broadcast(child.gameObject, name);
            return received;
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> running = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.live)
                    continue;
                foreach (Component c in go.components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.onEnabled)
                        running.Add(mb);
                }
            }
            return running;
        }

        static void Each(string name)
        {
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.onEnabled && !mb.destroyed)
                    Call(mb, name);
            }
        }

        /// <summary>
        /// One frame: Start for new scripts, triggers, Update, due invokes, LateUpdate.
        /// </summary>
        internal static void Frame()
        {
            foreach (MonoBehaviour mb in Running())
            {
                if (!mb.started && mb.onEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            Physics.Triggers();
            // The running scripts are collected again here, so a script enabled during Start or
            // the triggers gets Update this frame before its Start, which Unity never does. There
            // is also no FixedUpdate step.
            Each("Update");
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.time > Time.time || !invokes.Contains(i))
                    continue;
                if (i.repeat < 0 || i.target.destroyed)
                    invokes.Remove(i);
                else
                    i.time += i.repeat;
                if (!i.target.destroyed)
                    Call(i.target, i.method);
            }
            Each("LateUpdate");
        }

        internal static void SendAll(string name, object arg)
        {
            foreach (MonoBehaviour mb in Running())
                Call(mb, name, arg);
        }
    }
}
