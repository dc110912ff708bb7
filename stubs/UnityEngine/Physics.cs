// Stand-in for the Unity engine: plain 2D physics. Bodies move by their velocity or MovePosition,
// colliders are axis-aligned boxes, and a pair of boxes that begins to overlap, one of them with a
// body, gets OnTriggerEnter2D (either is a trigger) or OnCollisionEnter2D on both sides.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        /// <summary>
        /// This is never read in this stub, whereas in Unity it lets a kinematic body get contacts
        /// with static and other kinematic bodies.
        /// </summary>
        public bool useFullKinematicContacts;
        internal Vector2? target;

        public void MovePosition(Vector2 position) => target = position;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal Vector2 min => (Vector2)transform.position + offset - size / 2;
        internal Vector2 max => (Vector2)transform.position + offset + size / 2;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 normal;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2) => ignored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        /// <summary>The nearest box the ray meets, leaving out boxes that hold the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity)
        {
            RaycastHit2D best = new RaycastHit2D { distance = distance };
            Vector2 d = direction.normalized;
            // Disabled boxes are tested here too, whereas Unity's queries skip disabled colliders.
            foreach (BoxCollider2D box in Engine.Components<BoxCollider2D>())
            {
                Vector2 min = box.min, max = box.max;
                // Unity by default reports a box that holds the origin as a hit at distance 0.
                if (origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y)
                {
                    continue;
                }
                // Slab test: the ray enters the box where it has entered both axes' slabs.
                (float enter, float exit) x = Slab(origin.x, d.x, min.x, max.x), y = Slab(origin.y, d.y, min.y, max.y);
                float near = MathF.Max(x.enter, y.enter);
                if (near >= 0 && near <= MathF.Min(x.exit, y.exit) && near < best.distance)
                {
                    Vector2 normal = x.enter > y.enter ? new Vector2(-MathF.Sign(d.x), 0) : new Vector2(0, -MathF.Sign(d.y));
                    best = new RaycastHit2D { collider = box, normal = normal, distance = near };
                }
            }
            return best;
        }

        static (float, float) Slab(float origin, float direction, float min, float max)
        {
            if (direction == 0)
            {
                return origin >= min && origin <= max ? (float.NegativeInfinity, float.PositiveInfinity) : (1, -1);
            }
            float a = (min - origin) / direction, b = (max - origin) / direction;
            return (MathF.Min(a, b), MathF.Max(a, b));
        }

        internal static void Simulate(float seconds)
        {
            foreach (Rigidbody2D body in Engine.Components<Rigidbody2D>())
            {
                // Velocity stays constant here: no gravity acts on dynamic bodies and overlapping
                // boxes are not pushed apart, though Unity's simulation does both.
                Vector2 next = body.target ?? (Vector2)body.transform.position + (body.bodyType == RigidbodyType2D.Static ? Vector2.zero : body.velocity * seconds);
                body.target = null;
                body.transform.position = new Vector3(next.x, next.y, body.transform.position.z);
            }
            List<BoxCollider2D> boxes = Engine.Components<BoxCollider2D>().FindAll(b => b.enabled);
            HashSet<(int, int)> overlapping = new HashSet<(int, int)>();
            List<(Collider2D, Collider2D)> begun = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)
                        || ignored.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))
                        || a.min.x >= b.max.x || b.min.x >= a.max.x || a.min.y >= b.max.y || b.min.y >= a.max.y)
                    {
                        continue;
                    }
                    (int, int) pair = (Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                    overlapping.Add(pair);
                    if (!touching.Contains(pair))
                    {
                        begun.Add((a, b));
                    }
                }
            }
            touching = overlapping;
            foreach ((Collider2D a, Collider2D b) in begun)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Contact(a, b, trigger);
                Contact(b, a, trigger);
            }
        }

        static void Contact(Collider2D self, Collider2D other, bool trigger)
        {
            if (!self.gameObject.destroyed)
            {
                self.gameObject.SendMessage(trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D { collider = other });
            }
        }

        internal static void Clear()
        {
            ignored.Clear();
            touching.Clear();
        }
    }
}
