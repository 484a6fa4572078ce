// Stand-in for the Unity engine's built-in components: camera, audio, sprites and textures,
// particles, the UI graphics (UnityEngine.UI) and the 2D contacts of the physics engine, no more.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float aspect = 9f / 16f;
        public float orthographicSize = 5f;
        /// <summary>
        /// Any Camera found serves as main here. Unity's Camera.main gives the first enabled camera
        /// tagged MainCamera, or null.
        /// </summary>
        public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }

        /// <summary>A 1920 pixel high screen showing orthographicSize world units above and below the centre.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Unlike Unity, which uses the real screen, the screen here is always 1920 pixels high
            // and 1920 × aspect wide (1080 at 9/16). With orthographicSize 5, the centre (540,
            // 960) maps to the camera's own x and y.
            float height = 1920f, width = height * aspect, unit = 2 * orthographicSize / height;
            return transform.position + new Vector3((p.x - width / 2) * unit, (p.y - height / 2) * unit, p.z);
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public int timesPlayed;
        /// <summary>
        /// Nothing is heard, and isPlaying stays true until Stop. In Unity it turns false when the
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; timesPlayed++; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public Color startColor = Color.white;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float mass = 1f;
        public float rotation { get { return transform.rotation.eulerAngles.z; } }
        public void MoveRotation(float angle) { transform.rotation = Quaternion.Euler(0, 0, angle); }
        public void AddForce(Vector2 force) { velocity = velocity + force * (Time.fixedDeltaTime / mass); }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        /// <summary>The body on this object or the nearest parent: a child collider counts as its body's.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                Rigidbody2D body = null;
                for (Transform t = transform; body == null && t != null; t = t.parent) body = t.GetComponent<Rigidbody2D>();
                return body;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal Vector2 center { get { return (Vector2)transform.position + offset; } }
    }

    /// <summary>Its points are in its transform's space.</summary>
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static bool Dynamic(Rigidbody2D body) { return body != null && !body.isKinematic; }

        /// <summary>
        /// Moves the dynamic bodies by their velocity, bounces a solid circle of a dynamic body off
        /// the edges it reaches, and reports the triggers that start to overlap.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Component> live = Engine.all.Where(c => c.gameObject.activeInHierarchy && !(c is Behaviour b && !b.enabled)).ToList();
            // Bodies move only by their velocity here, with no gravity or drag, unlike Unity's
            // dynamic bodies.
            foreach (Rigidbody2D body in live.OfType<Rigidbody2D>().Where(Dynamic))
                body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);

            List<CircleCollider2D> circles = live.OfType<CircleCollider2D>().ToList();
            // Only a solid circle against an edge collides here, and it bounces back fully
            // whatever its material. Unity collides every pair of shapes and uses the material's
            // bounciness.
            foreach (CircleCollider2D ball in circles.Where(c => !c.isTrigger && Dynamic(c.attachedRigidbody)))
                foreach (EdgeCollider2D edge in live.OfType<EdgeCollider2D>().Where(e => !e.isTrigger && e.attachedRigidbody != ball.attachedRigidbody))
                    Bounce(ball, edge);

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < circles.Count; i++)
                for (int j = i + 1; j < circles.Count; j++)
                {
                    CircleCollider2D a = circles[i], b = circles[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (!(a.isTrigger || b.isTrigger) || ra == rb || !(Dynamic(ra) || Dynamic(rb))) continue;
                    if ((a.center - b.center).magnitude >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    Send(b.gameObject, "OnTriggerEnter2D", a);
                }
            touching = now;
        }

        static void Bounce(CircleCollider2D ball, EdgeCollider2D edge)
        {
            Vector2 c = ball.center, nearest = c;
            float best = float.MaxValue;
            for (int i = 0; i + 1 < edge.points.Length; i++)
            {
                Vector2 p = edge.transform.TransformPoint(edge.points[i]), q = edge.transform.TransformPoint(edge.points[i + 1]);
                Vector2 d = q - p;
                float t = Mathf.Clamp01(Vector2.Dot(c - p, d) / Mathf.Max(Vector2.Dot(d, d), 1e-6f));
                Vector2 onSegment = p + d * t;
                float distance = (c - onSegment).magnitude;
                if (distance < best) { best = distance; nearest = onSegment; }
            }
            if (best >= ball.radius) return;
            Rigidbody2D body = ball.attachedRigidbody;
            Vector2 normal = (c - nearest).normalized;
            body.transform.position = body.transform.position + (Vector3)(normal * (ball.radius - best));
            float along = Vector2.Dot(body.velocity, normal);
            if (along >= 0) return;
            body.velocity = body.velocity - normal * (2 * along);
            Send(ball.gameObject, "OnCollisionEnter2D", new Collision2D { collider = edge });
            Send(edge.gameObject, "OnCollisionEnter2D", new Collision2D { collider = ball });
        }

        static void Send(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, message, argument);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }
}
