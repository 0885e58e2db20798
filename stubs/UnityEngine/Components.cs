/*
 * Stand-in for the Unity engine: the built-in components and assets that the scripts use.
 * Physics is simple rigid-body motion: forces change velocity, wheel colliders drive, brake and
 * steer their body, and overlapping colliders raise OnTriggerEnter/OnTriggerStay and
 * OnCollisionEnter without pushing anything apart. Audio only records its state and nothing is
 * rendered. Analytics only logs its events.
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
            if (isKinematic) return;
            angularVelocity += transform.rotation * new Vector3(x, y, z) * (Time.fixedDeltaTime / mass);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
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
            foreach (GameObject go in EngineHost.scene.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb != null && !rb.isKinematic) move(rb, dt);
                foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled && !(c is WheelCollider)) colliders.Add(c);
            }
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

        static void move(Rigidbody rb, float dt)
        {
            WheelCollider[] wheels = rb.GetComponentsInChildren<WheelCollider>();
            Transform t = rb.transform;
            if (wheels.Length > 0)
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
                Vector3 fwd = t.forward;
                float speed = Vector3.Dot(rb.velocity, fwd) + motor / rb.mass * dt;
                speed = Mathf.MoveTowards(speed, 0f, brake / rb.mass * dt);
                float yaw = speed * (float)Math.Tan(steer * Mathf.Deg2Rad) / wheelBase * Mathf.Rad2Deg * dt;
                t.rotation = Quaternion.AngleAxis(yaw, Vector3.up) * t.rotation;
                rb.velocity = t.forward * speed + Vector3.up * rb.velocity.y;
            }
            t.position += rb.velocity * dt;
            float w2 = rb.angularVelocity.magnitude;
            if (w2 > 0f) t.rotation = Quaternion.AngleAxis(w2 * dt * Mathf.Rad2Deg, rb.angularVelocity) * t.rotation;
            rb.angularVelocity *= 1f / (1f + rb.angularDrag * dt);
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
