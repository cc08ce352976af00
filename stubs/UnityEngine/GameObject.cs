// Stand-in for UnityEngine.GameObject: active state, components, tags and layers, the scene's roots, and Unity's message order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool activeSelfValue = true;
        internal bool isAsset;
        internal bool dontDestroy;
        internal bool building;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset, bool rect = false)
        {
            this.name = name;
            isAsset = asset;
            components.Add(rect ? new RectTransform() : new Transform());
            components[0].gameObject = this;
            if (!asset) roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parent == null ? !isDestroyed : transform.parent.gameObject.activeInHierarchy); }
        }
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, whose setter throws for a
        /// tag that is not defined in the tag list.
        /// </summary>
        public string tag { get { return tagValue; } set { tagValue = value; } }
        /// <summary>
        /// Any int is stored as the layer here, unlike Unity, which logs an error for a value
        /// outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// A tag that is not defined just compares false in this stub, whereas Unity also logs an
        /// error for it.
        /// </summary>
        public bool CompareTag(string tag) { return tagValue == tag; }
        /// <summary>
        /// Always the active scene in this stub, unlike Unity, which returns the scene the object
        /// belongs to; the two can differ when several scenes are loaded.
        /// </summary>
        public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetActiveScene(); } }

        internal GameObject Root { get { return transform.root.gameObject; } }
        /// <summary>In a loaded scene (not a prefab asset, not being built by Instantiate) and not destroyed.</summary>
        internal bool Live { get { var r = Root; return !isDestroyed && !r.isAsset && !r.building; } }
        internal bool Running { get { return Live && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || isDestroyed) return;
            bool was = Running;
            activeSelfValue = value;
            ActivationChanged(was);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable down the tree when this object's running state changed.</summary>
        internal void ActivationChanged(bool wasRunning)
        {
            bool now = Running;
            if (now && !wasRunning) Activate();
            else if (!now && wasRunning) Deactivate();
        }

        void Activate()
        {
            if (!activeSelfValue) return;
            foreach (var c in components.ToArray())
                if (c is Behaviour b && !b.isDestroyed) b.Wake();
            foreach (var child in transform.children.ToArray()) child.gameObject.Activate();
        }

        /// <summary>OnDisable down the tree; children that were inactive themselves had nothing running.</summary>
        void Deactivate()
        {
            foreach (var c in components.ToArray())
                if (c is Behaviour b && b.running && !b.isDestroyed) b.Sleep();
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.activeSelfValue) child.gameObject.Deactivate();
        }

        /// <summary>Called once a built or re-parented tree is in place: wakes what now runs.</summary>
        internal void OnPlaced()
        {
            if (Running) Activate();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(transform is RectTransform)) UseRectTransform();
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            if (Running && c is Behaviour b) b.Wake();
            return c;
        }

        /// <summary>As Unity does when a UI component is added: the Transform becomes a RectTransform in place.</summary>
        void UseRectTransform()
        {
            var old = transform;
            var rect = new RectTransform { gameObject = this };
            old.CopyTo(rect);
            rect.parentValue = old.parentValue;
            if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rect;
            foreach (var child in old.children) { child.parentValue = rect; rect.children.Add(child); }
            components[0] = rect;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in components) if (!c.isDestroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { return components.Where(c => !c.isDestroyed && c is T).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.isDestroyed && type.IsInstanceOfType(c)).ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, list);
            return list.ToArray();
        }
        void Collect(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy && !isAsset && !Root.isAsset) return;
            if (!includeInactive && !activeSelfValue) return;
            foreach (var c in components) if (!c.isDestroyed && type.IsInstanceOfType(c)) list.Add(c);
            foreach (var child in transform.children) child.gameObject.Collect(type, includeInactive, list);
        }
        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    var c = t.gameObject.GetComponent<T>();
                    if (c != null) return c;
                }
            return default(T);
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !c.isDestroyed) received |= Messages.Send(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // Every level here is sent with DontRequireReceiver, and options is only passed down
            // to children, so a broadcast that nobody receives logs no error, unlike Unity under
            // RequireReceiver.
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) child.gameObject.BroadcastMessage(methodName, value, options);
        }

        internal override void DestroyNow()
        {
            if (isDestroyed) return;
            if (Running) Deactivate();
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components.ToArray()) if (c is Behaviour b && b.awakened && !b.isDestroyed) b.SendDestroy();
            foreach (var c in components) c.isDestroyed = true;
            var parent = transform.parent;
            if (parent != null) parent.children.Remove(transform);
            transform.parentValue = null;
            roots.Remove(this);
            base.DestroyNow();
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                var path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                var first = slash < 0 ? path : path.Substring(0, slash);
                foreach (var r in roots.ToArray())
                    if (r.name == first && r.activeInHierarchy)
                    {
                        var t = slash < 0 ? r.transform : r.transform.Find(path.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return AllActive().FirstOrDefault(g => g.name == name);
        }

        /// <summary>Every live, active GameObject of the scene, depth first.</summary>
        internal static IEnumerable<GameObject> AllActive()
        {
            foreach (var r in roots.ToArray())
                foreach (var g in r.Descendants())
                    if (g.Running) yield return g;
        }
        internal IEnumerable<GameObject> Descendants()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.gameObject.Descendants()) yield return g;
        }

        /// <summary>Copies this tree without running any message; map collects original → copy.</summary>
        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, false, transform is RectTransform);
            roots.Remove(copy);
            copy.building = true;
            copy.activeSelfValue = activeSelfValue;
            copy.tagValue = tagValue;
            copy.layer = layer;
            map[this] = copy;
            map[transform] = copy.transform;
            transform.CopyTo(copy.transform);
            foreach (var c in components)
            {
                if (c is Transform || c.isDestroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in transform.children)
            {
                var cg = child.gameObject.CloneTree(map);
                cg.transform.parentValue = copy.transform;
                copy.transform.children.Add(cg.transform);
            }
            copy.building = false;
            return copy;
        }

        internal static void RemapReferences(Object source, Object target, Dictionary<Object, Object> map)
        {
            if (!(source is Component) || source is Transform) return;
            foreach (var f in SerializedFields.Fields(source.GetType()))
                f.SetValue(target, SerializedFields.Copy(f.GetValue(source), f.FieldType, map));
            if (source is Behaviour b) ((Behaviour)target).enabledValue = b.enabledValue;
        }
    }

    /// <summary>Which fields a scene or prefab keeps, and how they are copied by Instantiate.</summary>
    internal static class SerializedFields
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        public static FieldInfo[] Fields(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out var fields)) return fields;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (IsSerialized(f)) list.Add(f);
                return cache[type] = list.ToArray();
            }
        }

        public static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType);
        }

        public static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Element types are checked recursively, so arrays of arrays or lists of lists pass
            // here, though Unity does not serialize a collection nested directly in another.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            // Any struct counts as serializable in this stub, while Unity needs the Serializable
            // attribute on a custom struct, just as on a class.
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        public static object Copy(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map != null && map.TryGetValue(o, out var mapped) ? mapped : o;
            var vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum || value is string) return value;
            if (vt.IsArray)
            {
                var src = (Array)value;
                var dst = Array.CreateInstance(vt.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(Copy(src.GetValue(i), vt.GetElementType(), map), i);
                return dst;
            }
            if (value is System.Collections.IList list)
            {
                var dst = (System.Collections.IList)Activator.CreateInstance(vt);
                foreach (var item in list) dst.Add(Copy(item, null, map));
                return dst;
            }
            if (vt.IsValueType && vt.Namespace == "UnityEngine") return value;
            var copy = Activator.CreateInstance(vt, true);
            foreach (var f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!vt.IsValueType && !IsSerialized(f)) continue;
                else f.SetValue(copy, Copy(f.GetValue(value), f.FieldType, map));
            return copy;
        }
    }
}
