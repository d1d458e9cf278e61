// Stands in for Unity's 2D physics: bodies fall with gravity, take forces and stop on the top of a box collider.
using System;

namespace UnityEngine {

    public class Collider2D : Component {
        public Vector2 offset;
        public Vector2 size;

        internal bool Holds(Vector2 point) {
            Vector2 center = (Vector2)transform.position + offset;
            return Math.Abs(point.x - center.x) <= size.x / 2 && Math.Abs(point.y - center.y) <= size.y / 2;
        }

        internal float top { get { return transform.position.y + offset.y + size.y / 2; } }
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity { get; set; }
        Vector2 force;

        // A force acts over one physics step on a body of mass 1.
        public void AddForce(Vector2 f) { force += f; }

        internal void Step(float dt) {
            Vector2 v = velocity + (new Vector2(0, -9.81f) + force) * dt;
            force = Vector2.zero;
            Vector3 from = transform.position;
            Vector3 to = from + (Vector3)(v * dt);
            foreach (Collider2D c in PlayerLoop.Active<Collider2D>()) {
                if (from.y >= c.top && c.Holds(to)) {
                    // Stands on the top, slowed by friction.
                    to.y = c.top;
                    v = new Vector2(v.x - Math.Clamp(v.x, -4 * dt, 4 * dt), 0);
                }
            }
            velocity = v;
            transform.position = to;
        }
    }

    public struct RaycastHit2D {
        public Collider2D collider;
    }

    public static class Physics2D {
        // The hit's collider, on a layer in the mask, holds the origin; the game asks only with zero direction and distance.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
            RaycastHit2D hit = new RaycastHit2D();
            foreach (Collider2D c in PlayerLoop.Active<Collider2D>()) {
                if ((layerMask & 1 << c.gameObject.layer) != 0 && c.Holds(origin)) {
                    hit.collider = c;
                }
            }
            return hit;
        }
    }
}
