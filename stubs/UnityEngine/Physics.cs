// Stand-in for Unity's physics and camera: box colliders as axis-aligned boxes, Raycast and
// BoxCastAll against them, a Rigidbody integrated each frame, and a plain top-down orthographic
// Camera for WorldToScreenPoint and ScreenPointToRay.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal float m_Distance;
        public Collider collider { get { return m_Collider; } }
        public float distance { get { return m_Distance; } }
        /// <summary>The attached Rigidbody's transform when there is one, else the collider's.</summary>
        public Transform transform
        {
            get
            {
                if (m_Collider == null) return null;
                Rigidbody body = m_Collider.attachedRigidbody;
                return body != null ? body.transform : m_Collider.transform;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The extents are never turned, so the box stays aligned with the world axes whatever the
        /// transform's rotation, unlike Unity's box collider, which rotates with its transform.
        /// </summary>
        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(transform.lossyScale, size) / 2f;
            Vector3 h = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            min = c - h;
            max = c + h;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        /// <summary>The nearest hit; a collider that holds the origin is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in Live(layerMask))
            {
                Vector3 min, max;
                c.Bounds(out min, out max);
                if (Inside(ray.origin, min, max)) continue;
                float d;
                if (Slab(ray.origin, ray.direction, min, max, out d) && d <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { m_Collider = c, m_Distance = d };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Sweeps a box; colliders it overlaps at the start come back with distance 0.
        /// Hits are ordered by distance.</summary>
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            foreach (Collider c in Live(DefaultRaycastLayers))
            {
                Vector3 min, max;
                c.Bounds(out min, out max);
                min -= halfExtents;
                max += halfExtents;
                float d;
                if (Inside(center, min, max)) d = 0f;
                else if (!Slab(center, dir, min, max, out d) || d > maxDistance) continue;
                hits.Add(new RaycastHit { m_Collider = c, m_Distance = d });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>Colliders a query can hit; a query runs no script, so the list is read as it is.</summary>
        static IEnumerable<Collider> Live(int layerMask)
        {
            foreach (Collider c in PlayerLoop.colliders)
                if (c.enabled && !c.destroyed && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0)
                    yield return c;
        }

        static bool Inside(Vector3 p, Vector3 min, Vector3 max)
        {
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }

        static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float distance)
        {
            float near = 0f, far = float.PositiveInfinity;
            distance = 0f;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return false;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            distance = near;
            return true;
        }
    }

    public enum ForceMode { Acceleration = 5 }

    /// <summary>Moved by its velocities every frame; no gravity and no collisions. Its mass is 1, so
    /// a force is an acceleration.</summary>
    public class Rigidbody : Component
    {
        const float angularDrag = 0.05f;
        public float drag;
        public float maxAngularVelocity = 7f;
        Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * torque * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }

        /// <summary>
        /// Integrates once per rendered frame with Time.deltaTime, where Unity steps physics at the
        /// fixed timestep.
        /// </summary>
        internal override void EngineUpdate()
        {
            float dt = Time.deltaTime;
            velocity *= Math.Max(0f, 1f - drag * dt);
            angularVelocity *= Math.Max(0f, 1f - angularDrag * dt);
            transform.position += velocity * dt;
            float angle = angularVelocity.magnitude * dt * 180f / (float)Math.PI;
            if (angle > 0f)
            {
                Vector3 axis = angularVelocity.normalized;
                float s = (float)Math.Sin(angle * Math.PI / 360.0);
                var q = new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(angle * Math.PI / 360.0));
                transform.rotation = q * transform.rotation;
            }
        }
    }

    /// <summary>A top-down orthographic view of the x-z plane, the screen 1280 by 720 pixels.</summary>
    public class Camera : Behaviour
    {
        const float orthographicSize = 9f;
        const int pixelWidth = 1280, pixelHeight = 720;

        float PixelsPerUnit { get { return pixelHeight / (2f * orthographicSize); } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.objects)
                    if (go.tag == "MainCamera" && !go.destroyed && go.activeInHierarchy)
                    {
                        var cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled) return cam;
                    }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) * PixelsPerUnit + pixelWidth / 2f,
                (position.z - c.z) * PixelsPerUnit + pixelHeight / 2f, c.y - position.y);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 c = transform.position;
            return new Ray(new Vector3(c.x + (pos.x - pixelWidth / 2f) / PixelsPerUnit, c.y,
                c.z + (pos.y - pixelHeight / 2f) / PixelsPerUnit), Vector3.down);
        }
    }
}
