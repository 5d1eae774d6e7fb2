// Replacement of the project's more-apps package (MoreAppsHandler): only what the game scripts call, written from those calls.
// MoreAppsHandler: the "more apps" button; a plain stand-in keeping whether it is shown.
using UnityEngine;

public class MoreAppsHandler : MonoBehaviour {
    /// <summary>The handler that woke last.</summary>
    public static MoreAppsHandler Instance;

    /// <summary>Host side: whether the button is showing.</summary>
    public bool IsButtonShown { get; private set; } = true;

    void Awake() {
        Instance = this;
    }

    void OnDestroy() {
        if (ReferenceEquals(Instance, this)) {
            Instance = null;
        }
    }

    public void ShowButton() {
        IsButtonShown = true;
    }

    public void HideButton() {
        IsButtonShown = false;
    }
}
