// The camera shake of the jump and swing actions.
using UnityEngine;

/// <summary>
/// A ScreenShaker that shakes with a set power. ScreenShaker springs its object back to world zero
/// on x and z, so this goes on a rig at x 0, z 0 with the camera as its child.
/// </summary>
public class ShakeCamera : ScreenShaker {

    /// <summary>
    /// The kick given by each shake (y is ignored by ScreenShaker).
    /// </summary>
    public Vector3 Power = new Vector3(6f, 0f, 6f);

    public void shake() {
        Shake(Power);
    }
}
