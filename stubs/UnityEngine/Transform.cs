// Stand-in for Unity's Transform and RectTransform: the hierarchy and plain positions (rotation kept as Euler angles, not applied).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp;
        Vector3 ls = Vector3.one;
        Vector3 le;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT))
            {
                return;
            }
            Vector3 wp = position, ws = lossyScale, we = eulerAngles;
            bool was = go.activeInHierarchy;
            if (parentT != null)
            {
                parentT.children.Remove(this);
            }
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = wp;
                localScale = p == null ? ws : Div(ws, p.lossyScale);
                eulerAngles = we;
            }
            EngineLoop.HierarchyChanged(go, was);
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException here. Unity throws a
        /// UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// With no parent, this stub does nothing. Unity moves a root object to the top of its
        /// scene.
        /// </summary>
        public void SetAsFirstSibling()
        {
            if (parentT != null)
            {
                parentT.children.Remove(this);
                parentT.children.Insert(0, this);
            }
        }

        /// <summary>Over a snapshot of the children.</summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public Vector3 localPosition
        {
            get { return lp; }
            set { lp = value; }
        }

        public Vector3 localScale
        {
            get { return ls; }
            set { ls = value; }
        }

        public Vector3 lossyScale
        {
            get { return parentT == null ? ls : Mul(parentT.lossyScale, ls); }
        }

        /// <summary>The parent's position plus the local position scaled by the parents' scales.</summary>
        public Vector3 position
        {
            get { return parentT == null ? lp : parentT.position + Mul(parentT.lossyScale, lp); }
            set { lp = parentT == null ? value : Div(value - parentT.position, parentT.lossyScale); }
        }

        public Vector3 localEulerAngles
        {
            get { return le; }
            set { le = value; }
        }

        public Vector3 eulerAngles
        {
            get { return parentT == null ? le : parentT.eulerAngles + le; }
            set { le = parentT == null ? value : value - parentT.eulerAngles; }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(le.x, le.y, le.z); }
            set { le = value.eulerAngles; }
        }
    }

    /// <summary>Every transform is one; anchoredPosition is the local position's x and y.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// Always centred on the object, as with Unity's default pivot of (0.5, 0.5). The stub has
        /// no pivot, so a moved pivot in Unity has no counterpart here.
        /// </summary>
        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }
}
