// Stand-in for the Unity engine (UnityEngine): Transform, world and local pose through the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public enum Space {
        World,
        Self
    }

    public class Transform : Component, IEnumerable {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount {
            get { return children.Count; }
        }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) {
            return children[index];
        }

        public IEnumerator GetEnumerator() {
            return children.ToArray().GetEnumerator();
        }

        public Vector3 position {
            get { return (object)parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale {
            // Multiplies scales axis by axis and ignores any parent rotation, while Unity derives
            // lossyScale from the world matrix, so a rotated, unevenly scaled parent gives other
            // values here.
            get { return (object)parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 forward {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 point) {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return (object)parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point) {
            Vector3 p = (object)parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 q = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Divide(q.x, localScale.x), Divide(q.y, localScale.y), Divide(q.z, localScale.z));
        }

        static float Divide(float a, float b) {
            return b == 0f ? 0f : a / b;
        }

        public void SetParent(Transform newParent) {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays) {
            if (ReferenceEquals(newParent, parentTransform)) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if ((object)parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if ((object)newParent != null) newParent.children.Add(this);
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
                Vector3 parentScale = (object)newParent == null ? Vector3.one : newParent.lossyScale;
                // World scale is kept by dividing axis by axis with no rotation taken into
                // account; Unity keeps it through the full world matrix, so results differ under
                // rotated, unevenly scaled parents.
                localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
            }
            Host.ActivationChanged(gameObject, was);
        }

        /// <summary>A child by name, or by a path of names such as "Panel_Main/LionButtons"; inactive ones too.</summary>
        public Transform Find(string path) {
            Transform t = this;
            foreach (string part in path.Split('/')) {
                Transform next = null;
                foreach (Transform child in t.children) {
                    if (child.name == part) {
                        next = child;
                        break;
                    }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) {
            Quaternion r = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) {
                localRotation = localRotation * r;
            } else {
                rotation = r * rotation;
            }
        }

        protected internal override void AfterClone() {
            children = new List<Transform>();
            parentTransform = null;
        }

        internal void AttachClone(Transform cloneParent) {
            parentTransform = cloneParent;
            if ((object)cloneParent != null) cloneParent.children.Add(this);
        }
    }
}
