// Replacement of the NGUI package: only what the game scripts call, written from those calls.
// UISprite: a sprite from an atlas, chosen by name.
using UnityEngine;

public class UISprite : MonoBehaviour {
    public string spriteName = "";
}
