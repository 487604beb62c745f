// Stand-in for Unity's 2D and 3D physics, which is part of the engine and not rebuilt: colliders are circles
// (2D) and spheres (3D) around their transform; casts test active colliders in the layer mask, nearest first;
// rigidbodies move by their velocity each physics step (no gravity or friction), a wheel joint's motor rolls
// its body on the connected wheel, and OnCollisionEnter2D goes to both sides when two bodies' colliders begin
// to overlap, unless IgnoreCollision set that pair.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public bool freezeRotation;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
        }

        public void AddTorque(float torque)
        {
            angularVelocity += torque / mass * Time.fixedDeltaTime;
        }
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
    }

    [RequireComponent(typeof(Rigidbody2D))]
    public class WheelJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public JointMotor2D motor;
        public bool useMotor;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Transform transform;
        public Vector2 relativeVelocity;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public float distance;
        public Collider2D collider;

        public Transform transform { get { return collider ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return CircleCast(origin, 0, direction, distance, layerMask);
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] hits = CircleCastAll(origin, radius, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (CircleCollider2D c in EngineHost.All<CircleCollider2D>(true))
            {
                Vector2 center = c.transform.position;
                if (InMask(c, layerMask) && Physics.Sweep(origin, direction, radius + c.radius, center, distance, out float t))
                {
                    Vector2 at = origin + direction.normalized * t;
                    Vector2 point = radius == 0 ? at : center + (at - center).normalized * c.radius;
                    hits.Add(new RaycastHit2D { point = point, distance = t, collider = c });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return CircleCast(point, radius, Vector2.zero, 0, layerMask).collider;
        }

        internal static bool InMask(Component c, int layerMask)
        {
            return ((1 << c.gameObject.layer) & layerMask) != 0;
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore)
                ignored.Add((collider1, collider2));
            else
                ignored.Remove((collider1, collider2));
        }

        static bool Ignored(Collider2D a, Collider2D b)
        {
            return ignored.Contains((a, b)) || ignored.Contains((b, a));
        }

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        // One physics step: motors, motion, then the collisions that began in it.
        internal static void Simulate(float step)
        {
            foreach (WheelJoint2D joint in EngineHost.All<WheelJoint2D>(true))
            {
                Rigidbody2D body = joint.GetComponent<Rigidbody2D>(), wheel = joint.connectedBody;
                if (!joint.useMotor || !body || !wheel)
                    continue;
                CircleCollider2D tyre = wheel.GetComponent<CircleCollider2D>();
                wheel.angularVelocity = joint.motor.motorSpeed;
                body.velocity = new Vector2(-joint.motor.motorSpeed * Mathf.Deg2Rad * (tyre ? tyre.radius : 0), body.velocity.y);
            }
            foreach (Rigidbody2D body in EngineHost.All<Rigidbody2D>(true))
            {
                body.transform.position += (Vector3)(body.velocity * step);
                if (!body.freezeRotation)
                    body.transform.rotation = Quaternion.Euler(0, 0, body.angularVelocity * step) * body.transform.rotation;
            }

            List<CircleCollider2D> colliders = EngineHost.All<CircleCollider2D>(true);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> began = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (a.attachedRigidbody == b.attachedRigidbody || Ignored(a, b))
                        continue;
                    if (Vector2.Distance(a.transform.position, b.transform.position) > a.radius + b.radius)
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                        began.Add((a, b));
                }
            }
            touching = now;
            foreach ((Collider2D a, Collider2D b) in began)
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            if (!self || !other)
                return;
            Rigidbody2D body = self.attachedRigidbody, otherBody = other.attachedRigidbody;
            Collision2D collision = new Collision2D { collider = other, transform = otherBody ? otherBody.transform : other.transform };
            collision.relativeVelocity = (otherBody ? otherBody.velocity : Vector2.zero) - (body ? body.velocity : Vector2.zero);
            EngineHost.SendToObject(self.gameObject, "OnCollisionEnter2D", collision);
            if (body && body.gameObject != self.gameObject)
                EngineHost.SendToObject(body.gameObject, "OnCollisionEnter2D", collision);
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return SphereCast(origin, 0, direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (SphereCollider c in EngineHost.All<SphereCollider>(false))
            {
                Vector3 center = c.transform.position;
                if (Physics2D.InMask(c, layerMask) && Sweep(origin, direction, radius + c.radius, center, maxDistance, out float t) && t < hitInfo.distance)
                {
                    Vector3 normal = (origin + direction.normalized * t - center).normalized;
                    hitInfo = new RaycastHit { point = center + normal * c.radius, normal = normal, distance = t, collider = c };
                }
            }
            if (hitInfo.collider)
                return true;
            hitInfo = new RaycastHit();
            return false;
        }

        // The distance along the ray at which a sphere of radius reach around center is first touched;
        // a ray that starts inside touches at 0, and a zero direction only tests the start.
        internal static bool Sweep(Vector3 origin, Vector3 direction, float reach, Vector3 center, float maxDistance, out float t)
        {
            Vector3 d = direction.normalized, m = origin - center;
            float b = Vector3.Dot(m, d), c = Vector3.Dot(m, m) - reach * reach;
            t = 0;
            if (c <= 0)
                return true;
            float disc = b * b - c;
            if (b >= 0 || disc < 0)
                return false;
            t = b * -1 - (float)Math.Sqrt(disc);
            return t <= maxDistance;
        }
    }
}
