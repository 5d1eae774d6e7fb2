// Stand-in for the Unity engine (UnityEngine): Ray and Plane, kept plain for the game scripts.

namespace UnityEngine {

    public struct Ray {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin {
            get { return m_Origin; }
            set { m_Origin = value; }
        }

        // Always of unit length (or zero).
        public Vector3 direction {
            get { return m_Direction; }
            set { m_Direction = value.normalized; }
        }

        // The point distance units along the ray.
        public Vector3 GetPoint(float distance) {
            return m_Origin + m_Direction * distance;
        }
    }

    // The points p with Dot(normal, p) + distance == 0.
    public struct Plane {
        Vector3 m_Normal;
        float m_Distance;

        public Plane(Vector3 inNormal, Vector3 inPoint) {
            m_Normal = inNormal.normalized;
            m_Distance = -Vector3.Dot(m_Normal, inPoint);
        }

        // enter is how far along the ray the plane is. False when the ray runs parallel to the plane
        // (enter 0) or the plane is behind the ray's origin (enter negative).
        public bool Raycast(Ray ray, out float enter) {
            float vdot = Vector3.Dot(ray.direction, m_Normal);
            float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
            if (Mathf.Approximately(vdot, 0f)) {
                enter = 0f;
                return false;
            }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }
}
