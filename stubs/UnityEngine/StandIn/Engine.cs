// Stands in for Unity's player loop: the frame in Unity's order, lifecycle messages by reflection, coroutines, Invoke,
// deferred destruction and scene loading through builders the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        public static int FrameCount;

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<(Type, string), (MethodInfo, int)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();
        static bool inStep, building;
        static string pendingLevel;

        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public double due;
            public float rate;
        }

        public static void Step()
        {
            inStep = true;
            try
            {
                FrameCount++;
                Time.unscaled = FrameTime;
                Time.real += FrameTime;
                Time.dt = FrameTime * Time.scale;
                Time.now += Time.dt;
                Starts();
                while (Time.fixedDt > 0f && Time.fixedNow + Time.fixedDt <= Time.now + 1e-6)
                {
                    Time.fixedNow += Time.fixedDt;
                    Time.inFixed = true;
                    try
                    {
                        Each("FixedUpdate");
                        Physics.Simulate(Time.fixedDt);
                    }
                    finally { Time.inFixed = false; }
                }
                Starts();
                Each("Update");
                Resume(false);
                foreach (Invocation i in invokes.ToArray())
                {
                    if (!invokes.Contains(i) || Time.now + 1e-6 < i.due) continue;
                    if (i.rate >= 0f) i.due += i.rate;
                    else invokes.Remove(i);
                    Send(i.owner, i.name);
                }
                Each("LateUpdate");
                // OnGUI runs once per frame here, where Unity calls it for each GUI event, with at
                // least a layout and a repaint pass every frame.
                GUI.BeginOnGUI();
                Each("OnGUI");
                GUI.EndOnGUI();
                Resume(true);
                while (doomed.Count > 0)
                {
                    Object[] list = doomed.ToArray();
                    doomed.Clear();
                    foreach (Object o in list) DestroyNow(o);
                }
                if (pendingLevel != null)
                {
                    string n = pendingLevel;
                    pendingLevel = null;
                    Load(n);
                }
                Input.EndFrame();
                Native.Pump();
            }
            finally { inStep = false; }
        }

        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToArray())
                if (!go.destroyed && go.tr.pt == null) DestroyNow(go);
            foreach (GameObject go in GameObject.all)
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            Assets.Clear();
            GameObject.all.Clear();
            behaviours.Clear();
            doomed.Clear();
            routines.Clear();
            invokes.Clear();
            scenes.Clear();
            pendingLevel = null;
            inStep = building = false;
            FrameCount = 0;
            Time.Reset();
            Application.level = -1;
            Application.levelName = "";
            Physics.ResetState();
            Input.ResetState();
            GUI.ResetState();
            Native.ResetState();
            Random.ResetState();
            PlayerPrefs.Load();
        }

        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        // Unity loads at the end of the frame; outside a frame (the host's first scene) at once.
        internal static void LoadLevel(string name)
        {
            if (inStep) pendingLevel = name;
            else Load(name);
        }

        // The builder runs like a scene file: Awake/OnEnable wait until every object of it exists with its values set.
        static void Load(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                Output.Print("error> Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in GameObject.all.ToArray())
                if (!go.destroyed && !go.isAsset && go.tr.pt == null && !go.dontDestroy) DestroyNow(go);
            bool first = Application.level < 0;
            building = true;
            try { scenes[index].Value(); }
            catch (Exception e) { Report(e); }
            finally { building = false; }
            Application.level = index;
            Application.levelName = name;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.awoken && !b.go.isAsset) Object.Normalize(b);
                Refresh(b);
            }
            if (!first)
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (!b.destroyed && !b.go.isAsset && b.go.activeInHierarchy) Send(b, "OnLevelWasLoaded", index);
        }

        // Brings a behaviour's lifecycle in line with its state: Awake once active, OnEnable/OnDisable as it turns on or off.
        internal static void Refresh(MonoBehaviour b)
        {
            GameObject go = b.go;
            bool active = !b.destroyed && !go.isAsset && go.activeInHierarchy;
            if (!go.activeInHierarchy) StopCoroutines(b, null);
            if (building) return;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool on = !b.destroyed && !go.isAsset && go.activeInHierarchy && b.en;
            if (on && !b.live)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
            else if (!on && b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m) Refresh(m);
            foreach (Transform t in go.tr.children.ToArray()) RefreshTree(t.go);
        }

        internal static void Wake(Object o)
        {
            Send(o, "Awake");
            Send(o, "OnEnable");
        }

        static void Starts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && b.started) Send(b, message);
        }

        // The method Unity would call for a message: any visibility, inherited, at most one parameter; cached per type.
        static (MethodInfo m, int n) Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out (MethodInfo, int) r)) return r;
            for (Type t = type; r.Item1 == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        r = (m, m.GetParameters().Length);
                        break;
                    }
            return methods[(type, name)] = r;
        }

        // Calls the message if the target has it; an exception is logged and the frame goes on, as in Unity.
        internal static bool Send(Object target, string name, object arg = null)
        {
            (MethodInfo m, int n) = Method(target.GetType(), name);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, n == 0 ? null : new[] { arg }, null);
                if (r is IEnumerator e && target is MonoBehaviour b) StartCoroutine(b, e);
            }
            catch (Exception e) { Report(e); }
            return true;
        }

        internal static void Report(Exception e)
        {
            // Only the first stack frame is printed, where Unity's log carries the whole trace.
            string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Output.Print("error> " + e.GetType().Name + ": " + e.Message + " " + at);
        }

        internal static IEnumerable<Object> FindAll(Type type, bool assets)
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (go.destroyed || !assets && (go.isAsset || !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (type.IsInstanceOfType(c)) yield return c;
            }
            if (assets)
                foreach (Object a in Assets.Registered())
                    if (!(a is GameObject) && a && type.IsInstanceOfType(a)) yield return a;
        }

        internal static void DestroyLater(Object o)
        {
            if (o && !doomed.Contains(o)) doomed.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                var tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour m && m.live)
                        {
                            m.live = false;
                            Send(m, "OnDisable");
                        }
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour m && m.awoken && !m.destroyed) Send(m, "OnDestroy");
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components) Drop(c);
                    g.destroyed = true;
                }
                go.tr.Link(null);
                GameObject.all.RemoveAll(g => g.destroyed);
            }
            else if (o is Transform)
                Output.Print("error> Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour m)
                {
                    if (m.live)
                    {
                        m.live = false;
                        Send(m, "OnDisable");
                    }
                    if (m.awoken) Send(m, "OnDestroy");
                }
                Drop(c);
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform t in go.tr.children) Collect(t.go, tree);
        }

        static void Drop(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                behaviours.Remove(m);
                StopCoroutines(m, null);
                invokes.RemoveAll(i => i.owner == m);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, string method)
        {
            MethodInfo m = Method(b.GetType(), method).m;
            if (m?.Invoke(b, null) is IEnumerator e) return StartCoroutine(b, e, method);
            Output.Print("error> Coroutine '" + method + "' couldn't be started!");
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string method = null)
        {
            if (!b.go.activeInHierarchy)
            {
                Output.Print("error> Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = b, routine = routine, method = method };
            routines.Add(c);
            Advance(c);
            return c;
        }

        // Runs a coroutine to its next yield; a yielded IEnumerator runs nested, and a finished one resumes those waiting on it.
        static void Advance(Coroutine c)
        {
            object y;
            while (true)
            {
                try
                {
                    if (!c.routine.MoveNext())
                    {
                        End(c);
                        return;
                    }
                    y = c.routine.Current;
                }
                catch (Exception e)
                {
                    Report(e);
                    End(c);
                    return;
                }
                if (c.done) return;
                if (y is IEnumerator sub)
                {
                    Coroutine s = StartCoroutine(c.owner, sub);
                    if (s == null || s.done) continue;
                    y = s;
                }
                break;
            }
            c.wait = y;
            c.frame = FrameCount;
            if (y is WaitForSeconds w) c.until = Time.now + w.seconds;
        }

        static void End(Coroutine c)
        {
            c.done = true;
            routines.Remove(c);
            foreach (Coroutine w in routines.ToArray())
                if (!w.done && w.wait == c) Advance(w);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToArray())
                if (!c.done && Ready(c, endOfFrame)) Advance(c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object y = c.wait;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || c.frame >= FrameCount) return false;
            if (y is WaitForSeconds) return Time.now + 1e-6 >= c.until;
            if (y is Coroutine s) return s.done;
            // Any other value, WaitForFixedUpdate included, resumes on a later frame's pass after
            // Update unless it has a bool isDone that is still false; Unity resumes
            // WaitForFixedUpdate right after the physics step instead.
            PropertyInfo p = y?.GetType().GetProperty("isDone");
            return p == null || p.PropertyType != typeof(bool) || (bool)p.GetValue(y);
        }

        // Stops the owner's coroutines running that enumerator or started by that method name, or all of them (null).
        internal static void StopCoroutines(MonoBehaviour b, object routine)
        {
            foreach (Coroutine c in routines.ToArray())
                if (c.owner == b && (routine == null || ReferenceEquals(c.routine, routine) || routine is string n && c.method == n))
                {
                    c.done = true;
                    routines.Remove(c);
                }
        }

        internal static void Invoke(MonoBehaviour b, string name, float delay, float rate)
        {
            if (Method(b.GetType(), name).m == null)
            {
                Output.Print("error> Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { owner = b, name = name, due = Time.now + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour b, string name) { invokes.RemoveAll(i => i.owner == b && i.name == name); }
        internal static bool IsInvoking(MonoBehaviour b, string name) { return invokes.Any(i => i.owner == b && i.name == name); }
    }

    // Message dispatch for the physics callbacks: every script on the object that has the method, enabled or not.
    internal static class Messages
    {
        internal static void Send(GameObject go, string method, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed) Engine.Send(m, method, arg);
        }
    }
}
