// Stand-in for Unity's 2D physics, written for running the game's scripts without Unity: simple but
// real. Bodies are integrated each frame with gravity and drag, boxes are axis-aligned, triggers send
// OnTriggerEnter2D/OnTriggerStay2D, and Raycast finds the nearest solid box. No collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f, gravityScale = 1f, drag, angularVelocity;
        public bool isKinematic;
        Vector2 force;
        float torque;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 f) => force += f;

        public void AddTorque(float t) => torque += t;

        internal void Step(float dt)
        {
            if (dt <= 0) return;
            if (!isKinematic)
            {
                velocity += force * (dt / mass) + new Vector2(0, -9.81f * gravityScale * dt);
                velocity *= 1f / (1f + drag * dt);
                // Torque is divided by mass, where Unity divides by the body's rotational inertia.
                angularVelocity += torque * dt / mass;
            }
            force = Vector2.zero;
            torque = 0;
            transform.position += (Vector3) (velocity * dt);
            transform.Rotate(new Vector3(0, 0, angularVelocity * dt));
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1), offset;

        internal (Vector2 min, Vector2 max) Bounds()
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            var center = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            var half = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
            return (center - half, center + half);
        }
    }

    public class HingeJoint2D : Behaviour
    {
        public bool useLimits = true;
    }

    public struct ContactPoint2D
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>What Destroy was called on is gone before the next physics step, as in Unity.</summary>
        static List<BoxCollider2D> Boxes() => Engine.Live<BoxCollider2D>().Where(b => b.enabled && !b.destroyPending && !b.gameObject.doomed).ToList();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            float nearest = distance;
            foreach (BoxCollider2D box in Boxes())
            {
                if (box.isTrigger || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                var (min, max) = box.Bounds();
                float enter = 0, exit = nearest;
                if (!Slab(origin.x, direction.x, min.x, max.x, ref enter, ref exit) ||
                    !Slab(origin.y, direction.y, min.y, max.y, ref enter, ref exit)) continue;
                nearest = enter;
                hit.collider = box;
                hit.point = origin + direction * enter;
            }
            return hit;
        }

        static bool Slab(float from, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (dir == 0) return from >= min && from <= max;
            float a = (min - from) / dir, b = (max - from) / dir;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter <= exit;
        }

        internal static void Step()
        {
            foreach (Rigidbody2D rb in Engine.Live<Rigidbody2D>()) rb.Step(Time.deltaTime);
            List<BoxCollider2D> boxes = Boxes();
            var bounds = boxes.ToDictionary(b => b, b => b.Bounds());
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    var (aMin, aMax) = bounds[a];
                    var (bMin, bMax) = bounds[b];
                    // Trigger pairs count here even with no Rigidbody2D on either object, which
                    // Unity requires before it sends trigger messages.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject ||
                        aMin.x >= bMax.x || bMin.x >= aMax.x || aMin.y >= bMax.y || bMin.y >= aMax.y) continue;
                    now.Add((a, b));
                    string message = overlaps.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(m, message, b);
                    foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(m, message, a);
                }
            // Pairs that stopped overlapping are just dropped: no OnTriggerExit2D is sent, unlike
            // Unity.
            overlaps.Clear();
            overlaps.UnionWith(now);
        }
    }
}
