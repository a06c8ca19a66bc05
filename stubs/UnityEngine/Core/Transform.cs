// Stand-in for Unity's UnityEngine.Transform and RectTransform: the hierarchy and position, rotation and scale.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        /// <summary>Setting it turns the object by the shortest rotation from its up to the given direction.</summary>
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set
            {
                var to = value / value.magnitude;
                var axis = new Vector3(-to.z, 0, to.x); // Vector3.up x to
                float angle = Mathf.Acos(Mathf.Clamp(to.y, -1f, 1f)) * Mathf.Rad2Deg;
                rotation = axis.magnitude < 1e-6f ? (to.y < 0 ? Quaternion.AngleAxis(180f, Vector3.forward) : Quaternion.identity) : Quaternion.AngleAxis(angle, axis);
            }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(localRotation) * ((parentTransform == null ? point : parentTransform.InverseTransformPoint(point)) - localPosition);
            return new Vector3(Divide(local.x, localScale.x), Divide(local.y, localScale.y), Divide(local.z, localScale.z));
        }

        private static float Divide(float value, float scale) { return scale == 0f ? 0f : value / scale; }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            var pos = position; var rot = rotation; var scale = lossyScale;
            var go = gameObject;
            var before = go.Hierarchy().Select(o => o.activeInHierarchy).ToList();
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (newParent != null) foreach (var o in go.Hierarchy()) o.owningScene = newParent.gameObject.owningScene;
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                var parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
            }
            var all = go.Hierarchy().ToList();
            for (int i = 0; i < all.Count; i++)
                if (before[i] != all[i].activeInHierarchy) Player.ActivationChanged(all[i], !before[i]);
        }

        public void SetSiblingIndex(int index)
        {
            // Without a parent this call does nothing in this stub, while Unity moves a root
            // object among its scene's root objects.
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Mathf.Clamp(index, 0, parentTransform.children.Count), this);
        }

        /// <summary>A child by name, or a descendant by a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// The rect is centred on the origin and takes its size from sizeDelta alone. Unity places
        /// rect by the pivot and also sizes it from the anchors, so the two agree only with a
        /// centre pivot and anchors that meet at one point.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
    }
}
