using UnityEngine;

/// <summary>
/// Holds whether a screenshot is being taken and the panel that shows it. UIOutDoor blocks its
/// More panel while either is on, and the back key closes the panel.
/// </summary>
public class ScreenShotControl : MonoBehaviour {

    public bool IsTakeShot;
    public GameObject ScreenShotPanel;

    /// <summary>
    /// Hides the screenshot panel and ends the shot.
    /// </summary>
    public void CloseScreenShot() {
        IsTakeShot = false;
        if (ScreenShotPanel != null) {
            ScreenShotPanel.SetActive(false);
        }
    }
}
