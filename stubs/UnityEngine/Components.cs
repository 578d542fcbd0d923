// Stand-in for Unity's engine: the built-in components the game uses. No renderer, no physics
// engine, no NavMesh baker: each keeps the state its callers read, and moves only where said.
// Written for this project from its callers; not Unity's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool detectCollisions = true;

        /// <summary>The impulse ManAI gives a ragdoll, on a body of unit mass.</summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Vector3 center3 => Vector3.zero;
        internal virtual Vector3 size3 => Vector3.one;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 center3 => center;
        internal override Vector3 size3 => size;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        internal override Vector3 center3 => center;
        internal override Vector3 size3 => new Vector3(radius * 2f, height, radius * 2f);
    }

    public class WheelCollider : Collider { }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>Against the box and capsule bounds of active objects; a ray starting inside a
        /// collider does not hit it, as in Unity.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Host.objects.Where(o => o.live && o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider>())
            {
                if (!c.enabled) continue;
                Vector3 mid = c.transform.position + c.center3;
                Vector3 half = Vector3.Scale(c.size3, c.transform.localScale) / 2f;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                float[] o = { origin.x - mid.x, origin.y - mid.y, origin.z - mid.z }, v = { d.x, d.y, d.z }, h = { half.x, half.y, half.z };
                for (int i = 0; i < 3; i++)
                {
                    if (System.Math.Abs(v[i]) < 1e-8f)
                    {
                        if (System.Math.Abs(o[i]) > h[i]) far = -1f;
                        continue;
                    }
                    float t1 = (-h[i] - o[i]) / v[i], t2 = (h[i] - o[i]) / v[i];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near >= 0f && near <= far && near <= best)
                {
                    best = near;
                    hitInfo = new RaycastHit { collider = c, point = origin + d * near, distance = near };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        /// <summary>Also reads a trigger: true once set.</summary>
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds the clip plays for; set by whoever lays the clip out.</summary>
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        /// <summary>Stand-in only: the clips PlayOneShot played, in order (a one-shot ends at once).</summary>
        public List<AudioClip> oneShots = new List<AudioClip>();
        public bool loop;
        bool playing;
        float playedAt;
        /// <summary>A sound plays until stopped; one that doesn't loop also ends when its clip's length has passed in game time.</summary>
        public bool isPlaying => playing && (loop || Time.time - playedAt < (clip == null ? 0f : clip.length));
        public void Play() { playing = true; playedAt = Time.time; }
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class Texture : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material(string name) { this.name = name; }
        public Material(Material source) : this(source.name) { textures = new Dictionary<string, Texture>(source.textures); }
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
    }

    public class SkinnedMeshRenderer : Component
    {
        Material[] shared = new Material[0];
        bool instanced;
        /// <summary>The first read gives this renderer its own copies of the materials.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced) shared = shared.Select(m => new Material(m)).ToArray();
                instanced = true;
                return shared;
            }
            set { shared = value; instanced = false; }
        }
    }

    public class AnimationCurve { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class RectTransform : Component
    {
        public Vector3 anchoredPosition3D;
    }
}

namespace UnityEngine.AI
{
    /// <summary>No NavMesh: while enabled and not stopped, the agent walks straight to its destination.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public int areaMask = -1;
        Vector3? destination;

        public bool isOnNavMesh => isActiveAndEnabled;
        public float remainingDistance => destination.HasValue ? Vector3.Distance(transform.position, destination.Value) : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            destination = target;
            return true;
        }

        void Update()
        {
            if (destination.HasValue && !isStopped)
            {
                Vector3 from = transform.position;
                transform.position = Vector3.MoveTowards(from, destination.Value, speed * Time.deltaTime);
                // Like Unity's agent, it turns its transform toward its way, about the vertical axis.
                Vector3 way = transform.position - from;
                way.y = 0f;
                if (way != Vector3.zero) transform.rotation = Quaternion.LookRotation(way);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(0f, 0f, 0f);
    }

    public class Slider : Component
    {
        public float value;
    }

    public class Toggle : Component
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on;
        /// <summary>Raises onValueChanged only when the value changes.</summary>
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }

    public class InputField : Component
    {
        public string text = "";
    }
}
