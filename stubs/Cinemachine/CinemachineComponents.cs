// Replacement of the Cinemachine package (Cinemachine): only what the game scripts call, written from those calls.
// The parts of a virtual camera, as components on its object: the transposer places it, the composer aims it.
using UnityEngine;

namespace Cinemachine {

    /// <summary>A part of a virtual camera, found with GetCinemachineComponent.</summary>
    public abstract class CinemachineComponentBase : MonoBehaviour {
    }

    /// <summary>Places the camera at the Follow target plus this offset (world axes).</summary>
    public class CinemachineTransposer : CinemachineComponentBase {
        public Vector3 m_FollowOffset = new Vector3(0f, 0f, -10f);
    }

    /// <summary>Aims the camera at the LookAt target plus this offset.</summary>
    public class CinemachineComposer : CinemachineComponentBase {
        public Vector3 m_TrackedObjectOffset = Vector3.zero;
    }
}
