// Stand-in for the Unity engine (UnityEngine): the host side that plays the engine's part. It keeps the
// scene, sends the lifecycle messages, runs frames, and lets a host (the example, a test) reset the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Host {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Exceptions thrown by the scripts' messages; Unity logs them and goes on with the frame.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Raised by Reset: stand-ins with static state clear it here.</summary>
        public static event Action Resetting;

        /// <summary>A new, empty world: every object goes (without messages), time, input, scene and saved prefs start over.</summary>
        public static void Reset() {
            foreach (GameObject g in objects) {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear();
            pendingDestroy.Clear();
            Errors.Clear();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            PlayerPrefs.DeleteAll();
            Resources.Reset();
            SceneManagement.SceneManager.Reset();
            EventSystems.EventSystem.Reset();
            Debug.logs.Clear();
            Resetting?.Invoke();
        }

        /// <summary>Runs one frame of dt seconds (scaled by Time.timeScale).</summary>
        public static void Frame(float dt = 1f / 60f) {
            Time.Advance(dt);
            foreach (MonoBehaviour b in Behaviours().ToList()) {
                if (!b.started && Live(b) && b.isActiveAndEnabled) {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            Each("Update");
            // OnAnimatorIK goes once per frame, with layer 0, to every active Animator's object.
            // Unity calls it only for layers with IK Pass enabled, once per such layer.
            foreach (Animator animator in All<Animator>()) {
                if (animator.isActiveAndEnabled) Send(animator.gameObject, "OnAnimatorIK", 0);
            }
            foreach (MonoBehaviour b in Behaviours().ToList()) {
                foreach (MonoBehaviour.InvokeCall call in b.invokes.ToList()) {
                    if (!Live(b) || call.due > Time.time || !b.invokes.Contains(call)) continue;
                    if (call.repeat > 0f) {
                        call.due += call.repeat;
                    } else {
                        b.invokes.Remove(call);
                    }
                    Call(b, call.method);
                }
            }
            foreach (MonoBehaviour b in Behaviours().ToList()) {
                foreach (Coroutine co in b.coroutines.ToList()) {
                    if (Live(b) && !co.done && co.lastFrame != Time.frameCount && b.gameObject.activeInHierarchy) {
                        Guard(co.Step);
                    }
                }
            }
            Each("LateUpdate");
            // FixedUpdate runs once per frame, after LateUpdate, with the frame's delta. Unity
            // instead calls it on a fixed timestep, zero or more times per frame and before
            // Update, so scripts that count FixedUpdate calls behave differently here.
            Each("FixedUpdate");
            Physics.Simulate(Time.deltaTime);
            AudioSource.Advance(Time.unscaledDeltaTime);
            Microphone.Advance(Time.unscaledDeltaTime);
            SceneManagement.SceneManager.Advance();
            foreach (Object o in pendingDestroy.ToList()) {
                if (o.destroyAt <= Time.time) {
                    pendingDestroy.Remove(o);
                    DestroyNow(o);
                }
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames of dt seconds until the given real time has passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60f) {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++) {
                Frame(dt);
            }
        }

        /// <summary>Every live component of type T in the scene, on active and inactive objects.</summary>
        internal static IEnumerable<T> All<T>() where T : Component {
            return objects.Where(g => !g.destroyed).SelectMany(g => g.components.ToArray())
                .Where(c => !c.destroyed).OfType<T>().ToList();
        }

        static IEnumerable<MonoBehaviour> Behaviours() {
            return All<MonoBehaviour>();
        }

        static bool Live(Object o) {
            return !o.destroyed;
        }

        static void Each(string message) {
            foreach (MonoBehaviour b in Behaviours().ToList()) {
                if (Live(b) && b.started && b.isActiveAndEnabled) {
                    Call(b, message);
                }
            }
        }

        static void Guard(Action action) {
            try {
                action();
            } catch (TargetInvocationException e) {
                Errors.Add(e.InnerException ?? e);
            } catch (Exception e) {
                Errors.Add(e);
            }
        }

        /// <summary>The message method of that name on the class or its bases, public or not, taking at most maxParams parameters.</summary>
        internal static MethodInfo FindMessage(Type type, string name, int maxParams) {
            var key = (type, name, maxParams);
            if (messageCache.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType) {
                found = t.GetMethods(flags).Where(m => m.Name == name && m.GetParameters().Length <= maxParams)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            }
            messageCache[key] = found;
            return found;
        }

        /// <summary>Calls a message without argument; an IEnumerator result runs as a coroutine.</summary>
        internal static bool Call(MonoBehaviour b, string message) {
            return Invoke(b, FindMessage(b.GetType(), message, 0), null);
        }

        static bool Invoke(MonoBehaviour b, MethodInfo method, object arg) {
            if (method == null) return false;
            Guard(() => {
                object[] args = method.GetParameters().Length == 1 ? new[] { arg } : null;
                object result = method.Invoke(b, args);
                if (result is IEnumerator routine) b.StartCoroutine(routine);
            });
            return true;
        }

        /// <summary>Calls the named method on every MonoBehaviour of the object; one parameter gets arg, none ignores it.</summary>
        internal static bool Send(GameObject go, string message, object arg) {
            bool received = false;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) {
                if (Live(b)) received |= Invoke(b, FindMessage(b.GetType(), message, 1), arg);
            }
            return received;
        }

        internal static void Awaken(Component c) {
            if (c is MonoBehaviour b && !b.awoken && Live(b)) {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (c is MonoBehaviour e && e.enabled && !e.onEnableCalled && Live(e) && e.gameObject.activeInHierarchy) {
                e.onEnableCalled = true;
                Call(e, "OnEnable");
            }
        }

        static void Disable(Component c) {
            if (c is MonoBehaviour b && b.onEnableCalled) {
                b.onEnableCalled = false;
                Call(b, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b) {
            if (!b.gameObject.activeInHierarchy) return;
            if (b.enabled) Awaken(b); else Disable(b);
        }

        /// <summary>After an activation or parent change: Awake/OnEnable or OnDisable down the changed part of the tree.</summary>
        internal static void ActivationChanged(GameObject go, bool wasActiveInHierarchy) {
            bool now = go.activeInHierarchy;
            if (now == wasActiveInHierarchy) return;
            Walk(go.transform, now, true);
        }

        static void Walk(Transform t, bool activating, bool changed) {
            GameObject go = t.gameObject;
            if (!changed && !go.active || go.destroyed) return;
            foreach (Component c in go.components.ToList()) {
                if (activating) {
                    Awaken(c);
                } else {
                    Disable(c);
                    if (c is MonoBehaviour b) b.StopAllCoroutines();
                }
            }
            foreach (Transform child in t.children.ToList()) {
                Walk(child, activating, false);
            }
        }

        internal static void DestroyNow(Object obj) {
            if (obj.destroyed) return;
            if (obj is GameObject go) {
                foreach (Transform child in go.transform.children.ToList()) {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToList()) {
                    DestroyComponent(c);
                }
                Transform parent = go.transform.parent;
                if ((object)parent != null) parent.children.Remove(go.transform);
                go.destroyed = true;
                go.components[0].destroyed = true;
                objects.Remove(go);
            } else if (obj is Transform t) {
                DestroyNow(t.gameObject);
            } else if (obj is Component c) {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            } else {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c) {
            if (c is Transform || c.destroyed) return;
            if (c.gameObject.activeInHierarchy) Disable(c);
            if (c is MonoBehaviour b) {
                b.StopAllCoroutines();
                b.CancelInvoke();
                if (b.awoken) Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>Instantiate: a deep copy of a GameObject with its children and components, references inside the copy remapped.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent) {
            if (original is Component comp) {
                var copy = (GameObject)Clone(comp.gameObject, position, rotation, parent);
                int index = comp.gameObject.components.IndexOf(comp);
                return copy.components[index];
            }
            if (!(original is GameObject source)) {
                Object asset = original.ShallowCopy();
                asset.destroyed = false;
                asset.AfterClone();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<Object, Object>();
            var made = new List<GameObject>();
            GameObject root = CopyTree(source.transform, null, map, made);
            root.active = false;
            foreach (Component c in map.Values.OfType<Component>()) {
                Remap(c, map);
            }
            root.name = source.name + "(Clone)";
            if ((object)parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            foreach (GameObject g in made) {
                objects.Add(g);
            }
            root.SetActive(source.active || source.isAsset);
            return root;
        }

        static GameObject CopyTree(Transform source, Transform copyParent, Dictionary<Object, Object> map, List<GameObject> made) {
            GameObject from = source.gameObject;
            var go = new GameObject(from.name, true) { tag = from.tag, layer = from.layer, active = from.active };
            go.isAsset = false;
            made.Add(go);
            map[from] = go;
            Transform t = go.transform;
            t.localPosition = source.localPosition;
            t.localRotation = source.localRotation;
            t.localScale = source.localScale;
            t.AttachClone(copyParent);
            map[source] = t;
            foreach (Component c in from.components.Skip(1)) {
                if (c.destroyed) continue;
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // and Remap then retargets those as well. Unity's Instantiate copies only
                // serialized fields and leaves the others at their defaults.
                var copy = (Component)c.ShallowCopy();
                copy.gameObject = go;
                copy.AfterClone();
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.children) {
                CopyTree(child, t, map, made);
            }
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map) {
            for (Type t = c.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) {
                        f.SetValue(c, mapped);
                    } else if (value is Object[] array && array.Any(e => e != null && map.ContainsKey(e))) {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++) {
                            if ((object)copy[i] != null && map.TryGetValue(copy[i], out Object m)) copy[i] = m;
                        }
                        f.SetValue(c, copy);
                    } else if (value is IList list && !(value is Array) && f.FieldType.IsGenericType
                        && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0])) {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object e in list) {
                            copy.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }
}
