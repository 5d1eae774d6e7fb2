// Replacement of the Area730 cross-promotion package (Area730.CrossPromo): only what the game scripts call, written from those calls.
// CrossPromoController: the window promoting other apps; a plain stand-in recording that it was asked for.
using UnityEngine;

namespace Area730.CrossPromo {

    public class CrossPromoController : MonoBehaviour {
        /// <summary>The controller that woke last.</summary>
        public static CrossPromoController Instance;

        /// <summary>Host side: how many times the promo window was asked for.</summary>
        public int PromoWindowShownCount { get; private set; }

        void Awake() {
            Instance = this;
        }

        void OnDestroy() {
            if (ReferenceEquals(Instance, this)) {
                Instance = null;
            }
        }

        public void ShowPromoWindow() {
            PromoWindowShownCount++;
        }
    }
}
