// The shared base of what the destroy game's player can break.
using UnityEngine;

/// <summary>
/// Something with health that hits wear down. A hit takes its damage off the health and, unless
/// the hit says otherwise, pushes the rigidbody (if any) along its direction by its strength. At
/// no health the player gets xp and the object is destroyed; later hits do nothing.
/// </summary>
public abstract class Damageable : MonoBehaviour {

    public int health = 10;
    /// <summary>
    /// XP given to the player when destroyed.
    /// </summary>
    public int xp = 1;

    public bool IsDestroyed { get; private set; }

    public virtual void Damage(ProjectileData data) {
        if (IsDestroyed || data == null) {
            return;
        }
        health -= data.damage;

        if (data.AddForce && data.strength != 0) {
            Rigidbody body = GetComponent<Rigidbody>();
            if (body != null) {
                // A push by strength along the direction, as an instant change of velocity.
                body.velocity += data.direction.normalized * data.strength;
            }
        }

        if (health <= 0) {
            health = 0;
            IsDestroyed = true;
            if (PlayerGrowing.Instance != null) {
                PlayerGrowing.Instance.AddXp(xp);
            }
            Destroy(gameObject);
        }
    }
}
