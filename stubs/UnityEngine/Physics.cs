// Stand-in for Unity's physics: sphere and box colliders, rigidbodies, queries and contact messages (no simulation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal Vector3 Center(Vector3 local) => transform.position + transform.rotation * local;

        // Distance along a unit ray to this shape grown by pad, with the surface normal; -1 if missed.
        internal virtual float Cast(Vector3 origin, Vector3 dir, float pad, out Vector3 normal)
        {
            normal = Vector3.zero;
            return -1f;
        }

        internal virtual bool Touches(Vector3 point, float pad) => false;

        internal virtual bool Overlaps(Collider other) => false;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override float Cast(Vector3 origin, Vector3 dir, float pad, out Vector3 normal)
        {
            Vector3 c = Center(center), oc = origin - c;
            float r = radius + pad, b = Vector3.Dot(oc, dir), disc = b * b - (oc.sqrMagnitude - r * r);
            normal = Vector3.zero;
            if (disc < 0)
            {
                return -1f;
            }
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0)
            {
                return -1f;
            }
            normal = (origin + dir * t - c).normalized;
            return t;
        }

        internal override bool Touches(Vector3 point, float pad) => (point - Center(center)).sqrMagnitude <= (radius + pad) * (radius + pad);

        internal override bool Overlaps(Collider other) => other.Touches(Center(center), radius);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override float Cast(Vector3 origin, Vector3 dir, float pad, out Vector3 normal)
        {
            // This and the other box tests keep the box axis-aligned in world space: only its
            // center turns with the transform, while Unity's box also rotates its extents.
            Vector3 c = Center(center), h = size / 2f;
            float[] o = { origin.x - c.x, origin.y - c.y, origin.z - c.z }, d = { dir.x, dir.y, dir.z }, e = { h.x + pad, h.y + pad, h.z + pad };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            var n = new float[3];
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (Math.Abs(o[i]) > e[i])
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    n = new float[3];
                    n[i] = -Math.Sign(d[i]);
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            normal = new Vector3(n[0], n[1], n[2]);
            return near > far || near < 0 ? -1f : near;
        }

        internal override bool Touches(Vector3 point, float pad)
        {
            Vector3 d = Closest(point) - point;
            return d.sqrMagnitude <= pad * pad;
        }

        internal Vector3 Closest(Vector3 p)
        {
            Vector3 c = Center(center), h = size / 2f;
            return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
        }

        internal override bool Overlaps(Collider other)
        {
            BoxCollider box = other as BoxCollider;
            if (box == null)
            {
                return other.Overlaps(this);
            }
            Vector3 d = Center(center) - box.Center(box.center), h = (size + box.size) / 2f;
            return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y && Math.Abs(d.z) <= h.z;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public Vector3 velocity;

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            // upwardsModifier and isKinematic are ignored, whereas Unity lifts the push with
            // upwardsModifier and leaves kinematic bodies unmoved.
            Vector3 away = transform.position - explosionPosition;
            float dist = away.magnitude;
            float amount = explosionRadius > 0 ? explosionForce * Math.Max(0f, 1f - dist / explosionRadius) : explosionForce;
            Vector3 dir = dist > 1e-5f ? away / dist : Vector3.up;
            float scale = mode == ForceMode.Impulse ? 1f / mass : Time.fixedDeltaTime / mass;
            velocity += dir * amount * scale;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get
            {
                if (collider == null)
                {
                    return null;
                }
                Rigidbody body = collider.attachedRigidbody;
                return body != null ? body.transform : collider.transform;
            }
        }
    }

    public class Collision
    {
        public Collider collider;

        public Rigidbody rigidbody => collider.attachedRigidbody;

        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;

        public GameObject gameObject => transform.gameObject;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        sealed class Contact
        {
            public Collider a, b;
            public bool trigger;
        }

        static readonly Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();

        internal static void Clear() => contacts.Clear();

        static bool Live(Collider c) => c != null && c.enabled && !c.gameObject.prefab && c.gameObject.activeInHierarchy;

        static List<Collider> Colliders(int layerMask)
        {
            var list = new List<Collider>();
            foreach (GameObject go in Host.scene)
            {
                if (!go.destroyed && go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Collider col && col.enabled)
                        {
                            list.Add(col);
                        }
                    }
                }
            }
            return list;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders(layerMask).FindAll(c => c.Touches(position, radius)).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return SphereCast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            Vector3 dir = direction.normalized;
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 normal = Vector3.zero;
                float t = c.Touches(origin, radius) ? -1f : c.Cast(origin, dir, radius, out normal);
                if (t >= 0 && t <= maxDistance && (!found || t < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { collider = c, distance = t, normal = normal, point = origin + dir * t - normal * radius };
                }
            }
            return found;
        }

        /// <summary>
        /// Only detects contacts and sends messages. Unlike Unity, it moves no body, so velocity
        /// and useGravity have no effect here.
        /// </summary>
        internal static void Step()
        {
            List<Collider> all = Colliders(AllLayers);
            List<Rigidbody> bodies = all.ConvertAll(c => c.attachedRigidbody);
            var touching = new HashSet<(int, int)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // isKinematic is not checked, so two kinematic bodies still get
                    // OnCollisionEnter, which Unity does not send.
                    if ((bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j] || !Live(a) || !Live(b) || !a.Overlaps(b))
                    {
                        continue;
                    }
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    touching.Add(key);
                    Contact contact;
                    // A lasting or ending solid contact sends nothing: OnCollisionStay and
                    // OnCollisionExit never come from this stub, unlike Unity.
                    if (contacts.TryGetValue(key, out contact))
                    {
                        if (contact.trigger)
                        {
                            SendBoth(a, b, "OnTriggerStay", true);
                        }
                        continue;
                    }
                    contact = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                    contacts[key] = contact;
                    SendBoth(a, b, contact.trigger ? "OnTriggerEnter" : "OnCollisionEnter", contact.trigger);
                }
            }
            foreach (var pair in new List<KeyValuePair<(int, int), Contact>>(contacts))
            {
                if (touching.Contains(pair.Key))
                {
                    continue;
                }
                contacts.Remove(pair.Key);
                if (pair.Value.trigger && Live(pair.Value.a) && Live(pair.Value.b))
                {
                    SendBoth(pair.Value.a, pair.Value.b, "OnTriggerExit", true);
                }
            }
        }

        static void SendBoth(Collider a, Collider b, string message, bool trigger)
        {
            Send(a, b, message, trigger);
            Send(b, a, message, trigger);
        }

        static void Send(Collider self, Collider other, string message, bool trigger)
        {
            if (!Live(self) || !Live(other))
            {
                return;
            }
            // The Collision carries only the other collider, with no contact points or relative
            // velocity as in Unity.
            Host.SendTo(self.gameObject, message, trigger ? (object)other : new Collision { collider = other });
        }
    }
}
