// Replacement of the Android Goodies package (DeadMosquito.AndroidGoodies): only what the game scripts call, written from those calls.
// AGShare: the phone's share sheet; a plain stand-in keeping the last text shared.
using UnityEngine;

namespace DeadMosquito.AndroidGoodies {

    public static class AGShare {
        static AGShare() {
            Host.Resetting += () => {
                LastSubject = null;
                LastText = null;
                LastChooserTitle = null;
                ShareCount = 0;
            };
        }

        /// <summary>Host side: the subject and text of the last share, the chooser's title, and how many shares.</summary>
        public static string LastSubject { get; private set; }
        public static string LastText { get; private set; }
        public static string LastChooserTitle { get; private set; }
        public static int ShareCount { get; private set; }

        /// <summary>Hands the text to the share sheet (with an app chooser titled chooserTitle when withChooser).</summary>
        public static void ShareText(string subject, string body, bool withChooser = true, string chooserTitle = "Share via...") {
            LastSubject = subject;
            LastText = body;
            LastChooserTitle = withChooser ? chooserTitle : null;
            ShareCount++;
        }
    }
}
