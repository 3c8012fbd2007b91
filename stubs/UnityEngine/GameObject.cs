// Stand-in for the Unity engine: UnityEngine.GameObject (active state, components, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A scene object: a Transform plus components. Objects made with <c>new GameObject()</c> or
    /// Instantiate are in the scene; placeholder prefabs from Resources are templates (m_Asset: not in
    /// the scene, never active in hierarchy, no messages) that Instantiate copies.
    /// Auto objects (placeholders, their children and copies): Transform.Find makes a missing child and
    /// GetComponent&lt;T&gt;() adds a missing T, so code that looks up a prefab's parts runs.
    /// </summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Asset;
        internal bool m_Auto;
        internal bool m_Destroying;
        internal string m_Tag = "Untagged";
        internal int m_Layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            InitTransform(typeof(Transform));
            EngineLoop.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            if (components != null)
                foreach (Type t in components)
                    AddComponent(t);
        }

        GameObject(bool raw)
        {
        }

        /// <summary>An object not yet registered in the scene (for copies and placeholders).</summary>
        internal static GameObject CreateRaw(string name, Type transformType)
        {
            GameObject g = new GameObject(true);
            g.name = name;
            g.InitTransform(transformType);
            return g;
        }

        void InitTransform(Type transformType)
        {
            Transform t = (Transform)Activator.CreateInstance(transformType, true);
            t.m_GameObject = this;
            m_Transform = t;
            m_Components.Insert(0, t);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return m_Transform; } }

        /// <summary>
        /// This accepts any string and turns null into Untagged; Unity accepts only tags defined in
        /// the project and throws for any other.
        /// </summary>
        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = value ?? "Untagged"; }
        }

        /// <summary>
        /// There is no range check here; Unity requires a layer in 0..31 and reports an error for
        /// any other value.
        /// </summary>
        public int layer
        {
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                return p == null ? !m_Asset : p.m_GameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            EngineLoop.RefreshTree(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return AddComponentInternal(componentType, false);
        }

        internal Component AddComponentInternal(Type t, bool placeholder)
        {
            if (t == null) throw new ArgumentNullException("componentType");
            if (!typeof(Component).IsAssignableFrom(t))
                throw new ArgumentException("AddComponent: " + t.FullName + " is not a Component");
            if (t.IsAbstract || t.IsInterface)
            {
                Debug.LogError("AddComponent: cannot add the abstract type " + t.FullName + " to " + name);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(t))
            {
                if (t.IsInstanceOfType(m_Transform)) return m_Transform;
                if (t == typeof(RectTransform)) { ReplaceTransform(); return m_Transform; }
                return null;
            }
            foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (req != null && !req.IsAbstract && FindComponent(req) == null)
                        AddComponentInternal(req, placeholder);
                }
            }
            Component c = (Component)Activator.CreateInstance(t, true);
            AttachComponent(c);
            if (placeholder) c.OnPlaceholderCreated();
            EngineLoop.RegisterComponent(c);
            EngineLoop.RefreshComponent(c);
            return c;
        }

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        /// <summary>Adding a RectTransform replaces the plain Transform, keeping place and children.</summary>
        void ReplaceTransform()
        {
            Transform old = m_Transform;
            RectTransform rt = (RectTransform)Activator.CreateInstance(typeof(RectTransform), true);
            rt.m_GameObject = this;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int i = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[i] = rt;
            }
            foreach (Transform ch in old.m_Children)
            {
                ch.m_Parent = rt;
                rt.m_Children.Add(ch);
            }
            old.m_Children.Clear();
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
        }

        internal Component FindComponent(Type t)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && t.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        internal static bool CanAutoAdd(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface
                && (!typeof(Transform).IsAssignableFrom(t) || t == typeof(RectTransform))
                && t.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type);
            // On Auto objects this adds the missing component. Unity's GetComponent never adds one
            // and returns null when it is absent.
            if (c == null && m_Auto && !m_Destroyed && CanAutoAdd(type))
                c = AddComponentInternal(type, true);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T) results.Add((T)(object)c);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component c = FindInChildren(this, type, includeInactive, true);
            // The same adding happens here on Auto objects. Unity's GetComponentInChildren only
            // searches and returns null when nothing matches.
            if (c == null && m_Auto && !m_Destroyed && CanAutoAdd(type))
                c = AddComponentInternal(type, true);
            return c;
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        // The object searched from is always searched; below it, inactive objects (activeSelf false)
        // and their children are skipped unless includeInactive.
        static Component FindInChildren(GameObject g, Type type, bool includeInactive, bool isRoot)
        {
            if (!includeInactive && !isRoot && !g.m_ActiveSelf) return null;
            Component c = g.FindComponent(type);
            if (c != null) return c;
            foreach (Transform ch in g.m_Transform.m_Children)
            {
                c = FindInChildren(ch.m_GameObject, type, includeInactive, false);
                if (c != null) return c;
            }
            return null;
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(this, type, includeInactive, list, true);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            GetComponentsInChildren(false, results);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            var list = new List<Component>();
            CollectInChildren(this, typeof(T), includeInactive, list, true);
            results.Clear();
            foreach (Component c in list) results.Add((T)(object)c);
        }

        static void CollectInChildren(GameObject g, Type type, bool includeInactive, List<Component> list, bool isRoot)
        {
            if (!includeInactive && !isRoot && !g.m_ActiveSelf) return;
            foreach (Component c in g.m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            foreach (Transform ch in g.m_Transform.m_Children)
                CollectInChildren(ch.m_GameObject, type, includeInactive, list, false);
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (t != m_Transform && !t.m_GameObject.m_ActiveSelf) continue;
                Component c = t.m_GameObject.FindComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && t != m_Transform && !t.m_GameObject.m_ActiveSelf) continue;
                foreach (Component c in t.m_GameObject.m_Components)
                    if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        // ---- SendMessage ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>Calls methodName (with value, or with no argument) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (EngineLoop.SendNamed(mb, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- Find ----

        /// <summary>
        /// The first active object in the scene with this name; a name with '/' is a path
        /// ("/Root/a/b" from a root, "a/b" from any object named a).
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool fromRoot = name.StartsWith("/");
            string path = fromRoot ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            List<GameObject> all = EngineLoop.s_Objects;
            for (int i = 0; i < all.Count; i++)
            {
                GameObject g = all[i];
                if (g.m_Destroyed || !g.activeInHierarchy || g.name != first) continue;
                if (fromRoot && g.m_Transform.m_Parent != null) continue;
                if (rest == null) return g;
                Transform t = g.m_Transform.FindNoAuto(rest);
                if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject g in EngineLoop.s_Objects)
                if (!g.m_Destroyed && g.activeInHierarchy && g.m_Tag == tag) return g;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }
    }
}
