// Replacement of the NGUI package: only what the game scripts call, written from those calls.
// UIButton: a button; the scripts set the sprite name it shows when idle.
using UnityEngine;

public class UIButton : MonoBehaviour {
    public string normalSprite = "";
}
