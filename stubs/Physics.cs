// Stand-in for the Unity engine's physics (not Unity): bodies move by their velocity and raycasts meet
// axis-aligned boxes; there is no solver.
using System;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

    /// <summary>Mass 1. Without a solver or ground, gravity is off until useGravity is set.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity;
        public RigidbodyConstraints constraints;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void MovePosition(Vector3 position) => this.position = position;
        public void AddForce(Vector3 force) => velocity += force * Engine.FixedStep;
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
    }

    public class Collider : Component { }

    /// <summary>Axis-aligned, centred on its transform.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };
    }

    public static class Physics
    {
        /// <summary>The nearest box the ray enters within maxDistance on a layer in the mask; a box holding the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hitInfo = default;
            var dir = direction.normalized;
            if (dir.magnitude == 0) return false;
            foreach (var box in Engine.Active().Where(g => (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.components.OfType<BoxCollider>()))
            {
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int face = 0;
                for (int i = 0; i < 3; i++)
                {
                    float low = box.transform.position[i] - box.size[i] / 2, high = low + box.size[i];
                    if (dir[i] == 0)
                    {
                        if (origin[i] < low || origin[i] > high) exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (low - origin[i]) / dir[i], t2 = (high - origin[i]) / dir[i];
                    if (Math.Min(t1, t2) > enter) { enter = Math.Min(t1, t2); face = i; }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= 0 || enter > exit || enter > maxDistance || (hitInfo.collider != null && enter >= hitInfo.distance)) continue;
                var normal = new float[3];
                normal[face] = -Math.Sign(dir[face]);
                hitInfo = new RaycastHit { collider = box, point = origin + dir * enter, normal = new Vector3(normal[0], normal[1], normal[2]), distance = enter };
            }
            return hitInfo.collider != null;
        }
    }
}
