// Stand-in for the Unity engine: the player loop on a simulated clock (lifecycle messages, coroutines, Invoke,
// Destroy, scene loading). EngineHost (EngineHost.cs) is the host's API for the start program and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public int order { get; }
        public DefaultExecutionOrder(int order) { this.order = order; }
    }

    internal static class Engine
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static string ActiveSceneName = "";
        internal static string CreatingScene;
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(MonoBehaviour mb, string name, float time, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static List<(float time, Action action)> later = new List<(float, Action)>();
        static List<Action> nextFrame = new List<Action>();
        static List<Object> pendingDestroy = new List<Object>();
        static List<(string name, bool additive, AsyncOperation op)> pendingLoads = new List<(string, bool, AsyncOperation)>();
        static List<MonoBehaviour> deferredAwake = new List<MonoBehaviour>();
        static int building;
        internal static bool inFrame, inFixed;
        internal static readonly List<string> Errors = new List<string>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects = new List<GameObject>(); behaviours = new List<MonoBehaviour>(); coroutines = new List<Coroutine>();
            invokes.Clear(); later.Clear(); nextFrame.Clear(); pendingDestroy.Clear(); pendingLoads.Clear(); deferredAwake.Clear();
            Scenes.Clear(); Errors.Clear(); building = 0; inFrame = inFixed = false; ActiveSceneName = ""; CreatingScene = null;
            Time.ResetClock();
            SceneManagement.SceneManager.Reset();
        }

        internal static string ActiveOrCreating => CreatingScene ?? ActiveSceneName;
        internal static IEnumerable<GameObject> AllObjects() => objects.Where(o => !o.destroyed).ToList();
        internal static void Register(GameObject go) { go.scene = ActiveOrCreating; objects.Add(go); }

        static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();
        static int Order(MonoBehaviour mb)
        {
            var t = mb.GetType();
            if (!orders.TryGetValue(t, out int o)) orders[t] = o = t.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
            return o;
        }
        static List<MonoBehaviour> Ordered(IEnumerable<MonoBehaviour> list) => list.Select((m, i) => (m, i)).OrderBy(p => Order(p.m)).ThenBy(p => p.i).Select(p => p.m).ToList();

        internal static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (var bt = t; bt != null && m == null && bt != typeof(MonoBehaviour); bt = bt.BaseType)
                m = bt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                      .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(t, name)] = m;
        }

        internal static object Call(MonoBehaviour mb, string name, object arg, bool complain = false)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) { if (complain) Debug.LogError("Method '" + name + "' not found on " + mb.GetType().Name); return null; }
            try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }
        internal static void LogException(Exception e)
        {
            Errors.Add(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            Debug.LogException(e);
        }

        /// <summary>
        /// Any message whose method returns an enumerator starts it as a coroutine, Awake and
        /// Update included, whereas Unity runs only some messages, such as Start, as coroutines and
        /// not Awake or Update.
        /// </summary>
        internal static void Send(MonoBehaviour mb, string name, object arg)
        {
            if (mb.destroyed) return;
            var r = Call(mb, name, arg);
            if (r is IEnumerator e && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e, null);
        }

        // ---- lifecycle -------------------------------------------------------------------------------------------
        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (!mb.gameObject.activeInHierarchy) return;
            if (building > 0) deferredAwake.Add(mb); else Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake", null); }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.onEnableCalled = true; Send(mb, "OnEnable", null); }
        }
        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.onEnableCalled) { mb.onEnableCalled = false; Send(mb, "OnDisable", null); }
        }

        static void Subtree(GameObject go, List<MonoBehaviour> into)
        {
            into.AddRange(go.components.OfType<MonoBehaviour>());
            foreach (var c in go.transform.children.ToArray()) if (c.gameObject.activeSelf) Subtree(c.gameObject, into);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            var list = new List<MonoBehaviour>();
            Subtree(go, list);
            foreach (var mb in list)
            {
                if (active) { if (building > 0 && !mb.awoken) deferredAwake.Add(mb); else Activate(mb); }
                else { Deactivate(mb); foreach (var co in mb.coroutines.ToArray()) co.Stop(); }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (!(b is MonoBehaviour mb)) return;
            if (enabled) Activate(mb); else Deactivate(mb);
        }

        internal static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally { building--; }
            if (building > 0) return;
            var list = Ordered(deferredAwake.Distinct());
            deferredAwake.Clear();
            foreach (var mb in list) Activate(mb);
        }

        // ---- destroy -----------------------------------------------------------------------------------------
        internal static void Destroy(Object obj) { if (inFrame) { if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj); } else DestroyNow(obj); }

        /// <summary>
        /// Given a Transform, this destroys its whole GameObject; Unity refuses to destroy a
        /// Transform component and logs an error instead.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.parentT?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Deactivate(mb);
                foreach (var co in mb.coroutines.ToArray()) co.Stop();
                invokes.RemoveAll(i => i.mb == mb);
                if (mb.awoken) Send(mb, "OnDestroy", null);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- Instantiate -------------------------------------------------------------------------------------
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) { var copy = original.ShallowCopy(); copy.Renew(); return copy; }
            var map = new Dictionary<Object, Object>();
            GameObject clone = null;
            Build(() =>
            {
                clone = CopyTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToList()) if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
                var t = clone.transform;
                if (parent != null) t.SetParent(parent, worldStays);
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
            });
            return original is GameObject ? clone : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.active = src.active;
            map[src] = go; map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform rs && go.transform is RectTransform rd) { rd.sizeDelta = rs.sizeDelta; rd.anchorMin = rs.anchorMin; rd.anchorMax = rs.anchorMax; rd.pivot = rs.pivot; }
            foreach (var child in src.transform.children)
            {
                var c = CopyTree(child.gameObject, map);
                c.transform.parentT = go.transform; go.transform.children.Add(c.transform); c.scene = go.scene;
            }
            foreach (var comp in src.components)
            {
                if (comp is Transform || comp.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(comp.GetType(), true);
                CopyFields(comp, copy);
                copy.Attach(go);
                go.components.Add(copy);
                map[comp] = copy;
            }
            foreach (var comp in go.components.ToArray()) if (!(comp is Transform)) ComponentAdded(comp);
            return go;
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (var bt = t; bt != null && bt != typeof(Component) && bt != typeof(Behaviour) && bt != typeof(MonoBehaviour); bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool Serialized(FieldInfo f, bool builtIn) => builtIn || (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly);

        static void CopyFields(Component from, Component to)
        {
            bool builtIn = from.GetType().Namespace?.StartsWith("UnityEngine") == true;
            foreach (var f in Fields(from.GetType()))
                if (Serialized(f, builtIn)) f.SetValue(to, CopyValue(f.GetValue(from)));
            if (from is Behaviour b) ((Behaviour)to).enabledRaw = b.enabled;
        }

        /// <summary>
        /// Reference values other than Objects, strings, arrays and generic lists come back
        /// unchanged, so the clone shares them with the original: a [Serializable] class that Unity
        /// would copy deeply, or a dictionary that Unity would not copy at all and would leave as
        /// the clone's own initializer set it.
        /// </summary>
        static object CopyValue(object v)
        {
            if (v == null || v is Object || v is string || v.GetType().IsValueType) return v;
            if (v is Array a) { var n = (Array)a.Clone(); for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(n.GetValue(i)), i); return n; }
            if (v is IList l && v.GetType().IsGenericType) { var n = (IList)Activator.CreateInstance(v.GetType()); foreach (var x in l) n.Add(CopyValue(x)); return n; }
            return v;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(c.GetType()))
            {
                var v = f.GetValue(c);
                if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
                else if (v is IList l && !(v is string))
                    for (int i = 0; i < l.Count; i++) if (l[i] is Object e && map.TryGetValue(e, out var ne)) l[i] = ne;
            }
        }

        // ---- coroutines, Invoke ------------------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, root = routine, methodName = name };
            co.stack.Push(routine);
            owner.coroutines.Add(co);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.Stop(); return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.Stop(); return; }
                    continue;
                }
                var y = top.Current;
                co.phase = 0; co.yieldFrame = Time.frameCount; co.ready = null;
                switch (y)
                {
                    case WaitForSeconds w: { float until = Time.time + w.seconds; co.ready = () => Time.time >= until; return; }
                    case WaitForFixedUpdate _: co.phase = 1; return;
                    case WaitForEndOfFrame _: co.phase = 2; return;
                    case Coroutine c: co.ready = () => c.done; return;
                    case AsyncOperation op: co.ready = () => op.isDone; return;
                    case IEnumerator e: co.stack.Push(e); continue;
                    default: return;
                }
            }
        }

        static void ResumeCoroutines(int phase)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.phase != phase || (phase == 0 && co.yieldFrame >= Time.frameCount)) continue;
                if (co.ready != null && !co.ready()) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat) => invokes.Add((mb, name, Time.time + time, repeat));
        internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.RemoveAll(i => i.mb == mb && (name == null || i.name == name));
        internal static bool IsInvoking(MonoBehaviour mb, string name) => invokes.Any(i => i.mb == mb && (name == null || i.name == name));
        internal static void Later(float t, Action a) => later.Add((Time.time + t, a));
        /// Runs the action at the start of the next frame (what the device does between frames).
        internal static void NextFrame(Action a) => nextFrame.Add(a);

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (inv.time > Time.time || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (inv.mb.destroyed) continue;
                if (inv.repeat > 0) invokes.Add((inv.mb, inv.name, inv.time + inv.repeat, inv.repeat));
                Call(inv.mb, inv.name, null, true);
            }
            foreach (var l in later.Where(l => l.time <= Time.time).ToList()) { later.Remove(l); l.action(); }
        }

        // ---- scenes --------------------------------------------------------------------------------------------
        internal static AsyncOperation QueueLoad(string name, bool additive)
        {
            var op = new AsyncOperation();
            if (!Scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            pendingLoads.Add((name, additive, op));
            return op;
        }

        internal static void LoadNow(string name, bool additive)
        {
            if (!additive)
            {
                foreach (var go in objects.Where(o => !o.destroyed && o.transform.parent == null && o.scene != DontDestroyScene).ToList()) DestroyNow(go);
                ActiveSceneName = name;
            }
            var before = CreatingScene;
            CreatingScene = name;
            try { Build(Scenes[name]); }
            finally { CreatingScene = before; }
            SceneManagement.SceneManager.SceneLoaded(name, additive);
        }

        static void ProcessLoads()
        {
            foreach (var load in pendingLoads.ToList())
            {
                if (!load.op.allowSceneActivation) { load.op.progress = 0.9f; continue; }
                pendingLoads.Remove(load);
                LoadNow(load.name, load.additive);
                load.op.Complete();
            }
        }

        // ---- the frame -----------------------------------------------------------------------------------------
        static IEnumerable<MonoBehaviour> Live() => Ordered(behaviours.Where(m => m.isActiveAndEnabled && m.awoken)).ToList();

        internal static void RunFrame()
        {
            ProcessLoads();
            inFrame = true;
            try
            {
                Time.Advance();
                Input.BeginFrame();
                var device = nextFrame; nextFrame = new List<Action>();
                foreach (var a in device) a();
                foreach (var mb in Live()) if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Send(mb, "Start", null); }
                while (Time.TakeFixedStep())
                {
                    inFixed = true;
                    foreach (var mb in Live()) if (mb.started && mb.isActiveAndEnabled) Send(mb, "FixedUpdate", null);
                    ResumeCoroutines(1);
                    inFixed = false;
                }
                foreach (var mb in Live()) if (mb.started && mb.isActiveAndEnabled) Send(mb, "Update", null);
                RunInvokes();
                ResumeCoroutines(0);
                foreach (var mb in Live()) if (mb.started && mb.isActiveAndEnabled) Send(mb, "LateUpdate", null);
                ResumeCoroutines(2);
            }
            finally
            {
                inFrame = inFixed = false;
                foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
                pendingDestroy.Clear();
            }
        }
    }
}
