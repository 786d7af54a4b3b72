// Stand-in for Unity's player loop: the simulated clock (Time), the lifecycle messages (Awake,
// OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy), coroutines and their
// yield instructions, Invoke, deferred Destroy and scene loading. The host program (player/)
// calls EngineLoop.Step() once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Each Step advances exactly this much time (times timeScale for deltaTime); Unity
        /// measures each frame's real duration.
        /// </summary>
        internal const float Frame = 1f / 60f;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float deltaTime { get; internal set; } = Frame;
        public static float unscaledDeltaTime => Frame;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        /// <summary>Lets up to one frame of real time pass for work outside the simulation (network).</summary>
        internal virtual void WaitFrame() { }
        /// <summary>
        /// Only 0 or 1; Unity reports the fraction done in between.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator Root;
        internal string MethodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> waiting;
        internal int phase; // 0 update, 1 fixed, 2 end of frame
        internal bool done;
    }
}

namespace UnityEngine.PlayerLoop
{
    /// <summary>Finds message methods by name (most-derived declaration, any visibility) and calls them.</summary>
    public static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            cache[(type, name)] = m;
            return m;
        }

        /// <summary>Calls the named method if the behaviour has it; false if it has none.</summary>
        public static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            if (ps.Length == 1 && hasArg && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) return false;
            object result = Invoke(mb, m, ps.Length == 1 ? new[] { arg } : null);
            if (result is IEnumerator routine && mb.gameObject != null && mb.gameObject.activeInHierarchy)
                EngineLoop.StartCoroutine(mb, routine, name);
            return true;
        }

        /// <summary>Calls a method as the engine does: an exception is logged, not thrown.</summary>
        public static object InvokeMethod(object target, MethodInfo m, object[] args) => Invoke(target, m, args);

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        /// <summary>An animation event: the argument given is the event's parameter of the receiver's type.</summary>
        internal static void SendAnimationEvent(GameObject go, AnimationEvent e)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || !Object.Alive(mb)) continue;
                MethodInfo m = Find(mb.GetType(), e.functionName);
                if (m == null) continue;
                var ps = m.GetParameters();
                object arg = null;
                if (ps.Length == 1)
                {
                    Type t = ps[0].ParameterType;
                    arg = t == typeof(string) ? e.stringParameter : t == typeof(int) ? e.intParameter : t == typeof(float) ? e.floatParameter
                        : t.IsEnum ? Enum.ToObject(t, e.intParameter) : t == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
                }
                Invoke(mb, m, ps.Length == 1 ? new[] { arg } : null);
            }
        }

        internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour mb && Object.Alive(mb))
                        received |= Call(mb, name, arg, hasArg);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {name} has no receiver!");
        }
    }

    /// <summary>The frame loop: one Step() is one frame of 1/60 s of simulated time.</summary>
    public static class EngineLoop
    {
        internal static int buildingAssets;
        static int loading;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, string method, float time, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly List<Action> frameTasks = new List<Action>();
        static EngineLoop() { Physics.Init(); }

        /// <summary>Per-frame hooks of the engine parts (physics, animation, audio, navigation).</summary>
        public static event Action BeforeFixedUpdate, PhysicsStep, AfterUpdate;

        internal static IEnumerable<GameObject> Roots() => roots.ToList().Where(r => Object.Alive(r));
        internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);
        internal static void Register(MonoBehaviour mb) => behaviours.Add(mb);

        /// <summary>Objects made inside are assets (prefabs): never active, never found, only copied.</summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            buildingAssets++;
            try { return build(); } finally { buildingAssets--; }
        }

        /// <summary>Builds a scene: Awake/OnEnable wait until every object and field is in place, as when Unity loads a scene.</summary>
        public static void Load(Action build)
        {
            loading++;
            try { build(); }
            finally
            {
                loading--;
                if (loading == 0) foreach (GameObject r in Roots()) Refresh(r);
            }
        }

        /// <summary>Sends Awake/OnEnable/OnDisable to behaviours whose active-and-enabled state changed.</summary>
        internal static void Refresh(GameObject go)
        {
            if (loading > 0 || go.isAsset || go.destroyed) return;
            foreach (GameObject g in go.transform.Walk().ToList())
                foreach (Component c in g.components.ToList())
                    if (c is MonoBehaviour mb) RefreshBehaviour(mb);
                    else if (c is Animator a && !g.activeInHierarchy) a.Rebind();   // back to its default state, as Unity resets a deactivated Animator
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (loading > 0 || !Object.Alive(mb) || mb.go.isAsset) return;
            bool activeGo = mb.go.activeInHierarchy;
            if (activeGo && !mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
                if (!Object.Alive(mb)) return;
            }
            bool on = activeGo && mb.enabled;
            if (on && !mb.enableSent)
            {
                mb.enableSent = true;
                Messages.Call(mb, "OnEnable");
            }
            else if (!on && mb.enableSent)
            {
                mb.enableSent = false;
                Messages.Call(mb, "OnDisable");
            }
            if (!mb.go.activeInHierarchy) StopCoroutines(mb);
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledTime += Time.Frame;
            Time.deltaTime = Time.Frame * Time.timeScale;
            Time.time += Time.deltaTime;

            RunStarts();
            // FixedUpdate runs exactly once per Step while timeScale is above zero, with deltaTime
            // left at the frame's value; Unity runs it zero or more times a frame, once per
            // fixedDeltaTime of scaled time, and gives fixedDeltaTime as deltaTime inside it.
            if (Time.timeScale > 0)
            {
                BeforeFixedUpdate?.Invoke();
                ForEachLive("FixedUpdate");
                PhysicsStep?.Invoke();
                RunCoroutines(1);
            }
            RunStarts();
            ForEachLive("Update");
            RunCoroutines(0);
            RunInvokes();
            AfterUpdate?.Invoke();
            ForEachLive("LateUpdate");
            RunCoroutines(2);
            foreach (Action a in frameTasks.ToList()) { frameTasks.Remove(a); a(); }
            RunDestroys();
            SceneManager.LoadPending();
        }

        /// <summary>Runs an action at the end of this frame (after LateUpdate).</summary>
        public static void AtEndOfFrame(Action a) => frameTasks.Add(a);

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.started && Object.Alive(mb) && mb.enableSent)
                {
                    mb.started = true;
                    Messages.Call(mb, "Start");
                }
        }

        static void ForEachLive(string message)
        {
            behaviours.RemoveAll(b => b.destroyed);
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && mb.enableSent && Object.Alive(mb) && Messages.Find(mb.GetType(), message) != null)
                    Messages.Call(mb, message);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name = null)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, Root = routine, MethodName = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { Finish(c); return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                c.phase = 0;
                switch (y)
                {
                    case null: c.waiting = null; return;
                    case WaitForSeconds w: { float until = Time.time + w.seconds; c.waiting = () => Time.time >= until - 1e-5f; return; }
                    case WaitForFixedUpdate _: c.phase = 1; c.waiting = null; return;
                    case WaitForEndOfFrame _: c.phase = 2; c.waiting = null; return;
                    case Coroutine other: c.waiting = () => other.done; return;
                    case AsyncOperation op: c.waiting = () => { op.WaitFrame(); return op.isDone; }; return;
                    case CustomYieldInstruction cy: c.waiting = () => !cy.keepWaiting; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    default: c.waiting = null; return;
                }
            }
        }

        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

        static void RunCoroutines(int phase)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.phase != phase) continue;
                if (!Object.Alive(c.owner) || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                if (c.waiting != null)
                {
                    bool ready;
                    try { ready = c.waiting(); } catch (Exception e) { Debug.LogException(e); Finish(c); continue; }
                    if (!ready) continue;
                }
                Advance(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && match(c)).ToList()) Finish(c);
        }
        internal static void StopCoroutines(MonoBehaviour owner) => StopCoroutine(owner, _ => true);

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            if (Messages.Find(target.GetType(), method) == null)
            {
                Debug.LogError($"Trying to Invoke method: {target.GetType().Name}.{method} couldn't be called.");
                return;
            }
            invokes.Add((target, method, Time.time + time, repeat));
        }
        internal static void CancelInvokes(MonoBehaviour target, string method) =>
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour target, string method) =>
            invokes.Any(i => i.target == (object)target && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var inv in invokes.OrderBy(i => i.time).ToList())
            {
                if (!invokes.Contains(inv) || Time.time < inv.time - 1e-5f) continue;
                invokes.Remove(inv);
                if (!Object.Alive(inv.target)) continue;
                if (inv.repeat > 0) invokes.Add((inv.target, inv.method, inv.time + inv.repeat, inv.repeat));
                MethodInfo m = Messages.Find(inv.target.GetType(), inv.method);
                if (m.GetParameters().Length == 0) Messages.Invoke(inv.target, m, null);
                else Debug.LogError($"Trying to Invoke method: {inv.target.GetType().Name}.{inv.method} couldn't be called.");
            }
        }

        // ---- Destroy ----
        internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, Time.time + delay));

        static void RunDestroys()
        {
            foreach (var d in destroys.ToList())
            {
                if (Time.time < d.time - 1e-5f) continue;
                destroys.Remove(d);
                if (Object.Alive(d.obj)) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go && go.activeInHierarchy)
            {
                // OnDisable for the whole hierarchy first, as Unity does.
                foreach (GameObject g in go.transform.Walk().ToList())
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                        if (mb.enableSent) { mb.enableSent = false; Messages.Call(mb, "OnDisable"); }
            }
            obj.OnDestroyed();
            obj.destroyed = true;
        }

        /// <summary>Unloads every object that is not kept across loads, as a scene change does.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject r in Roots().Where(r => !r.dontDestroyOnLoad).ToList()) DestroyNow(r);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }


    /// <summary>Scenes are built in code: the host registers a builder for each scene name.</summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> order = new List<string>();
        static string pending;
        static Scene active;


        public static void Register(string name, Action build) { builders[name] = build; if (!order.Contains(name)) order.Add(name); }
        public static Scene GetActiveScene() => active;

        public static void LoadScene(string name) => pending = name;
        /// <summary>
        /// An index beyond the registered scenes throws here; Unity logs an error and loads
        /// nothing.
        /// </summary>
        public static void LoadScene(int buildIndex) => pending = order[buildIndex];

        /// <summary>Loads a scene now (the host's first scene, or a LoadScene at the end of a frame).</summary>
        public static void Load(string name)
        {
            if (!builders.TryGetValue(name, out Action build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            PlayerLoop.EngineLoop.UnloadScene();
            active = new Scene { name = name, buildIndex = order.IndexOf(name) };
            PlayerLoop.EngineLoop.Load(build);
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            Load(name);
        }
    }
}
