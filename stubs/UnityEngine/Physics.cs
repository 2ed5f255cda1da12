// Stand-in for the Unity engine, which cannot run here: box colliders, a falling rigidbody, ray
// casts and the camera's screen, with only the members that the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// A box around its object, as large as the object's own scale.
    /// </summary>
    public class Collider : Component {
        static int count;
        internal readonly int id = ++count;
        public bool isTrigger;

        internal Vector3 half {
            get {
                Vector3 s = transform.localScale;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            }
        }
    }

    /// <summary>
    /// Gravity pulls it down until it rests on top of a solid collider that has no rigidbody.
    /// </summary>
    public class Rigidbody : Component {
        internal Vector3 velocity;

        /// <summary>
        /// The force, on a mass of 1, adds its speed over one frame.
        /// </summary>
        public void AddForce(Vector3 force) {
            velocity = velocity + force * Time.deltaTime;
        }

        internal void Fall() {
            Collider own = collider;
            Vector3 oh = own.half;
            float bottom = transform.position.y - oh.y;
            velocity.y -= 9.81f * Time.deltaTime;
            Vector3 p = transform.position + velocity * Time.deltaTime;
            foreach (Collider c in Host.Live<Collider>()) {
                Vector3 at = c.transform.position, h = c.half;
                float top = at.y + h.y;
                if (!c.isTrigger && c.rigidbody == null && !Physics.ignored.Contains(Physics.Pair(own, c))
                    && Math.Abs(at.x - p.x) < h.x + oh.x && Math.Abs(at.z - p.z) < h.z + oh.z
                    && bottom >= top - 0.001f && p.y - oh.y < top) {
                    p.y = top + oh.y;
                    velocity.y = 0;
                }
            }
            transform.position = p;
        }
    }

    public struct Ray {
        internal Vector3 origin, direction;
    }

    public struct RaycastHit {
        public Vector3 point;
    }

    public static class Physics {
        internal static HashSet<long> ignored = new HashSet<long>();

        /// <summary>
        /// The pair never touches again: no trigger, no resting.
        /// </summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2) {
            ignored.Add(Pair(collider1, collider2));
        }

        internal static long Pair(Collider a, Collider b) {
            return ((long) Math.Min(a.id, b.id) << 32) | (long) Math.Max(a.id, b.id);
        }

        internal static bool Overlap(Collider a, Collider b) {
            Vector3 d = a.transform.position - b.transform.position, h = a.half + b.half;
            return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y && Math.Abs(d.z) < h.z;
        }

        /// <summary>
        /// Hits the nearest box along the ray.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (Collider c in Host.Live<Collider>()) {
                Vector3 at = c.transform.position, h = c.half;
                float near = 0, far = float.MaxValue;
                for (int i = 0; i < 3; i++) {
                    if (ray.direction[i] == 0) {
                        far = Math.Abs(ray.origin[i] - at[i]) < h[i] ? far : -1;
                    } else {
                        float t1 = (at[i] - h[i] - ray.origin[i]) / ray.direction[i];
                        float t2 = (at[i] + h[i] - ray.origin[i]) / ray.direction[i];
                        near = Math.Max(near, Math.Min(t1, t2));
                        far = Math.Min(far, Math.Max(t1, t2));
                    }
                }
                if (near <= far && near < nearest) {
                    nearest = near;
                    hitInfo.point = ray.origin + ray.direction * near;
                }
            }
            return nearest < float.MaxValue;
        }
    }

    public class Camera : Component {
        /// <summary>
        /// The camera of the object tagged MainCamera.
        /// </summary>
        public static Camera main {
            get {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>
        /// The screen is 800 x 600 pixels, 20 to a unit, centred on the camera; the ray looks along +z.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) {
            Vector3 at = transform.position;
            return new Ray { origin = new Vector3(at.x + (position.x - 400) / 20, at.y + (position.y - 300) / 20, at.z), direction = new Vector3(0, 0, 1) };
        }
    }
}
