// Stands in for Unity's Transform: the hierarchy and local/world position, rotation and scale computed as Unity does.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform pt;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        internal Transform() { }

        internal void Link(Transform p)
        {
            if (pt != null) pt.children.Remove(this);
            pt = p;
            if (p != null) p.children.Add(this);
        }

        public Transform parent
        {
            get { return pt; }
            set
            {
                if (ReferenceEquals(value, pt)) return;
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                Link(value);
                position = p;
                rotation = r;
                ls = value == null ? s : Div(s, value.lossyScale);
                // Putting a transform under an asset's transform marks the whole moved subtree as
                // assets here, while Unity refuses to reparent into a prefab asset and logs an
                // error.
                if (value != null && value.go.isAsset) MakeAsset(this);
                Engine.RefreshTree(go);
            }
        }

        static void MakeAsset(Transform t)
        {
            t.go.isAsset = true;
            foreach (Transform c in t.children) MakeAsset(c);
        }

        public Transform root { get { Transform t = this; while (t.pt != null) t = t.pt; return t; } }
        public int childCount { get { return children.Count; } }
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, while Unity
        /// throws a UnityException about the child being out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }

        // A child's name or a path of names such as "Arm/Hand"; inactive children too.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
                if ((t = t.children.Find(c => c.go.name == part)) == null) return null;
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }

        public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return pt == null ? lp : pt.TransformPoint(lp); }
            set { lp = pt == null ? value : pt.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return pt == null ? lr : pt.rotation * lr; }
            set { lr = pt == null ? value : Quaternion.Inverse(pt.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return pt == null ? ls : Vector3.Scale(pt.lossyScale, ls); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set
            {
                // Quaternion.FromToRotation(Vector3.up, value), as Unity's setter does.
                Vector3 axis = Vector3.Cross(Vector3.up, value);
                if (axis.sqrMagnitude < 1e-12f) axis = Vector3.right;
                rotation = Quaternion.AngleAxis(Vector3.Angle(Vector3.up, value), axis);
            }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lp + lr * Vector3.Scale(ls, p);
            return pt == null ? v : pt.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (pt != null) p = pt.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (p - lp), ls);
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Vector3 o = TransformPoint(Vector3.zero), x = TransformPoint(Vector3.right) - o, y = TransformPoint(Vector3.up) - o, z = TransformPoint(Vector3.forward) - o;
                Matrix4x4 m = Matrix4x4.identity;
                m.m00 = x.x; m.m10 = x.y; m.m20 = x.z;
                m.m01 = y.x; m.m11 = y.y; m.m21 = y.z;
                m.m02 = z.x; m.m12 = z.y; m.m22 = z.z;
                m.m03 = o.x; m.m13 = o.y; m.m23 = o.z;
                return m;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
        }
        public void Rotate(Vector3 eulerAngles) { lr = lr * Quaternion.Euler(eulerAngles); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
    }
}
