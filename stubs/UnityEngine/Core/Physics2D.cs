// Stand-in for Unity's 2D physics, plain: circle and box colliders scaled and turned by their transforms,
// overlap and box-cast queries with layer masks, Rigidbody2D moving by its velocity, and each step the
// trigger / collision enter and exit messages between pairs that start or stop overlapping. No solver.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        [NonSerialized] private Rigidbody2D body;
        [NonSerialized] private int bodyVersion = -1;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                if (bodyVersion != Engine.HierarchyVersion)
                {
                    body = GetComponentInParent<Rigidbody2D>();
                    bodyVersion = Engine.HierarchyVersion;
                }
                return body;
            }
        }

        public Bounds bounds
        {
            get
            {
                var shape = GetShape();
                return new Bounds(shape.center, shape.Extents * 2f);
            }
        }

        internal virtual Shape GetShape()
        {
            return Shape.Circle(transform.position, 0f);
        }

        /// <summary>Counts for physics: it and its object enabled and active, its body simulated.</summary>
        internal bool Counts
        {
            get
            {
                if (!isActiveAndEnabled)
                    return false;
                var body = attachedRigidbody;
                return body == null || body.simulated;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape GetShape()
        {
            Vector3 scale = transform.lossyScale;
            return Shape.Circle(transform.TransformPoint(offset), radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y)));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Shape GetShape()
        {
            Vector3 scale = transform.lossyScale;
            var half = new Vector2(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y)) * 0.5f;
            return Shape.Box(transform.TransformPoint(offset), half, transform.eulerAngles.z);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public bool simulated = true;
        public bool isKinematic;

        public Vector2 position
        {
            get { return transform.position; }
            // The transform moves at once here. In Unity, setting Rigidbody2D.position moves the
            // body, and the transform follows only after the next physics step.
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }

        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
    }

    /// <summary>A collider's world shape: a circle, or a box turned by an angle.</summary>
    internal struct Shape
    {
        public bool box;
        public Vector2 center;
        public float radius;
        public Vector2 half;
        public Vector2 axisX;
        public Vector2 axisY;

        public static Shape Circle(Vector2 center, float radius)
        {
            return new Shape { center = center, radius = radius };
        }

        public static Shape Box(Vector2 center, Vector2 half, float angle)
        {
            float rad = angle * Mathf.Deg2Rad;
            var axisX = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
            return new Shape { box = true, center = center, half = half, axisX = axisX, axisY = new Vector2(-axisX.y, axisX.x) };
        }

        public Vector2 Extents
        {
            get
            {
                if (!box)
                    return new Vector2(radius, radius);
                return new Vector2(Mathf.Abs(axisX.x) * half.x + Mathf.Abs(axisY.x) * half.y, Mathf.Abs(axisX.y) * half.x + Mathf.Abs(axisY.y) * half.y);
            }
        }

        private float Project(Vector2 axis)
        {
            return box ? half.x * Mathf.Abs(Vector2.Dot(axisX, axis)) + half.y * Mathf.Abs(Vector2.Dot(axisY, axis)) : radius;
        }

        public static bool Overlap(Shape a, Shape b)
        {
            if (!a.box && !b.box)
            {
                float r = a.radius + b.radius;
                return (a.center - b.center).sqrMagnitude <= r * r;
            }
            if (!a.box || !b.box)
            {
                Shape circle = a.box ? b : a, rect = a.box ? a : b;
                Vector2 d = circle.center - rect.center;
                float x = Mathf.Clamp(Vector2.Dot(d, rect.axisX), -rect.half.x, rect.half.x);
                float y = Mathf.Clamp(Vector2.Dot(d, rect.axisY), -rect.half.y, rect.half.y);
                Vector2 closest = rect.center + rect.axisX * x + rect.axisY * y;
                return (circle.center - closest).sqrMagnitude <= circle.radius * circle.radius;
            }
            return !(Apart(a, b, a.axisX) || Apart(a, b, a.axisY) || Apart(a, b, b.axisX) || Apart(a, b, b.axisY));
        }

        private static bool Apart(Shape a, Shape b, Vector2 axis)
        {
            return Mathf.Abs(Vector2.Dot(b.center - a.center, axis)) > a.Project(axis) + b.Project(axis);
        }
    }

    public static class Physics2D
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = -5;

        private static int[] collisionMasks = NewCollisionMasks();

        private static int[] NewCollisionMasks()
        {
            var masks = new int[32];
            for (int i = 0; i < masks.Length; i++)
                masks[i] = AllLayers;
            return masks;
        }

        /// <summary>The layer collision matrix: pairs of these layers get no contacts.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                collisionMasks[layer1] &= ~(1 << layer2);
                collisionMasks[layer2] &= ~(1 << layer1);
            }
            else
            {
                collisionMasks[layer1] |= 1 << layer2;
                collisionMasks[layer2] |= 1 << layer1;
            }
        }

        private static bool InMask(Collider2D c, int layerMask)
        {
            return (layerMask & (1 << c.gameObject.layer)) != 0;
        }

        private static int Overlap(Shape shape, Collider2D[] results, int layerMask)
        {
            int count = 0;
            foreach (var c in Engine.Colliders())
            {
                if (count >= results.Length)
                    break;
                if (InMask(c, layerMask) && c.Counts && Shape.Overlap(shape, c.GetShape()))
                    results[count++] = c;
            }
            return count;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            var results = new Collider2D[1];
            return Overlap(Shape.Circle(point, radius), results, layerMask) > 0 ? results[0] : null;
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
        {
            return Overlap(Shape.Circle(point, radius), results, layerMask);
        }

        public static int OverlapBoxNonAlloc(Vector2 point, Vector2 size, float angle, Collider2D[] results, int layerMask = DefaultRaycastLayers)
        {
            return Overlap(Shape.Box(point, size * 0.5f, angle), results, layerMask);
        }

        /// <summary>The box swept along the direction: every collider the swept area touches, nearest first.</summary>
        public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction.normalized;
            float sweepAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            // The angle argument is never used, so the swept box is always aligned with the
            // direction. Unity turns the cast box by angle.
            var swept = Shape.Box(origin + dir * (distance * 0.5f), new Vector2(distance + size.x, size.y) * 0.5f, sweepAngle);
            var hits = new List<RaycastHit2D>();
            foreach (var c in Engine.Colliders())
            {
                if (!InMask(c, layerMask) || !c.Counts)
                    continue;
                var shape = c.GetShape();
                if (!Shape.Overlap(swept, shape))
                    continue;
                // along is the projection of the collider's centre on the direction. Unity's
                // distance is how far the box travels before touching the collider. The point here
                // lies on the cast line, while Unity's point lies on the collider's surface.
                float along = Mathf.Max(0f, Vector2.Dot(shape.center - origin, dir));
                hits.Add(new RaycastHit2D { collider = c, point = origin + dir * along, distance = along, fraction = distance > 0f ? along / distance : 0f });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            int count = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < count; i++)
                results[i] = hits[i];
            return count;
        }

        /// <summary>A collider as one step sees it; body is its Rigidbody2D's id, 0 for none (two of those never meet).</summary>
        private struct Item
        {
            public Collider2D collider;
            public int body;
            public int layer;
            public Shape shape;
            public Vector2 min;
            public Vector2 max;
        }

        private struct Contact
        {
            public Collider2D a;
            public Collider2D b;
            public bool trigger;
        }

        private static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

        internal static void Reset()
        {
            contacts = new Dictionary<long, Contact>();
            collisionMasks = NewCollisionMasks();
        }

        /// <summary>One physics step: bodies move by their velocity, then enter / exit messages for the pairs that changed.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (var body in Engine.Bodies())
            {
                // Velocity is applied as is, with no gravity or drag. Unity's dynamic bodies also
                // fall under Physics2D.gravity.
                if (body.simulated && body.velocity != Vector2.zero && body.gameObject.activeInHierarchy)
                    body.position += body.velocity * deltaTime;
            }

            var items = new List<Item>();
            foreach (var c in Engine.Colliders())
            {
                if (!c.Counts)
                    continue;
                var shape = c.GetShape();
                Vector2 extents = shape.Extents;
                var body = c.attachedRigidbody;
                items.Add(new Item { collider = c, body = ReferenceEquals(body, null) ? 0 : body.instanceId, layer = c.gameObject.layer, shape = shape, min = shape.center - extents, max = shape.center + extents });
            }
            var sorted = items.ToArray();
            Array.Sort(sorted, (x, y) => x.min.x.CompareTo(y.min.x));

            var now = new Dictionary<long, Contact>();
            for (int i = 0; i < sorted.Length; i++)
            {
                ref Item a = ref sorted[i];
                int mask = collisionMasks[a.layer];
                for (int j = i + 1; j < sorted.Length && sorted[j].min.x <= a.max.x; j++)
                {
                    ref Item b = ref sorted[j];
                    // isKinematic is not checked here, so two kinematic bodies, or a kinematic
                    // body and a bodiless collider, get collision messages. Unity sends those only
                    // when useFullKinematicContacts is on.
                    if (a.body == b.body || (mask & (1 << b.layer)) == 0 || b.min.y > a.max.y || b.max.y < a.min.y || !Shape.Overlap(a.shape, b.shape))
                        continue;
                    bool aFirst = a.collider.instanceId < b.collider.instanceId;
                    var contact = new Contact { a = aFirst ? a.collider : b.collider, b = aFirst ? b.collider : a.collider, trigger = a.collider.isTrigger || b.collider.isTrigger };
                    now[Key(contact.a, contact.b)] = contact;
                }
            }

            var previous = contacts;
            contacts = now;
            foreach (var pair in previous)
            {
                if (!now.ContainsKey(pair.Key))
                    Send(pair.Value, false);
            }
            // Only enter and exit messages are sent. Unity also sends OnTriggerStay2D or
            // OnCollisionStay2D every step while a pair keeps touching.
            foreach (var pair in now)
            {
                if (!previous.ContainsKey(pair.Key))
                    Send(pair.Value, true);
            }
        }

        private static long Key(Collider2D a, Collider2D b)
        {
            return ((long)a.instanceId << 32) | (uint)b.instanceId;
        }

        private static void Send(Contact contact, bool enter)
        {
            if (contact.trigger)
            {
                SendTo(contact.a, enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", contact.b);
                SendTo(contact.b, enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", contact.a);
            }
            else
            {
                SendTo(contact.a, enter ? "OnCollisionEnter2D" : "OnCollisionExit2D", Collision(contact.a, contact.b));
                SendTo(contact.b, enter ? "OnCollisionEnter2D" : "OnCollisionExit2D", Collision(contact.b, contact.a));
            }
        }

        private static Collision2D Collision(Collider2D self, Collider2D other)
        {
            return new Collision2D { collider = other, otherCollider = self, rigidbody = other.attachedRigidbody, otherRigidbody = self.attachedRigidbody };
        }

        /// <summary>The message goes to the collider's object and, when it is another one, to its body's object.</summary>
        private static void SendTo(Collider2D self, string message, object argument)
        {
            if (self.destroyed)
                return;
            var body = self.attachedRigidbody;
            Engine.SendMessage(self.gameObject, message, argument);
            if (body != null && body.gameObject != self.gameObject)
                Engine.SendMessage(body.gameObject, message, argument);
        }
    }
}
