// Stand-in for the Unity engine's 2D physics (UnityEngine), plainly: circle colliders, gravity, elastic bounces.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        bool kinematic;
        public Vector2 velocity;
        public Vector2 centerOfMass;
        public float gravityScale = 1;

        // Making a body kinematic stops it.
        public bool isKinematic
        {
            get => kinematic;
            set { kinematic = value; if (value) velocity = Vector2.zero; }
        }

        public float rotation => transform.rotation.eulerAngles.z;
        public void MoveRotation(float angle) => transform.rotation = Quaternion.Euler(0, 0, angle);
        /// <summary>
        /// The mode is ignored and the force goes straight into velocity, as if the mass were 1; in
        /// Unity an impulse changes velocity by force divided by mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;

        internal Rigidbody2D body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D found)
                        return found;
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float worldRadius
        {
            get
            {
                var scale = transform.lossyScale;
                return radius * System.Math.Max(System.Math.Abs(scale.x), System.Math.Abs(scale.y));
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        // Moves the non-kinematic bodies, then tells both sides of each pair that begins to overlap.
        internal static void Simulate(float dt)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // Kinematic bodies are not moved at all here, while Unity moves a kinematic
                // Rigidbody2D by its velocity, without gravity.
                if (body.isKinematic)
                    continue;
                body.velocity += gravity * (body.gravityScale * dt);
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            var colliders = Object.FindObjectsOfType<CircleCollider2D>();
            var bodies = colliders.Select(c => c.body).ToArray();
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    Rigidbody2D movingA = Moves(bodies[i]), movingB = Moves(bodies[j]);
                    if (bodies[i] == bodies[j] || !trigger && movingA == null && movingB == null)
                        continue;
                    Vector2 apart = a.transform.position - b.transform.position;
                    float distance = apart.magnitude, reach = a.worldRadius + b.worldRadius;
                    if (distance >= reach)
                        continue;
                    now.Add((a, b));
                    bool begins = !touching.Contains((a, b));
                    if (trigger)
                    {
                        if (begins)
                        {
                            Tell(a, "OnTriggerEnter2D", b);
                            Tell(b, "OnTriggerEnter2D", a);
                        }
                        continue;
                    }
                    // Solid contacts are resolved on every step they overlap, and told of when they begin.
                    var normal = distance > 0 ? apart * (1 / distance) : Vector2.up;
                    float share = movingA != null && movingB != null ? 0.5f : 1;
                    Bounce(movingA, normal, (reach - distance) * share);
                    Bounce(movingB, -normal, (reach - distance) * share);
                    // Only Enter messages are sent; this stub has no Stay or Exit messages, which
                    // Unity sends for both contacts and triggers.
                    if (begins)
                    {
                        Tell(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Tell(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            touching = now;
        }

        static Rigidbody2D Moves(Rigidbody2D body) => body != null && !body.isKinematic ? body : null;

        // Reflects the velocity about the contact normal and separates the body.
        static void Bounce(Rigidbody2D body, Vector2 normal, float depth)
        {
            if (body == null)
                return;
            float along = Vector2.Dot(body.velocity, normal);
            if (along < 0)
                body.velocity -= normal * (2 * along);
            body.transform.position += (Vector3)(normal * depth);
        }

        // To the scripts on the collider's object and on its body's object.
        static void Tell(Collider2D collider, string message, object argument)
        {
            var body = collider.body;
            var targets = body == null || body.gameObject == collider.gameObject
                ? new[] { collider.gameObject } : new[] { collider.gameObject, body.gameObject };
            foreach (var target in targets)
                foreach (var behaviour in target.components.ToArray())
                    if (behaviour is MonoBehaviour script && script.awoken && target.activeInHierarchy)
                        Engine.Send(script, message, argument);
        }
    }
}
