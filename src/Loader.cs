// Loads effects from Resources into the scene.
using UnityEngine;
using PathologicalGames;

public static class Loader {

    public const string EffectPoolName = "EffectPool";

    /// <summary>
    /// Puts the effect prefab Resources/name at point: spawned through the "EffectPool" pool
    /// when usePool (and that pool exists), else instantiated. Gives the effect, or null when
    /// there is no such prefab.
    /// </summary>
    public static GameObject LoadEffect(string name, Vector3 point, bool usePool) {
        GameObject prefab = Resources.Load(name, typeof(GameObject)) as GameObject;
        if (prefab == null) {
            return null;
        }
        if (usePool && PoolManager.Pools.ContainsKey(EffectPoolName)) {
            Transform spawned = PoolManager.Pools[EffectPoolName].Spawn(prefab.transform, point, Quaternion.identity);
            return spawned != null ? spawned.gameObject : null;
        }
        return Object.Instantiate(prefab, point, Quaternion.identity);
    }
}
