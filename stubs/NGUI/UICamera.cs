// Replacement of the NGUI package: only what the game scripts call, written from those calls.
// UICamera: put on a camera, it casts the pointer into the UI's colliders on its event mask.
using UnityEngine;

public class UICamera : MonoBehaviour {
    /// <summary>The layers whose colliders take UI events; everything by default.</summary>
    public LayerMask eventReceiverMask = -1;

    /// <summary>The hit of the last Raycast that hit something (default after a miss).</summary>
    public static RaycastHit lastHit;

    static UICamera() {
        Host.Resetting += () => lastHit = default(RaycastHit);
    }

    /// <summary>
    /// Casts a ray from every enabled UICamera's Camera through the screen point; true when one
    /// hits a collider on that UICamera's mask. The nearest such hit is kept in lastHit.
    /// </summary>
    public static bool Raycast(Vector3 screenPoint) {
        bool found = false;
        RaycastHit best = default(RaycastHit);
        foreach (UICamera uiCamera in Host.All<UICamera>()) {
            if (uiCamera == null || !uiCamera.enabled || !uiCamera.gameObject.activeInHierarchy) {
                continue;
            }
            Camera cam = uiCamera.GetComponent<Camera>();
            if (cam == null || !cam.enabled) {
                continue;
            }
            Ray ray = cam.ScreenPointToRay(screenPoint);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, uiCamera.eventReceiverMask.value)) {
                if (!found || hit.distance < best.distance) {
                    best = hit;
                    found = true;
                }
            }
        }
        lastHit = best;
        return found;
    }
}
