// Stand-in for the Unity engine (not Unity's code): the frame loop and the life of components.
// Step() runs one frame: Start, Update, server answers, due invokes and coroutines, LateUpdate,
// triggers, pending destroys and a pending scene load. Run(seconds) runs frames for that long and
// Focus(bool) sends OnApplicationFocus, as a full-screen ad does. An exception thrown by an engine
// method is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 0.02f;
        const double Eps = 1e-6;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> live = new List<Component>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Action> posted = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static double now;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
        }

        public static void Step()
        {
            // Every frame lasts exactly frameTime (0.02 s, so Run(5.5f) makes 275 frames), and
            // FixedUpdate is never called, unlike Unity, where deltaTime varies and FixedUpdate
            // runs on its own fixed step.
            now += frameTime;
            Time.deltaTime = frameTime;
            Time.time = (float)now;
            foreach (Component c in live.ToArray())
                if (Runs(c) && !c.started)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            foreach (Component c in live.ToArray())
                if (Runs(c) && c.started) Call(c, "Update");
            Action[] answers = posted.ToArray();
            posted.Clear();
            foreach (Action a in answers) Guard(a);
            foreach (Invocation i in invokes.Where(i => i.due <= now + Eps).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.repeat > 0) i.due += i.repeat;
                else invokes.Remove(i);
                Call(i.owner, i.method);
            }
            foreach (Coroutine r in routines.ToArray())
                if (!r.dead && r.wake <= now + Eps) Advance(r);
            foreach (Component c in live.ToArray())
                if (Runs(c) && c.started) Call(c, "LateUpdate");
            // Triggers are handled after LateUpdate here, unlike Unity, which runs them in the
            // physics step before Update, so scripts' Update sees a trigger's effects only on the
            // next frame.
            Physics.Triggers();
            foreach (var d in doomed.Where(d => d.Value <= now + Eps).ToList())
            {
                doomed.Remove(d);
                Kill(d.Key);
            }
            Input.EndFrame();
            SceneManager.LoadPending();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / frameTime); n > 0; n--) Step();
        }

        public static void Focus(bool focus)
        {
            foreach (Component c in live.ToArray())
                if (Runs(c)) Call(c, "OnApplicationFocus", focus);
        }

        /// <summary>Forgets every object and all engine state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear(); live.Clear(); doomed.Clear(); invokes.Clear(); routines.Clear(); posted.Clear();
            now = 0;
            Time.time = Time.deltaTime = 0;
            PlayerPrefs.DeleteAll();
            Input.Reset();
            Screen.width = 1280;
            Screen.height = 720;
            Application.Reset();
            AudioListener.volume = 1;
            Random.InitState(0);
            Debug.log.Clear();
            SceneManager.Reset();
            Physics.Reset();
            Networking.NetworkManager.Reset();
            Networking.NetworkTransport.Reset();
            Networking.Match.NetworkMatch.Reset();
            Advertisements.Advertisement.Reset();
            Purchasing.UnityPurchasing.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
        }

        internal static void Post(Action answer) { posted.Add(answer); }

        static bool Enabled(Component c) { return !(c is Behaviour b) || b.enabled; }

        static bool Runs(Component c) { return !c.destroyed && c.go.activeInHierarchy && Enabled(c); }

        internal static MethodInfo Method(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[key] = found;
        }

        /// <summary>Calls a method by name with these arguments; false when there is none.</summary>
        internal static bool Call(Component c, string name, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), name, args.Length);
            if (m == null) return false;
            Guard(() => m.Invoke(c, args));
            return true;
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogException(e);
            }
        }

        internal static Component Add(GameObject g, Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (g.GetComponent(r.m_Type0) == null) Add(g, r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = g;
            g.components.Add(c);
            Register(c);
            Sync(c);
            return c;
        }

        static void Register(Component c)
        {
            if (!(c is Transform)) live.Add(c);
        }

        /// <summary>Runs Awake, OnEnable or OnDisable as the component's object and flag now stand.</summary>
        internal static void Sync(Component c)
        {
            if (c.destroyed) return;
            bool on = c.go.activeInHierarchy;
            if (on && !c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
                on = c.go.activeInHierarchy;
            }
            if (on && Enabled(c) && !c.enabledCalled)
            {
                c.enabledCalled = true;
                Call(c, "OnEnable");
            }
            else if (!(on && Enabled(c)) && c.enabledCalled)
            {
                c.enabledCalled = false;
                Call(c, "OnDisable");
            }
            if (!on && c is MonoBehaviour mb) StopRoutines(mb, null);
        }

        internal static void SyncTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray()) Sync(c);
            foreach (Transform t in g.transform.children.ToArray()) SyncTree(t.gameObject);
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform t in g.transform.children.ToArray())
                foreach (GameObject d in Tree(t.gameObject)) yield return d;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) doomed.Add(new KeyValuePair<Object, double>(obj, now + t));
        }

        internal static void Kill(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                List<GameObject> tree = Tree(g).ToList();
                if (g.transform._parent != null) g.transform._parent.children.Remove(g.transform);
                foreach (GameObject d in tree) d.destroyed = true;
                foreach (GameObject d in tree)
                    foreach (Component c in d.components.ToArray()) Kill(c);
                foreach (GameObject d in tree) objects.Remove(d);
            }
            else if (obj is Component c)
            {
                if (c.enabledCalled) Call(c, "OnDisable");
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
                live.Remove(c);
                invokes.RemoveAll(i => i.owner == (object)c);
                routines.RemoveAll(r => r.owner == (object)c);
            }
            else obj.destroyed = true;
        }

        // Like the engine, a copy is a new instance of each component that takes over the serialized
        // fields (public or [SerializeField]); the rest start as a new object's do.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = Copy(src, map, pairs);
            foreach (var p in pairs)
                foreach (FieldInfo f in SerializedFields(p.Key.GetType()))
                    f.SetValue(p.Value, Remap(f.GetValue(p.Key), map));
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            root.prefab = false;
            root.name = src.name + "(Clone)";
            SyncTree(root);
            return map[original];
        }

        /// <summary>The fields a scene file or a copy carries: public or [SerializeField], of the script's own classes.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly)
                        yield return f;
        }

        static GameObject Copy(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var g = new GameObject(src.name) { tag = src.tag, active = src.active, prefab = true };
            Transform from = src.transform, to = g.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            map[src] = g;
            map[from] = to;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.go = g;
                if (c is Behaviour b) ((Behaviour)k).on = b.enabled;
                g.components.Add(k);
                Register(k);
                map[c] = k;
                pairs.Add(new KeyValuePair<Component, Component>(c, k));
            }
            foreach (Transform t in from.children)
            {
                GameObject child = Copy(t.gameObject, map, pairs);
                child.prefab = false;
                child.transform._parent = to;
                to.children.Add(child.transform);
            }
            return g;
        }

        // References into the copied tree point at the copies; lists and arrays are the copy's own,
        // and events start without the runtime listeners of the original.
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object k) ? k : o;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) copy.Add(Remap(e, map));
                return copy;
            }
            // A copied UnityEvent is a new empty one, so the persistent listeners set in a scene
            // are lost as well, unlike Unity's Instantiate, which keeps them.
            if (v is Events.UnityEventBase) return Activator.CreateInstance(v.GetType());
            // Other values come back unchanged, so an object of a plain serializable class, alone
            // or inside an array or list, is shared by the copy and the original, unlike Unity,
            // which gives the copy its own.
            return v;
        }

        internal static void Unload()
        {
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null && !g.kept && !g.prefab) Kill(g);
        }

        internal static void Schedule(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = now + time, repeat = repeat });
        }

        internal static void Unschedule(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine { owner = owner, routine = routine, name = name };
            routines.Add(r);
            Advance(r);
            return r;
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine r in routines.Where(r => r.owner == (object)owner && (name == null || r.name == name)).ToList())
            {
                r.dead = true;
                routines.Remove(r);
            }
        }

        static void Advance(Coroutine r)
        {
            bool more = false;
            Guard(() => more = r.routine.MoveNext());
            if (!more || r.dead)
            {
                routines.Remove(r);
                return;
            }
            // Any yield other than WaitForSeconds, a nested coroutine for example, resumes after
            // one frame, unlike Unity, which waits for the nested one to finish. A routine started
            // in Update that yields null is woken again in the same frame's coroutine pass in
            // Step, where Unity waits for the next frame.
            r.wake = now + (r.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }
    }

    /// <summary>
    /// Stand-in for what a scene file does for a script: its unset serialized fields of engine
    /// types get blank objects under the script's object, arrays with the lengths given.
    /// </summary>
    public static class SceneFile
    {
        public static T Fill<T>(T script, params (string field, int length)[] arrays) where T : Component
        {
            foreach (FieldInfo f in Engine.SerializedFields(script.GetType()))
            {
                if (f.IsDefined(typeof(HideInInspector), false)) continue;
                object v = f.GetValue(script);
                if (v is Object o ? (bool)o : v != null) continue;
                if (f.FieldType.IsArray)
                {
                    int n = arrays.FirstOrDefault(a => a.field == f.Name).length;
                    Type e = f.FieldType.GetElementType();
                    if (!typeof(Object).IsAssignableFrom(e)) continue;
                    Array a = Array.CreateInstance(e, n);
                    for (int i = 0; i < n; i++) a.SetValue(Blank(e, f.Name + i, script.transform), i);
                    f.SetValue(script, a);
                }
                else if (typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(script, Blank(f.FieldType, f.Name, script.transform));
            }
            return script;
        }

        static Object Blank(Type type, string name, Transform parent)
        {
            if (type.IsAbstract) return null;
            if (!typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
                return (Object)Activator.CreateInstance(type);
            var g = new GameObject(name);
            g.transform.SetParent(parent, false);
            if (type == typeof(GameObject)) return g;
            return typeof(Transform).IsAssignableFrom(type) ? g.transform : g.GetComponent(type) ?? Engine.Add(g, type);
        }

        /// <summary>Makes the object an asset, as a prefab is: outside the scene, kept across loads.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.prefab = true;
            Engine.SyncTree(g);
            return g;
        }
    }
}
