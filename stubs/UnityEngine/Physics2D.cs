// Stand-in for Unity's 2D physics, written from what this project's scripts call; it is not the
// engine. Bodies move by their velocity (no gravity, no contact response); boxes overlap on x and y;
// trigger messages go to both objects when a trigger and another collider start, go on or stop
// overlapping.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        public override Bounds bounds
        {
            get { return new Bounds(transform.position, m_Size); }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    /// <summary>
    /// Contact data; no contact is simulated, so none is ever made.
    /// </summary>
    public class Collision2D
    {
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// The first active collider on a layer of the mask that the circle touches, or null.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 i_Point, float i_Radius, int i_LayerMask)
        {
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                Bounds bounds = collider.bounds;
                float dx = i_Point.x - Mathf.Clamp(i_Point.x, bounds.min.x, bounds.max.x);
                float dy = i_Point.y - Mathf.Clamp(i_Point.y, bounds.min.y, bounds.max.y);
                if (collider.enabled && (i_LayerMask & (1 << collider.gameObject.layer)) != 0 && dx * dx + dy * dy <= i_Radius * i_Radius)
                {
                    return collider;
                }
            }
            return null;
        }

        internal static void Reset()
        {
            s_Touching.Clear();
        }

        /// <summary>
        /// One fixed step: move the bodies, then send the trigger messages.
        /// </summary>
        internal static void Simulate(float i_Step)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.transform.position += (Vector3)(body.velocity * i_Step);
            }

            List<Collider2D> colliders = new List<Collider2D>(Object.FindObjectsOfType<Collider2D>());
            colliders.RemoveAll(collider => !collider.enabled);
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; ++i)
            {
                for (int j = i + 1; j < colliders.Count; ++j)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && Overlap(a.bounds, b.bounds))
                    {
                        touching.Add((a, b));
                        Notify(a, b, s_Touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in s_Touching)
            {
                if (!touching.Contains((a, b)))
                {
                    Notify(a, b, "OnTriggerExit2D");
                }
            }
            s_Touching = touching;
        }

        private static bool Overlap(Bounds i_A, Bounds i_B)
        {
            return i_A.min.x < i_B.max.x && i_B.min.x < i_A.max.x && i_A.min.y < i_B.max.y && i_B.min.y < i_A.max.y;
        }

        private static void Notify(Collider2D i_A, Collider2D i_B, string i_Message)
        {
            SendToScripts(i_A, i_B, i_Message);
            SendToScripts(i_B, i_A, i_Message);
        }

        private static void SendToScripts(Collider2D i_To, Collider2D i_Other, string i_Message)
        {
            if (i_To.gameObject.activeInHierarchy)
            {
                foreach (Component component in i_To.gameObject.m_Components.ToArray())
                {
                    if (component is MonoBehaviour)
                    {
                        component.Send(i_Message, i_Other);
                    }
                }
            }
        }
    }
}
