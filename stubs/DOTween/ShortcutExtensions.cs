// Replacement of the DOTween package (DG.Tweening): only what the game scripts call, written from those calls.
// The DO... calls on a Transform that start or stop its tweens.
using UnityEngine;

namespace DG.Tweening {

    public static class ShortcutExtensions {
        /// <summary>Moves the world position to endValue over duration seconds.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) {
            MoveTweener tween = new MoveTweener(target, endValue, duration);
            TweenManager.Add(tween);
            return tween;
        }

        /// <summary>Turns the world rotation to the Euler angles endValue over duration seconds.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) {
            RotateTweener tween = new RotateTweener(target, endValue, duration);
            TweenManager.Add(tween);
            return tween;
        }

        /// <summary>
        /// Moves the world position from where it is through the waypoints over duration seconds,
        /// at constant speed; resolution is the samples a segment of a curved path. The mode and
        /// gizmo colour only matter in the editor.
        /// </summary>
        public static PathTweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) {
            PathTweener tween = new PathTweener(target, path ?? new Vector3[0], duration, pathType, resolution);
            TweenManager.Add(tween);
            return tween;
        }

        /// <summary>Removes the transform's tweens (complete: snapped to their end first); gives how many.</summary>
        public static int DOKill(this Transform target, bool complete = false) {
            return TweenManager.Kill(target, complete);
        }
    }
}
