// A stand-in for the Unity engine, not the engine: plain 2D physics of bodies moved by their
// velocity and circle colliders that report overlaps, written from what the game's scripts call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float mass = 1f, gravityScale = 1f;
        public RigidbodyInterpolation2D interpolation;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>An impulse changes velocity at once; a force over one fixed step.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            linearVelocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual float Reach => 0f;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Reach => radius;
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        internal Collision2D(Collider2D collider) => this.collider = collider;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new();

        /// <summary>
        /// Moves each body by its velocity, then tells the scripts on each collider of the overlaps
        /// where one side moves and the two are not on one body: a trigger's first step is Enter,
        /// the later ones Stay; two solid colliders get OnCollisionStay2D.
        /// </summary>
        public static void Simulate(float step)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.linearVelocity += gravity * (body.gravityScale * step);
                body.position += body.linearVelocity * step;
            }
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            var overlaps = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.attachedRigidbody != b.attachedRigidbody &&
                        ((Vector2)(a.transform.position - b.transform.position)).magnitude <= a.Reach + b.Reach)
                        overlaps.Add((a, b));
                }
            HashSet<(Collider2D, Collider2D)> before = touching;
            touching = new(overlaps);
            foreach (var (a, b) in overlaps)
            {
                if (!a.enabled || !b.enabled) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    string message = before.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    Tell(a, message, b);
                    Tell(b, message, a);
                }
                else
                {
                    Tell(a, "OnCollisionStay2D", new Collision2D(b));
                    Tell(b, "OnCollisionStay2D", new Collision2D(a));
                }
            }
        }

        static void Tell(Collider2D collider, string message, object argument)
        {
            foreach (MonoBehaviour script in collider.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Engine.Send(script, message, argument);
        }
    }
}
