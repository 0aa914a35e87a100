// Stand-in for UnityEngine's Transform and RectTransform (the Unity engine is not on this machine).
// Every object's transform is a RectTransform; world position, rotation and scale are computed
// through the parents for real.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField]
        private Vector3 m_LocalPosition;
        [SerializeField]
        private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField]
        private Vector3 m_LocalScale = Vector3.one;

        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return null == parentValue ? m_LocalPosition : parentValue.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = null == parentValue ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return null == parentValue ? m_LocalRotation : parentValue.rotation * m_LocalRotation; }
            set { m_LocalRotation = null == parentValue ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // Scales are multiplied component by component, ignoring rotation; Unity's lossyScale
            // takes rotated parents into account, so the two differ once a parent is rotated.
            get { return null == parentValue ? m_LocalScale : Vector3.Scale(parentValue.lossyScale, m_LocalScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = m_LocalRotation * Vector3.Scale(m_LocalScale, point) + m_LocalPosition;
            return null == parentValue ? inParent : parentValue.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = null == parentValue ? point : parentValue.InverseTransformPoint(point);
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
            return new Vector3(Divide(v.x, m_LocalScale.x), Divide(v.y, m_LocalScale.y), Divide(v.z, m_LocalScale.z));
        }

        private static float Divide(float a, float b)
        {
            return 0f == b ? 0f : a / b;
        }

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return null == parentValue ? this : parentValue.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary> worldPositionStays keeps the world position, rotation and scale under the new parent. </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            for (Transform t = parent; null != t; t = t.parentValue)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make '" + name + "' a child of itself or of its children.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (null != parentValue)
            {
                parentValue.children.Remove(this);
            }
            parentValue = parent;
            if (null != parent)
            {
                parent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = null == parent ? Vector3.one : parent.lossyScale;
                m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            StandInEngine.SyncTree(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            // An object without a parent keeps its place in this stub, whereas Unity also reorders
            // root objects within the scene.
            if (null != parentValue)
            {
                List<Transform> list = parentValue.children;
                list.Remove(this);
                list.Insert(Mathf.Clamp(index, 0, list.Count), this);
            }
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }
    }

    /// <summary>
    /// Its area is kept as a rectangle in screen pixels (origin bottom-left), as the view files give
    /// it; moving the transform does not move that rectangle.
    /// </summary>
    public class RectTransform : Transform
    {
        [SerializeField]
        internal Rect m_ScreenRect;
        [SerializeField]
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Vector2 m_OffsetMin;
        [SerializeField]
        private Vector2 m_OffsetMax;

        /// <summary> The area relative to the pivot, as Unity gives it. </summary>
        public Rect rect
        {
            get { return new Rect(-m_ScreenRect.width * m_Pivot.x, -m_ScreenRect.height * m_Pivot.y, m_ScreenRect.width, m_ScreenRect.height); }
        }

        public Vector2 offsetMin
        {
            get { return m_OffsetMin; }
            // Setting offsetMin or offsetMax only stores the value here and rect ignores both; in
            // Unity these setters move and resize the rectangle.
            set { m_OffsetMin = value; }
        }

        public Vector2 offsetMax
        {
            get { return m_OffsetMax; }
            set { m_OffsetMax = value; }
        }
    }
}
