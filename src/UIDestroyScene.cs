using UnityEngine;
using UnityEngine.UI;

namespace DestroySpace {

    /// <summary>
    /// Shows the player's XP progress on a filled bar and the level on a text.
    /// </summary>
    public class UIDestroyScene : MonoBehaviour {

        public Image ExpBar;
        public Text LevelText;

        /// <summary>
        /// Fills the XP bar to progress (0 empty, 1 full).
        /// </summary>
        public void SetExpProgress(float progress) {
            if (ExpBar != null) {
                ExpBar.fillAmount = Mathf.Clamp01(progress);
            }
        }

        public void SetLevel(int level) {
            if (LevelText != null) {
                LevelText.text = level.ToString();
            }
        }
    }
}
