// A plain stand-in for the Unity engine, which cannot run here: 2D bodies with gravity that land
// on static colliders, box overlaps, and the trigger and collision messages. Nothing else is
// pushed apart.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        internal bool awake = true;

        public void Sleep() => awake = false;

        public void WakeUp() => awake = true;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;

        internal virtual Vector2 Size => Vector2.zero;

        internal Vector2 Min => (Vector2)transform.position - Extent;
        internal Vector2 Max => (Vector2)transform.position + Extent;

        private Vector2 Extent
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(Size.x * Mathf.Abs(scale.x), Size.y * Mathf.Abs(scale.y)) / 2;
            }
        }

        internal bool Overlaps(Collider2D other) =>
            Min.x < other.Max.x && other.Min.x < Max.x && Min.y < other.Max.y && other.Min.y < Max.y;

        public bool IsTouching(Collider2D collider) =>
            gameObject.activeInHierarchy && collider.gameObject.activeInHierarchy && Overlaps(collider);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Size => size;
    }

    public class Collision2D
    {
        internal Collision2D(GameObject gameObject) => this.gameObject = gameObject;

        public GameObject gameObject { get; }
    }

    internal static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            Collider2D[] colliders = Object.FindObjectsByType<Collider2D>(FindObjectsSortMode.None);
            Collider2D[] ground = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToArray();
            foreach (Rigidbody2D body in Object.FindObjectsByType<Rigidbody2D>(FindObjectsSortMode.None).Where(b => b.awake))
            {
                // Gravity is a fixed -9.81 along y here, while Unity takes it from the settable
                // Physics2D.gravity.
                body.velocity += new Vector2(0, -9.81f * body.gravityScale * dt);
                Collider2D own = body.GetComponent<Collider2D>();
                float bottom = own ? own.Min.y : 0, top = own ? own.Max.y : 0;
                body.transform.position += (Vector3)(body.velocity * dt);
                foreach (Collider2D other in ground.Where(g => own && !own.isTrigger && own.Overlaps(g)))
                {
                    // Stops on the collider when it came from above, under it when from below.
                    float shift = bottom >= other.Max.y - 1e-3f ? other.Max.y - own.Min.y : top <= other.Min.y + 1e-3f ? other.Min.y - own.Max.y : 0;
                    if (shift != 0)
                    {
                        body.transform.position += new Vector3(0, shift, 0);
                        body.velocity = new Vector2(body.velocity.x, 0);
                    }
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            // Every overlapping pair is reported here, even two colliders without a Rigidbody2D,
            // and no Exit or collision Stay messages are sent; Unity needs a body on one side and
            // also sends OnTriggerExit2D, OnCollisionStay2D and OnCollisionExit2D.
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.Overlaps(b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    bool began = !touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = began ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                        Engine.SendAll(a.gameObject, message, b);
                        Engine.SendAll(b.gameObject, message, a);
                    }
                    else if (began)
                    {
                        Engine.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                        Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                    }
                }
            }
            touching = now;
        }
    }
}
