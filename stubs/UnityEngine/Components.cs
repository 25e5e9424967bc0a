// Stand-in for the game engine's built-in components and assets (UnityEngine): animation, camera,
// a plain rigid body and box colliders, renderers, materials, textures, audio, immediate-mode GUI
// and the Resources folder. It is no renderer and no physics engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length;
    }

    public sealed class AnimationState
    {
        public string name;
        public float speed = 1, time, length;
        public WrapMode wrapMode;
        public bool enabled;
        internal readonly List<Transform> mixingTransforms = new List<Transform>();

        public void AddMixingTransform(Transform mix) => mixingTransforms.Add(mix);
        public static implicit operator bool(AnimationState state) => state != null;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        internal override void OnCloned() =>
            states = states.Values.ToDictionary(s => s.name, s => new AnimationState { name = s.name, speed = s.speed, time = s.time, length = s.length, wrapMode = s.wrapMode, enabled = s.enabled });

        public void AddClip(AnimationClip clip, string newName) =>
            states[newName] = new AnimationState { name = newName, length = clip.length };

        /// <summary>The named clip's state, or null when there is none.</summary>
        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;

        public bool isPlaying => states.Values.Any(s => s.enabled);

        /// <summary>Plays from the state's time, stopping the others.</summary>
        public bool Play(string name)
        {
            if (!states.TryGetValue(name, out AnimationState s)) return false;
            foreach (var other in states.Values) if (other != s) { other.enabled = false; other.time = 0; }
            s.enabled = true;
            return true;
        }

        /// <summary>
        /// A cross-fade here switches at once, like Play, with no blending, while Unity fades in
        /// over a default 0.3 seconds.
        /// </summary>
        public void CrossFade(string name) => Play(name);

        public void Stop()
        {
            foreach (var s in states.Values) { s.enabled = false; s.time = 0; }
        }

        /// <summary>True until the clip's length has run, unless it loops.</summary>
        public bool IsPlaying(string name) => this[name]?.enabled == true;

        internal void Tick(float dt)
        {
            foreach (var s in states.Values.Where(s => s.enabled))
            {
                s.time += dt * s.speed;
                // Any wrap mode but Loop ends the clip here, so PingPong and ClampForever stop
                // like Once, while in Unity they go on playing.
                if (s.wrapMode != WrapMode.Loop && (s.time > s.length || s.time < 0)) { s.enabled = false; s.time = 0; }
            }
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The camera tagged MainCamera.</summary>
        public static Camera mainCamera => GameObject.FindGameObjectWithTag("MainCamera")?.camera;
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool freezeRotation, isKinematic, useGravity = true;
        public float mass = 1;
        HashSet<Collider> contacts = new HashSet<Collider>();

        internal override void OnCloned() => contacts = new HashSet<Collider>();

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) velocity += force / mass;
            else if (mode == ForceMode.VelocityChange) velocity += force;
            else velocity += force * Time.fixedDeltaTime / (mode == ForceMode.Force ? mass : 1);
        }

        /// <summary>
        /// A free body moves by its velocity under gravity; a body under a parent stays where its
        /// parent holds it. Entering or passing through a trigger box tells both objects; entering a
        /// solid box tells both and stops the body where it was.
        /// </summary>
        internal void Step(float dt, List<BoxCollider> boxes)
        {
            Vector3 before = position;
            bool free = transform.parent == null && !isKinematic;
            if (free)
            {
                if (useGravity) velocity += Physics.gravity * dt;
                position = before + velocity * dt;
            }
            Vector3 at = position;
            foreach (var box in boxes)
            {
                if (Physics.Within(box.transform, transform) || IsDead) continue;
                // The body is tested as a single point at its position, so its own collider's size
                // plays no part, unlike Unity, which collides the body's shape.
                bool was = contacts.Contains(box), inside = box.Contains(at) || box.isTrigger && !was && Passed(box, before, at);
                if (box.isTrigger)
                {
                    if (inside && !was) { contacts.Add(box); Tell(box, "OnTriggerEnter", box, collider); }
                    else if (inside) Tell(box, "OnTriggerStay", box, collider);
                    else if (was) { contacts.Remove(box); Tell(box, "OnTriggerExit", box, collider); }
                }
                else if (inside)
                {
                    Vector3 hitVelocity = velocity;
                    // Hitting a solid box puts a free body back where it was before the step with
                    // no velocity, with no bounce or sliding as Unity's contact solving gives.
                    if (free) { position = at = before; velocity = Vector3.zero; }
                    if (!was)
                    {
                        contacts.Add(box);
                        Tell(box, "OnCollisionEnter",
                            new Collision { gameObject = box.gameObject, collider = box, relativeVelocity = hitVelocity },
                            new Collision { gameObject = gameObject, collider = collider, relativeVelocity = -hitVelocity });
                    }
                }
                else if (was && !box.Contains(at, 0.05f)) contacts.Remove(box);
            }
        }

        /// <summary>Whether a step from one point to another went through the box, as a fast body does through a thin trigger.</summary>
        static bool Passed(BoxCollider box, Vector3 from, Vector3 to) =>
            to != from && box.Entry(from, (to - from).normalized, out float near) && near <= (to - from).magnitude;

        void Tell(Collider box, string message, object toBody, object toBox)
        {
            gameObject.SendMessage(message, toBody);
            box.gameObject.SendMessage(message, toBox);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale);
            // The box stays aligned with the world axes whatever its object's rotation, unlike
            // Unity's box collider, which turns with its object.
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
            min = c - half;
            max = c + half;
        }

        internal bool Contains(Vector3 p, float margin = 0)
        {
            Bounds(out Vector3 min, out Vector3 max);
            min -= Vector3.one * margin;
            max += Vector3.one * margin;
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        }

        /// <summary>How far along the ray from the origin, in the unit direction d, the box is entered; false if it is missed.</summary>
        internal bool Entry(Vector3 origin, Vector3 d, out float near)
        {
            Bounds(out Vector3 min, out Vector3 max);
            near = 0;
            float far = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z, hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Math.Abs(v) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / v, t2 = (hi - o) / v;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            return true;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public Vector3 relativeVelocity;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static List<BoxCollider> Boxes() =>
            EngineHost.Active<BoxCollider>().Where(b => b.enabled).ToList();

        internal static bool Within(Transform t, Transform ancestor)
        {
            for (; t != null; t = t.parent) if (t == ancestor) return true;
            return false;
        }

        internal static void Step(float dt)
        {
            var boxes = Boxes();
            foreach (var body in EngineHost.Active<Rigidbody>())
                body.Step(dt, boxes);
        }

        /// <summary>The nearest box that the ray enters; a box holding the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (var box in Boxes())
            {
                if (box.Contains(origin)) continue;
                if (box.Entry(origin, d, out float near) && near < hitInfo.distance)
                    hitInfo = new RaycastHit { point = origin + d * near, distance = near, collider = box };
            }
            return hitInfo.collider != null;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, while Unity gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Shader shader;

        public Material() { }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; shader = source.shader; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
        public Material material { get => materials[0]; set => materials[0] = value; }

        internal override void OnCloned() => materials = materials.Select(m => new Material(m)).ToArray();
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float startWidth = 1;
    }

    public class ParticleAnimator : Component { }

    public class ParticleSystem : Component
    {
        public float startSpeed;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;

        /// <summary>A blank texture.</summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        public void SetPixels32(Color32[] colors) => pixels = (Color32[])colors.Clone();
        public void Apply() { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying;

        /// <summary>
        /// Nothing clears isPlaying once it is set, and no sound is recorded, while in Unity it
        /// turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;

        /// <summary>The device's speaker: it prints the clip it plays.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            EngineHost.Sounds.Add(clip?.name);
            Console.WriteLine("[speaker] " + clip?.name);
        }
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    /// <summary>Draws nothing: it records what would be drawn, with the rotation in force.</summary>
    public static class GUI
    {
        public static int depth;
        internal static float angle;

        internal static void BeginPass() => angle = 0;

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) =>
            EngineHost.Draws.Add((position, image, angle));
    }

    public static class GUIUtility
    {
        /// <summary>
        /// Only the angle is summed and the pivot is ignored, unlike Unity, which rotates the GUI
        /// matrix around that point.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) => GUI.angle += angle;
    }

    /// <summary>
    /// The game's Resources folder beside the built game: a .png is a texture (its size read from
    /// the file, its pixels blank) and a .json is a model kept out of the scene until instantiated.
    /// A path that is not there gives null.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object asset)) return asset;
            string file = Path.Combine(root, path);
            if (File.Exists(file + ".png"))
            {
                byte[] header = new byte[24];
                using (var stream = File.OpenRead(file + ".png")) stream.ReadExactly(header, 0, 24);
                asset = new Texture2D(BigEndian(header, 16), BigEndian(header, 20)) { name = Path.GetFileName(path) };
            }
            else if (File.Exists(file + ".json"))
                asset = Model(JsonDocument.Parse(File.ReadAllText(file + ".json")).RootElement, null);
            return loaded[path] = asset;
        }

        /// <summary>
        /// This does nothing here, unlike Unity, which frees assets no longer referenced; the cache
        /// above keeps everything loaded.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

        static GameObject Model(JsonElement node, Transform parent)
        {
            var go = new GameObject(node.GetProperty("name").GetString(), false);
            go.transform.SetParentRaw(parent);
            if (node.TryGetProperty("clips", out JsonElement clips))
            {
                var animation = go.AddComponent<Animation>();
                foreach (var clip in clips.EnumerateObject())
                    animation.AddClip(new AnimationClip { name = clip.Name, length = clip.Value.GetSingle() }, clip.Name);
            }
            if (node.TryGetProperty("renderer", out JsonElement renderer))
            {
                var r = (Renderer)go.AddComponent(renderer.GetString() == "skinned" ? typeof(SkinnedMeshRenderer) : typeof(MeshRenderer));
                int count = node.TryGetProperty("materials", out JsonElement m) ? m.GetInt32() : 1;
                r.materials = Enumerable.Range(0, count).Select(_ => new Material()).ToArray();
            }
            if (node.TryGetProperty("children", out JsonElement children))
                foreach (var child in children.EnumerateArray()) Model(child, go.transform);
            return go;
        }
    }
}
