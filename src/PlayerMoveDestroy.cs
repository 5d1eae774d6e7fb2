using System;
using UnityEngine;

namespace DestroySpace {

    /// <summary>
    /// The move settings of the player in the destroy game. PlayerGrowing sets them for each
    /// level; the defaults are level 1's.
    /// </summary>
    public class PlayerMoveDestroy : MonoBehaviour {

        /// <summary>
        /// Run speed.
        /// </summary>
        public float velocity = 10f;
        /// <summary>
        /// Upward speed of a jump.
        /// </summary>
        public float jumpVelocity = 10f;
        /// <summary>
        /// The two fall-speed limits (both negative: down).
        /// </summary>
        public float velocityLimitMin = -0.5f;
        public float velocityLimitMax = -8f;

        /// <summary>
        /// How far below and around the player the ground still counts as under it.
        /// </summary>
        public GroundedSettings GroundedData = new GroundedSettings(0.3f, 0.2f, 0.03f);
    }

    /// <summary>
    /// The distances of the grounded check.
    /// </summary>
    [Serializable]
    public struct GroundedSettings {

        public float maxGroundedRadius;
        public float maxGroundedHeight;
        public float maxGroundedDistance;

        public GroundedSettings(float radius, float height, float distance) {
            maxGroundedRadius = radius;
            maxGroundedHeight = height;
            maxGroundedDistance = distance;
        }
    }
}
