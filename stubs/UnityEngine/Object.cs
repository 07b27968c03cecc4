// Stand-in for the Unity engine (UnityEngine.dll): objects, game objects, components and scripts.
// Unity's null (a destroyed object compares equal to null), Destroy at the end of the frame, Instantiate cloning
// a whole hierarchy, SendMessage/Invoke by method name. The frame loop itself is in UnityHost.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [SerializeField] string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get => this is Component c && c.m_GameObject != null ? c.m_GameObject.name : m_Name;
            set { if (this is Component c && c.m_GameObject != null) c.m_GameObject.name = value; else m_Name = value; }
        }

        static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name, unlike Unity, which appends the type in brackets.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) UnityHost.MarkDestroy(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            UnityHost.SceneObjects().SelectMany(g => g.m_Components).Where(c => c is T && c.gameObject.activeInHierarchy).Cast<T>().ToArray();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>
        /// The rotation is ignored, unlike Unity, which applies it to the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, (Vector3?)position);

        static T Instantiate<T>(T original, Vector3? position) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // An original that is neither a GameObject nor a Component comes back itself, not a
            // copy, unlike Unity, which clones such objects too.
            if (src == null) return original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Cloner.CloneHierarchy(src, map);
            if (position.HasValue) copy.transform.position = position.Value;
            UnityHost.Awaken(copy);
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        [SerializeField] string m_Tag = "Untagged";
        [SerializeField] int m_Layer;
        [SerializeField] bool m_Active = true;
        internal bool m_Asset;
        internal readonly List<Component> m_Components = new List<Component>();

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_Asset = asset;
            var t = new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            if (!asset) UnityHost.AddRoot(this);
        }

        public Transform transform => (Transform)m_Components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted, unlike Unity, which throws for a tag not defined in the project.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value; }
        // setting the layer makes the physics take the object's colliders anew: triggers it overlaps send Enter again
        public int layer { get => m_Layer; set { m_Layer = value; Physics2D.Forget(this); } }
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        [Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }
        internal bool InScene => !m_Destroyed && !transform.root.gameObject.m_Asset;

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            if (value) UnityHost.Awaken(this);
        }

        public T GetComponent<T>() => (T)(object)m_Components.FirstOrDefault(c => c is T && !c.m_Destroyed);

        public T[] GetComponents<T>() => m_Components.Where(c => c is T && !c.m_Destroyed).Cast<T>().ToArray();

        public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_Destroyed);

        /// <summary>
        /// Finds components on inactive children, and on this object when inactive, unlike Unity's
        /// default, which skips inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.m_Children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            UnityHost.Awaken(this);
            return c;
        }

        public void SendMessage(string methodName, object value = null) => UnityHost.SendMessage(this, methodName, value, value != null);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            UnityHost.SceneObjects().Where(g => g.m_Tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public void SendMessage(string methodName) => UnityHost.SendMessage(m_GameObject, methodName, null, false);
        public void SendMessage(string methodName, object value) => UnityHost.SendMessage(m_GameObject, methodName, value, true);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        /// <summary>
        /// Only the flag changes, unlike Unity, which calls OnEnable or OnDisable when it flips on
        /// an active object.
        /// </summary>
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        internal bool isActiveAndEnabled => m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        public void Invoke(string methodName, float time) => UnityHost.AddInvoke(this, methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            UnityHost.AddInvoke(this, methodName, time, repeatRate);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Vector3 m_LocalScale = new Vector3(1, 1, 1);
        [SerializeField] float m_Angle;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public Transform root => m_Parent == null ? this : m_Parent.root;
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        internal float WorldAngle => m_Angle + (m_Parent == null ? 0 : m_Parent.WorldAngle);
        internal Vector3 lossyScale
        {
            get
            {
                if (m_Parent == null) return m_LocalScale;
                var p = m_Parent.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }

        static Vector3 Rotated(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        public Vector3 position
        {
            get
            {
                if (m_Parent == null) return m_LocalPosition;
                var s = m_Parent.lossyScale;
                var scaled = new Vector3(m_LocalPosition.x * s.x, m_LocalPosition.y * s.y, m_LocalPosition.z * s.z);
                return m_Parent.position + Rotated(scaled, m_Parent.WorldAngle);
            }
            set
            {
                if (m_Parent == null) { m_LocalPosition = value; return; }
                var s = m_Parent.lossyScale;
                var d = Rotated(value - m_Parent.position, -m_Parent.WorldAngle);
                m_LocalPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Vector3 up
        {
            get => Rotated(new Vector3(0, 1, 0), WorldAngle);
            set => m_Angle = (float)(Math.Atan2(-value.x, value.y) * 180 / Math.PI) - (m_Parent == null ? 0 : m_Parent.WorldAngle);
        }

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);

        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.World ? translation : Rotated(translation, WorldAngle);

        // 2D: only the rotation about z is kept
        public void Rotate(Vector3 eulers) => m_Angle += eulers.z;
        public void Rotate(Vector3 eulers, Space relativeTo) => m_Angle += eulers.z;

        public void SetParent(Transform p)
        {
            var world = position;
            m_Parent?.m_Children.Remove(this);
            if (m_Parent == null) UnityHost.RemoveRoot(gameObject);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            else UnityHost.AddRoot(gameObject);
            position = world;
        }

        public void SetSiblingIndex(int index)
        {
            // Root objects keep their place here, unlike Unity, which reorders them among the
            // scene's roots.
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Math.Max(0, Math.Min(index, m_Parent.m_Children.Count)), this);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    // Instantiate: new objects, new components built by their constructor, serialized fields copied, references into the
    // cloned hierarchy pointed at the clones, references outside it kept.
    static class Cloner
    {
        internal static GameObject CloneHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneObject(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var (s, d) in pairs) CopyFields(s, d, s.GetType(), map);
            return root;
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(src.name, parent != null);
            map[src] = copy;
            foreach (var c in src.m_Components)
            {
                if (c.m_Destroyed) continue;
                Component d = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                d.m_GameObject = copy;
                if (!(c is Transform)) copy.m_Components.Add(d);
                map[c] = d;
                pairs.Add((c, d));
            }
            if (parent != null) { copy.transform.m_Parent = parent; parent.m_Children.Add(copy.transform); }
            CopyFields(src, copy, typeof(GameObject), map);
            copy.m_Asset = false;
            foreach (var child in src.transform.m_Children.ToArray())
                if (!child.gameObject.m_Destroyed) CloneObject(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                                              System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    if (f.FieldType.IsValueType || f.FieldType == typeof(string)) { f.SetValue(dst, f.GetValue(src)); continue; }
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map));
                }
            }
        }

        static bool Serialized(System.Reflection.FieldInfo f) =>
            !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsSerializable && !t.IsGenericType && !t.IsInterface;
        }

        static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case string _: return v;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map), i);
                    return arr;
                case System.Collections.IList l:
                    var list = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(CloneValue(e, map));
                    return list;
            }
            if (v.GetType().IsValueType) return v;
            var copy = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, v.GetType(), map);
            return copy;
        }
    }
}
