using UnityEngine;

/// <summary>
/// One hit: how much damage, who dealt it, and the push it gives (direction and strength) unless
/// AddForce is off.
/// </summary>
public class ProjectileData {

    public int damage;
    /// <summary>
    /// Name of what dealt the hit ("Player").
    /// </summary>
    public string prefab = "";
    public float strength;
    public Vector3 direction = Vector3.zero;
    /// <summary>
    /// 1 for a first contact, 2 for a continued one.
    /// </summary>
    public int CollsionType = 1;
    /// <summary>
    /// Level of the attacker.
    /// </summary>
    public int level = 1;
    /// <summary>
    /// Whether the hit pushes the target's rigidbody.
    /// </summary>
    public bool AddForce = true;
}
