// Replacement of the Unity Ads package (UnityEngine.Advertisements): only what the game scripts call, written from those calls.
// Advertisement: the ad service; a plain stand-in that is never ready unless the host says so.
using System;

namespace UnityEngine.Advertisements {

    public enum ShowResult {
        Failed,
        Skipped,
        Finished
    }

    /// <summary>How to show an ad: resultCallback hears how it ended.</summary>
    public class ShowOptions {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement {
        static bool ready;
        static ShowResult readyResult = ShowResult.Finished;

        static Advertisement() {
            Host.Resetting += Clear;
        }

        static void Clear() {
            ready = false;
            readyResult = ShowResult.Finished;
            ShowCount = 0;
            LastPlacement = null;
        }

        /// <summary>Whether an ad of that placement can be shown; false unless the host made it ready.</summary>
        public static bool IsReady(string placementId) {
            return ready;
        }

        /// <summary>
        /// Shows an ad of that placement: the callback hears at once the result the host set, or
        /// Failed when no ad is ready.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions) {
            ShowResult result = ShowResult.Failed;
            if (ready) {
                result = readyResult;
                ShowCount++;
                LastPlacement = placementId;
            }
            if (showOptions != null && showOptions.resultCallback != null) {
                showOptions.resultCallback(result);
            }
        }

        // ---- Host side (for the example and the tests) ----

        /// <summary>Host side: makes ads ready (or not), and sets how a shown ad ends.</summary>
        public static void SetReady(bool isReady, ShowResult result = ShowResult.Finished) {
            ready = isReady;
            readyResult = result;
        }

        /// <summary>Host side: how many ads were shown since the last reset.</summary>
        public static int ShowCount { get; private set; }

        /// <summary>Host side: the placement of the last ad shown, or null.</summary>
        public static string LastPlacement { get; private set; }
    }
}
