// Stand-in for the Unity engine (UnityEngine): Object, with Unity's null, Destroy and Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }
        internal bool destroyed;
        internal float destroyAt = -1f;

        public static bool operator ==(Object a, Object b) {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public static implicit operator bool(Object o) {
            return o != null;
        }

        public override bool Equals(object other) {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        internal Object ShallowCopy() {
            return (Object)MemberwiseClone();
        }

        /// <summary>Called on a copy made by Instantiate: replace collections of the object's own state by copies.</summary>
        protected internal virtual void AfterClone() {
        }

        public override string ToString() {
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj, float t = 0f) {
            if (obj == null) return;
            float at = Time.time + t;
            obj.destroyAt = obj.destroyAt < 0f ? at : Math.Min(obj.destroyAt, at);
            Host.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj) {
            if (obj == null) return;
            Host.DestroyNow(obj);
        }

        public static T Instantiate<T>(T original) where T : Object {
            return (T)Host.Clone(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            return (T)Host.Clone(original, position, rotation, null);
        }

        public static T FindObjectOfType<T>() where T : Object {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Only components are searched here, because FindObjectsOfType&lt;Object&gt; skips the
        /// GameObject branch. So a GameObject type finds nothing, unlike Unity, which returns an
        /// active GameObject.
        /// </summary>
        public static Object FindObjectOfType(Type type) {
            return FindObjectsOfType<Object>().FirstOrDefault(type.IsInstanceOfType);
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            if (typeof(GameObject).IsAssignableFrom(typeof(T))) {
                return Host.objects.Where(g => !g.destroyed && g.activeInHierarchy).Cast<T>().ToArray();
            }
            return Host.objects.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components)
                .Where(c => !c.destroyed && c is T)
                .Cast<T>().ToArray();
        }
    }
}
