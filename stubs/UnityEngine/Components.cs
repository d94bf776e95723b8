// Stand-in for the Unity engine (not Unity's code): physics bodies and colliders, renderers, materials, animation, audio, camera and lights.
// No physics solver, renderer or audio output: these keep the values set on them; colliders answer overlap and ray queries from their boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag, angularDrag;
        public bool useGravity = true, isKinematic, freezeRotation, detectCollisions = true;
        public RigidbodyConstraints constraints;
        public CollisionDetectionMode collisionDetectionMode;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) force *= Time.fixedDeltaTime; // a force acts over the fixed step
            velocity += mode == ForceMode.Impulse || mode == ForceMode.Force ? force / mass : force;
        }
        /// <summary>
        /// Torque is added straight to angularVelocity whatever the mode, with no inertia or time
        /// step, unlike Unity, which scales it by these per ForceMode.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += torque;
        public void Sleep() => velocity = angularVelocity = Vector3.zero;
        /// <summary>
        /// Does nothing here; in Unity it wakes a sleeping body.
        /// </summary>
        public void WakeUp() { }
        /// <summary>Stand-in only: 1 on each axis the constraints leave free to move, 0 on a frozen one.</summary>
        internal Vector3 freeAxes => new Vector3((constraints & RigidbodyConstraints.FreezePositionX) == 0 ? 1 : 0,
            (constraints & RigidbodyConstraints.FreezePositionY) == 0 ? 1 : 0, (constraints & RigidbodyConstraints.FreezePositionZ) == 0 ? 1 : 0);
        /// <summary>Stand-in only: one fixed step of dt. Gravity acts until a collider of this body meets one of the ground (static, solid colliders),
        /// which stops its fall, or turns it back by the collider material's bounciness; a solid collider of another body, kinematic or no lighter, stops the motion into its side (a lighter one yields);
        /// then drag, and motion with the frozen axes held. No solver.</summary>
        internal void Step(Collider[] solid, float dt)
        {
            var mine = GetComponents<Collider>().Where(c => c.enabled && !c.isTrigger).ToArray();
            bool grounded = mine.Any(c => solid.Any(g => g.attachedRigidbody == null && g.bounds.Intersects(c.bounds)));
            if (useGravity && !grounded) velocity += Physics.gravity * dt;
            else if (grounded && velocity.y < 0) velocity = new Vector3(velocity.x, -velocity.y * mine.Max(c => c.material?.bounciness ?? 0), velocity.z);
            foreach (var c in mine)
                foreach (var other in solid.Where(o => o.attachedRigidbody is Rigidbody r && r != this && (r.isKinematic || r.mass >= mass) && o.bounds.Intersects(c.bounds)))
                {
                    var into = Vector3.Scale(other.bounds.center - c.bounds.center, new Vector3(1, 0, 1)).normalized; // side by side
                    velocity -= into * Mathf.Max(0, Vector3.Dot(velocity, into));
                }
            transform.position += Vector3.Scale(velocity *= Mathf.Clamp01(1 - drag * dt), freeAxes) * dt;
        }
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }
        public Vector3 size { get => extents * 2; set => extents = value / 2; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Intersects(Bounds b) => min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        public float SqrDistance(Vector3 p)
        {
            float d = 0;
            for (int i = 0; i < 3; i++)
            {
                float v = i == 0 ? p.x : i == 1 ? p.y : p.z, lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (v < lo) d += (lo - v) * (lo - v); else if (v > hi) d += (v - hi) * (v - hi);
            }
            return d;
        }
    }

    public class PhysicMaterial : Object { public float bounciness, dynamicFriction = 0.6f, staticFriction = 0.6f; }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public PhysicMaterial material;
        public Vector3 center = Vector3.zero, size = Vector3.one;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        /// <summary>An axis-aligned box round the object's position, scaled by its transform.</summary>
        public Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }

    public class BoxCollider : Collider { }
    /// <summary>
    /// The radius is not used: bounds take the inherited size of one unit, unlike Unity, whose
    /// sphere bounds follow the radius.
    /// </summary>
    public class SphereCollider : Collider { public float radius = 0.5f; }
    /// <summary>
    /// Radius and height are ignored by bounds here, which stay the inherited unit box; in Unity
    /// they size the capsule.
    /// </summary>
    public class CapsuleCollider : Collider { public float radius = 0.5f, height = 2; }
    public class MeshCollider : Collider { }

    public struct ContactPoint { public Vector3 point, normal; }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts = new ContactPoint[0];
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public struct LayerMask
    {
        public int value;
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>Layers the project names get the next free index, as if set up in the editor.</summary>
        public static int NameToLayer(string layerName)
        {
            // Unity answers -1 for a name no layer has; here the name is appended and its new
            // index returned.
            if (!names.Contains(layerName)) names.Add(layerName);
            return names.IndexOf(layerName);
        }
        public static string LayerToName(int layer) => layer < names.Count ? names[layer] : "";
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static IEnumerable<Collider> Colliders(int mask) =>
            GameObject.Scene().Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) =>
            Colliders(layerMask).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            var d = direction.normalized; bool found = false;
            foreach (var c in Colliders(layerMask))
            {
                if (c.bounds.Contains(origin) || !Slab(c.bounds, origin, d, out float t) || t > maxDistance || (found && t >= hitInfo.distance)) continue; // as the engine, no hit from inside
                found = true;
                // The normal is the reversed ray direction, not the face normal Unity reports.
                hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t, normal = -d };
            }
            return found;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) => Raycast(start, end - start, out _, Vector3.Distance(start, end), layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) => Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);

        static bool Slab(Bounds b, Vector3 o, Vector3 d, out float t)
        {
            float tMin = 0, tMax = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f) { if (os[i] < lo[i] || os[i] > hi[i]) { t = 0; return false; } continue; }
                float t1 = (lo[i] - os[i]) / ds[i], t2 = (hi[i] - os[i]) / ds[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2)); tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            t = tMin;
            return tMin <= tMax;
        }
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { }

    public class Shader : Object
    {
        /// <summary>
        /// Always makes a shader of that name; Unity returns null when no shader has it.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;
        public Material() { }
        /// <summary>
        /// Texture offsets are not copied, unlike Unity, which copies every property.
        /// </summary>
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
        public Material(Shader shader) { this.shader = shader; }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
        public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out var v) ? v : Vector2.zero;
    }

    /// <summary>A substance material: keeps the procedural parameters set on it.</summary>
    public class ProceduralMaterial : Material
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public bool isProcessing => false;
        public void SetProceduralFloat(string inputName, float value) => floats[inputName] = value;
        public float GetProceduralFloat(string inputName) => floats.TryGetValue(inputName, out var v) ? v : 0f;
        public void SetProceduralColor(string inputName, Color value) => colors[inputName] = value;
        public Color GetProceduralColor(string inputName) => colors.TryGetValue(inputName, out var v) ? v : new Color(0, 0, 0, 0);
        /// <summary>
        /// Both rebuild calls do nothing, and isProcessing is always false.
        /// </summary>
        public void RebuildTextures() { }
        public void RebuildTexturesImmediately() { }
        /// <summary>The float inputs set, as name=value (stand-in only).</summary>
        public IEnumerable<string> Inputs() { foreach (var f in floats) yield return f.Key + "=" + f.Value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = { new Material() };
        public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; } }
        /// <summary>
        /// Returns the shared material itself; Unity makes a per-renderer copy on first access, so
        /// a change here reaches every renderer holding the same material.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public Material[] sharedMaterials { get => shared; set => shared = value; }
        public Material[] materials { get => shared; set => shared = value; }
        internal bool seen;
        public bool isVisible => seen;
        /// <summary>
        /// A box at the object's position sized by its scale alone, not by any mesh as in Unity.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        internal override Component CloneFor(GameObject owner) { var r = (Renderer)base.CloneFor(owner); r.shared = (Material[])shared.Clone(); return r; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1, time, weight;
        public bool enabled;
        public int layer;
        public WrapMode wrapMode;
        public float length => clip.length;
        public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
    }

    /// <summary>Legacy animation: plays named states in time with the frame loop; no poses are computed.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        /// <summary>The state of the named clip; a clip the scene never set is a blank one second placeholder.</summary>
        public AnimationState this[string name]
        {
            get
            {
                var s = states.FirstOrDefault(x => x.name == name);
                // Unity returns null for a clip name it does not have; here a new state is made
                // and kept, so GetClipCount grows.
                if (s == null && name != null) { s = new AnimationState { name = name, clip = new AnimationClip { name = name }, wrapMode = wrapMode }; states.Add(s); }
                return s;
            }
        }

        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
        public int GetClipCount() => states.Count;
        public void AddClip(AnimationClip clip, string newName) => this[newName].clip = clip;
        public AnimationClip GetClip(string name) => this[name].clip;
        public bool isPlaying => states.Any(s => s.enabled);
        public bool IsPlaying(string name) => states.Any(s => s.name == name && s.enabled);
        /// <summary>The name of the clip played last (stand-in only).</summary>
        public string playing { get; private set; }

        public bool Play() => clip != null && Play(clip.name);
        /// <summary>
        /// The mode is ignored: StopAll still stops only states on the same layer.
        /// </summary>
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            var s = this[animation];
            foreach (var o in states) if (o != s && o.layer == s.layer) o.enabled = false;
            s.enabled = true; s.time = 0; s.weight = 1; playing = animation;
            Host.Animate(this);
            return true;
        }
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            // No fade: fadeLength is ignored and the clip starts at once unless already playing.
            if (!IsPlaying(animation)) Play(animation, mode);
        }
        /// <summary>
        /// Queue mode is ignored: the clip plays at once instead of after the others finish.
        /// </summary>
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers) { Play(animation); return this[animation]; }
        public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { var s = this[name]; s.enabled = false; s.time = 0; }
        public void Sample() { }

        internal void Advance(float dt)
        {
            foreach (var s in states.Where(s => s.enabled))
            {
                s.time += dt * s.speed;
                var mode = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
                if (s.time >= s.length && mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever) { s.enabled = false; s.time = 0; }
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime, length;
        public bool IsName(string name) => stateName == name;
    }

    /// <summary>Keeps the parameters set on it; a trigger becomes the current state's name.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        public float speed = 1;
        /// <summary>The state the last trigger or Play went to (stand-in only).</summary>
        public string state = "";
        public void SetTrigger(string name) { parameters[name] = true; state = name; }
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void Play(string stateName) => state = stateName;
        public float GetLayerWeight(int layerIndex) => layerWeights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1 : 0;
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
        /// <summary>
        /// The layer index is ignored and normalizedTime is always 0, unlike Unity, which reports
        /// the layer's progress.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = state, length = 1 };
    }

    public class AudioClip : Object { public float length = 1f; }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    /// <summary>No sound is output: playing only marks the source as playing for the clip's length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, minDistance = 1, maxDistance = 500, spatialBlend;
        public bool loop, mute, playOnAwake = true;
        public AudioRolloffMode rolloffMode;
        float playingUntil = -1;
        public bool isPlaying => playingUntil >= Time.time && gameObject.activeInHierarchy;
        public void Play() => playingUntil = clip == null ? -1 : loop ? float.MaxValue : Time.time + clip.length;
        /// <summary>
        /// Does nothing here, so isPlaying stays false; Unity plays the clip alongside any current
        /// one and isPlaying turns true.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
        public void Stop() => playingUntil = -1;
        /// <summary>
        /// Pause acts as Stop here; Unity keeps the position so UnPause can resume.
        /// </summary>
        public void Pause() => playingUntil = -1;
    }

    public class AudioListener : Behaviour { public static float volume = 1; }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
        public bool orthographic;
        public Color backgroundColor;
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => GameObject.Scene().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        /// <summary>
        /// Maps the screen fraction straight into camera-local offsets, ignoring field of view and
        /// orthographic size, unlike Unity's projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.TransformPoint(new Vector3(p.x / Screen.width - 0.5f, p.y / Screen.height - 0.5f, p.z));
        public Vector3 WorldToScreenPoint(Vector3 p) { var l = transform.InverseTransformPoint(p); return new Vector3((l.x + 0.5f) * Screen.width, (l.y + 0.5f) * Screen.height, l.z); }
        /// <summary>Whether a point lies in the view cone between the clip planes (stand-in only).</summary>
        internal bool Sees(Vector3 p) { var l = transform.InverseTransformPoint(p); return l.z >= nearClipPlane && l.z <= farClipPlane && Mathf.Max(Mathf.Abs(l.x), Mathf.Abs(l.y)) <= l.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad); }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position);
    }

    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour
    {
        public float intensity = 1, range = 10;
        public Color color = Color.white;
        public LightShadows shadows;
    }

    public class LensFlare : Behaviour { public float brightness = 1; }

    public class Sprite : Object { }
}
