// Stand-in for the engine: 2D physics (triggers only): moving rigidbodies, trigger messages, box casts.

using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Plain 2D physics: no rotation of shapes, no solid collisions, no layers.
    /// </summary>
    public static class Physics2D
    {
        /// <summary>
        /// Collider pairs overlapping after the last step.
        /// </summary>
        private static List<(Collider2D a, Collider2D b)> contacts = new List<(Collider2D a, Collider2D b)>();

        /// <summary>
        /// One fixed step, after FixedUpdate: moves every active rigidbody's object by velocity x step, then
        /// sends OnTriggerEnter2D for pairs that start to overlap and OnTriggerExit2D for pairs that stop
        /// (or whose side went inactive or was destroyed).
        /// </summary>
        internal static void Simulate(float step)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                Vector3 p = body.transform.position;
                body.transform.position = new Vector3(p.x + body.velocity.x * step, p.y + body.velocity.y * step, p.z);
            }
            List<Collider2D> live = new List<Collider2D>();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c.enabled)
                {
                    live.Add(c);
                    bodies.Add(c.GetComponentInParent<Rigidbody2D>());
                }
            }
            List<(Collider2D a, Collider2D b)> now = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    bool sameBody = bodies[i] is object && ReferenceEquals(bodies[i], bodies[j]);
                    if ((bodies[i] is object || bodies[j] is object) && !sameBody && Overlap(live[i], live[j]))
                    {
                        now.Add((live[i], live[j]));
                    }
                }
            }
            List<(Collider2D a, Collider2D b)> old = contacts;
            contacts = new List<(Collider2D a, Collider2D b)>();
            foreach ((Collider2D a, Collider2D b) in now)
            {
                // An earlier message of this step may have switched a side off.
                if (!IsLive(a) || !IsLive(b))
                {
                    continue;
                }
                contacts.Add((a, b));
                if (!Contains(old, a, b))
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
            }
            foreach ((Collider2D a, Collider2D b) in old)
            {
                if (!Contains(contacts, a, b))
                {
                    Send(a, "OnTriggerExit2D", b);
                    Send(b, "OnTriggerExit2D", a);
                }
            }
        }

        /// <summary>
        /// Every active collider the box (angle ignored) meets when swept from origin along direction
        /// for distance, nearest first; colliders it starts in come at distance 0.
        /// </summary>
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance)
        {
            Vector2 d = direction.normalized;
            Vector2 h = new Vector2(Mathf.Abs(size.x) / 2, Mathf.Abs(size.y) / 2);
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled)
                {
                    continue;
                }
                Vector2 center = c.Center();
                CircleCollider2D circle = c as CircleCollider2D;
                float t;
                bool met;
                if (circle == null)
                {
                    Vector2 e = c.HalfExtents();
                    met = RayBox(origin, d, center, new Vector2(e.x + h.x, e.y + h.y), out t);
                }
                else
                {
                    met = RayRoundBox(origin, d, center, h, circle.WorldRadius(), out t);
                }
                if (met && t <= distance)
                {
                    Vector2 at = new Vector2(origin.x + d.x * t, origin.y + d.y * t);
                    hits.Add(new RaycastHit2D { collider = c, point = Nearest(c, at), distance = t });
                }
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        private static bool IsLive(Collider2D c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        private static bool Contains(List<(Collider2D a, Collider2D b)> pairs, Collider2D a, Collider2D b)
        {
            foreach ((Collider2D x, Collider2D y) in pairs)
            {
                if ((ReferenceEquals(x, a) && ReferenceEquals(y, b)) || (ReferenceEquals(x, b) && ReferenceEquals(y, a)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends the message to the scripts on the collider's object and on the object holding its
        /// rigidbody (once per object), those that are still there and active.
        /// </summary>
        private static void Send(Collider2D self, string message, Collider2D other)
        {
            if (self == null)
            {
                return;
            }
            GameObject own = self.gameObject;
            if (own.activeInHierarchy)
            {
                own.SendMessage(message, other);
            }
            Rigidbody2D body = self.GetComponentInParent<Rigidbody2D>();
            if (body != null && !ReferenceEquals(body.gameObject, own) && body.gameObject.activeInHierarchy)
            {
                body.gameObject.SendMessage(message, other);
            }
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            CircleCollider2D ca = a as CircleCollider2D;
            CircleCollider2D cb = b as CircleCollider2D;
            if (ca != null && cb != null)
            {
                float r = ca.WorldRadius() + cb.WorldRadius();
                return SqrLength(a.Center() - b.Center()) < r * r;
            }
            if (ca != null || cb != null)
            {
                CircleCollider2D circle = ca ?? cb;
                Collider2D box = ca != null ? b : a;
                float r = circle.WorldRadius();
                return SqrLength(Nearest(box, circle.Center()) - circle.Center()) < r * r;
            }
            Vector2 ea = a.HalfExtents();
            Vector2 eb = b.HalfExtents();
            Vector2 pa = a.Center();
            Vector2 pb = b.Center();
            return Mathf.Abs(pa.x - pb.x) < ea.x + eb.x && Mathf.Abs(pa.y - pb.y) < ea.y + eb.y;
        }

        /// <summary>
        /// The point of the collider's shape nearest to p (p itself when inside).
        /// </summary>
        private static Vector2 Nearest(Collider2D c, Vector2 p)
        {
            Vector2 center = c.Center();
            CircleCollider2D circle = c as CircleCollider2D;
            if (circle != null)
            {
                Vector2 v = p - center;
                float r = circle.WorldRadius();
                return SqrLength(v) <= r * r ? p : center + v.normalized * r;
            }
            Vector2 e = c.HalfExtents();
            return new Vector2(Mathf.Clamp(p.x, center.x - e.x, center.x + e.x), Mathf.Clamp(p.y, center.y - e.y, center.y + e.y));
        }

        /// <summary>
        /// Entry time t >= 0 of the ray o + d t into the box (0 when o is inside).
        /// </summary>
        private static bool RayBox(Vector2 o, Vector2 d, Vector2 c, Vector2 e, out float t)
        {
            float tmin = 0;
            float tmax = float.PositiveInfinity;
            bool met = Slab(o.x, d.x, c.x - e.x, c.x + e.x, ref tmin, ref tmax) && Slab(o.y, d.y, c.y - e.y, c.y + e.y, ref tmin, ref tmax);
            t = tmin;
            return met;
        }

        private static bool Slab(float o, float d, float lo, float hi, ref float tmin, ref float tmax)
        {
            if (Mathf.Abs(d) < 1e-9f)
            {
                return o >= lo && o <= hi;
            }
            float t1 = (lo - o) / d;
            float t2 = (hi - o) / d;
            tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
            tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
            return tmin <= tmax;
        }

        /// <summary>
        /// Entry time of the ray into the box of half size h around c grown by radius r (the swept box
        /// meeting a circle), from two grown boxes and the four corner circles.
        /// </summary>
        private static bool RayRoundBox(Vector2 o, Vector2 d, Vector2 c, Vector2 h, float r, out float t)
        {
            bool met = false;
            t = float.PositiveInfinity;
            float s;
            if (RayBox(o, d, c, new Vector2(h.x + r, h.y), out s))
            {
                met = true;
                t = Mathf.Min(t, s);
            }
            if (RayBox(o, d, c, new Vector2(h.x, h.y + r), out s))
            {
                met = true;
                t = Mathf.Min(t, s);
            }
            for (int i = 0; i < 4; i++)
            {
                Vector2 k = new Vector2(c.x + (i % 2 == 0 ? h.x : -h.x), c.y + (i < 2 ? h.y : -h.y));
                if (RayCircle(o, d, k, r, out s))
                {
                    met = true;
                    t = Mathf.Min(t, s);
                }
            }
            return met;
        }

        private static float SqrLength(Vector2 v)
        {
            return v.x * v.x + v.y * v.y;
        }

        private static bool RayCircle(Vector2 o, Vector2 d, Vector2 c, float r, out float t)
        {
            Vector2 m = o - c;
            float b = m.x * d.x + m.y * d.y;
            float k = SqrLength(m) - r * r;
            t = 0;
            if (k <= 0)
            {
                return true;
            }
            float disc = b * b - k * SqrLength(d);
            if (disc < 0 || b >= 0)
            {
                return false;
            }
            t = (-b - (float)System.Math.Sqrt(disc)) / SqrLength(d);
            return true;
        }
    }
}
