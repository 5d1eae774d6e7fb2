// Replacement of the DOTween package (DG.Tweening): only what the game scripts call, written from those calls.
// DOTweenAnimation: a component tweening its transform's localScale between zero and its scale at Awake.
using UnityEngine;

namespace DG.Tweening {

    public class DOTweenAnimation : MonoBehaviour {
        /// <summary>Seconds from zero scale to the full scale.</summary>
        public float duration = 1;

        Vector3 endScale;
        bool hasEndScale;
        // Seconds into the tween (0 = zero scale, duration = full scale) and the way it plays.
        float position;
        int direction;

        void Awake() {
            RememberScale();
        }

        void RememberScale() {
            if (!hasEndScale) {
                endScale = transform.localScale;
                position = duration;
                hasEndScale = true;
            }
        }

        /// <summary>Rewinds to zero scale and plays forward.</summary>
        public void DORestart(bool fromHere = false) {
            RememberScale();
            position = 0f;
            direction = 1;
            ApplyScale();
        }

        /// <summary>Plays forward toward the full scale.</summary>
        public void DOPlay() {
            RememberScale();
            direction = 1;
        }

        /// <summary>Plays back toward zero scale.</summary>
        public void DOPlayBackwards() {
            RememberScale();
            direction = -1;
        }

        void Update() {
            if (direction == 0) {
                return;
            }
            position += direction * Time.deltaTime;
            if (position >= duration) {
                position = duration;
                direction = 0;
            } else if (position <= 0f) {
                position = 0f;
                direction = 0;
            }
            ApplyScale();
        }

        void ApplyScale() {
            if (position >= duration) {
                transform.localScale = endScale;
            } else if (position <= 0f) {
                transform.localScale = Vector3.zero;
            } else {
                transform.localScale = Vector3.Lerp(Vector3.zero, endScale, position / duration);
            }
        }
    }
}
