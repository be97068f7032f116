// Stands in for UnityEngine.Object: Unity's fake null after destruction, Destroy, Find, and Instantiate as a serialized deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;
#pragma warning disable SYSLIB0050 // NotSerialized/Serializable flags are what Unity's serializer reads

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public string name
        {
            // A destroyed object still gives its name here, while Unity throws a
            // MissingReferenceException when name is read on a destroyed object.
            get { return this is Component c && c.go != null ? c.go.name : _name; }
            set { if (this is Component c && c.go != null) c.go.name = value; else _name = value; }
        }
        public HideFlags hideFlags { get; set; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null || (object)b == null) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        public static void Destroy(Object obj) { Engine.DestroyLater(obj); }
        public static void DestroyObject(Object obj) { Engine.DestroyLater(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (obj is GameObject g && g.isAsset || obj is Component c && c.go.isAsset)
                if (!allowDestroyingAssets) { Output.Print("error> Destroying assets is not permitted to avoid data loss."); return; }
            Engine.DestroyNow(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (go != null) go.dontDestroy = true;
        }

        public static Object FindObjectOfType(Type type) { return Engine.FindAll(type, false).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type, false).ToArray(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindAll(typeof(T), false).Cast<T>().ToArray(); }

        public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

        static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                var copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, original.GetType(), map, 0);
                copy.name = original.name + "(Clone)";
                copy.hideFlags = original.hideFlags;
                if (copy is ScriptableObject) Engine.Wake(copy);
                return copy;
            }
            var parts = new List<Component>();
            GameObject root = Tree(src, null, map, parts);
            foreach (Component c in parts)
            {
                var n = (Component)map[c];
                CopyFields(c, n, c.GetType(), map, 0);
                if (c is Behaviour b) ((Behaviour)n).en = b.en;
            }
            root.name = src.name + "(Clone)";
            Transform t = root.transform, st = src.transform;
            t.lp = place ? pos : st.position;
            t.lr = place ? rot : st.rotation;
            Engine.RefreshTree(root);
            return map[original];
        }

        static GameObject Tree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> parts)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, self = src.self, hideFlags = src.hideFlags };
            Transform t = go.transform, st = src.transform;
            t.Link(parent);
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)New(c.GetType());
                n.go = go;
                go.components.Add(n);
                if (n is MonoBehaviour m) Engine.behaviours.Add(m);
                map[c] = n;
                parts.Add(c);
            }
            foreach (Transform ch in st.children) Tree(ch.go, t, map, parts);
            return go;
        }

        // Unity's serializer: game fields that are public or [SerializeField] (not static/readonly/[NonSerialized]) of a serializable
        // type; the engine's own stand-in components keep all their state. Object references into the copy are remapped.
        static readonly HashSet<Type> bases = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };
        static readonly object Skip = new object();

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; !bases.Contains(t); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine || !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        yield return f;
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            // A list or array whose elements are themselves lists or arrays passes this check, so
            // nested collections are copied, while Unity's serializer skips fields of such nested
            // container types.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Namespace == "UnityEngine"
                || (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(type))
            {
                object v = f.GetValue(from);
                object c = v == null ? (f.DeclaringType.Assembly == typeof(Object).Assembly ? null : Fresh(f.FieldType, depth)) : Copy(v, map, depth);
                if (c != Skip) f.SetValue(to, c);
            }
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (depth > 7) return null;
            if (v is Array a)
            {
                if (t.GetElementType().IsValueType) return a.Clone();
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Item(a.GetValue(i), map, depth), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) l.Add(Item(e, map, depth));
                return l;
            }
            if (!t.IsClass || !Serializable(t)) return Skip;
            object r = New(t);
            CopyFields(v, r, t, map, depth + 1);
            return r;
        }

        static object Item(object e, Dictionary<Object, Object> map, int depth)
        {
            object c = e == null ? null : Copy(e, map, depth + 1);
            return c == Skip ? null : c;
        }

        // What a null serialized field reads as after Unity deserializes it.
        static object Fresh(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (typeof(Object).IsAssignableFrom(t) || depth > 7 || t.IsAbstract || !t.IsClass) return null;
            object o = New(t);
            Normalize(o, depth + 1);
            return o;
        }

        internal static void Normalize(object o, int depth = 0)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
                if (f.DeclaringType.Assembly != typeof(Object).Assembly && f.GetValue(o) == null) f.SetValue(o, Fresh(f.FieldType, depth));
        }

        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
