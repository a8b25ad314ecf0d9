// Stand-in for the Unity engine (not Unity): colliders, overlap and ray queries, trigger messages,
// rigidbodies and the character controller. Shapes are tested through their closest points, not
// by a physics solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public enum ForceMode { Force, Impulse }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform;
        public Rigidbody rigidbody;
        public Vector3 point;
        public float distance;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal bool live => enabled && gameObject.activeInHierarchy;
        internal Vector3 worldCenter(Vector3 center) => transform.TransformPoint(center);
        /// <summary>The point of this collider nearest to p (p itself when inside).</summary>
        internal abstract Vector3 Closest(Vector3 p);
        internal abstract Vector3 Middle { get; }
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        internal override Vector3 Middle => worldCenter(center);
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 s = transform.lossyScale;
            return Physics.ClampToSphere(p, Middle, radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
        internal override Vector3 Middle => worldCenter(center);
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p) - center;
            Vector3 h = size / 2;
            return transform.TransformPoint(center + new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z)));
        }
    }

    /// <summary>An upright capsule moved by Move, blocked by solid colliders and standing on the first one below.</summary>
    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2f;
        public Vector3 center;
        float stepOffset = 0.3f;
        public bool isGrounded { get; private set; }
        internal override Vector3 Middle => worldCenter(center);
        internal override Vector3 Closest(Vector3 p) => Capsule(Middle, 0)(p);

        Func<Vector3, Vector3> Capsule(Vector3 middle, float raiseBottom)
        {
            float half = Math.Max(0, height / 2 - radius);
            return p => Physics.ClampToSphere(p, middle + Vector3.up * Mathf.Clamp(p.y - middle.y, -half + raiseBottom, half), radius);
        }

        // Only colliders it does not touch already block it, so it can walk out of one it stands in.
        bool Blocked(Vector3 middle, List<Collider> inside) =>
            Physics.Solids(gameObject).Except(inside).Any(c => Physics.Touch(Capsule(middle, stepOffset), middle, c));

        public void Move(Vector3 motion)
        {
            Vector3 middle = Middle;
            List<Collider> inside = Physics.Solids(gameObject).Where(c => Physics.Touch(Capsule(middle, stepOffset), middle, c)).ToList();
            foreach (Vector3 step in new[] { new Vector3(motion.x, 0, 0), new Vector3(0, 0, motion.z) })
                if (step != Vector3.zero && !Blocked(middle + step, inside)) middle += step;
            isGrounded = false;
            if (motion.y < 0)
            {
                // Stands on the first solid collider below, within the fall of this move.
                if (Physics.Cast(middle, -Vector3.up, height / 2 - motion.y, -1, gameObject, false, out RaycastHit hit))
                {
                    middle.y = hit.point.y + height / 2;
                    isGrounded = true;
                }
                else middle.y += motion.y;
            }
            else if (!Blocked(middle + new Vector3(0, motion.y, 0), inside)) middle.y += motion.y;
            transform.position += middle - Middle;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public bool isKinematic;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion q) => transform.rotation = q;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.Impulse ? force / mass : force * Time.deltaTime / mass;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);

        /// <summary>Pushes away from the point lifted upwardsModifier below, fading to nothing at radius.</summary>
        public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier, ForceMode mode)
        {
            Vector3 away = position - explosionPosition;
            if (away.magnitude > radius) return;
            Vector3 dir = (away + Vector3.up * upwardsModifier).normalized;
            AddForce(dir * force * (1 - away.magnitude / radius), mode);
        }

        // Gravity and velocity move the body; it comes to rest on the first solid collider below.
        internal void Step()
        {
            if (isKinematic || !gameObject.activeInHierarchy) return;
            float dt = Time.deltaTime;
            velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
            Collider own = GetComponent<Collider>();
            if (own == null || !own.live || velocity.y > 0) return;
            Vector3 bottom = own.Closest(own.Middle - Vector3.up * 1000);
            float reach = -velocity.y * dt + 0.05f;
            if (Physics.Cast(bottom + Vector3.up * reach, -Vector3.up, reach + 0.001f, -1, gameObject, false, out RaycastHit hit))
            {
                transform.position += Vector3.up * (hit.point.y - bottom.y);
                // Ground friction as Unity's default material (0.6) slows sliding.
                Vector3 flat = new Vector3(velocity.x, 0, velocity.z);
                float slow = 0.6f * -Physics.gravity.y * dt;
                velocity = flat.magnitude > slow ? flat - flat.normalized * slow : Vector3.zero;
            }
        }
    }

    public class SpringJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Live(int mask) =>
            World.components.OfType<Collider>().Where(c => c.live && (mask & (1 << c.gameObject.layer)) != 0).ToList();

        internal static IEnumerable<Collider> Solids(GameObject self) =>
            Live(-1).Where(c => !c.isTrigger && c.gameObject != self);

        internal static Vector3 ClampToSphere(Vector3 p, Vector3 middle, float radius)
        {
            Vector3 d = p - middle;
            return d.magnitude <= radius ? p : middle + d.normalized * radius;
        }

        // Alternating closest points converge on a shared point when two convex shapes meet.
        internal static bool Touch(Func<Vector3, Vector3> a, Vector3 start, Collider b)
        {
            Vector3 p = start;
            for (int i = 0; i < 64; i++)
            {
                Vector3 q = b.Closest(p);
                if ((q - p).magnitude < 1e-4f) return true;
                Vector3 next = a(q);
                if ((next - q).magnitude < 1e-4f) return true;
                if ((next - p).magnitude < 1e-6f) return false;
                p = next;
            }
            return false;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
            Live(layerMask).Where(c => (c.Closest(position) - position).magnitude <= radius).ToArray();

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = -1)
        {
            Func<Vector3, Vector3> box = p =>
            {
                Vector3 l = orientation.inverse * (p - center);
                return center + orientation * new Vector3(Mathf.Clamp(l.x, -halfExtents.x, halfExtents.x),
                    Mathf.Clamp(l.y, -halfExtents.y, halfExtents.y), Mathf.Clamp(l.z, -halfExtents.z, halfExtents.z));
            };
            return Live(layerMask).Where(c => Touch(box, center, c)).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Raycast(origin, direction, out _, maxDistance);

        // By default rays pass the Ignore Raycast layer (2), as Unity's default layers.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = ~(1 << 2)) =>
            Cast(origin, direction, maxDistance, layerMask, null, true, out hitInfo);

        /// <summary>Nearest hit along the ray, found by stepping the distance to each shape; none from inside.</summary>
        internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int mask, GameObject ignore, bool triggers, out RaycastHit hit)
        {
            hit = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Live(mask).Where(c => c.gameObject != ignore && (triggers || !c.isTrigger)))
            {
                if ((c.Closest(origin) - origin).magnitude < 1e-4f) continue;
                float t = 0;
                for (int i = 0; i < 200 && t <= best; i++)
                {
                    Vector3 p = origin + dir * t;
                    float gap = (c.Closest(p) - p).magnitude;
                    if (gap < 1e-4f)
                    {
                        best = t;
                        Rigidbody rb = c.attachedRigidbody;
                        hit = new RaycastHit { collider = c, rigidbody = rb, transform = rb ? rb.transform : c.transform, point = p, distance = t };
                        break;
                    }
                    t += gap;
                }
            }
            return hit.collider != null;
        }

        // Bodies move, then each trigger sends Enter, Stay or Exit to the behaviours of both objects.
        internal static void Step()
        {
            foreach (Rigidbody rb in World.components.OfType<Rigidbody>().ToList()) rb.Step();
            List<Collider> live = Live(-1).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in live.Where(c => c.isTrigger))
                foreach (Collider b in live)
                    if (b.gameObject != a.gameObject && !(b.isTrigger && now.Contains((b, a))) && Touch(a.Closest, a.Middle, b))
                        now.Add((a, b));
            foreach (var pair in now) Message(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            // A collider that was switched off or deactivated leaves without a message.
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1.live && p.Item2.live).ToList()) Message(pair, "OnTriggerExit");
            touching = now;
        }

        static void Message((Collider a, Collider b) pair, string message)
        {
            foreach (MonoBehaviour m in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList()) World.Send(m, message, pair.b);
            foreach (MonoBehaviour m in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList()) World.Send(m, message, pair.a);
        }
    }
}
