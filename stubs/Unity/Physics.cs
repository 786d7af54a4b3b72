// Stand-in for Unity's physics: no gravity or forces. Each fixed frame, enabled colliders whose
// world bounds overlap raise OnTriggerEnter/Stay/Exit (one side a trigger) or
// OnCollisionEnter/Stay/Exit (neither a trigger, one with a non-kinematic Rigidbody), sent to the
// collider's object and to its Rigidbody's object. Physics.Raycast tests rays against the same
// bounds. A playing ParticleSystem sends OnParticleCollision to the first collider below it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        /// <summary>
        /// Setting this only stores the value and nothing moves the object, whereas Unity's
        /// Rigidbody moves by its velocity, plus gravity when useGravity is on, every fixed step.
        /// </summary>
        public Vector3 linearVelocity { get; set; }
        public Vector3 velocity { get => linearVelocity; set => linearVelocity = value; }
        public Vector3 angularVelocity { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        [NonSerialized] bool sleeping;
        public void Sleep() { sleeping = true; linearVelocity = Vector3.zero; angularVelocity = Vector3.zero; }
        public void WakeUp() => sleeping = false;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
    }


    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
        /// <summary>World-space axis-aligned bounds of the collider.</summary>
        public Bounds bounds => WorldBounds(LocalCenter(), LocalSize());
        protected abstract Vector3 LocalCenter();
        protected abstract Vector3 LocalSize();
        /// <summary>
        /// Every collider shape becomes this box, the axis-aligned hull of its rotated and scaled
        /// size, for both contacts and rays, unlike Unity, which tests the true sphere, capsule or
        /// mesh surface.
        /// </summary>
        Bounds WorldBounds(Vector3 c, Vector3 size)
        {
            Vector3 center = transform.TransformPoint(c);
            Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            Quaternion r = transform.rotation;
            Vector3 ax = r * new Vector3(s.x, 0, 0), ay = r * new Vector3(0, s.y, 0), az = r * new Vector3(0, 0, s.z);
            var ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                                  Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                                  Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(center, ext * 2f);
        }
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            if (!bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
            // The hit's normal stays zero, unlike Unity, which gives the surface normal at the hit
            // point.
            hit = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
            return true;
        }
        internal bool Live => Object.Alive(this) && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        protected override Vector3 LocalCenter() => center;
        protected override Vector3 LocalSize() => size;
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        protected override Vector3 LocalCenter() => center;
        protected override Vector3 LocalSize() => Vector3.one * radius * 2f;
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        protected override Vector3 LocalCenter() => center;
        protected override Vector3 LocalSize()
        {
            var s = Vector3.one * radius * 2f;
            s[direction] = Math.Max(height, radius * 2f);
            return s;
        }
    }
    /// <summary>A mesh collider without a mesh: the unit box of its object.</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        protected override Vector3 LocalCenter() => sharedMesh?.bounds.center ?? Vector3.zero;
        /// <summary>
        /// With no mesh the collider still acts as a unit box here, whereas in Unity a mesh
        /// collider without a mesh collides with nothing.
        /// </summary>
        protected override Vector3 LocalSize() => sharedMesh?.bounds.size ?? Vector3.one;
    }


    /// <summary>
    /// Only the other collider is carried, unlike Unity's Collision, which also reports contact
    /// points, relative velocity and impulse.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        /// <summary>
        /// Nothing reads this value, so nothing falls, unlike Unity, where gravity accelerates
        /// every non-kinematic Rigidbody that uses it.
        /// </summary>
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static readonly Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

        static Physics() { EngineLoop.PhysicsStep += Step; }
        /// <summary>Makes sure the physics step is hooked into the frame loop.</summary>
        public static void Init() { }

        public static void IgnoreLayerCollision(int a, int b) => IgnoreLayerCollision(a, b, true);
        public static void IgnoreLayerCollision(int a, int b, bool ignore)
        {
            var k = (Math.Min(a, b), Math.Max(a, b));
            if (ignore) ignoredLayers.Add(k); else ignoredLayers.Remove(k);
        }
        public static bool GetIgnoreLayerCollision(int a, int b) => ignoredLayers.Contains((Math.Min(a, b), Math.Max(a, b)));

        internal static List<Collider> LiveColliders() =>
            Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(origin, direction, out _, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) => Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = RaycastAll(origin, direction, maxDistance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
            return hit.collider != null;
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var ray = new Ray(origin, direction);
            var hits = new List<RaycastHit>();
            foreach (Collider c in LiveColliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out RaycastHit h, maxDistance)) hits.Add(h);
            return hits.ToArray();
        }

        /// <summary>
        /// Trigger messages need no Rigidbody on either collider here, whereas Unity sends them
        /// only when at least one of the two has a Rigidbody.
        /// </summary>
        static bool IsTriggerPair(Collider a, Collider b) => a.isTrigger || b.isTrigger;
        static bool IsCollisionPair(Collider a, Collider b)
        {
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            return ra != null && !ra.isKinematic || rb != null && !rb.isKinematic;
        }

        /// <summary>One physics step: overlap pairs by sweep along x, then the contact messages.</summary>
        static void Step()
        {
            var cols = LiveColliders().Select(c => (c, b: c.bounds)).OrderBy(x => x.b.min.x).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count && cols[j].b.min.x <= cols[i].b.max.x; j++)
                {
                    Collider a = cols[i].c, b = cols[j].c;
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || !cols[i].b.Intersects(cols[j].b)) continue;
                    if (!IsTriggerPair(a, b) && !IsCollisionPair(a, b)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(key);
                }
            foreach (var key in now)
            {
                bool trigger = IsTriggerPair(key.Item1, key.Item2);
                bool entered = !contacts.ContainsKey(key);
                contacts[key] = trigger;
                Notify(key.Item1, key.Item2, trigger, entered ? "Enter" : "Stay");
            }
            foreach (var key in contacts.Keys.ToList())
            {
                if (now.Contains(key)) continue;
                bool trigger = contacts[key];
                contacts.Remove(key);
                if (key.Item1.Live && key.Item2.Live) Notify(key.Item1, key.Item2, trigger, "Exit");
            }
            ParticleSystem.Step();
        }

        static void Notify(Collider a, Collider b, bool trigger, string phase)
        {
            if (trigger)
            {
                SendBoth(a, "OnTrigger" + phase, b);
                if (b.Live && a.Live) SendBoth(b, "OnTrigger" + phase, a);
            }
            else
            {
                SendBoth(a, "OnCollision" + phase, new Collision { collider = b });
                if (b.Live && a.Live) SendBoth(b, "OnCollision" + phase, new Collision { collider = a });
            }
        }

        static void SendBoth(Collider self, string message, object arg)
        {
            GameObject go = self.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go && Object.Alive(rb)) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// A particle emitter without particles: while playing, every 0.1 s it hits the first non-trigger
    /// collider below it (outside its own hierarchy) and sends OnParticleCollision both ways.
    /// </summary>
    public class ParticleSystem : Component
    {
        public bool playOnAwake { get; set; } = true;
        [NonSerialized] bool playing, stopped;
        [NonSerialized] float nextHit;
        public bool isPlaying => Object.Alive(this) && gameObject.activeInHierarchy && (playing || playOnAwake && !stopped);
        public bool isStopped => !isPlaying;
        public void Play() { playing = true; stopped = false; }
        /// <summary>
        /// The argument is ignored and child systems are never played, unlike Unity, where playing
        /// with children starts them too.
        /// </summary>
        public void Play(bool withChildren) => Play();
        public void Stop() { playing = false; stopped = true; }
        public void Stop(bool withChildren) => Stop();
        public void Clear() { }
        /// <summary>
        /// Pausing is a stop here, so isStopped turns true, while in Unity a paused system keeps
        /// its state and reports isPaused instead.
        /// </summary>
        public void Pause() => Stop();

        internal static void Step()
        {
            foreach (ParticleSystem ps in Object.FindObjectsOfType<ParticleSystem>())
                if (ps.isPlaying && Time.time >= ps.nextHit)
                {
                    ps.nextHit = Time.time + 0.1f;
                    ps.Hit();
                }
        }

        void Hit()
        {
            var ray = new Ray(transform.position, Vector3.down);
            Collider first = null; float best = float.MaxValue;
            foreach (Collider c in Physics.LiveColliders())
                if (!c.isTrigger && !c.transform.IsChildOf(transform) && c.Raycast(ray, out RaycastHit h, Mathf.Infinity) && h.distance < best)
                { best = h.distance; first = c; }
            if (first == null) return;
            first.gameObject.SendMessage("OnParticleCollision", gameObject, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = first.attachedRigidbody;
            if (rb != null && rb.gameObject != first.gameObject) rb.gameObject.SendMessage("OnParticleCollision", gameObject, SendMessageOptions.DontRequireReceiver);
            if (Object.Alive(this)) gameObject.SendMessage("OnParticleCollision", first.gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its object straight to the destination at its speed (no navigation mesh).</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        [NonSerialized] Vector3? destination;
        [NonSerialized] Vector3 vel;
        static readonly List<NavMeshAgent> all = new List<NavMeshAgent>();
        static NavMeshAgent() { EngineLoop.AfterUpdate += MoveAll; }
        internal override void OnAttached() => all.Add(this);

        public Vector3 velocity { get => vel; set => vel = value; }
        /// <summary>
        /// Always reports success and the agent then moves in a straight line, unlike Unity, which
        /// plans a path over the navigation mesh and can return false.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; return true; }

        static void MoveAll()
        {
            all.RemoveAll(a => a.destroyed);
            foreach (NavMeshAgent a in all.ToList())
            {
                if (!a.enabled || !a.gameObject.activeInHierarchy || a.isStopped || !a.destination.HasValue) { if (Object.Alive(a)) a.vel = Vector3.zero; continue; }
                Vector3 p = a.transform.position, d = a.destination.Value;
                float step = a.speed * Time.deltaTime;
                if (Vector3.Distance(p, d) <= Math.Max(step, a.stoppingDistance)) { a.transform.position = d; a.vel = Vector3.zero; a.destination = null; continue; }
                Vector3 dir = (d - p).normalized;
                a.vel = dir * a.speed;
                a.transform.position = p + dir * step;
                if (a.updateRotation) a.transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
            }
        }
    }
}
