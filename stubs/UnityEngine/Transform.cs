// Stand-in for UnityEngine's Transform and RectTransform: plain, for running the game's scripts without Unity.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [System.NonSerialized] internal Transform Parent;
        [System.NonSerialized] internal readonly List<Transform> Children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return Parent; } set { SetParent(value); } }
        public Transform root { get { return Parent == null ? this : Parent.root; } }
        public int childCount { get { return Children.Count; } }
        public Transform GetChild(int index) { return Children[index]; }
        /// <summary>
        /// Enumerates a snapshot of the children, so reparenting inside a loop still visits each
        /// original child; Unity's enumerator indexes the live list.
        /// </summary>
        public IEnumerator GetEnumerator() { return Children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var pos = position; var rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            var before = gameObject.Subtree().Where(g => g.activeInHierarchy).ToList();
            if (Parent != null) Parent.Children.Remove(this);
            Parent = p;
            if (p != null)
            {
                p.Children.Add(this);
                if (p.gameObject.IsAsset) foreach (var g in gameObject.Subtree()) { g.IsAsset = true; Player.Unregister(g); }
            }
            if (worldPositionStays) { position = pos; rotation = rot; }
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive && !nowActive) Player.Deactivate(before);
            if (!wasActive && nowActive && !Player.Deferred) Player.Activate(gameObject.Subtree().ToList());
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.Children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 lossyScale { get { return Parent == null ? localScale : Vector3.Scale(Parent.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return Parent == null ? localPosition : Parent.TransformPoint(localPosition); }
            set { localPosition = Parent == null ? value : Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return Parent == null ? localRotation : Parent.rotation * localRotation; }
            set { localRotation = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// Treated as localPosition, ignoring anchors and pivot, unlike Unity, where the offset is
        /// measured from the anchors.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
