// Stand-in for Unity's Transform and RectTransform (Unity is not available here): a parent and
// children, local position, scale and a rotation about z that turns the children with the parent.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentValue;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        private float localAngle;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return parentValue == null ? this : parentValue.root; } }

        private float WorldAngle { get { return (parentValue == null ? 0 : parentValue.WorldAngle) + localAngle; } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentValue == null ? Vector3.one : parentValue.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(0, 0, localAngle); }
            // Only the z angle is kept; x and y rotation are dropped, while Unity keeps full 3D
            // rotation.
            set { localAngle = value.eulerAngles.z; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, WorldAngle); }
            set { localAngle = value.eulerAngles.z - (parentValue == null ? 0 : parentValue.WorldAngle); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 position
        {
            get
            {
                if (parentValue == null) return localPosition;
                return parentValue.TransformPoint(localPosition);
            }
            set
            {
                localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
            }
        }

        public Vector3 TransformPoint(Vector3 local)
        {
            Vector3 s = lossyScale;
            Vector3 scaled = new Vector3(local.x * s.x, local.y * s.y, local.z * s.z);
            return position + Quaternion.Euler(0, 0, WorldAngle) * scaled;
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 s = lossyScale;
            Vector3 d = Quaternion.Euler(0, 0, -WorldAngle) * (world - position);
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }

        private static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 worldPos = position;
            Vector3 worldScale = lossyScale;
            float worldAngle = WorldAngle;
            SetParentRaw(newParent);
            if (worldPositionStays)
            {
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                if (ps.x != 0 && ps.y != 0 && ps.z != 0)
                {
                    localScale = new Vector3(worldScale.x / ps.x, worldScale.y / ps.y, worldScale.z / ps.z);
                }
                localAngle = worldAngle - (newParent == null ? 0 : newParent.WorldAngle);
                position = worldPos;
            }
            bool now = gameObject.activeInHierarchy;
            if (was != now) Player.ActivationChanged(gameObject, now);
        }

        internal void SetParentRaw(Transform newParent)
        {
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        public void SetAsFirstSibling()
        {
            // A transform with no parent stays put here, while Unity moves a root object to the
            // top of its scene's roots.
            if (parentValue == null) return;
            parentValue.children.Remove(this);
            parentValue.children.Insert(0, this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        internal void CopyRect(RectTransform other)
        {
            sizeDelta = other.sizeDelta;
            offsetMin = other.offsetMin;
            offsetMax = other.offsetMax;
        }
    }
}
