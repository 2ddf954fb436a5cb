// Stand-in for the Unity engine (UnityEngine): plain 2D physics and triggers, cameras and
// renderers with their visibility messages, animators whose clip events the host supplies,
// audio, particles and the assets they use. No real physics engine, renderer or animation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;
        public float mass = 1;
        public float angularVelocity;

        // A force over one 0.02 s physics step.
        public void AddForce(Vector2 force) => velocity += force * (0.02f / mass);
        /// <summary>
        /// Torque is divided by mass here, and the change is added at once; Unity divides torque by
        /// the body's rotational inertia, so spin rates differ from the engine's.
        /// </summary>
        public void AddTorque(float torque) => angularVelocity += torque * 0.02f / mass;
    }

    public abstract class Collider2D : Behaviour
    {
        static int nextId;
        internal readonly int id = ++nextId;
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal Vector2 center => (Vector2)transform.position + offset;
        /// <summary>
        /// Every shape here is an axis-aligned box or circle placed at the position plus the
        /// offset, with no scale or rotation taken from the transform, which Unity's 2D colliders
        /// do follow.
        /// </summary>
        internal abstract Vector2 half { get; }
        internal virtual float radius2 => -1;

        internal bool Overlaps(Collider2D o)
        {
            if (radius2 >= 0 && o.radius2 >= 0)
                return (center - o.center).magnitude < radius2 + o.radius2;
            if (radius2 >= 0 || o.radius2 >= 0)
            {
                var circle = radius2 >= 0 ? this : o;
                var box = radius2 >= 0 ? o : this;
                return BoxCircle(box.center, box.half, circle.center, circle.radius2);
            }
            return Math.Abs(center.x - o.center.x) < half.x + o.half.x && Math.Abs(center.y - o.center.y) < half.y + o.half.y;
        }

        internal static bool BoxCircle(Vector2 c, Vector2 h, Vector2 p, float r)
        {
            float dx = Math.Max(Math.Abs(p.x - c.x) - h.x, 0), dy = Math.Max(Math.Abs(p.y - c.y) - h.y, 0);
            return dx * dx + dy * dy < r * r;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 half => size * 0.5f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 half => new Vector2(radius, radius);
        internal override float radius2 => radius;
    }

    public static class Physics2D
    {
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (var c in Colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && Collider2D.BoxCircle(c.center, c.half, point, radius)) return c;
            return null;
        }

        static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (var go in PlayerLoop.objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.components) if (c is Collider2D col && col.enabled) list.Add(col);
            return list;
        }

        // Bodies fall and move; a solid body moving down onto a solid collider without a body of
        // its own is set on top of it. Then new overlaps with a trigger send OnTriggerEnter2D.
        internal static void Step(float dt)
        {
            var colliders = Colliders();
            var bodies = new Dictionary<Collider2D, Rigidbody2D>();
            foreach (var c in colliders) bodies[c] = c.attachedRigidbody;
            foreach (var go in PlayerLoop.objects.ToArray())
            {
                var body = go.activeInHierarchy ? go.GetComponent<Rigidbody2D>() : null;
                // Kinematic bodies are skipped and so never move here; in Unity a kinematic
                // Rigidbody2D still moves by its velocity.
                if (body == null || body.isKinematic || dt <= 0) continue;
                body.velocity.y += -9.81f * body.gravityScale * dt;
                var solids = new List<(Collider2D, float)>();
                foreach (var c in go.GetComponents<Collider2D>())
                    if (c.enabled && !c.isTrigger) solids.Add((c, c.center.y - c.half.y));
                go.transform.position += (Vector3)(body.velocity * dt);
                if (body.angularVelocity != 0) go.transform.eulerAngles += new Vector3(0, 0, body.angularVelocity * dt);
                if (body.velocity.y > 0) continue;
                // The only contact resolved is a body landing from above on a collider that has no
                // body; Unity also stops bodies sideways, from below and against other bodies, and
                // sends OnCollisionEnter2D, which this stub never does.
                foreach (var (c, before) in solids)
                    foreach (var ground in colliders)
                    {
                        if (ground.isTrigger || bodies[ground] != null) continue;
                        float top = ground.center.y + ground.half.y, bottom = c.center.y - c.half.y;
                        if (Math.Abs(c.center.x - ground.center.x) < c.half.x + ground.half.x && before >= top - 0.05f && bottom < top)
                        {
                            go.transform.position += new Vector3(0, top - bottom, 0);
                            body.velocity.y = 0;
                        }
                    }
            }

            // Only the frame a pair starts to overlap sends a message; unlike Unity, no
            // OnTriggerStay2D or OnTriggerExit2D is sent while a pair keeps or loses its overlap.
            var now = new HashSet<(int, int)>();
            var pairs = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = bodies[a], rb = bodies[b];
                    if (!(a.isTrigger || b.isTrigger) || (ra == null && rb == null) || ra == rb || !a.Overlaps(b)) continue;
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    now.Add(key);
                    if (!touching.Contains(key)) pairs.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in pairs)
            {
                Send(a, b, bodies[a]);
                Send(b, a, bodies[b]);
            }
        }

        // As in the engine, a collider on a child of a body also tells the body's object.
        static void Send(Collider2D to, Collider2D other, Rigidbody2D body)
        {
            if (to.destroyed) return;
            Send(to.gameObject, other);
            if (body != null && body.gameObject != to.gameObject) Send(body.gameObject, other);
        }

        static void Send(GameObject target, Collider2D other)
        {
            foreach (var c in target.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Messages.Call(mb, "OnTriggerEnter2D", other);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;

        public static Camera main
        {
            get
            {
                foreach (var go in PlayerLoop.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        var cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled) return cam;
                    }
                return null;
            }
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Behaviour
    {
        Material instance;
        internal bool visible;
        public bool isVisible => visible;
        public string sortingLayerName = "Default";
        // How far the renderer reaches around its object's position.
        public Vector2 size = Vector2.one;
        public Material material { get => instance ?? (instance = new Material()); set => instance = value; }

        // An active renderer gets OnBecameVisible once it enters the main camera's view and
        // OnBecameInvisible once it leaves; an inactive one counts again as unseen.
        internal static void UpdateVisibility()
        {
            var cam = Camera.main;
            if (cam == null) return;
            var c = cam.transform.position;
            float hh = cam.orthographicSize, hw = hh * cam.aspect;
            foreach (var go in PlayerLoop.objects.ToArray())
                foreach (var comp in go.components.ToArray())
                {
                    if (!(comp is Renderer r)) continue;
                    if (!go.activeInHierarchy || !r.enabled) { r.visible = false; continue; }
                    var p = go.transform.position;
                    // Only the main camera counts, as an axis-aligned box around its position
                    // widened by half the renderer's size; Unity's visibility counts every camera
                    // that would draw the renderer.
                    bool seen = Math.Abs(p.x - c.x) < hw + r.size.x / 2 && Math.Abs(p.y - c.y) < hh + r.size.y / 2;
                    if (seen == r.visible) continue;
                    r.visible = seen;
                    foreach (var m in go.components.ToArray())
                        if (m is MonoBehaviour mb && !mb.destroyed) Messages.Call(mb, seen ? "OnBecameVisible" : "OnBecameInvisible");
                }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once set, unlike Unity, which clears it when a non-looping system
        /// has finished.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public struct AnimatorStateInfo
    {
        // There are no states here.
        public bool IsTag(string tag) => false;
    }

    // A clip table shared by every copy of an animator, as the engine's controller asset is: the
    // host attaches what each trigger's clip (and the clip that plays on activation) would call,
    // at its time in seconds of scaled time, given the animator's object. A clip ends with its
    // last event.
    public class RuntimeAnimatorController : Object
    {
        internal class Clip { public int layer; public float length; public readonly List<(float, Action<GameObject>)> events = new List<(float, Action<GameObject>)>(); }
        internal readonly Dictionary<int, Clip> clips = new Dictionary<int, Clip>();
        internal readonly Dictionary<int, (float every, Action<GameObject> action)> repeats = new Dictionary<int, (float, Action<GameObject>)>();
        internal const int ACTIVE = 0;

        public RuntimeAnimatorController On(int trigger, float time, Action<GameObject> action, int layer = 0)
        {
            if (!clips.TryGetValue(trigger, out var clip)) clips[trigger] = clip = new Clip { layer = layer };
            clip.events.Add((time, action));
            clip.length = Math.Max(clip.length, time);
            return this;
        }
        public RuntimeAnimatorController On(string trigger, float time, Action<GameObject> action, int layer = 0) => On(Animator.StringToHash(trigger), time, action, layer);
        public RuntimeAnimatorController OnActive(float time, Action<GameObject> action) => On(ACTIVE, time, action);
        // A looping clip that plays while a bool parameter is true, calling the action at each step.
        public RuntimeAnimatorController While(int boolParameter, float every, Action<GameObject> action)
        {
            repeats[boolParameter] = (every, action);
            return this;
        }
    }

    // A trigger whose clip is attached starts it on the clip's layer: another trigger's clip that
    // is playing there stops, and the same trigger set again waits for its clip to end.
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<int, (int trigger, int token, float end)> playing = new Dictionary<int, (int, int, float)>();
        public RuntimeAnimatorController runtimeAnimatorController;
        internal int generation;
        bool wasActive;

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char ch in name) h = (h ^ ch) * 16777619;
            return (int)h;
        }

        public void SetTrigger(int id)
        {
            parameters[id] = true;
            Play(id);
        }
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetBool(int id, bool value)
        {
            parameters[id] = value;
            if (value) Repeat(id);
        }
        public bool GetBool(int id) => parameters.TryGetValue(id, out var v) && v is bool b && b;
        public void SetFloat(int id, float value) => parameters[id] = value;
        public float GetFloat(int id) => parameters.TryGetValue(id, out var v) && v is float f ? f : 0;
        /// <summary>
        /// Gives an empty state for any layer, unlike Unity, which reports the layer's current
        /// state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => default;

        void Play(int trigger)
        {
            if (runtimeAnimatorController == null || !runtimeAnimatorController.clips.TryGetValue(trigger, out var clip) || !gameObject.activeInHierarchy) return;
            float delay = 0;
            int token = 0;
            if (playing.TryGetValue(clip.layer, out var current))
            {
                token = current.token;
                float left = current.end - Time.time;
                if (current.trigger != trigger || left <= 0) token++;
                else if (left > clip.length + 1e-4f) return;
                else delay = left;
            }
            playing[clip.layer] = (trigger, token, Time.time + delay + clip.length);
            foreach (var (time, action) in clip.events)
                PlayerLoop.clipEvents.Add(new PlayerLoop.ClipEvent { animator = this, generation = generation, layer = clip.layer, token = token, remaining = delay + time, action = () => action(gameObject) });
        }

        // A bool's looping clip runs on a layer keyed by the bool, until the bool is false at a step.
        void Repeat(int id)
        {
            if (runtimeAnimatorController == null || !runtimeAnimatorController.repeats.TryGetValue(id, out var loop) || playing.ContainsKey(id) || !gameObject.activeInHierarchy) return;
            playing[id] = (id, 0, float.MaxValue);
            void Next() => PlayerLoop.clipEvents.Add(new PlayerLoop.ClipEvent
            {
                animator = this, generation = generation, layer = id, remaining = loop.every,
                action = () => { if (!GetBool(id)) { playing.Remove(id); return; } loop.action(gameObject); Next(); },
            });
            Next();
        }

        internal bool Current(PlayerLoop.ClipEvent e) => e.generation == generation && playing.TryGetValue(e.layer, out var p) && p.token == e.token;

        internal void SetActive(bool active)
        {
            if (active == wasActive) return;
            wasActive = active;
            if (!active) { generation++; playing.Clear(); }
            else Play(RuntimeAnimatorController.ACTIVE);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        bool paused;
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }
        public void Play() { isPlaying = clip != null; paused = false; }
        public void Stop() { isPlaying = false; paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
        public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
        public void PlayOneShot(AudioClip c) { if (c == null) throw new ArgumentNullException(nameof(c)); lastOneShot = c; }
    }
}
