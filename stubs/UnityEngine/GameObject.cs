// Stand-in for the Unity engine (UnityEngine): GameObject, its components, activation and lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool active = true;

        /// <summary>
        /// Any string is accepted as the tag here, while Unity throws when the tag is not defined
        /// in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept as the layer here, while Unity reports an error for a layer outside 0 to
        /// 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject(string name) : this(name, false) {
        }

        internal GameObject(string name, bool asset) {
            this.name = name;
            isAsset = asset;
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
            if (!asset) {
                Host.objects.Add(this);
            }
        }

        public Transform transform {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject {
            get { return this; }
        }

        public bool activeSelf {
            get { return active; }
        }

        public bool activeInHierarchy {
            get {
                if (isAsset || destroyed || !active) return false;
                Transform p = transform.parent;
                return (object)p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value) {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Host.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type) {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 }) {
                    if (needed != null && GetComponent(needed) == null) {
                        AddComponent(needed);
                    }
                }
            }
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            c.OnAdded();
            if (activeInHierarchy) {
                Host.Awaken(c);
            }
            return c;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault(c => !(c as Object).destroyed);
        }

        public Component GetComponent(Type type) {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            if (!activeInHierarchy) return;
            if (!Host.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver) {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>Finds an active object by name, or by a path of names from a root such as "UIReplace/UI Root".</summary>
        public static GameObject Find(string name) {
            var roots = Host.objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();
            if (!name.Contains("/")) {
                return roots.FirstOrDefault(g => g.name == name);
            }
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in roots.Where(g => (object)g.transform.parent == null && g.name == parts[0])) {
                Transform t = root.transform;
                for (int i = 1; i < parts.Length && t != null; i++) {
                    t = t.Cast<Transform>().FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeInHierarchy);
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Host.objects.Where(g => !g.destroyed && g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }
}
