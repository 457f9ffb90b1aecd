// Stand-ins for UnityEngine.Ray and UnityEngine.RaycastHit (Unity is not on this machine).
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }

        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        /// <summary>
        /// Unity prefers the hit rigidbody's transform; this stub uses the collider's.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }
}
