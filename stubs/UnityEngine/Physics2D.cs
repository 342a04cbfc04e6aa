// Stand-in for UnityEngine's 2D physics (Rigidbody2D, Collider2D, BoxCollider2D, Physics2D, joints): plain (no gravity, joints or friction simulated), for running the game's scripts without Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public sealed class Rigidbody2D : Component
    {
        private RigidbodyConstraints2D _constraints;
        private Vector2 _velocity;
        private float _angularVelocity;

        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public Vector2 velocity { get { return _velocity; } set { _velocity = value; Freeze(); } }
        public float angularVelocity { get { return _angularVelocity; } set { _angularVelocity = value; Freeze(); } }
        public RigidbodyConstraints2D constraints { get { return _constraints; } set { _constraints = value; Freeze(); } }
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }

        /// <summary>
        /// Kinematic bodies gain velocity here too, while Unity ignores forces added to a kinematic
        /// body.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        /// <summary>
        /// Torque is divided by mass, whereas Unity divides it by the body's rotational inertia, so
        /// the spin from a given torque differs from Unity's.
        /// </summary>
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            angularVelocity += torque / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        private void Freeze()
        {
            if ((_constraints & RigidbodyConstraints2D.FreezePositionX) != 0) _velocity.x = 0;
            if ((_constraints & RigidbodyConstraints2D.FreezePositionY) != 0) _velocity.y = 0;
            if ((_constraints & RigidbodyConstraints2D.FreezeRotation) != 0) _angularVelocity = 0;
        }

        internal void Step(float dt)
        {
            Freeze();
            if (_velocity != Vector2.zero) transform.position += (Vector3)(_velocity * dt);
            if (_angularVelocity != 0) transform.rotation = transform.rotation * Quaternion.AngleAxis(_angularVelocity * dt, Vector3.forward);
        }
    }

    public sealed class PhysicsMaterial2D : Object
    {
        public float bounciness { get; set; }
        public float friction { get; set; } = 0.4f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal virtual Vector2 Size { get { return Vector2.zero; } }

        /// <summary>
        /// Boxes are compared axis-aligned, so the transform's rotation is ignored, while Unity
        /// turns a BoxCollider2D with its transform; any Collider2D other than BoxCollider2D has
        /// zero size here and acts as a point.
        /// </summary>
        internal bool Overlaps(Collider2D other, bool inclusive = true)
        {
            Vector2 a = transform.position, b = other.transform.position;
            var sa = Vector3.Scale(Size, transform.lossyScale); var sb = Vector3.Scale(other.Size, other.transform.lossyScale);
            a += (Vector2)Vector3.Scale(offset, transform.lossyScale); b += (Vector2)Vector3.Scale(other.offset, other.transform.lossyScale);
            float dx = Math.Abs(a.x - b.x) - (Math.Abs(sa.x) + Math.Abs(sb.x)) / 2, dy = Math.Abs(a.y - b.y) - (Math.Abs(sa.y) + Math.Abs(sb.y)) / 2;
            return inclusive ? dx <= 1e-5f && dy <= 1e-5f : dx < 0 && dy < 0;
        }

        internal bool Contains(Vector2 p)
        {
            var c = (Vector2)transform.position + (Vector2)Vector3.Scale(offset, transform.lossyScale);
            var s = Vector3.Scale(Size, transform.lossyScale);
            return Math.Abs(p.x - c.x) <= Math.Abs(s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(s.y) / 2;
        }

        internal bool SameBody(Collider2D other)
        {
            var body = attachedRigidbody;
            return other.gameObject == gameObject || body != null && body == other.attachedRigidbody;
        }

        public bool IsTouchingLayers(int layerMask = -1)
        {
            return Physics2D.Colliders().Any(c => c != this && !SameBody(c) && Overlaps(c) && ((1 << c.gameObject.layer) & layerMask) != 0);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Size { get { return size; } }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct JointSuspension2D
    {
        public float dampingRatio { get; set; }
        public float frequency { get; set; }
        public float angle { get; set; }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
    }

    public sealed class WheelJoint2D : Joint2D
    {
        public JointSuspension2D suspension { get; set; }
    }

    public static class Physics2D
    {
        private static readonly Dictionary<(Collider2D, Collider2D), bool> Contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        internal static List<Collider2D> Colliders()
        {
            return Player.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
        }

        // Plain: the collider holding the point (the direction is not followed).
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D { collider = Colliders().FirstOrDefault(c => c.Contains(origin)), point = origin };
        }

        internal static void Step(float dt)
        {
            foreach (var body in Player.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList())
                if (!body.Destroyed) body.Step(dt);

            var colliders = Colliders().Select(c => (Collider: c, Body: c.attachedRigidbody)).ToList();
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, bodyA) = colliders[i];
                    var (b, bodyB) = colliders[j];
                    // Nothing pushes overlapping solid colliders apart as Unity's solver does, so
                    // they pass through each other and only receive the messages below.
                    if (bodyA is null && bodyB is null || ReferenceEquals(bodyA, bodyB) || a.gameObject == b.gameObject || !a.Overlaps(b, false)) continue;
                    var key = (a, b);
                    now[key] = Contacts.TryGetValue(key, out var wasTrigger) ? wasTrigger : a.isTrigger || b.isTrigger;
                }
            foreach (var pair in Contacts.Keys.Where(k => !now.ContainsKey(k)).ToList())
            {
                var trigger = Contacts[pair];
                Contacts.Remove(pair);
                if (trigger) { Send(pair.Item1, "OnTriggerExit2D", pair.Item2); Send(pair.Item2, "OnTriggerExit2D", pair.Item1); }
                else { Send(pair.Item1, "OnCollisionExit2D", Hit(pair.Item2, pair.Item1)); Send(pair.Item2, "OnCollisionExit2D", Hit(pair.Item1, pair.Item2)); }
            }
            // Only Enter and Exit messages are sent; Unity also sends OnCollisionStay2D or
            // OnTriggerStay2D each step while a contact lasts.
            foreach (var pair in now.Keys.Where(k => !Contacts.ContainsKey(k)).ToList())
            {
                var trigger = Contacts[pair] = now[pair];
                if (trigger) { Send(pair.Item1, "OnTriggerEnter2D", pair.Item2); Send(pair.Item2, "OnTriggerEnter2D", pair.Item1); }
                else { Send(pair.Item1, "OnCollisionEnter2D", Hit(pair.Item2, pair.Item1)); Send(pair.Item2, "OnCollisionEnter2D", Hit(pair.Item1, pair.Item2)); }
            }
        }

        private static Collision2D Hit(Collider2D other, Collider2D self) { return new Collision2D { collider = other, otherCollider = self }; }

        private static void Send(Collider2D to, string message, object arg)
        {
            if (to.Destroyed || !to.gameObject.activeInHierarchy) return;
            foreach (var b in to.gameObject.GetComponents<MonoBehaviour>())
                if (!b.Destroyed) Player.Call(b, message, new[] { arg });
        }
    }
}
