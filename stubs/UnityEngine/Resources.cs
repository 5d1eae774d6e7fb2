// Stand-in for the Unity engine (UnityEngine): Resources. The art is missing, so a load gives a blank
// placeholder of the asked type named after its path, the same one for the same path.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Resources {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object {
            return (T)Load(path, typeof(T));
        }

        /// <summary>A GameObject is an inactive prefab until it is instantiated.</summary>
        public static Object Load(string path, Type systemTypeInstance) {
            if (path == null) return null;
            if (loaded.TryGetValue((path, systemTypeInstance), out Object asset) && asset != null) return asset;
            if (systemTypeInstance == typeof(GameObject)) {
                asset = new GameObject(path, true);
            } else {
                asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
                asset.name = path;
            }
            loaded[(path, systemTypeInstance)] = asset;
            return asset;
        }

        internal static void Reset() {
            loaded.Clear();
        }
    }
}
