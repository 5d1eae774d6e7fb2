// Helpers on GameObject.
using UnityEngine;

public static class GameObjectExtensions {

    /// <summary>
    /// Walks up from go while the parent is still in layer and gives the highest one reached (go
    /// itself when its parent is in another layer or it has none).
    /// </summary>
    public static GameObject FindTopParentInCurrentLayer(this GameObject go, int layer) {
        Transform top = go.transform;
        while (top.parent != null && top.parent.gameObject.layer == layer) {
            top = top.parent;
        }
        return top.gameObject;
    }
}
