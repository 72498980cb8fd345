// Engine stand-in (not Unity): the built-in components and art types the game uses. Nothing is
// drawn or heard; physics is not simulated (a Rigidbody keeps its velocity and FixedUpdate moves
// the body by it; collisions and triggers are delivered by the host through Engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;

        // A plain pinhole view of Screen's size looking down the camera's forward axis.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = transform.InverseTransformPoint(position);
            float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float z = local.z == 0 ? 1e-5f : local.z;
            return new Vector3(Screen.width / 2f + local.x * f / z, Screen.height / 2f + local.y * f / z, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            var local = new Vector3((position.x - Screen.width / 2f) * position.z / f, (position.y - Screen.height / 2f) * position.z / f, position.z);
            return transform.TransformPoint(local);
        }
    }

    public class Renderer : Component
    {
        Material m_Material;
        public Material material
        {
            // The first read makes a new material with no shader, named after the GameObject,
            // whereas Unity copies the renderer's shared material and names the copy after that
            // material.
            get { if (m_Material == null) m_Material = new Material((Shader)null) { name = gameObject.name + " (Instance)" }; return m_Material; }
            set => m_Material = value;
        }
    }

    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                if (!s_Ids.TryGetValue(name, out var id)) s_Ids[name] = id = s_Ids.Count + 1;
                return id;
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public void SetFloat(string name, float value) => m_Values[name] = value;
        /// <summary>
        /// An id is stored apart from its name, so a value set with SetFloat by name is not seen by
        /// GetFloat with PropertyToID of that name, where Unity treats both as one property.
        /// </summary>
        public void SetFloat(int nameID, float value) => m_Values["#" + nameID] = value;
        public float GetFloat(string name) => m_Values.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public float GetFloat(int nameID) => GetFloat("#" + nameID);
        public void SetColor(string name, Color value) => m_Values[name] = value;
        public Color GetColor(string name) => m_Values.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
        public void SetTexture(string name, Texture value) => m_Values[name] = value;
        public void SetVector(string name, Vector4 value) => m_Values[name] = value;
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>A texture that keeps its pixels in memory. No image decoder: a loaded image keeps its bytes as
    /// they are and takes its size from a PNG header (its pixels stay blank); a texture of pixels encodes as PNG.</summary>
    public class Texture2D : Texture
    {
        Color[] m_Pixels;
        byte[] m_Encoded;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height; format = textureFormat;
            m_Pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) => m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * width), (int)(v * height));
        public void Apply() { }
        public bool LoadImage(byte[] data)
        {
            m_Encoded = data;
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
                m_Pixels = new Color[width * height];
            }
            // Any non-empty data counts as loaded, even data that is no image, where Unity returns
            // false when it cannot decode it.
            return data != null && data.Length > 0;
        }

        /// <summary>
        /// Once an image is loaded its bytes come back unchanged, ignoring later SetPixel calls,
        /// and EncodeToJPG never encodes pixels, where Unity encodes the current pixels in both.
        /// </summary>
        public byte[] EncodeToPNG() => m_Encoded ?? Png();
        public byte[] EncodeToJPG() => m_Encoded ?? new byte[0];

        // An 8-bit RGBA PNG of the pixels, top row first.
        byte[] Png()
        {
            var raw = new System.IO.MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = m_Pixels[y * width + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var z = new System.IO.MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            Chunk(png, "IHDR", new byte[] { (byte)(width >> 24), (byte)(width >> 16), (byte)(width >> 8), (byte)width, (byte)(height >> 24), (byte)(height >> 16), (byte)(height >> 8), (byte)height, 8, 6, 0, 0, 0 });
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(System.IO.Stream s, string type, byte[] data)
        {
            var body = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
            data.CopyTo(body, 4);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            crc = ~crc;
            s.Write(new[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length });
            s.Write(body);
            s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? "" };
    }

    public class Font : Object { }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports one second here, where Unity reports the clip's real duration;
        /// AudioSource.isPlaying ends by it.
        /// </summary>
        public float length { get; internal set; } = 1f;
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        float m_PlayedAt = -1f;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        /// <summary>
        /// After Play, a source with no clip reports playing until Stop, whereas Unity plays
        /// nothing without a clip.
        /// </summary>
        public bool isPlaying => m_PlayedAt >= 0f && (loop || clip == null || Time.time - m_PlayedAt < clip.length);
        public void Play() { m_PlayedAt = Time.time; }
        public void Stop() { m_PlayedAt = -1f; }
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Keeps the state it was told to play; nothing animates.</summary>
    public class Animator : Behaviour
    {
        public string CurrentState { get; private set; }
        public float speed { get; set; } = 1f;
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }
        public void StartPlayback() { }
    }

    public class ParticleSystem : Component
    {
        public float duration { get; set; } = 1f;
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    /// <summary>Keeps velocity; forces change it; each fixed step moves the body by it. No gravity, no contacts.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        [SerializeField] float m_Drag;
        public float drag { get => m_Drag; set => m_Drag = value; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;
        public RigidbodyConstraints constraints { get; set; }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);

        /// <summary>
        /// Velocity changes at once, where Unity applies an added force during the next physics
        /// step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // Mass and inertia are ignored, so the torque itself (times the fixed step for Force
            // and Acceleration) is added, where Unity divides by the body's inertia for Force and
            // Impulse.
            angularVelocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? torque : torque * Time.fixedDeltaTime;
            angularVelocity = Vector3.ClampMagnitude(angularVelocity, maxAngularVelocity);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(transform.TransformDirection(torque), mode);

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            var d = transform.position - explosionPosition;
            if (explosionRadius > 0 && d.magnitude > explosionRadius) return;
            var falloff = explosionRadius > 0 ? 1f - d.magnitude / explosionRadius : 1f;
            // upwardsModifier adds that much of up to the unit direction, whereas Unity lowers the
            // explosion point by it.
            var dir = (d.normalized + Vector3.up * upwardsModifier).normalized;
            AddForce(dir * explosionForce * falloff, mode);
        }

        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            var v = velocity * (1f - Math.Min(1f, drag * dt));
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            velocity = v;
            transform.position += v * dt;
            // Freezing rotation about any one axis stops all rotation here, where Unity holds only
            // that axis.
            if (!freezeRotation && (constraints & RigidbodyConstraints.FreezeRotation) == 0 && angularVelocity.sqrMagnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
    public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; public Vector3 center { get; set; } }
    public class CapsuleCollider : Collider { }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    /// <summary>What a collision reports: the other object, where it was and how hard.</summary>
    public class Collision
    {
        internal Collision(GameObject other, GameObject self)
        {
            gameObject = other;
            // The contact is the midpoint of the two positions, its normal pointing from the other
            // object to this one, whatever their shapes, unlike Unity's real contact points.
            var p = (other.transform.position + self.transform.position) / 2f;
            var n = (self.transform.position - other.transform.position).normalized;
            contacts = new[] { new ContactPoint { point = p, normal = n } };
            var ro = other.GetComponent<Rigidbody>(); var rs = self.GetComponent<Rigidbody>();
            relativeVelocity = (rs != null ? rs.velocity : Vector3.zero) - (ro != null ? ro.velocity : Vector3.zero);
        }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public ContactPoint[] contacts { get; }
        public Vector3 relativeVelocity { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider?.transform;
    }

    /// <summary>Physics is not simulated: overlaps find nothing; a ray with a hit report hits box colliders (as axis-aligned boxes) and nothing else.</summary>
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        /// <summary>The nearest box collider of the mask's layers that the ray enters within maxDistance (a ray starting inside a box doesn't hit it).</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hitInfo = default;
            var dir = direction.normalized;
            bool found = false;
            foreach (var go in Engine.s_Objects.ToArray())
            {
                // The default mask of -1 takes in every layer, also the Ignore Raycast layer that
                // Unity's default raycast mask leaves out.
                if (go.m_Destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.m_Components)
                {
                    if (!(c is BoxCollider box) || !box.enabled || box.m_Destroyed) continue;
                    var s = go.transform.lossyScale;
                    var center = go.transform.position + Vector3.Scale(box.center, s);
                    var half = Vector3.Scale(box.size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))) / 2f;
                    float enter = 0f, exit = maxDistance;
                    int axis = -1;
                    for (int i = 0; i < 3 && enter <= exit; i++)
                    {
                        float min = center[i] - half[i], max = center[i] + half[i];
                        if (Mathf.Abs(dir[i]) < 1e-7f) { if (origin[i] < min || origin[i] > max) enter = exit + 1; continue; }
                        float t1 = (min - origin[i]) / dir[i], t2 = (max - origin[i]) / dir[i];
                        if (Mathf.Min(t1, t2) > enter) { enter = Mathf.Min(t1, t2); axis = i; }
                        exit = Mathf.Min(exit, Mathf.Max(t1, t2));
                    }
                    if (axis < 0 || enter > exit || found && enter >= hitInfo.distance) continue;
                    var normal = Vector3.zero;
                    normal[axis] = dir[axis] > 0 ? -1f : 1f;
                    hitInfo = new RaycastHit { point = origin + dir * enter, normal = normal, distance = enter, collider = box };
                    found = true;
                }
            }
            return found;
        }

    }

    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }
}
