// A plain stand-in for Unity's physics (Unity is not rebuilt here): colliders are axis-aligned
// boxes, and nothing falls or is pushed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual Vector3 Min { get { return transform.position; } }
        internal virtual Vector3 Max { get { return transform.position; } }

        internal bool Meets(Vector3 min, Vector3 max)
        {
            return Min.x <= max.x && Max.x >= min.x && Min.y <= max.y && Max.y >= min.y && Min.z <= max.z && Max.z >= min.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        Vector3 HalfSize
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }

        /// <summary>
        /// The box here ignores the transform's rotation, and center is added unscaled in world
        /// units. In Unity, center and size are in the collider's local space, so the transform's
        /// scale and rotation apply to both.
        /// </summary>
        internal override Vector3 Min { get { return transform.position + center - HalfSize; } }
        internal override Vector3 Max { get { return transform.position + center + HalfSize; } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            // A zero direction gives NaN components here. Unity normalizes with
            // Vector3.normalized, which turns a zero vector into zero.
            this.direction = direction / direction.magnitude;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        internal static List<Collider> EnabledColliders()
        {
            var colliders = new List<Collider>();
            foreach (GameObject gameObject in Host.objects)
            {
                if (gameObject.activeInHierarchy)
                {
                    foreach (Component component in gameObject.components)
                    {
                        if (component is Collider collider && collider.enabled && !collider.destroyed)
                        {
                            colliders.Add(collider);
                        }
                    }
                }
            }
            return colliders;
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
        {
            return EnabledColliders().FindAll(c => c.Meets(center - halfExtents, center + halfExtents)).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return EnabledColliders().FindAll(c =>
            {
                Vector3 min = c.Min, max = c.Max;
                var closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                return (closest - position).sqrMagnitude <= radius * radius;
            }).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (Collider collider in EnabledColliders())
            {
                float distance = Entry(ray, collider.Min, collider.Max);
                if (distance >= 0 && distance < nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { collider = collider, point = ray.origin + ray.direction * distance };
                }
            }
            return nearest < float.MaxValue;
        }

        // The distance along the ray at which it enters the box, or -1 when it misses it or starts
        // inside it.
        static float Entry(Ray ray, Vector3 min, Vector3 max)
        {
            float enter = 0, exit = float.MaxValue;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] low = { min.x, min.y, min.z };
            float[] high = { max.x, max.y, max.z };
            bool inside = true;
            for (int axis = 0; axis < 3; axis++)
            {
                inside &= origin[axis] > low[axis] && origin[axis] < high[axis];
                if (Math.Abs(direction[axis]) < 1e-9f)
                {
                    if (origin[axis] < low[axis] || origin[axis] > high[axis])
                    {
                        return -1;
                    }
                    continue;
                }
                float t1 = (low[axis] - origin[axis]) / direction[axis];
                float t2 = (high[axis] - origin[axis]) / direction[axis];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return inside || enter > exit ? -1 : enter;
        }
    }
}
