// Stand-in for the game engine (not the engine itself): transforms that follow their parents, in the
// engine's left-handed, y-up convention.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        internal void CopyFrom(Transform other)
        {
            lp = other.lp; lr = other.lr; ls = other.ls;
            if (other.parentT != null) { int i = other.parentT.children.IndexOf(other); parentT = other.parentT; parentT.children[i] = this; other.parentT = null; }
            foreach (Transform c in other.children.ToArray()) { c.parentT = this; children.Add(c); }
            other.children.Clear();
        }

        internal void SetParentRaw(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
        }

        public Transform parent
        {
            get { return parentT; }
            set
            {
                // Only world position and rotation are kept across the change. Unity also adjusts
                // the local scale so the world scale stays the same where it can.
                Vector3 pos = position;
                Quaternion rot = rotation;
                SetParentRaw(value);
                position = pos;
                rotation = rot;
            }
        }

        public Transform root { get { return parentT == null ? this : parentT.root; } }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value.normalized; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        /// <summary>
        /// Scales are multiplied axis by axis, and rotation is ignored. Unity's lossyScale takes
        /// rotated parents into account.
        /// </summary>
        public Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

        public Vector3 position
        {
            get { return parentT == null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? lr : parentT.rotation * lr; }
            set { lr = parentT == null ? value.normalized : Quaternion.Inverse(parentT.rotation) * value.normalized; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, q = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(q.x / s.x, q.y / s.y, q.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = lr * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }

        public Transform FindChild(string n)
        {
            foreach (Transform c in children) if (c.gameObject.name == n) return c;
            return null;
        }
    }

    // UI transform; anchoredPosition is read and written through the local x and y.
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
