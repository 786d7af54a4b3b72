// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): a hierarchy of game objects holding components, with Unity's null
// semantics for destroyed objects, deferred Destroy, Instantiate copying a hierarchy, Find, and
// messages found by name. The frame loop that drives them is EngineLoop (Loop.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.PlayerLoop;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int nextId;
        [NonSerialized] internal readonly int instanceId = --nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => instanceId;

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => instanceId;
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        /// <summary>Called when the object is destroyed; components and objects override it.</summary>
        internal virtual void OnDestroyed() { }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, null, null, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            (T)Cloner.Clone(original, parent, null, null, instantiateInWorldSpace);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, null, position, rotation, true);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Cloner.Clone(original, parent, position, rotation, true);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>(false).FirstOrDefault();
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => FindObjectsOfType<T>(includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (GameObject root in EngineLoop.Roots())
                foreach (GameObject go in root.transform.Walk())
                {
                    if (!includeInactive && !go.activeInHierarchy) continue;
                    if (go is T g) list.Add(g);
                    foreach (Component c in go.components)
                        if (c is T t && Alive(c)) list.Add(t);
                }
            return list.ToArray();
        }
        public static T FindFirstObjectByType<T>() where T : Object => FindObjectOfType<T>();
    }

    /// <summary>Marks a field serialized (Instantiate copies it).</summary>
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal Transform tr;
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal bool dontDestroyOnLoad;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = EngineLoop.buildingAssets > 0;
            tr = new Transform();
            tr.go = this;
            this.components.Add(tr);
            EngineLoop.AddRoot(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag and CompareTag is a plain string comparison in this
        /// stub, while Unity throws when an undefined tag is assigned and reports undefined tags
        /// passed to CompareTag.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer here, unlike Unity, which rejects layers outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (tr.parent == null ? !isAsset : tr.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;
        /// <summary>
        /// Always returns the active scene in this stub, unlike Unity, which returns the scene the
        /// object actually belongs to.
        /// </summary>
        public Scene scene => SceneManager.GetActiveScene();

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            EngineLoop.Refresh(this);
        }

        /// <summary>
        /// RequireComponent and DisallowMultipleComponent are not honoured here, while Unity adds
        /// required components and refuses disallowed duplicates.
        /// </summary>
        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            components.Add(c);
            c.OnAttached();
            EngineLoop.Refresh(this);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => transform.GetComponent<T>();
        public Component GetComponent(Type t) => transform.GetComponent(t);
        public T[] GetComponents<T>() => transform.GetComponents<T>();
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => transform.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => transform.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();
        public bool TryGetComponent<T>(out T c) { c = GetComponent<T>(); return c != null; }

        public void SendMessage(string method) => Messages.Send(this, method, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, SendMessageOptions options) => Messages.Send(this, method, null, false, options);
        public void SendMessage(string method, object value) => Messages.Send(this, method, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, object value, SendMessageOptions options) => Messages.Send(this, method, value, true, options);
        /// <summary>
        /// The options argument is ignored and each object is sent DontRequireReceiver, so nothing
        /// is reported when no component receives the message, unlike Unity with RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string method, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (GameObject g in transform.Walk().ToList()) Messages.Send(g, method, null, false, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Finds an active object by name, or by a "a/b/c" path whose last parts match.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in EngineLoop.Roots())
                foreach (GameObject go in root.transform.Walk())
                {
                    if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                    Transform t = go.transform;
                    bool ok = true;
                    for (int i = parts.Length - 2; i >= 0 && ok; i--)
                    {
                        t = t.parent;
                        ok = t != null && t.name == parts[i];
                    }
                    if (ok && (!rooted || t.parent == null)) return go;
                }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineLoop.Roots().SelectMany(r => r.transform.Walk()).Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        internal override void OnDestroyed()
        {
            foreach (Transform c in transform.children.ToList()) if (Alive(c.gameObject)) EngineLoop.DestroyNow(c.gameObject);
            foreach (Component c in components.ToList()) if (Alive(c)) EngineLoop.DestroyNow(c);
            destroyed = true;
            transform.SetParentRaw(null);
            EngineLoop.RemoveRoot(this);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;

        internal virtual void OnAttached() { }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t)
        {
            if (go == null) return null;
            foreach (Component c in go.components)
                if (t.IsInstanceOfType(c) && Alive(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() => go.components.Where(c => c is T && Alive(c)).Cast<T>().ToArray();
        public bool TryGetComponent<T>(out T c) { c = GetComponent<T>(); return c != null; }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (GameObject g in transform.Walk(includeInactive ? null : (Func<GameObject, bool>)(x => x.activeInHierarchy)))
                foreach (Component c in g.components)
                    if (c is T t && Alive(c)) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                T c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        /// <summary>
        /// Components on inactive ancestors are included here, unlike Unity's
        /// GetComponentsInParent, which skips inactive objects unless asked to include them.
        /// </summary>
        public T[] GetComponentsInParent<T>() =>
            Enumerable.Range(0, 1).SelectMany(_ => Ancestors()).SelectMany(t => t.GetComponents<T>()).ToArray();
        IEnumerable<Transform> Ancestors() { for (Transform t = transform; t != null; t = t.parent) yield return t; }

        public void SendMessage(string method) => go.SendMessage(method);
        public void SendMessage(string method, SendMessageOptions options) => go.SendMessage(method, options);
        public void SendMessage(string method, object value) => go.SendMessage(method, value);
        public void SendMessage(string method, object value, SendMessageOptions options) => go.SendMessage(method, value, options);
        public void BroadcastMessage(string method, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(method, options);

        internal override void OnDestroyed()
        {
            destroyed = true;
            go?.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; OnEnabledChanged(); }
        }
        internal virtual void OnEnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, enableSent, started, inStartQueue;


        internal override void OnAttached() => EngineLoop.Register(this);
        internal override void OnEnabledChanged() => EngineLoop.RefreshBehaviour(this);

        internal override void OnDestroyed()
        {
            if (enableSent) { enableSent = false; Messages.Call(this, "OnDisable"); }
            if (awoken) Messages.Call(this, "OnDestroy");
            EngineLoop.StopCoroutines(this);
            EngineLoop.CancelInvokes(this, null);
            base.OnDestroyed();
        }

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutine(this, c => c.Root == routine);
        public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutine(this, c => c == routine);
        public void StopCoroutine(string methodName) => EngineLoop.StopCoroutine(this, c => c.MethodName == methodName);
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this);

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1f);
        public void CancelInvoke() => EngineLoop.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => EngineLoop.CancelInvokes(this, methodName);
        public bool IsInvoking() => EngineLoop.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => EngineLoop.IsInvoking(this, methodName);

    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs in this stub, so Awake and OnEnable are not called, unlike
        /// Unity's CreateInstance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }


    /// <summary>Position, rotation and scale, local to the parent; world values are derived.</summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] Vector3 localPos;
        [NonSerialized] Quaternion localRot = Quaternion.identity;
        [NonSerialized] Vector3 localScl = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        /// <summary>
        /// Scales are multiplied per axis with no regard to rotation between levels, whereas Unity
        /// derives lossyScale from the world matrix, so results differ under a rotated,
        /// non-uniformly scaled parent.
        /// </summary>
        public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);
        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }
        /// <summary>
        /// The step is added in parent space, so a scaled parent scales the world distance moved;
        /// Unity's self-space Translate moves along the object's world axes without that scaling.
        /// </summary>
        public void Translate(Vector3 d) => localPos += localRot * d;
        public void Rotate(Vector3 euler) => localRot = localRot * Quaternion.Euler(euler);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(Vector3 axis, float angle) => localRot = localRot * Quaternion.AngleAxis(angle, axis);
        public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
        public void LookAt(Transform target) => LookAt(target.position);

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : ws.x / ps.x, ps.y == 0 ? 0 : ws.y / ps.y, ps.z == 0 ? 0 : ws.z / ps.z);
            }
            if (!destroyed) EngineLoop.Refresh(gameObject);
        }

        internal void SetParentRaw(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this);
            else EngineLoop.RemoveRoot(go);
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
                go.dontDestroyOnLoad = false;
            }
            else if (!go.destroyed) EngineLoop.AddRoot(go);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentT) if (t == p) return true; return false; }

        /// <summary>This object and every descendant, depth first (optionally only where the filter holds).</summary>
        internal IEnumerable<GameObject> Walk(Func<GameObject, bool> filter = null)
        {
            if (filter != null && !filter(go)) yield break;
            yield return go;
            foreach (Transform c in children.ToList())
                foreach (GameObject g in c.Walk(filter)) yield return g;
        }

        internal void CopyPose(Transform src) { localPos = src.localPos; localRot = src.localRot; localScl = src.localScl; }
    }

    /// <summary>
    /// Adds nothing to Transform in this stub, unlike Unity, whose RectTransform carries anchors,
    /// pivot and size for UI layout.
    /// </summary>
    public sealed class RectTransform : Transform
    {
    }
}
