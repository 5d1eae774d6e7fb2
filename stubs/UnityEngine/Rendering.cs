// Stand-in for the Unity engine (UnityEngine): renderers, Material, Sprite, Texture and ParticleSystem, kept plain for the game scripts.
using System.Collections.Generic;

namespace UnityEngine {
    public class Texture : Object {
    }

    public class Sprite : Object {
    }

    public class Material : Object {
        public Color color { get; set; } = Color.white;

        public Texture mainTexture { get; set; }

        public Material() {
        }

        /// <summary>A copy of another material.</summary>
        public Material(Material source) {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }
    }

    /// <summary>
    /// Draws with a list of material slots. `material` makes the first slot the renderer's own
    /// copy on its first read (the shared material is left as it was); `materials` gives a copy
    /// of the list, which is replaced when set.
    /// </summary>
    public class Renderer : Component {
        Material[] slots = new Material[0];
        bool[] owned = new bool[0];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial {
            get { return slots.Length > 0 ? slots[0] : null; }
            set { SetFirst(value, false); }
        }

        public Material material {
            get {
                if (slots.Length == 0 || slots[0] == null) return null;
                if (!owned[0]) {
                    slots[0] = new Material(slots[0]) { name = slots[0].name + " (Instance)" };
                    owned[0] = true;
                }
                return slots[0];
            }
            set { SetFirst(value, true); }
        }

        public Material[] materials {
            get { return (Material[])slots.Clone(); }
            set {
                slots = value == null ? new Material[0] : (Material[])value.Clone();
                owned = new bool[slots.Length];
                for (int i = 0; i < owned.Length; i++) {
                    owned[i] = true;
                }
            }
        }

        void SetFirst(Material value, bool own) {
            if (slots.Length == 0) {
                slots = new Material[1];
                owned = new bool[1];
            }
            slots[0] = value;
            owned[0] = own;
        }

        protected internal override void AfterClone() {
            base.AfterClone();
            // The copy shares the same materials; its first read of `material` makes its own.
            slots = (Material[])slots.Clone();
            owned = new bool[slots.Length];
        }
    }

    public class MeshRenderer : Renderer {
    }

    public class SkinnedMeshRenderer : Renderer {
        Dictionary<int, float> blendShapeWeights = new Dictionary<int, float>();

        public float GetBlendShapeWeight(int index) {
            float weight;
            return blendShapeWeights.TryGetValue(index, out weight) ? weight : 0f;
        }

        public void SetBlendShapeWeight(int index, float value) {
            blendShapeWeights[index] = value;
        }

        protected internal override void AfterClone() {
            base.AfterClone();
            blendShapeWeights = new Dictionary<int, float>(blendShapeWeights);
        }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite { get; set; }
    }

    /// <summary>Particles are not drawn; Emit only counts them (host side: `emittedCount`).</summary>
    public class ParticleSystem : Component {
        /// <summary>Host side: how many particles Emit was asked for in all.</summary>
        public int emittedCount { get; private set; }

        public void Emit(int count) {
            if (count > 0) emittedCount += count;
        }

        protected internal override void AfterClone() {
            base.AfterClone();
            emittedCount = 0;
        }
    }
}
