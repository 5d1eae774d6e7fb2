// Replacement of the NGUI package: only what the game scripts call, written from those calls.
// UILabel: a text label; the scripts set its text.
using UnityEngine;

public class UILabel : MonoBehaviour {
    public string text = "";
}
