// Stand-in for the Unity engine (UnityEngine): Collider and BoxCollider, kept plain for the game scripts.

namespace UnityEngine {
    /// <summary>
    /// Base of the colliders. A bare Collider has no shape; BoxCollider gives one.
    /// </summary>
    public class Collider : Component {
        bool _enabled = true;
        bool _isTrigger;

        public bool enabled {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public bool isTrigger {
            get { return _isTrigger; }
            set { _isTrigger = value; }
        }

        /// <summary>The Rigidbody on this object or, failing that, on the nearest ancestor.</summary>
        public Rigidbody attachedRigidbody {
            get {
                Transform t = transform;
                while (t != null) {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) {
                        return body;
                    }
                    t = t.parent;
                }
                return null;
            }
        }

        /// <summary>True when this collider takes part in physics: alive, enabled, on an active object.</summary>
        internal bool IsLive {
            get { return this != null && _enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        /// <summary>The box this collider fills in world space, along the world axes.</summary>
        internal virtual bool GetWorldBox(out Vector3 min, out Vector3 max) {
            min = Vector3.zero;
            max = Vector3.zero;
            return false;
        }
    }

    /// <summary>
    /// A box along the world axes: centred on the object, its half extents are size times the
    /// world scale, halved. The rotation does not turn the box.
    /// </summary>
    public class BoxCollider : Collider {
        Vector3 _size = new Vector3(1f, 1f, 1f);

        public Vector3 size {
            get { return _size; }
            set { _size = value; }
        }

        internal override bool GetWorldBox(out Vector3 min, out Vector3 max) {
            Vector3 c = transform.position;
            Vector3 scale = transform.lossyScale;
            Vector3 half = new Vector3(
                System.Math.Abs(_size.x * scale.x) * 0.5f,
                System.Math.Abs(_size.y * scale.y) * 0.5f,
                System.Math.Abs(_size.z * scale.z) * 0.5f);
            min = c - half;
            max = c + half;
            return true;
        }
    }
}
