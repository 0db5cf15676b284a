// Stand-in for the Unity engine: Transform (hierarchy, names, paths, plain positions without rendering).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;

        public Vector3 position
        {
            // World position here applies only the parents' positions and scales, not their
            // rotations, unlike Unity, which also rotates the local position by each parent's
            // rotation.
            get => _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition);
            set => localPosition = _parent == null ? value : Vector3.Scale(Inverse(_parent.lossyScale), value - _parent.position);
        }

        /// <summary>
        /// World rotation here is just the local rotation and ignores every parent's rotation,
        /// unlike Unity, which composes them.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        private static Vector3 Inverse(Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (_parent == p) return;
            var world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this);
            else GameObject.roots.Remove(gameObject);
            _parent = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.destroyed) GameObject.roots.Add(gameObject);
            // Only the world position is restored; Unity, when the world position stays, also
            // changes the local rotation and scale so that they keep their world values.
            if (worldPositionStays) position = world;
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive) gameObject.HierarchyActiveChanged(isActive);
        }

        /// <summary>The child at an index; under a placeholder a missing child (and those before it) is created blank.</summary>
        public Transform GetChild(int index)
        {
            while (index >= children.Count && gameObject.isPlaceholder) GameObject.CreatePlaceholder("Child_" + children.Count, this);
            return children[index];
        }

        /// <summary>Finds a child by name or path; under a placeholder a missing child is created blank.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                var next = t.children.FirstOrDefault(c => c.name == part);
                if (next == null)
                {
                    if (!t.gameObject.isPlaceholder) return null;
                    next = GameObject.CreatePlaceholder(part, t).transform;
                }
                t = next;
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub, unlike Unity, which also reorders root
            // objects within their scene.
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(Mathf.Clamp(index, 0, _parent.children.Count), this);
        }

        public void SetAsLastSibling() { if (_parent != null) SetSiblingIndex(_parent.children.Count); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }
}
