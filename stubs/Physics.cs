// Plain stand-in for Unity's colliders, character controller and raycasts, so that the game's
// scripts run here; not the engine. A collider's world bounds are the axis-aligned box around its
// rotated shape.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal struct Bounds
    {
        public Vector3 min, max;

        public Bounds(Vector3 center, Vector3 extents)
        {
            min = center - extents;
            max = center + extents;
        }

        public bool Contains(Vector3 point)
        {
            for (int i = 0; i < 3; i++)
            {
                if (point[i] < min[i] || point[i] > max[i])
                {
                    return false;
                }
            }
            return true;
        }

        public bool Intersects(Bounds other, int skipAxis = -1)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i != skipAxis && (min[i] >= other.max[i] - 1e-4f || max[i] <= other.min[i] + 1e-4f))
                {
                    return false;
                }
            }
            return true;
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        internal abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Bounds bounds
        {
            get
            {
                Quaternion rot = transform.rotation;
                Vector3 extents = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    Vector3 half = Vector3.zero;
                    half[i] = size[i] / 2;
                    Vector3 turned = rot * half;
                    extents += new Vector3(Math.Abs(turned.x), Math.Abs(turned.y), Math.Abs(turned.z));
                }
                // Object scale is ignored here, while Unity scales size and center by it.
                return new Bounds(transform.position + rot * center, extents);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        /// <summary>
        /// There is no center offset or scale here, though Unity's SphereCollider has both.
        /// </summary>
        internal override Bounds bounds => new Bounds(transform.position, new Vector3(radius, radius, radius));
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;

        /// <summary>
        /// This is a cube of half-size radius, while Unity's controller is a capsule with its own
        /// height and center.
        /// </summary>
        internal override Bounds bounds => new Bounds(transform.position, new Vector3(radius, radius, radius));

        /// <summary>
        /// Moves axis by axis, stopping at the first solid collider of another object in the way.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!enabled)
            {
                return;
            }
            for (int axis = 0; axis < 3; axis++)
            {
                float d = motion[axis];
                Bounds mine = bounds;
                foreach (Collider other in Physics.Colliders().Where(c => !c.isTrigger && c.gameObject != gameObject))
                {
                    Bounds b = other.bounds;
                    if (!mine.Intersects(b, axis))
                    {
                        continue;
                    }
                    if (d > 0 && b.min[axis] >= mine.max[axis] - 1e-4f)
                    {
                        d = Math.Min(d, b.min[axis] - mine.max[axis]);
                    }
                    else if (d < 0 && b.max[axis] <= mine.min[axis] + 1e-4f)
                    {
                        d = Math.Max(d, b.max[axis] - mine.min[axis]);
                    }
                }
                Vector3 delta = Vector3.zero;
                delta[axis] = d;
                transform.position += delta;
            }
        }
    }

    public struct RaycastHit
    {
    }

    public static class Physics
    {
        /// <summary>
        /// Hits enabled colliders of active objects, triggers too, but not those on layer 2 (Ignore
        /// Raycast) nor those whose bounds hold the origin.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders().Where(c => c.gameObject.layer != 2))
            {
                // Each collider is hit as its axis-aligned box, so the corners around a sphere can
                // be hit here, where Unity tests the real shape.
                Bounds b = c.bounds;
                if (!b.Contains(origin) && Distance(origin, dir, b) <= maxDistance)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            // hitInfo stays empty, while Unity fills in the point, normal, distance and collider
            // hit.
            hitInfo = new RaycastHit();
            return Raycast(origin, direction, maxDistance);
        }

        static float Distance(Vector3 origin, Vector3 dir, Bounds b)
        {
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-7f)
                {
                    if (origin[i] < b.min[i] || origin[i] > b.max[i])
                    {
                        return float.MaxValue;
                    }
                    continue;
                }
                float t1 = (b.min[i] - origin[i]) / dir[i];
                float t2 = (b.max[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : float.MaxValue;
        }

        internal static IEnumerable<Collider> Colliders()
        {
            return Engine.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled);
        }
    }
}
