// Stand-in for the Unity engine: a transform tree. Position and rotation are world values, worked
// out through the parent chain; there is no scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentNode;
        private Quaternion localRotation = Quaternion.identity;

        public Vector3 localPosition;

        public Vector3 position
        {
            get => parentNode == null ? localPosition : parentNode.position + parentNode.rotation * localPosition;
            set => localPosition = parentNode == null ? value : Quaternion.Inverse(parentNode.rotation) * (value - parentNode.position);
        }

        public Quaternion rotation
        {
            get => parentNode == null ? localRotation : parentNode.rotation * localRotation;
            set => localRotation = parentNode == null ? value : Quaternion.Inverse(parentNode.rotation) * value;
        }

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get => parentNode;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentNode?.children.Remove(this);
                parentNode = value;
                parentNode?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// The first direct child of that name, or null.
        /// </summary>
        public Transform Find(string name)
        {
            return children.Find(child => child.name == name);
        }

        public void DetachChildren()
        {
            while (children.Count > 0)
            {
                children[0].parent = null;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
