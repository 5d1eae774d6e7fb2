/*
 * Applies the player's melee and contact damage to scene objects, choosing what to do by the name
 * of the struck object's layer. Physics callbacks send every collision into GiveCollision, marking
 * first contact as state 1 and continued contact as state 2. AttackCall casts short lines from the
 * attack anchor transforms and hands the first hit to GiveDamage. Both paths build a
 * ProjectileData whose damage, strength and level come from the PlayerGrowing singleton, so
 * PlayerGrowing.Instance must exist before any attack or collision is handled. Contact damage is
 * gated by level, while explicit attacks are not.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAttack : MonoBehaviour {

    /// <summary>
    /// Mask passed to every linecast in AttackCall; colliders on layers outside it are not hit.
    /// </summary>
    public LayerMask CollisionLayers = -277;
    /// <summary>
    /// Start points for the forward linecasts, tried in order 1 to 5; the first one that hits
    /// decides the single target.
    /// </summary>
    public Transform Attack_1;
    public Transform Attack_2;
    public Transform Attack_3;
    public Transform Attack_4;
    public Transform Attack_5;

    /// <summary>
    /// Start points for the downward linecasts, tried in the order 1_1, 2_1, 1_2, 2_2.
    /// </summary>
    public Transform AttackDown1_1;
    public Transform AttackDown1_2;
    public Transform AttackDown2_1;
    public Transform AttackDown2_2;
    static Dictionary<string, int> layerLookup;
    /// <summary>
    /// First contact is reported as collision state 1, which is also what lets GiveCollision spawn
    /// hit effects.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        GiveCollision(collision, 1);
    }
    /// <summary>
    /// Stay fires every physics step while touching, so state 2 keeps damage flowing each step but
    /// suppresses the repeated effects.
    /// </summary>
    private void OnCollisionStay(Collision collision)
    {
        GiveCollision(collision, 2);
    }

    /// <summary>
    /// 1: forward attack, otherwise: downward attack
    /// </summary>
    /// <param name="Type"></param>
    public void AttackCall(int Type)
    {
        // Any value other than 1 takes the downward branch, including 0 and negatives.
        switch (Type)
        {
            case 1:
                {
                    RaycastHit hit;
                    // Reach grows 1.5 units per level above 1, e.g. level 3 gives 3 + 1.5 * 2 = 6
                    // units along the player's forward direction.
                    float Length = 3 + 1.5f * (PlayerGrowing.Instance.CurrentLevel - 1);
                    // The || short-circuits, so casting stops at the first anchor that hits and
                    // only that one collider is damaged.
                    if(Physics.Linecast(Attack_1.position,Attack_1.position + transform.forward * Length, out hit, CollisionLayers) ||
                        Physics.Linecast(Attack_2.position, Attack_2.position + transform.forward * Length, out hit, CollisionLayers) ||
                        Physics.Linecast(Attack_3.position, Attack_3.position + transform.forward * Length, out hit, CollisionLayers) ||
                        Physics.Linecast(Attack_4.position, Attack_4.position + transform.forward * Length, out hit, CollisionLayers) ||
                        Physics.Linecast(Attack_5.position, Attack_5.position + transform.forward * Length, out hit, CollisionLayers))
                    {
     
                        GiveDamage(hit, 1);
                    }
                    break;
                }
            default:
                {
                    RaycastHit hit;
                    // Reach is half a unit per level straight down in world space, e.g. level 4
                    // gives 2 units.
                    float Length = 0.5f*PlayerGrowing.Instance.CurrentLevel;
                    if (Physics.Linecast(AttackDown1_1.position, AttackDown1_1.position + Vector3.down * Length, out hit, CollisionLayers) ||
                        Physics.Linecast(AttackDown2_1.position, AttackDown2_1.position + Vector3.down * Length, out hit, CollisionLayers) ||
                        Physics.Linecast(AttackDown1_2.position, AttackDown1_2.position + Vector3.down * Length, out hit, CollisionLayers) ||
                        Physics.Linecast(AttackDown2_2.position, AttackDown2_2.position + Vector3.down * Length, out hit, CollisionLayers))
                    {
               
                        // Downward hits are sent with state 1 as well, so they get the same
                        // effects as forward hits.
                        GiveDamage(hit, 1);
                    }
                    break;
                }
        }
    }

    private void GiveCollision(Collision col, int CollisionState)
    {
        // Dispatch is by layer name, so a layer whose name matches no case falls into default and
        // is ignored.
        switch (LayerMask.LayerToName(col.gameObject.layer))
        {
            case "Props":
                Props props = col.gameObject.GetComponent<Props>();
                if (props != null)
                {
                    // Prop contact does not use the player's level-based damage: it always sends
                    // 100 damage and strength 5.
                    ProjectileData data = new ProjectileData();
                    data.damage = 100;
                    data.prefab = "Player";
                    data.strength = 5;
                    // Direction points from the first contact point toward the struck object's
                    // origin, away from where the player touched it.
                    data.direction = (col.transform.position - col.contacts[0].point).normalized;
                    data.CollsionType = CollisionState;
                    // Below level 5 the prop is told not to take force; from level 5 the field
                    // keeps whatever ProjectileData gives it.
                    if (PlayerGrowing.Instance.CurrentLevel < 5)
                    {
                        data.AddForce = false;
                    }
                    props.Damage(data);
                }
                break;
            case "Vehicles":
                {
                    // Vehicles ignore player contact until level 5; return and break act the same
                    // here since nothing follows the switch.
                    if (PlayerGrowing.Instance.CurrentLevel < 5)
                        return;
                    // Damage goes to the object returned by FindTopParentInCurrentLayer, so a
                    // vehicle touched on a child collider can still be reached; if that object has
                    // no Vehicle the contact is ignored.
                    GameObject TopGo = GameObjectExtensions.FindTopParentInCurrentLayer(col.gameObject.gameObject, col.gameObject.layer);

                    if (TopGo.GetComponent<Vehicle>() != null)
                    {
                        Vehicle vehicle = TopGo.GetComponent<Vehicle>();
                        ProjectileData data = new ProjectileData();
                        data.damage = PlayerGrowing.Instance.Damage;
                        data.prefab = "Player";
                        data.CollsionType = CollisionState;
                        // Strength scales 5 per level, e.g. 25 at level 5.
                        data.strength = PlayerGrowing.Instance.CurrentLevel * 5;
                        data.level = PlayerGrowing.Instance.CurrentLevel;
                        data.direction = (col.transform.position - col.contacts[0].point).normalized;

                        vehicle.Damage(data);
                        if (CollisionState == 1)
                            Loader.LoadEffect("Ricochet", col.contacts[0].point, true);
                    }

                    break;
                }
            case "Buildings":
            case "Destructibles":
                {
                    // Buildings and destructibles need level 8 or higher to be damaged by touch,
                    // and only the collided object itself is searched for a Destructible, not its
                    // parents.
                    if (PlayerGrowing.Instance.CurrentLevel < 8)
                        return;
                    Destructible destr = col.gameObject.GetComponent<Destructible>();
                    if (destr == null)
                    {
                        return;
                    }
                    ProjectileData data = new ProjectileData();
                    data.damage = PlayerGrowing.Instance.Damage;
                    data.level = PlayerGrowing.Instance.CurrentLevel;
                    data.prefab = "Player";
                    data.CollsionType = CollisionState;
                    destr.Damage(data);
                    if (CollisionState == 1)
                        Loader.LoadEffect("Ricochet2", col.contacts[0].point, true);
                    break;
                }
            default:
                break;
        }

    }

    /// <summary>
    /// Handles a linecast hit from AttackCall; unlike GiveCollision it applies no level gate, so at
    /// any level it can damage every handled layer.
    /// </summary>
    private void GiveDamage(RaycastHit hit, int CollisionState)
    {
        switch (LayerMask.LayerToName(hit.collider.gameObject.layer))
        {
            case "Human":
            case "Enemies":
                // Humans and enemies get no CollsionType, and their direction runs from the
                // player's origin to the target rather than from the hit point.
                Human target = hit.collider.gameObject.GetComponent<Human>();
                if (target != null)
                {
                    ProjectileData data = new ProjectileData();
                    data.damage = PlayerGrowing.Instance.Damage;
                    data.prefab = "Player";
                    data.strength = PlayerGrowing.Instance.CurrentLevel * 5;
                    data.level = PlayerGrowing.Instance.CurrentLevel;
                    data.direction = (hit.collider.transform.position - transform.position).normalized;
                    target.Damage(data);
                }
                break;
            case "Props":
                {
                    // Unlike prop contact, an attacked prop takes the level-based damage and
                    // strength, and its AddForce is left untouched.
                    Props props = hit.collider.gameObject.GetComponent<Props>();
                    if (props != null)
                    {
                        ProjectileData data = new ProjectileData();
                        data.damage = PlayerGrowing.Instance.Damage;
                        data.prefab = "Player";
                        data.strength = PlayerGrowing.Instance.CurrentLevel * 5;
                        data.level = PlayerGrowing.Instance.CurrentLevel;
                        data.direction = (hit.collider.transform.position - transform.position).normalized;
                        data.CollsionType = CollisionState;
                        props.Damage(data);
                    }
                    break;
                }
            case "Vehicles":
                {
                    GameObject TopGo = GameObjectExtensions.FindTopParentInCurrentLayer(hit.collider.gameObject.gameObject, hit.collider.gameObject.layer);

                    if (TopGo.GetComponent<Vehicle>() != null)
                    {
                        Vehicle vehicle = TopGo.GetComponent<Vehicle>();
                        ProjectileData data = new ProjectileData();
                        data.damage = PlayerGrowing.Instance.Damage;
                        data.prefab = "Player";
                        data.CollsionType = CollisionState;
                        data.strength = PlayerGrowing.Instance.CurrentLevel * 5;
                        data.level = PlayerGrowing.Instance.CurrentLevel;
                        data.direction = (hit.collider.transform.position - hit.point).normalized;

                        vehicle.Damage(data);

                        // The effect spawns at the hit point on every vehicle hit, since
                        // GiveDamage has no state check.
                        Loader.LoadEffect("Ricochet", hit.point, true);
                    }

                    break;
                }
            case "Buildings":
            case "Destructibles":
                {
                    Destructible destr = hit.collider.gameObject.GetComponent<Destructible>();
                    if (destr == null)
                    {
                        return;
                    }
                    ProjectileData data = new ProjectileData();
                    data.damage = PlayerGrowing.Instance.Damage;
                    data.level = PlayerGrowing.Instance.CurrentLevel;
                    data.prefab = "Player";
                    data.CollsionType = CollisionState;
                    destr.Damage(data);
                    Loader.LoadEffect("Ricochet2", hit.point, true);
                    break;
                }
            // The Default layer and any unlisted layer can be hit but take no damage.
            case "Default":
                break;
            default:
                break;
        }
    }
}
