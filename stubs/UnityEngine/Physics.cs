// Stand-in for the Unity engine (see README.md): box colliders, a top-down camera and ray casts;
// no real physics.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    // An axis-aligned box centred on its object.
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(BoxCollider other)
        {
            for (int axis = 0; axis < 3; axis++)
                if (System.Math.Abs(transform.position[axis] - other.transform.position[axis]) >= (size[axis] + other.size[axis]) / 2)
                    return false;
            return true;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction.normalized);
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    // The screen is a top-down map of the world: screen point (x, y) looks straight down on (x, y, z = y).
    public class Camera : Behaviour
    {
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, 1000, pos.y), new Vector3(0, -1, 0));
    }

    public static class Physics
    {
        // The nearest box that the ray meets, by the slab test.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var box in Host.Colliders())
            {
                float near = 0, far = best;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = ray.origin[axis], d = ray.direction[axis], c = box.transform.position[axis], h = box.size[axis] / 2;
                    if (d == 0)
                    {
                        if (o < c - h || o > c + h) near = float.PositiveInfinity;
                        continue;
                    }
                    float t1 = (c - h - o) / d, t2 = (c + h - o) / d;
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near <= far && near < best)
                {
                    best = near;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
