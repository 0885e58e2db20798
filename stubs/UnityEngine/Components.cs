/*
 * Stand-in for the Unity engine: the built-in components and assets that the scripts use.
 * Physics is simple rigid-body motion: gravity and forces change velocity, torques turn a body
 * through the inertia of its collider box, its wheels (or its collider's bottom) rest on the static
 * colliders under them as damped springs, wheels on the ground drive, brake and steer the body, and
 * overlapping colliders raise OnTriggerEnter/OnTriggerStay and OnCollisionEnter without pushing
 * anything apart. Audio only records its state and nothing is rendered. Analytics only logs its
 * events.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool isKinematic;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;
        public Vector3 velocity, angularVelocity;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: velocity += f * (dt / mass); break;
                case ForceMode.Acceleration: velocity += f * dt; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                default: velocity += f; break;
            }
        }
        public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * f, mode); }
        public void AddRelativeTorque(float x, float y, float z)
        {
            if (!isKinematic) addTorque(transform.rotation * new Vector3(x, y, z), Time.fixedDeltaTime);
        }

        /// <summary>The first solid, non-wheel collider on the body: its center is the center of mass, its size gives the inertia.</summary>
        internal Collider body { get { return Array.Find(GetComponents<Collider>(), c => !c.isTrigger && !(c is WheelCollider)); } }
        internal void addTorque(Vector3 torque, float dt)
        {
            Collider b = body;
            Vector3 s = b == null ? Vector3.one : Vector3.Scale(b.halfSize * 2f, transform.lossyScale);
            Vector3 inertia = new Vector3(s.y * s.y + s.z * s.z, s.x * s.x + s.z * s.z, s.x * s.x + s.y * s.y) * (mass / 12f);
            Vector3 local = Quaternion.Inverse(transform.rotation) * torque;
            angularVelocity += transform.rotation * new Vector3(local.x / inertia.x, local.y / inertia.y, local.z / inertia.z) * dt;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        internal virtual Vector3 halfSize { get { return Vector3.zero; } }
        internal void bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 h = Vector3.Scale(halfSize, transform.lossyScale), c = transform.TransformPoint(center);
            min = max = c;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = c + transform.rotation * new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 halfSize { get { return size * 0.5f; } }
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 halfSize { get { return new Vector3(radius, radius, radius); } }
    }
    public class WheelCollider : Collider
    {
        public float radius = 0.4f;
        public float motorTorque, brakeTorque, steerAngle;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Collider thisCollider, otherCollider;
    }
    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string name) { int v; return EngineHost.layers.TryGetValue(name, out v) ? v : -1; }
    }

    public static class Physics
    {
        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        internal static void Step(float dt)
        {
            List<Collider> colliders = new List<Collider>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject go in EngineHost.scene.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb != null && !rb.isKinematic) bodies.Add(rb);
                foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled && !(c is WheelCollider)) colliders.Add(c);
            }
            List<Collider> ground = colliders.FindAll(c => !c.isTrigger && c.attachedRigidbody == null);
            foreach (Rigidbody rb in bodies) move(rb, ground, dt);
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
                    if ((ra == null && rbb == null) || ra == rbb || !overlap(a, b)) continue;
                    var pair = new KeyValuePair<Collider, Collider>(a, b);
                    now.Add(pair);
                    bool enter = !touching.Contains(pair);
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (enter) { trigger("OnTriggerEnter", a, b); trigger("OnTriggerEnter", b, a); }
                        trigger("OnTriggerStay", a, b); trigger("OnTriggerStay", b, a);
                    }
                    else if (enter) { collide(a, b); collide(b, a); }
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void move(Rigidbody rb, List<Collider> ground, float dt)
        {
            Transform t = rb.transform;
            Collider body = rb.body;
            Vector3 localCom = Vector3.Scale(t.lossyScale, body != null ? body.center : Vector3.zero), com = t.position + t.rotation * localCom;
            WheelCollider[] wheels = rb.GetComponentsInChildren<WheelCollider>();
            rb.velocity += new Vector3(0f, -9.81f, 0f) * dt;

            // Each wheel, or the collider's bottom when there are none, rests on the ground under it
            // as a spring that sags 5 cm under the body's weight, damped at about 0.7 of critical.
            int n = Math.Max(wheels.Length, 1);
            bool grounded = false;
            for (int i = 0; i < n && (wheels.Length > 0 || body != null); i++)
            {
                Vector3 p = wheels.Length > 0 ? wheels[i].transform.position : com;
                float reach = wheels.Length > 0 ? wheels[i].radius : body.halfSize.y * t.lossyScale.y, top = float.NegativeInfinity;
                foreach (Collider g in ground)
                {
                    Vector3 min, max;
                    g.bounds(out min, out max);
                    if (p.x >= min.x && p.x <= max.x && p.z >= min.z && p.z <= max.z && max.y <= p.y) top = Math.Max(top, max.y);
                }
                float depth = top - (p.y - reach);
                if (depth <= 0f) continue;
                grounded = true;
                Vector3 at = new Vector3(p.x, top, p.z) - com;
                float force = Math.Max(0f, rb.mass / n * (200f * depth - 20f * (rb.velocity + Vector3.Cross(rb.angularVelocity, at)).y));
                rb.velocity += Vector3.up * (force / rb.mass * dt);
                rb.addTorque(Vector3.Cross(at, Vector3.up * force), dt);
            }

            if (wheels.Length > 0 && grounded)
            {
                float motor = 0, brake = 0, steer = 0, minZ = float.MaxValue, maxZ = float.MinValue;
                foreach (WheelCollider w in wheels)
                {
                    motor += w.motorTorque / w.radius; brake += w.brakeTorque / w.radius;
                    if (Math.Abs(w.steerAngle) > Math.Abs(steer)) steer = w.steerAngle;
                    float z = w.transform.localPosition.z;
                    minZ = Math.Min(minZ, z); maxZ = Math.Max(maxZ, z);
                }
                float wheelBase = Math.Max(maxZ - minZ, 1f);
                // the wheels push along the level heading only, and hold the body against sliding sideways
                Vector3 fwd = new Vector3(t.forward.x, 0f, t.forward.z).normalized;
                float speed = Vector3.Dot(rb.velocity, fwd) + motor / rb.mass * dt;
                speed = Mathf.MoveTowards(speed, 0f, brake / rb.mass * dt);
                Quaternion turn = Quaternion.AngleAxis(speed * (float)Math.Tan(steer * Mathf.Deg2Rad) / wheelBase * Mathf.Rad2Deg * dt, Vector3.up);
                t.rotation = turn * t.rotation;
                rb.angularVelocity = turn * rb.angularVelocity;
                rb.velocity = turn * fwd * speed + Vector3.up * rb.velocity.y;
            }
            if (rb.angularVelocity.magnitude > rb.maxAngularVelocity) rb.angularVelocity = rb.angularVelocity.normalized * rb.maxAngularVelocity;
            float w2 = rb.angularVelocity.magnitude;
            if (w2 > 0f) t.rotation = Quaternion.AngleAxis(w2 * dt * Mathf.Rad2Deg, rb.angularVelocity) * t.rotation;
            rb.angularVelocity *= 1f / (1f + rb.angularDrag * dt);
            t.position = com + rb.velocity * dt - t.rotation * localCom;
        }

        static bool overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            a.bounds(out amin, out amax); b.bounds(out bmin, out bmax);
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }
        static void send(Collider self, string msg, object arg)
        {
            self.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }
        static void trigger(string msg, Collider self, Collider other) { send(self, msg, other); }
        static void collide(Collider self, Collider other)
        {
            Rigidbody orb = other.attachedRigidbody;
            send(self, "OnCollisionEnter", new Collision
            {
                gameObject = orb != null ? orb.gameObject : other.gameObject,
                collider = other,
                contacts = new[] { new ContactPoint { thisCollider = self, otherCollider = other, point = other.transform.position } }
            });
        }
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, playOnAwake;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }
    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool own;
        public Material material
        {
            get
            {
                if (!own) { sharedMaterial = new Material { name = sharedMaterial?.name + " (Instance)", color = sharedMaterial?.color ?? Color.white, mainTexture = sharedMaterial?.mainTexture }; own = true; }
                return sharedMaterial;
            }
        }
    }
    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = EngineHost.scene.Find(g => g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() != null);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }
    public class Animator : Behaviour { public float speed = 1f; }
    public class AnimationState { }
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
    public class TextAsset : Object
    {
        readonly string _text;
        public TextAsset(string text) { _text = text; }
        public string text { get { return _text; } }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        [SerializeField] protected string m_Text = string.Empty;
        public virtual string text { get { return m_Text; } set { m_Text = value; } }
    }
}

namespace UnityEngine.Cloud.Analytics
{
    public enum AnalyticsResult { Ok }
    public static class UnityAnalytics
    {
        public static AnalyticsResult StartSDK(string appId) { Debug.Log("Analytics: started " + appId); return AnalyticsResult.Ok; }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            List<string> parts = new List<string>();
            foreach (var kv in eventData) parts.Add(kv.Key + "=" + kv.Value);
            Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", parts) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
