// Stand-in for the Unity engine (UnityEngine): Rigidbody, kept plain for the game scripts.

namespace UnityEngine {
    /// <summary>
    /// A body that Physics.Simulate moves by its velocity each frame. There is no gravity, drag or
    /// bouncing.
    /// </summary>
    public class Rigidbody : Component {
        Vector3 _velocity = new Vector3(0f, 0f, 0f);

        public Vector3 velocity {
            get { return _velocity; }
            set { _velocity = value; }
        }

        /// <summary>One physics step: the transform moves by the velocity.</summary>
        internal void Step(float dt) {
            transform.position += _velocity * dt;
        }
    }
}
