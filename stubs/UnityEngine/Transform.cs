// Stand-in for Unity's Transform and RectTransform: position, rotation and the parent/child tree (no scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // World position here ignores scale, as the stub has none; Unity's also applies each
            // parent's scale.
            get => parentRef == null ? localPosition : parentRef.position + parentRef.rotation * localPosition;
            set => localPosition = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * (value - parentRef.position);
        }

        public Quaternion rotation
        {
            get => parentRef == null ? localRotation : parentRef.rotation * localRotation;
            set => localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 up => rotation * Vector3.up;

        public Transform parent
        {
            get { return parentRef; }
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                if (parentRef != null)
                {
                    parentRef.children.Remove(this);
                }
                parentRef = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = pos;
                rotation = rot;
            }
        }

        public Transform root => parentRef == null ? this : parentRef.root;

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-10f)
            {
                rotation = Quaternion.LookRotation(dir, Vector3.up);
            }
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public Transform FindChild(string name) => children.Find(child => child.name == name);

        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// A plain writable field with a fixed 100 by 20 default here; Unity computes
        /// RectTransform.rect from the layout and makes it read-only.
        /// </summary>
        public Rect rect = new Rect { width = 100, height = 20 };
    }

    public struct Rect
    {
        public float width, height;
    }
}
