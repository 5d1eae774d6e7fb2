// Replacement of the PoolManager package (PathologicalGames): only what the game scripts call, written from those calls.
// SpawnPool: hands out instances of prefabs, reusing despawned (inactive) ones.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {

    public class SpawnPool : MonoBehaviour {
        /// <summary>The name it registers under in PoolManager.Pools (the object's name when empty).</summary>
        public string poolName = "";

        class Entry {
            internal Transform instance;
            internal Transform prefab;
            // Counts the spawns of the instance, so a despawn planned for an earlier spawn is dropped.
            internal int generation;
        }

        List<Entry> entries = new List<Entry>();
        string registeredName;

        void Awake() {
            registeredName = string.IsNullOrEmpty(poolName) ? gameObject.name : poolName;
            poolName = registeredName;
            PoolManager.Pools[registeredName] = this;
        }

        void OnDestroy() {
            SpawnPool registered;
            if (registeredName != null && PoolManager.Pools.TryGetValue(registeredName, out registered) && ReferenceEquals(registered, this)) {
                PoolManager.Pools.Remove(registeredName);
            }
        }

        protected internal override void AfterClone() {
            entries = new List<Entry>();
            registeredName = null;
        }

        /// <summary>An instance of prefab at the prefab's own position and rotation.</summary>
        public Transform Spawn(Transform prefab) {
            return Spawn(prefab, prefab.position, prefab.rotation, null);
        }

        /// <summary>An instance of prefab at that world position and rotation.</summary>
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) {
            return Spawn(prefab, pos, rot, null);
        }

        /// <summary>
        /// An instance of prefab under parent (the scene root when null) at that world position and
        /// rotation: a despawned instance of the same prefab when there is one, else a new copy.
        /// It is active when given.
        /// </summary>
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent) {
            if (prefab == null) {
                return null;
            }
            entries.RemoveAll(e => e.instance == null);
            Entry entry = entries.Find(e => ReferenceEquals(e.prefab, prefab) && !e.instance.gameObject.activeSelf);
            if (entry != null) {
                entry.generation++;
                Transform reused = entry.instance;
                reused.SetParent(parent, true);
                reused.position = pos;
                reused.rotation = rot;
                reused.gameObject.SetActive(true);
                return reused;
            }
            GameObject copy = Object.Instantiate(prefab.gameObject, pos, rot);
            Transform instance = copy.transform;
            // A copy that comes out active may already have asked for its despawn in OnEnable.
            entry = Find(instance);
            if (entry == null) {
                entry = new Entry { instance = instance };
                entries.Add(entry);
            }
            entry.prefab = prefab;
            if (parent != null) {
                instance.SetParent(parent, true);
                instance.position = pos;
                instance.rotation = rot;
            }
            if (!copy.activeSelf) {
                copy.SetActive(true);
            }
            return instance;
        }

        /// <summary>Deactivates the instance after seconds of scaled time (now when 0 or less).</summary>
        public void Despawn(Transform instance, float seconds) {
            if (instance == null) {
                return;
            }
            Entry entry = Find(instance);
            if (entry == null) {
                entry = new Entry { instance = instance };
                entries.Add(entry);
            }
            if (seconds <= 0f) {
                instance.gameObject.SetActive(false);
            } else {
                StartCoroutine(DespawnLater(entry, entry.generation, seconds));
            }
        }

        IEnumerator DespawnLater(Entry entry, int generation, float seconds) {
            yield return new WaitForSeconds(seconds);
            if (entry.instance != null && entry.generation == generation) {
                entry.instance.gameObject.SetActive(false);
            }
        }

        Entry Find(Transform instance) {
            return entries.Find(e => ReferenceEquals(e.instance, instance));
        }
    }
}
