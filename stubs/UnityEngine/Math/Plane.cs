// Stand-in for UnityEngine.Plane: plane through a point, with ray intersection.
namespace UnityEngine
{
    public struct Plane
    {
        /// <summary>
        /// Private here; Unity's Plane exposes normal and distance as public properties.
        /// </summary>
        Vector3 normal;
        float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        public bool Raycast(Ray ray, out float enter)
        {
            float d = Vector3.Dot(ray.direction, normal);
            if (Mathf.Approximately(d, 0))
            {
                enter = 0;
                return false;
            }
            enter = (-Vector3.Dot(ray.origin, normal) - distance) / d;
            return enter > 0;
        }
    }
}
