// Stand-in for Unity's physics: no gravity, axis-aligned boxes and spheres, trigger and collision messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1;

        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }

        public float drag { get; set; }

        // ForceMode.Force over one physics step: dv = F dt / m.
        public void AddForce(Vector3 force)
        {
            velocity += force * (Time.fixedDeltaTime / mass);
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            // The position is ignored. Unity also adds torque from the offset between that point
            // and the centre of mass, so an off-centre push spins the body in Unity but not here.
            AddForce(force);
        }

        public void AddTorque(Vector3 torque)
        {
            // Unity applies torque through the body's inertia tensor. This stub divides by mass,
            // as it does for a force.
            angularVelocity += torque * (Time.fixedDeltaTime / mass);
        }

        // Pushes away from the point, falling off to nothing at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            if (away.magnitude < explosionRadius)
            {
                Vector3 direction = away.magnitude > 0 ? away.normalized : Vector3.up;
                AddForce(direction * explosionForce * (1 - away.magnitude / explosionRadius));
            }
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger { get; set; }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        // Half extents of the axis-aligned box around the collider.
        internal abstract Vector3 Extents();
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal float worldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            }
        }

        internal override Vector3 Extents()
        {
            return Vector3.one * worldRadius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 Extents()
        {
            Vector3 scale = transform.lossyScale;
            return Vector3.Scale(size, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z))) * 0.5f;
        }
    }

    public class Collision
    {
        public Vector3 impulse { get; internal set; }

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public Rigidbody rigidbody { get; internal set; }
    }

    internal static class Physics
    {
        private const float RESTITUTION = 0.5f;
        private static HashSet<(Collider, Collider)> ms_triggers = new HashSet<(Collider, Collider)>();
        private static HashSet<(Collider, Collider)> ms_contacts = new HashSet<(Collider, Collider)>();

        internal static void Clear()
        {
            ms_triggers.Clear();
            ms_contacts.Clear();
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider> colliders = Object.FindObjectsOfType<Collider>().ToList();
            List<Rigidbody> bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.transform.position += body.velocity * dt;
                body.velocity *= Mathf.Max(0, 1 - body.drag * dt);
            }
            HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
            HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
            List<(GameObject, string, object)> messages = new List<(GameObject, string, object)>();
            for (int i = 0; i < colliders.Count; ++i)
            {
                for (int j = i + 1; j < colliders.Count; ++j)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    Rigidbody bodyA = bodies[i];
                    Rigidbody bodyB = bodies[j];
                    if ((bodyA == null && bodyB == null) || bodyA == bodyB || !Overlap(a, b, out Vector3 normal, out float depth))
                    {
                        continue;
                    }
                    // Only entering and leaving send trigger messages. Unity also sends
                    // OnTriggerStay on each step that a pair stays overlapped, which this stub
                    // never does.
                    if (a.isTrigger || b.isTrigger)
                    {
                        triggers.Add((a, b));
                        if (!ms_triggers.Contains((a, b)))
                        {
                            messages.Add((a.gameObject, "OnTriggerEnter", b));
                            messages.Add((b.gameObject, "OnTriggerEnter", a));
                        }
                        continue;
                    }
                    Vector3 impulse = Resolve(bodyA, bodyB, normal, depth);
                    string message = ms_contacts.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
                    contacts.Add((a, b));
                    messages.Add((a.gameObject, message, new Collision { impulse = impulse, gameObject = b.gameObject, rigidbody = bodyB }));
                    messages.Add((b.gameObject, message, new Collision { impulse = impulse, gameObject = a.gameObject, rigidbody = bodyA }));
                }
            }
            foreach ((Collider a, Collider b) in ms_triggers.Except(triggers))
            {
                if (a != null && b != null && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    messages.Add((a.gameObject, "OnTriggerExit", b));
                    messages.Add((b.gameObject, "OnTriggerExit", a));
                }
            }
            ms_triggers = triggers;
            // A pair that stops touching drops out of the contacts with no message, where Unity
            // would send OnCollisionExit.
            ms_contacts = contacts;
            foreach ((GameObject target, string message, object argument) in messages)
            {
                if (target != null)
                {
                    Engine.Send(target, message, argument);
                }
            }
        }

        // Touching within a millimetre counts; the normal points from a to b.
        private static bool Overlap(Collider a, Collider b, out Vector3 normal, out float depth)
        {
            Vector3 offset = b.transform.position - a.transform.position;
            if (a is SphereCollider sphereA && b is SphereCollider sphereB)
            {
                normal = offset.magnitude > 0 ? offset.normalized : Vector3.up;
                depth = sphereA.worldRadius + sphereB.worldRadius - offset.magnitude;
                return depth > -0.001f;
            }
            if (a is SphereCollider || b is SphereCollider)
            {
                SphereCollider sphere = a as SphereCollider ?? (SphereCollider)b;
                Collider box = sphere == a ? b : a;
                Vector3 extents = box.Extents();
                Vector3 local = sphere.transform.position - box.transform.position;
                Vector3 closest = new Vector3(Mathf.Clamp(local.x, -extents.x, extents.x), Mathf.Clamp(local.y, -extents.y, extents.y), Mathf.Clamp(local.z, -extents.z, extents.z));
                Vector3 outward = local - closest;
                if (outward.magnitude > 0)
                {
                    normal = outward.normalized;
                    depth = sphere.worldRadius - outward.magnitude;
                }
                else
                {
                    BoxDepth(local, extents, Vector3.zero, out normal, out depth);
                    depth += sphere.worldRadius;
                }
                // normal points from the box to the sphere; turn it to point from a to b.
                normal = sphere == b ? normal : -normal;
                return depth > -0.001f;
            }
            return BoxDepth(offset, a.Extents(), b.Extents(), out normal, out depth);
        }

        private static bool BoxDepth(Vector3 offset, Vector3 extentsA, Vector3 extentsB, out Vector3 normal, out float depth)
        {
            float x = extentsA.x + extentsB.x - Mathf.Abs(offset.x);
            float y = extentsA.y + extentsB.y - Mathf.Abs(offset.y);
            float z = extentsA.z + extentsB.z - Mathf.Abs(offset.z);
            depth = Mathf.Min(x, Mathf.Min(y, z));
            normal = depth == x ? new Vector3(offset.x < 0 ? -1 : 1, 0, 0)
                : depth == y ? new Vector3(0, offset.y < 0 ? -1 : 1, 0)
                : new Vector3(0, 0, offset.z < 0 ? -1 : 1);
            return x > -0.001f && y > -0.001f && z > -0.001f;
        }

        // Pushes the pair apart and exchanges momentum along the normal; returns the impulse given.
        private static Vector3 Resolve(Rigidbody a, Rigidbody b, Vector3 normal, float depth)
        {
            float inverseA = a == null ? 0 : 1 / a.mass;
            float inverseB = b == null ? 0 : 1 / b.mass;
            if (depth > 0)
            {
                if (a != null)
                {
                    a.transform.position -= normal * (depth * inverseA / (inverseA + inverseB));
                }
                if (b != null)
                {
                    b.transform.position += normal * (depth * inverseB / (inverseA + inverseB));
                }
            }
            Vector3 velocityA = a == null ? Vector3.zero : a.velocity;
            Vector3 velocityB = b == null ? Vector3.zero : b.velocity;
            float approach = Vector3.Dot(velocityB - velocityA, normal);
            if (approach >= 0)
            {
                return Vector3.zero;
            }
            float impulse = -(1 + RESTITUTION) * approach / (inverseA + inverseB);
            if (a != null)
            {
                a.velocity -= normal * (impulse * inverseA);
            }
            if (b != null)
            {
                b.velocity += normal * (impulse * inverseB);
            }
            return normal * impulse;
        }
    }
}
