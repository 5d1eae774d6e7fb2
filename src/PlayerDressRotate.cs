/*
 * Spins the object about its own Y axis as the first touch drags sideways, a 10-pixel rightward
 * drag turning it -10 degrees, unless over UI.
 */
using UnityEngine;

public class PlayerDressRotate : MonoBehaviour {

    void Update() {
        RotateMobile();
    }

    void RotateMobile() {
        if (Input.touchCount > 0) {
            if (Input.GetTouch(0).phase == TouchPhase.Moved) {//手指在屏幕上移动  
                if (PlayerPrefsKey.IsMouseOverUI)
                {
                    return;
                }
                Vector2 deltaPos = Input.GetTouch(0).deltaPosition;
                transform.Rotate(0, -deltaPos.x, 0);
            }
        }
    }
}
