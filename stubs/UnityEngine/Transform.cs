// Stands in for UnityEngine.Transform and RectTransform: parent, children, local and world position, rotation (Euler angles) and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parent0;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Vector3 localEuler;

        public Transform parent
        {
            get { return parent0; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parent0 == null ? this : parent0.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string n)
        {
            foreach (Transform c in children)
                if (c.name == n)
                    return c;
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public Vector3 lossyScale
        {
            get { return parent0 == null ? localScale : Vector3.Scale(parent0.lossyScale, localScale); }
        }

        public Vector3 position
        {
            // World position applies parent scale but ignores parent rotation, unlike Unity, which
            // rotates local positions by the parent's rotation.
            get { return parent0 == null ? localPosition : parent0.position + Vector3.Scale(parent0.lossyScale, localPosition); }
            set { localPosition = parent0 == null ? value : Vector3.Unscale(value - parent0.position, parent0.lossyScale); }
        }

        public Vector3 localEulerAngles
        {
            get { return localEuler; }
            set { localEuler = value; }
        }

        public Vector3 eulerAngles
        {
            // Euler angles are simply summed with the parent's here, whereas Unity composes the
            // rotations, and the two agree for turns about one shared axis.
            get { return parent0 == null ? localEuler : parent0.eulerAngles + localEuler; }
            set { localEuler = parent0 == null ? value : value - parent0.eulerAngles; }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(localEuler); }
            set { localEuler = value.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, euler = eulerAngles, scale = lossyScale;
            bool wasLive = go.Live;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = euler;
                localScale = parent0 == null ? scale : Vector3.Unscale(scale, parent0.lossyScale);
            }
            bool inScene = p == null ? go.inScene : p.go.inScene;
            if (inScene != go.inScene)
                Engine.MoveToScene(go, inScene);
            if (wasLive && !go.Live)
                go.Deactivate();
            else if (!wasLive && go.Live)
                go.Activate();
        }

        internal void SetParentRaw(Transform p)
        {
            if (parent0 != null)
                parent0.children.Remove(this);
            parent0 = p;
            if (p != null)
                p.children.Add(this);
        }

        public void SetAsLastSibling()
        {
            if (parent0 == null)
                return;
            parent0.children.Remove(this);
            parent0.children.Add(this);
        }

        public void Translate(Vector3 v)
        {
            // Adds to localPosition here, ignoring rotation and parent scale, while Unity moves
            // along the object's own axes in world units.
            localPosition += v;
        }

        internal override void CopyState(Component source, Func<object, object> remap)
        {
            Transform t = (Transform)source;
            localPosition = t.localPosition;
            localScale = t.localScale;
            localEuler = t.localEuler;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        /// <summary>
        /// offsetMin, offsetMax and sizeDelta are plain values here, unlinked to each other or to
        /// position, whereas Unity links them through the anchors.
        /// </summary>
        public Vector2 offsetMin { get; set; }

        public Vector2 offsetMax { get; set; }

        public Vector2 sizeDelta { get; set; }

        internal override void CopyState(Component source, Func<object, object> remap)
        {
            base.CopyState(source, remap);
            RectTransform r = source as RectTransform;
            if (r == null)
                return;
            offsetMin = r.offsetMin;
            offsetMax = r.offsetMax;
            sizeDelta = r.sizeDelta;
        }
    }
}
