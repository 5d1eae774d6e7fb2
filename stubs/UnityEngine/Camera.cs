// Stand-in for the Unity engine (UnityEngine): Camera, kept plain for the game scripts.

namespace UnityEngine {
    /// <summary>
    /// A perspective camera at its transform's position, looking along its forward (+z local),
    /// with y up, over the whole screen (Screen.width by Screen.height pixels, origin at the
    /// bottom left). The field of view is the vertical angle in degrees.
    /// </summary>
    public class Camera : Behaviour {
        float _fieldOfView = 60f;
        float _nearClipPlane = 0.3f;
        Color _backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        /// <summary>The first enabled camera on an active object tagged "MainCamera", else null.</summary>
        public static Camera main {
            get {
                foreach (Camera camera in Host.All<Camera>()) {
                    if (camera != null && camera.enabled && camera.gameObject.activeInHierarchy
                        && camera.gameObject.tag == "MainCamera") {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Color backgroundColor {
            get { return _backgroundColor; }
            set { _backgroundColor = value; }
        }

        /// <summary>Screen width over height.</summary>
        public float aspect {
            get {
                float height = Screen.height;
                return height > 0f ? Screen.width / height : 1f;
            }
        }

        /// <summary>A ray from the near plane through that screen point (its z is ignored), with a unit direction.</summary>
        public Ray ScreenPointToRay(Vector3 pos) {
            Vector3 local = ScreenToLocal(pos.x, pos.y, 1f);
            Quaternion rotation = transform.rotation;
            Vector3 direction = (rotation * local).normalized;
            Vector3 origin = transform.position + rotation * (local * _nearClipPlane);
            return new Ray(origin, direction);
        }

        /// <summary>The screen point of a world point, in pixels; z is its depth in front of the camera, in world units.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float depth = local.z;
            float divisor = System.Math.Abs(depth) < 1e-6f ? (depth < 0f ? -1e-6f : 1e-6f) : depth;
            float tanHalf = TanHalfFov();
            float ndcX = local.x / (divisor * tanHalf * aspect);
            float ndcY = local.y / (divisor * tanHalf);
            return new Vector3((ndcX + 1f) * 0.5f * Screen.width, (ndcY + 1f) * 0.5f * Screen.height, depth);
        }

        /// <summary>The world point under that screen point, position.z world units in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) {
            Vector3 local = ScreenToLocal(position.x, position.y, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>The point in camera space under a screen point, at that depth along the view axis.</summary>
        Vector3 ScreenToLocal(float x, float y, float depth) {
            float width = Screen.width;
            float height = Screen.height;
            float ndcX = width > 0f ? x / width * 2f - 1f : 0f;
            float ndcY = height > 0f ? y / height * 2f - 1f : 0f;
            float tanHalf = TanHalfFov();
            return new Vector3(ndcX * tanHalf * aspect * depth, ndcY * tanHalf * depth, depth);
        }

        float TanHalfFov() {
            return (float)System.Math.Tan(_fieldOfView * 0.5 * System.Math.PI / 180.0);
        }
    }
}
