// Replacement of the DOTween package (DG.Tweening): only what the game scripts call, written from those calls.
// DOTweenPath: a component that holds a path's waypoints for the scripts to tween along.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {

    public class DOTweenPath : MonoBehaviour {
        /// <summary>The waypoints, in world space.</summary>
        public List<Vector3> wps = new List<Vector3>();

        protected internal override void AfterClone() {
            wps = wps != null ? new List<Vector3>(wps) : new List<Vector3>();
        }
    }
}
