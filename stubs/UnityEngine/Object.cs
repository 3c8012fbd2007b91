// Stand-in for the Unity engine: UnityEngine.Object (names, Instantiate, Destroy, "destroyed == null").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns. A destroyed object compares equal to null and converts
    /// to false, as in Unity (the C# reference itself stays valid).
    /// </summary>
    public class Object
    {
        static int s_NextInstanceId;
        int m_InstanceID;
        string m_Name = "";
        internal bool m_Destroyed;

        public Object()
        {
            m_InstanceID = ++s_NextInstanceId;
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value ?? ""; }

        public int GetInstanceID() { return m_InstanceID; }

        public override int GetHashCode() { return m_InstanceID; }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return ReferenceEquals(this, other);
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override string ToString()
        {
            return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, true, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Clone(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Clone(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, null, true, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Cloner.Clone(original, parent, true, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        // ---- Destroy ----

        /// <summary>Destroyed at the end of the current frame (or of the next one, if called between frames).</summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>Destroyed at the end of the first frame at least t seconds (game time) later.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            // The allowDestroyingAssets argument is ignored in this stub, so any object is
            // destroyed here. In Unity, an asset is not destroyed unless this argument is true.
            EngineLoop.DestroyNow(obj);
        }

        /// <summary>There is one scene and it is never unloaded, so this has nothing to do.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>Copy of a non-scene object (a Sprite, a Material...): same fields, new identity.</summary>
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = ++s_NextInstanceId;
            copy.m_Destroyed = false;
            copy.m_Name = m_Name + "(Clone)";
            return copy;
        }
    }

    /// <summary>Fields of the stand-in's own bookkeeping that Instantiate must not copy.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NoCloneAttribute : Attribute
    {
    }

    /// <summary>
    /// Instantiate: copies a GameObject hierarchy with its components. Component fields are copied by
    /// reflection (any visibility): values, strings, references to engine objects (remapped to the
    /// copies when they point inside the copied hierarchy), arrays and List&lt;T&gt; (new containers,
    /// elements remapped). Other reference fields (delegates, events, dictionaries...) keep the value the
    /// new component's constructor gave them, as in Unity where only serialized data is copied.
    /// </summary>
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcGo == null && srcComp != null) srcGo = srcComp.gameObject;
            if (srcGo == null)
                return original.CloneAsset();

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyObject(srcGo, map, pairs);
            foreach (var p in pairs)
                CopyFields(p.Key, p.Value, map);
            root.name = srcGo.name + "(Clone)";

            Transform src = srcGo.transform;
            Transform dst = root.transform;
            if (hasPose)
            {
                dst.AttachTo(parent);
                dst.position = pos;
                dst.rotation = rot;
            }
            else if (parent == null)
            {
                Vector3 wp = src.position;
                Quaternion wr = src.rotation;
                dst.AttachTo(null);
                dst.position = wp;
                dst.rotation = wr;
            }
            else if (worldStays)
            {
                Vector3 wp = src.position;
                Quaternion wr = src.rotation;
                Vector3 ws = src.lossyScale;
                dst.AttachTo(parent);
                dst.position = wp;
                dst.rotation = wr;
                dst.SetLossyScale(ws);
            }
            else
            {
                dst.AttachTo(parent);
            }

            EngineLoop.RegisterTree(root);
            EngineLoop.RefreshTree(root);
            if (srcComp != null)
            {
                Object mapped;
                if (map.TryGetValue(srcComp, out mapped)) return mapped;
            }
            return root;
        }

        static GameObject CopyObject(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = GameObject.CreateRaw(src.name, src.transform.GetType());
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.m_Auto = src.m_Auto;
            dst.m_Tag = src.m_Tag;
            dst.m_Layer = src.m_Layer;
            map[src] = dst;
            map[src.transform] = dst.transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, dst.transform));
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || Object.IsNull(c)) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.AttachComponent(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.m_Children.ToArray())
            {
                GameObject cc = CopyObject(child.gameObject, map, pairs);
                cc.transform.m_Parent = dst.transform;
                dst.transform.m_Children.Add(cc.transform);
            }
            return dst;
        }

        static FieldInfo[] FieldsOf(Type t)
        {
            FieldInfo[] result;
            if (s_Fields.TryGetValue(t, out result)) return result;
            var list = new List<FieldInfo>();
            for (Type x = t; x != null && x != typeof(Component) && x != typeof(Object) && x != typeof(object); x = x.BaseType)
            {
                // Private fields are copied here whatever their attributes, unless marked
                // NonSerialized or NoClone. Unity's Instantiate copies only serialized fields,
                // which are public fields or those marked SerializeField, so it leaves other
                // private fields as the constructor set them.
                foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
#pragma warning disable SYSLIB0050
                    bool notSerialized = (f.Attributes & FieldAttributes.NotSerialized) != 0;
#pragma warning restore SYSLIB0050
                    if (notSerialized || f.IsDefined(typeof(NoCloneAttribute), false))
                        continue;
                    list.Add(f);
                }
            }
            result = list.ToArray();
            s_Fields[t] = result;
            return result;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in FieldsOf(src.GetType()))
            {
                object v = f.GetValue(src);
                Type ft = f.FieldType;
                if (v == null)
                {
                    if (typeof(Object).IsAssignableFrom(ft) || ft == typeof(string))
                        f.SetValue(dst, null);
                    continue;
                }
                if (ft.IsValueType || v is string)
                {
                    f.SetValue(dst, v);
                    continue;
                }
                if (v is Object)
                {
                    f.SetValue(dst, Remap((Object)v, map));
                    continue;
                }
                Array arr = v as Array;
                if (arr != null && arr.Rank == 1)
                {
                    Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                    for (int i = 0; i < arr.Length; i++)
                        copy.SetValue(RemapAny(arr.GetValue(i), map), i);
                    f.SetValue(dst, copy);
                    continue;
                }
                // A field holding an instance of a Serializable class that is not an engine object
                // keeps its constructor value in this stub. Unity serializes such a field and
                // gives the copy its own instance with the same data.
                Type vt = v.GetType();
                if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList copy = (IList)Activator.CreateInstance(vt);
                    foreach (object e in (IList)v)
                        copy.Add(RemapAny(e, map));
                    f.SetValue(dst, copy);
                }
                // other references: keep what the new component's constructor set
            }
        }

        static object RemapAny(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            return ReferenceEquals(o, null) ? v : Remap(o, map);
        }

        static Object Remap(Object o, Dictionary<Object, Object> map)
        {
            Object mapped;
            return map.TryGetValue(o, out mapped) ? mapped : o;
        }
    }
}
