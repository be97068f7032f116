// Stands in for Unity's GameObject: components by type (base or interface), activation, tag, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, dontDestroy, self = true;
        internal readonly Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            tr = new Transform { go = this };
            components.Add(tr);
            all.Add(this);
        }

        internal static IEnumerable<GameObject> AllLive() { return all.Where(g => !g.destroyed && !g.isAsset); }

        /// <summary>
        /// A destroyed GameObject throws a NullReferenceException here, where Unity throws a
        /// MissingReferenceException.
        /// </summary>
        public Transform transform { get { if (destroyed) throw Component.Missing(this); return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error for
        /// any other value.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return self && (tr.pt == null || tr.pt.go.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { r.m_Type0, r.m_Type1 })
                    if (need != null && typeof(Component).IsAssignableFrom(need) && GetComponent(need) == null) AddComponent(need);
            if (c is MonoBehaviour m)
            {
                Engine.behaviours.Add(m);
                Engine.Refresh(m);
            }
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type) { return components.Where(type.IsInstanceOfType).ToArray(); }
        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
        public Component GetComponentInChildren(Type type) { return InChildren(type).FirstOrDefault(); }
        public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type) { return InChildren(type).ToArray(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return InChildren(typeof(T)).Cast<T>().ToArray(); }

        IEnumerable<Component> InChildren(Type type)
        {
            if (!activeInHierarchy) yield break;
            foreach (Component c in components.ToArray())
                if (type.IsInstanceOfType(c)) yield return c;
            foreach (Transform ch in tr.children.ToArray())
                foreach (Component c in ch.go.InChildren(type)) yield return c;
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool got = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour m && !m.destroyed) got |= Engine.Send(m, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver) Output.Print("error> SendMessage " + methodName + " has no receiver!");
        }

        // A name, or a path such as "Root/Child" ("/Root/Child" from a root); active scene objects only.
        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject g in AllLive())
            {
                if (!g.activeInHierarchy) continue;
                Transform x = g.tr;
                int i = path.Length - 1;
                while (i >= 0 && x != null && x.go.name == path[i]) { x = x.pt; i--; }
                if (i < 0 && (x == null || !name.StartsWith("/"))) return g;
            }
            return null;
        }
    }
}
