// Stand-in for Unity's 2D physics: BoxCollider2D boxes (no rotation or scale), Physics2D.Raycast over
// the enabled boxes of active objects in the masked layers, nearest hit first; a box that holds the
// origin is hit at distance 0.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>
        /// Only boxes take part: this base never contains a point or overlaps, where Unity's
        /// circles, polygons and other shapes would.
        /// </summary>
        internal virtual bool Contains(Vector2 point) => false;
        internal virtual bool Overlaps(Collider2D other) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        Vector2 Min => new Vector2(transform.position.x + offset.x - size.x / 2, transform.position.y + offset.y - size.y / 2);
        Vector2 Max => new Vector2(transform.position.x + offset.x + size.x / 2, transform.position.y + offset.y + size.y / 2);

        internal override bool Contains(Vector2 point) => point.x >= Min.x && point.x <= Max.x && point.y >= Min.y && point.y <= Max.y;

        internal override bool Overlaps(Collider2D other) => other is BoxCollider2D box
            && Min.x <= box.Max.x && box.Min.x <= Max.x && Min.y <= box.Max.y && box.Min.y <= Max.y;

        /// <summary>Distance along the ray where it enters the box, or -1 when it misses within distance.</summary>
        internal float Enter(Vector2 origin, Vector2 direction, float distance)
        {
            float near = 0, far = distance;
            float[] from = { origin.x, origin.y }, step = { direction.x, direction.y }, low = { Min.x, Min.y }, high = { Max.x, Max.y };
            for (int axis = 0; axis < 2; axis++)
            {
                if (Math.Abs(step[axis]) < 1e-6f)
                {
                    if (from[axis] < low[axis] || from[axis] > high[axis]) return -1;
                    continue;
                }
                float t1 = (low[axis] - from[axis]) / step[axis], t2 = (high[axis] - from[axis]) / step[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public struct RaycastHit2D
    {
        /// <summary>
        /// Only the collider and distance are filled in; Unity's hit also carries point, normal and
        /// fraction.
        /// </summary>
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var dir = new Vector2(direction.x / direction.magnitude, direction.y / direction.magnitude);
            var hit = new RaycastHit2D();
            foreach (var box in Engine.FindAll<BoxCollider2D>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                float at = box.Enter(origin, dir, distance);
                if (at >= 0 && (hit.collider == null || at < hit.distance)) hit = new RaycastHit2D { collider = box, distance = at };
            }
            return hit;
        }
    }
}
