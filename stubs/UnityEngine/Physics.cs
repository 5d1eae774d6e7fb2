// Stand-in for the Unity engine (UnityEngine): Physics, RaycastHit, LayerMask, Collision and ContactPoint, kept plain for the game scripts.

using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    /// <summary>What a raycast or linecast hit.</summary>
    public struct RaycastHit {
        Collider _collider;
        Vector3 _point;
        float _distance;

        internal RaycastHit(Collider collider, Vector3 point, float distance) {
            _collider = collider;
            _point = point;
            _distance = distance;
        }

        public Collider collider {
            get { return _collider; }
        }

        public Vector3 point {
            get { return _point; }
            set { _point = value; }
        }

        public float distance {
            get { return _distance; }
            set { _distance = value; }
        }
    }

    /// <summary>
    /// A layer mask, converting to and from int. Layer names are given out as they are asked for:
    /// the built-in ones keep their numbers (Default 0, TransparentFX 1, Ignore Raycast 2, Water 4,
    /// UI 5), and each new name gets the next free layer from 8 on. The new names are forgotten on
    /// Host.Reset, so every test numbers its layers afresh in the order it asks for them.
    /// </summary>
    public struct LayerMask {
        const int FirstUserLayer = 8;
        static readonly string[] names = new string[32];

        int _mask;

        static LayerMask() {
            SetBuiltInNames();
            Host.Resetting += SetBuiltInNames;
        }

        static void SetBuiltInNames() {
            for (int i = 0; i < names.Length; i++) {
                names[i] = null;
            }
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
        }

        public int value {
            get { return _mask; }
            set { _mask = value; }
        }

        public static implicit operator int(LayerMask mask) {
            return mask._mask;
        }

        public static implicit operator LayerMask(int intVal) {
            LayerMask mask = new LayerMask();
            mask._mask = intVal;
            return mask;
        }

        /// <summary>The layer of that name; a new name gets the next free layer from 8 on (-1 when all are taken).</summary>
        public static int NameToLayer(string layerName) {
            if (string.IsNullOrEmpty(layerName)) {
                return -1;
            }
            for (int i = 0; i < names.Length; i++) {
                if (names[i] == layerName) {
                    return i;
                }
            }
            for (int i = FirstUserLayer; i < names.Length; i++) {
                if (names[i] == null) {
                    names[i] = layerName;
                    return i;
                }
            }
            return -1;
        }

        /// <summary>The name of that layer, or "" when it has none.</summary>
        public static string LayerToName(int layer) {
            if (layer < 0 || layer >= names.Length) {
                return "";
            }
            return names[layer] ?? "";
        }
    }

    public struct ContactPoint {
        Vector3 _point;

        internal ContactPoint(Vector3 point) {
            _point = point;
        }

        public Vector3 point {
            get { return _point; }
        }
    }

    /// <summary>A collision as one object sees it: everything here describes the other one.</summary>
    public class Collision {
        readonly Collider _collider;
        readonly Rigidbody _body;
        readonly Vector3 _relativeVelocity;
        readonly ContactPoint[] _contacts;

        internal Collision(Collider other, Rigidbody otherBody, Vector3 relativeVelocity, ContactPoint contact) {
            _collider = other;
            _body = otherBody;
            _relativeVelocity = relativeVelocity;
            _contacts = new ContactPoint[] { contact };
        }

        /// <summary>The other object: the one with its Rigidbody if it has one, else the collider's.</summary>
        public GameObject gameObject {
            get { return _body != null ? _body.gameObject : _collider.gameObject; }
        }

        public Transform transform {
            get { return _body != null ? _body.transform : _collider.transform; }
        }

        /// <summary>The other body's velocity minus this one's (a body without Rigidbody stands still).</summary>
        public Vector3 relativeVelocity {
            get { return _relativeVelocity; }
        }

        public ContactPoint[] contacts {
            get { return _contacts; }
        }
    }

    /// <summary>
    /// Ray and line casts against the colliders, and the per-frame step that moves rigidbodies and
    /// sends the trigger and collision messages.
    /// </summary>
    public static class Physics {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        /// <summary>Pairs of colliders that overlapped at the last step.</summary>
        static Dictionary<PairKey, Pair> pairs = new Dictionary<PairKey, Pair>(new PairKeyComparer());

        static Physics() {
            Host.Resetting += Clear;
        }

        static void Clear() {
            pairs.Clear();
        }

        // ---------------------------------------------------------------- casts

        /// <summary>
        /// The nearest collider the ray meets within maxDistance, among enabled colliders on active
        /// objects whose layer is in layerMask. Triggers count; a collider holding the ray's
        /// origin does not.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
            return Cast(ray.origin, ray.direction, maxDistance, layerMask, out hitInfo);
        }

        /// <summary>The first collider met on the way from start to end, as Raycast.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) {
            Vector3 delta = end - start;
            return Cast(start, delta, delta.magnitude, layerMask, out hitInfo);
        }

        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hitInfo) {
            hitInfo = new RaycastHit();
            float length = direction.magnitude;
            if (length <= 0f || float.IsNaN(length)) {
                return false;
            }
            Vector3 dir = direction / length;
            bool found = false;
            float best = float.PositiveInfinity;
            foreach (Collider c in Host.All<Collider>()) {
                if (!c.IsLive) {
                    continue;
                }
                int layer = c.gameObject.layer;
                if (layer < 0 || layer > 31 || (layerMask & (1 << layer)) == 0) {
                    continue;
                }
                Vector3 min, max;
                if (!c.GetWorldBox(out min, out max)) {
                    continue;
                }
                float distance;
                if (!RayBox(origin, dir, min, max, out distance)) {
                    continue;
                }
                if (distance > maxDistance || distance >= best) {
                    continue;
                }
                best = distance;
                found = true;
                hitInfo = new RaycastHit(c, origin + dir * distance, distance);
            }
            return found;
        }

        /// <summary>
        /// Slab test of a ray (unit direction) against a box: the distance to where it enters. A box
        /// holding the origin is not hit.
        /// </summary>
        static bool RayBox(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float distance) {
            distance = 0f;
            float tNear = float.NegativeInfinity;
            float tFar = float.PositiveInfinity;
            bool crossed = false;
            for (int k = 0; k < 3; k++) {
                float o = Axis(origin, k);
                float d = Axis(dir, k);
                float lo = Axis(min, k);
                float hi = Axis(max, k);
                if (System.Math.Abs(d) < 1e-12f) {
                    if (o < lo || o > hi) {
                        return false;
                    }
                    continue;
                }
                float tEnter = ((d > 0f ? lo : hi) - o) / d;
                float tExit = ((d > 0f ? hi : lo) - o) / d;
                if (tEnter > tNear) {
                    tNear = tEnter;
                    crossed = true;
                }
                if (tExit < tFar) {
                    tFar = tExit;
                }
                if (tNear > tFar) {
                    return false;
                }
            }
            if (!crossed || tNear < 0f) {
                // No axis crossed, or the origin is inside the box.
                return false;
            }
            distance = tNear;
            return true;
        }

        // ---------------------------------------------------------------- the step

        /// <summary>
        /// One physics step, called by the host once a frame: each Rigidbody on an active object
        /// moves by its velocity; then every pair of overlapping live colliders (not of the same
        /// object or body) gets its messages, sent to both sides. A pair with a trigger gets
        /// OnTriggerEnter when the overlap begins, OnTriggerStay while it lasts, OnTriggerExit
        /// when it ends; other pairs get OnCollisionEnter, OnCollisionStay and OnCollisionExit
        /// the same way. A pair whose collider is disabled, deactivated or destroyed is forgotten
        /// without an exit message.
        /// </summary>
        internal static void Simulate(float dt) {
            List<Rigidbody> bodies = new List<Rigidbody>(Host.All<Rigidbody>());
            foreach (Rigidbody body in bodies) {
                if (body != null && body.gameObject != null && body.gameObject.activeInHierarchy) {
                    body.Step(dt);
                }
            }

            List<Box> boxes = new List<Box>();
            foreach (Collider c in Host.All<Collider>()) {
                Vector3 min, max;
                if (c.IsLive && c.GetWorldBox(out min, out max)) {
                    boxes.Add(new Box(c, min, max));
                }
            }

            Dictionary<PairKey, Pair> now = new Dictionary<PairKey, Pair>(new PairKeyComparer());
            List<Pair> begun = new List<Pair>();
            List<Pair> lasting = new List<Pair>();
            for (int i = 0; i < boxes.Count; i++) {
                for (int j = i + 1; j < boxes.Count; j++) {
                    Box a = boxes[i];
                    Box b = boxes[j];
                    if (!Overlap(a, b) || SameBody(a, b)) {
                        continue;
                    }
                    PairKey key = new PairKey(a.collider, b.collider);
                    Pair pair;
                    if (pairs.TryGetValue(key, out pair)) {
                        lasting.Add(pair);
                    } else {
                        pair = new Pair(a.collider, b.collider, a.collider.isTrigger || b.collider.isTrigger);
                        begun.Add(pair);
                    }
                    now[key] = pair;
                }
            }

            List<Pair> ended = new List<Pair>();
            foreach (KeyValuePair<PairKey, Pair> entry in pairs) {
                if (!now.ContainsKey(entry.Key)) {
                    ended.Add(entry.Value);
                }
            }
            pairs = now;

            foreach (Pair pair in begun) {
                Deliver(pair, pair.trigger ? "OnTriggerEnter" : "OnCollisionEnter");
            }
            foreach (Pair pair in lasting) {
                Deliver(pair, pair.trigger ? "OnTriggerStay" : "OnCollisionStay");
            }
            foreach (Pair pair in ended) {
                if (pair.a.IsLive && pair.b.IsLive) {
                    Deliver(pair, pair.trigger ? "OnTriggerExit" : "OnCollisionExit");
                }
            }
        }

        static bool Overlap(Box a, Box b) {
            // Boxes that only touch do not overlap, so a grid of blocks side by side stays quiet.
            return a.min.x < b.max.x && b.min.x < a.max.x
                && a.min.y < b.max.y && b.min.y < a.max.y
                && a.min.z < b.max.z && b.min.z < a.max.z;
        }

        static bool SameBody(Box a, Box b) {
            if (ReferenceEquals(a.collider.gameObject, b.collider.gameObject)) {
                return true;
            }
            Rigidbody bodyA = a.collider.attachedRigidbody;
            return bodyA != null && ReferenceEquals(bodyA, b.collider.attachedRigidbody);
        }

        /// <summary>Sends the message to both sides; each gets the other's collider or a Collision about the other.</summary>
        static void Deliver(Pair pair, string message) {
            if (pair.trigger) {
                SendTo(pair.a, message, pair.b);
                SendTo(pair.b, message, pair.a);
                return;
            }
            Rigidbody bodyA = pair.a.attachedRigidbody;
            Rigidbody bodyB = pair.b.attachedRigidbody;
            Vector3 velocityA = bodyA != null ? bodyA.velocity : new Vector3(0f, 0f, 0f);
            Vector3 velocityB = bodyB != null ? bodyB.velocity : new Vector3(0f, 0f, 0f);
            ContactPoint contact = new ContactPoint(Contact(pair.a, pair.b));
            Collision forA = new Collision(pair.b, bodyB, velocityB - velocityA, contact);
            Collision forB = new Collision(pair.a, bodyA, velocityA - velocityB, contact);
            SendTo(pair.a, message, forA);
            SendTo(pair.b, message, forB);
        }

        /// <summary>The message goes to the collider's object, and to its Rigidbody's object when that is another one.</summary>
        static void SendTo(Collider receiver, string message, object arg) {
            if (receiver == null) {
                return;
            }
            GameObject go = receiver.gameObject;
            if (go != null) {
                Host.Send(go, message, arg);
            }
            Rigidbody body = receiver.attachedRigidbody;
            if (body != null && body.gameObject != null && !ReferenceEquals(body.gameObject, go)) {
                Host.Send(body.gameObject, message, arg);
            }
        }

        /// <summary>
        /// The contact point: the centre of the overlap (or, once apart, the point of B's box nearest
        /// A's centre).
        /// </summary>
        static Vector3 Contact(Collider a, Collider b) {
            Vector3 aMin, aMax, bMin, bMax;
            if (!a.GetWorldBox(out aMin, out aMax) || !b.GetWorldBox(out bMin, out bMax)) {
                return b.transform.position;
            }
            float[] p = new float[3];
            bool inside = true;
            for (int k = 0; k < 3; k++) {
                float lo = System.Math.Max(Axis(aMin, k), Axis(bMin, k));
                float hi = System.Math.Min(Axis(aMax, k), Axis(bMax, k));
                if (lo > hi) {
                    inside = false;
                }
                p[k] = (lo + hi) * 0.5f;
            }
            if (!inside) {
                for (int k = 0; k < 3; k++) {
                    float centreA = (Axis(aMin, k) + Axis(aMax, k)) * 0.5f;
                    p[k] = System.Math.Min(System.Math.Max(centreA, Axis(bMin, k)), Axis(bMax, k));
                }
            }
            return new Vector3(p[0], p[1], p[2]);
        }

        static float Axis(Vector3 v, int k) {
            return k == 0 ? v.x : (k == 1 ? v.y : v.z);
        }

        struct Box {
            public readonly Collider collider;
            public readonly Vector3 min;
            public readonly Vector3 max;

            public Box(Collider collider, Vector3 min, Vector3 max) {
                this.collider = collider;
                this.min = min;
                this.max = max;
            }
        }

        class Pair {
            public readonly Collider a;
            public readonly Collider b;
            public readonly bool trigger;

            public Pair(Collider a, Collider b, bool trigger) {
                this.a = a;
                this.b = b;
                this.trigger = trigger;
            }
        }

        /// <summary>Two colliders by reference, in either order.</summary>
        struct PairKey {
            public readonly Collider a;
            public readonly Collider b;

            public PairKey(Collider a, Collider b) {
                this.a = a;
                this.b = b;
            }
        }

        class PairKeyComparer : IEqualityComparer<PairKey> {
            public bool Equals(PairKey x, PairKey y) {
                return (ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b))
                    || (ReferenceEquals(x.a, y.b) && ReferenceEquals(x.b, y.a));
            }

            public int GetHashCode(PairKey key) {
                return RuntimeHelpers.GetHashCode(key.a) ^ RuntimeHelpers.GetHashCode(key.b);
            }
        }
    }
}
