// Replacement of the PoolManager package (PathologicalGames): only what the game scripts call, written from those calls.
// PoolManager: the spawn pools of the scene, by name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {

    public static class PoolManager {
        /// <summary>Every awake SpawnPool under its poolName; emptied by a reset.</summary>
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        static PoolManager() {
            Host.Resetting += Pools.Clear;
        }
    }

    /// <summary>The pools by name; the indexer throws KeyNotFoundException for a missing name.</summary>
    public class SpawnPoolsDict : Dictionary<string, SpawnPool> {
    }
}
