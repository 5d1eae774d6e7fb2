// Replacement of the NGUI package: only what the game scripts call, written from those calls.
// UITexture: a widget showing a texture.
using UnityEngine;

public class UITexture : MonoBehaviour {
    public Texture mainTexture;
}
