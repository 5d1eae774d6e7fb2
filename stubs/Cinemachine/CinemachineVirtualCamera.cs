// Replacement of the Cinemachine package (Cinemachine): only what the game scripts call, written from those calls.
// CinemachineVirtualCamera: each frame puts the main camera behind its Follow target, looking at its LookAt target.
using UnityEngine;

namespace Cinemachine {

    public class CinemachineVirtualCamera : MonoBehaviour {
        /// <summary>The camera sits at this target's position plus the transposer's offset.</summary>
        public Transform Follow;
        /// <summary>The camera looks at this target's position plus the composer's offset.</summary>
        public Transform LookAt;

        /// <summary>The component of that type on the virtual camera's own object, or null.</summary>
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase {
            return GetComponent<T>();
        }

        /// <summary>
        /// After the targets have moved: the main camera goes to Follow + m_FollowOffset (when there
        /// is a transposer) and turns to LookAt + m_TrackedObjectOffset (when there is a composer).
        /// </summary>
        void LateUpdate() {
            Camera main = Camera.main;
            if (main == null) {
                return;
            }
            Transform cam = main.transform;
            if (Follow != null) {
                CinemachineTransposer transposer = GetCinemachineComponent<CinemachineTransposer>();
                if (transposer != null && transposer.enabled) {
                    cam.position = Follow.position + transposer.m_FollowOffset;
                }
            }
            if (LookAt != null) {
                CinemachineComposer composer = GetCinemachineComponent<CinemachineComposer>();
                if (composer != null && composer.enabled) {
                    Vector3 dir = LookAt.position + composer.m_TrackedObjectOffset - cam.position;
                    if (dir.sqrMagnitude > 1e-12f) {
                        cam.rotation = Quaternion.LookRotation(dir);
                    }
                }
            }
        }
    }
}
