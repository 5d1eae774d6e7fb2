// Replacement of the DOTween package (DG.Tweening): only what the game scripts call, written from those calls.
// The list of running tweens, advanced each frame by a hidden runner object made on demand.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {

    internal static class TweenManager {
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        static TweenManager() {
            Host.Resetting += Clear;
        }

        static void Clear() {
            tweens.Clear();
            runner = null;
        }

        internal static void Add(Tween tween) {
            // A reset destroys the runner with everything else: make a new one then.
            if (runner == null) {
                GameObject go = new GameObject("[DOTween]");
                runner = go.AddComponent<TweenRunner>();
            }
            tweens.Add(tween);
        }

        internal static void Remove(Tween tween) {
            tween.killed = true;
            tweens.Remove(tween);
        }

        /// <summary>One frame for every tween; tweens whose target is gone are dropped.</summary>
        internal static void StepAll() {
            foreach (Tween tween in tweens.ToArray()) {
                if (tween.killed) {
                    continue;
                }
                if (tween.target == null) {
                    Remove(tween);
                    continue;
                }
                tween.Step();
            }
        }

        /// <summary>Removes the tweens of a transform, snapping them to their end first when complete.</summary>
        internal static int Kill(Transform target, bool complete) {
            int count = 0;
            foreach (Tween tween in tweens.ToArray()) {
                if (tween.killed || !ReferenceEquals(tween.target, target)) {
                    continue;
                }
                if (complete && !tween.completed && target != null) {
                    tween.Finish();
                }
                Remove(tween);
                count++;
            }
            return count;
        }
    }

    /// <summary>The hidden object that advances the tweens once a frame.</summary>
    internal class TweenRunner : MonoBehaviour {
        void Update() {
            TweenManager.StepAll();
        }
    }
}
