// Stand-in for Unity's sound and animation: AudioClip (length from a WAV header), AudioSource
// (isPlaying for the clip's length; one-shots too; paused by AudioListener.pause), AudioListener,
// AnimationClip with the events its asset carries, Animator driven by a controller the host
// supplies (which clip each parameter state plays), and the legacy Animation component.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 1;

        /// <summary>
        /// Takes a length in seconds and holds no samples, so frequency and channels keep their
        /// defaults. Unity's AudioClip.Create instead takes a sample count, channel count and
        /// frequency.
        /// </summary>
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };

        /// <summary>Reads the length from a RIFF/WAVE file's fmt and data chunks.</summary>
        internal static AudioClip FromWav(string file)
        {
            var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
            using var r = new BinaryReader(File.OpenRead(file));
            r.ReadBytes(12);
            int byteRate = 0;
            while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
            {
                string id = new string(r.ReadChars(4));
                int size = r.ReadInt32();
                long next = r.BaseStream.Position + size + (size & 1);
                if (id == "fmt ")
                {
                    r.ReadInt16(); clip.channels = r.ReadInt16(); clip.frequency = r.ReadInt32(); byteRate = r.ReadInt32();
                }
                else if (id == "data" && byteRate > 0) clip.length = (float)size / byteRate;
                r.BaseStream.Position = Math.Min(next, r.BaseStream.Length);
            }
            return clip;
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    /// <summary>Plays nothing aloud: tracks what would be heard and for how long.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool ignoreListenerPause { get; set; }

        [NonSerialized] internal AudioClip playing;
        [NonSerialized] internal float position;
        [NonSerialized] bool paused;
        [NonSerialized] internal readonly List<(AudioClip clip, float left)> oneShots = new List<(AudioClip, float)>();
        [NonSerialized] static readonly List<AudioSource> all = new List<AudioSource>();

        static AudioSource() { EngineLoop.AfterUpdate += Advance; }
        internal override void OnAttached() { all.Add(this); if (playOnAwake && gameObject.activeInHierarchy) EngineLoop.AtEndOfFrame(() => { if (playOnAwake && clip != null) Play(); }); }

        public bool isPlaying => Object.Alive(this) && (playing != null || oneShots.Count > 0) && gameObject.activeInHierarchy;
        public float time { get => position; set => position = value; }

        public void Play() { playing = clip; position = 0; paused = false; }
        public void Stop() { playing = null; oneShots.Clear(); paused = false; }
        public void Pause() => paused = true;
        public void PlayOneShot(AudioClip c) { if (c != null) oneShots.Add((c, c.length)); }
        /// <summary>
        /// volumeScale is ignored, whereas Unity scales the one-shot's loudness by it. Only the
        /// clip and its remaining length are recorded.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) => PlayOneShot(c);

        /// <summary>The clips this source is sounding now (for the host's display).</summary>
        public IEnumerable<AudioClip> Sounding() => (playing != null ? new[] { playing } : new AudioClip[0]).Concat(oneShots.Select(o => o.clip));

        static void Advance()
        {
            all.RemoveAll(a => a.destroyed);
            foreach (AudioSource a in all.ToList())
            {
                if (!a.gameObject.activeInHierarchy || !a.enabled || a.paused || AudioListener.pause && !a.ignoreListenerPause) continue;
                float dt = Time.unscaledDeltaTime * Math.Abs(a.pitch);
                if (a.playing != null)
                {
                    a.position += dt;
                    if (a.position >= a.playing.length)
                    {
                        if (a.loop && a.playing.length > 0) a.position %= a.playing.length;
                        else { a.playing = null; a.position = 0; }
                    }
                }
                for (int i = a.oneShots.Count - 1; i >= 0; i--)
                {
                    var o = a.oneShots[i];
                    if (o.left - dt <= 0) a.oneShots.RemoveAt(i); else a.oneShots[i] = (o.clip, o.left - dt);
                }
            }
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public int intParameter;
        public float floatParameter;
        public Object objectReferenceParameter;
    }

    /// <summary>A clip of a given length carrying the events its asset would have.</summary>
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public bool isLooping => wrapMode == WrapMode.Loop;
        public WrapMode wrapMode { get; set; } = WrapMode.Once;
        [NonSerialized] internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent e) { events.Add(e); events.Sort((a, b) => a.time.CompareTo(b.time)); }

        /// <summary>Sends the events whose time lies in (from, to] to the object, by SendMessage.</summary>
        internal void Fire(GameObject target, float from, float to)
        {
            foreach (AnimationEvent e in events.ToList())
                if (e.time > from && e.time <= to || from < 0 && e.time == 0)
                    Messages.SendAnimationEvent(target, e);
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        internal string stateName;
        public bool loop { get; internal set; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight => 1f;
    }

    public class RuntimeAnimatorController : Object
    {
        public virtual AnimationClip[] animationClips => new AnimationClip[0];
    }


    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        [NonSerialized] internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] internal string state;
        [NonSerialized] internal AnimationClip current;
        [NonSerialized] internal float clipTime;
        [NonSerialized] static readonly List<Animator> all = new List<Animator>();

        static Animator() { EngineLoop.AfterUpdate += AdvanceAll; }
        internal override void OnAttached() => all.Add(this);

        public void SetInteger(string n, int v) => parameters[n] = v;
        public int GetInteger(string n) => parameters.TryGetValue(n, out object v) && v is int i ? i : 0;
        public void SetBool(string n, bool v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out object v) && v is bool b && b;
        public void SetFloat(string n, float v) => parameters[n] = v;
        public float GetFloat(string n) => parameters.TryGetValue(n, out object v) && v is float f ? f : 0f;
        /// <summary>
        /// A trigger is stored as true and stays set until it is overwritten or Rebind clears the
        /// parameters. In Unity, a trigger is consumed by the transition it fires.
        /// </summary>
        public void SetTrigger(string n) => parameters[n] = true;
        public void Play(string stateName) => Play(stateName, 0, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        /// <summary>
        /// The layer argument is ignored, whereas Unity plays the state on the given layer. A state
        /// name that the controller does not define does nothing.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (runtimeAnimatorController is AnimatorController c && c.Clip(stateName) is AnimationClip clip)
                Enter(stateName, clip, normalizedTime * clip.length);
        }
        public void Rebind() { parameters.Clear(); state = null; current = null; clipTime = 0; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            Evaluate();
            float len = current?.length ?? 1f;
            // For looping clips, AdvanceAll wraps clipTime by the clip length, so normalizedTime
            // starts again from 0 on each loop. In Unity, its integer part counts completed loops.
            // For a non-looping clip the value keeps growing past 1, as it does in Unity.
            return new AnimatorStateInfo { normalizedTime = len > 0 ? clipTime / len : 1f, length = len, stateName = state, loop = current?.isLooping ?? false };
        }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer)
        {
            Evaluate();
            return current == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = current } };
        }

        void Enter(string s, AnimationClip clip, float t)
        {
            state = s; current = clip; clipTime = t;
            current.Fire(gameObject, -1f, t);
        }

        /// <summary>Moves to the state the controller's rules choose for the current parameters.</summary>
        void Evaluate()
        {
            if (!(runtimeAnimatorController is AnimatorController c)) return;
            var next = c.Choose(this);
            if (next.name != null && next.name != state) Enter(next.name, next.clip, 0f);
        }

        static void AdvanceAll()
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animator a in all.ToList())
            {
                if (!a.enabled || !a.gameObject.activeInHierarchy) continue;
                a.Evaluate();
                if (a.current == null) continue;
                float before = a.clipTime;
                a.clipTime += Time.deltaTime * a.speed;
                float len = a.current.length;
                if (a.current.isLooping && len > 0 && a.clipTime > len)
                {
                    a.current.Fire(a.gameObject, before, len);
                    a.clipTime %= len;
                    a.current.Fire(a.gameObject, -1f, a.clipTime);
                }
                else a.current.Fire(a.gameObject, before, a.clipTime);
                if (!Object.Alive(a)) continue;
                if (a.clipTime >= len && a.runtimeAnimatorController is AnimatorController c && c.Exit(a.state) is string exit)
                    a.Play(exit);
            }
        }
    }

    /// <summary>
    /// The host's controller: a list of states, each a clip with the parameter condition that selects it
    /// (the first state whose condition holds plays; a state with no condition is the default), and an
    /// optional state to go to when a clip ends.
    /// </summary>
    public class AnimatorController : RuntimeAnimatorController
    {
        readonly List<(string name, AnimationClip clip, Func<Animator, bool> when, string exit)> states = new List<(string, AnimationClip, Func<Animator, bool>, string)>();
        public AnimatorController State(string name, AnimationClip clip, Func<Animator, bool> when = null, string exitTo = null)
        {
            if (clip.name == "") clip.name = name;
            states.Add((name, clip, when, exitTo));
            return this;
        }
        public override AnimationClip[] animationClips => states.Select(s => s.clip).ToArray();
        internal AnimationClip Clip(string name) => states.FirstOrDefault(s => s.name == name).clip;
        internal string Exit(string name) => states.FirstOrDefault(s => s.name == name).exit;
        internal (string name, AnimationClip clip) Choose(Animator a)
        {
            foreach (var s in states) if (s.when != null && s.when(a)) return (s.name, s.clip);
            if (a.state != null && states.Any(s => s.name == a.state && s.when == null)) return (a.state, a.current);
            var d = states.FirstOrDefault(s => s.when == null);
            return (d.name, d.clip);
        }
    }

    /// <summary>The legacy Animation component: plays named clips, sending their events.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        [SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] AnimationClip current;
        [NonSerialized] float t;
        [NonSerialized] bool wasActive;
        [NonSerialized] static readonly List<Animation> all = new List<Animation>();

        static Animation() { EngineLoop.AfterUpdate += AdvanceAll; }
        internal override void OnAttached() => all.Add(this);

        public void AddClip(AnimationClip c, string newName) { c.name = newName; clips.Add(c); }
        public AnimationClip GetClip(string n) => clips.FirstOrDefault(c => c.name == n);
        public bool isPlaying => current != null && enabled && gameObject.activeInHierarchy;
        /// <summary>The clip playing now (or held on its last frame), for the host's display.</summary>
        public AnimationClip Playing => isPlaying ? current : null;
        public bool Play() => Start(clip);
        public bool Play(string n) => Start(GetClip(n) ?? (clip?.name == n ? clip : null));
        public void Stop() => current = null;
        bool Start(AnimationClip c)
        {
            if (c == null) return false;
            current = c; t = 0;
            c.Fire(gameObject, -1f, 0f);
            return true;
        }

        static void AdvanceAll()
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animation a in all.ToList())
            {
                bool active = a.enabled && a.gameObject.activeInHierarchy;
                if (active && !a.wasActive && a.playAutomatically && a.current == null) a.Play();
                a.wasActive = active;
                if (a.current == null || !active) continue;
                float before = a.t;
                a.t += Time.deltaTime;
                a.current.Fire(a.gameObject, before, a.t);
                if (a.current != null && a.t >= a.current.length)
                {
                    if (a.current.isLooping) a.t = 0;
                    else if (a.current.wrapMode != WrapMode.ClampForever) a.current = null;
                }
            }
        }
    }
}
