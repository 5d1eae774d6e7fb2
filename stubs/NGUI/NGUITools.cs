// Replacement of the NGUI package: only what the game scripts call, written from those calls.
// NGUITools: helpers; DestroyChildren empties a transform.
using UnityEngine;

public static class NGUITools {
    /// <summary>
    /// Destroys every child of t. They are detached at once, so t has no children right away,
    /// and go at the end of the frame as any destroyed object.
    /// </summary>
    public static void DestroyChildren(Transform t) {
        if (t == null) {
            return;
        }
        for (int i = t.childCount - 1; i >= 0; i--) {
            Transform child = t.GetChild(i);
            child.SetParent(null, true);
            Object.Destroy(child.gameObject);
        }
    }
}
