// Stand-in for Unity's Transform and RectTransform, written from what this project's scripts call;
// it is not the engine. A child's position is its parent's position plus its local position
// (rotation and scale do not carry over to children here).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        Self
    }

    public class Transform : Component
    {
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        private Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        /// <summary>
        /// Setting the parent keeps the world position, as Unity does.
        /// </summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Vector3 position = this.position;
                m_Parent?.m_Children.Remove(this);
                m_Parent = value;
                m_Parent?.m_Children.Add(this);
                this.position = position;
            }
        }

        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : m_Parent.rotation.conjugate * value; }
        }

        /// <summary>
        /// Turns about the object's own axes, as Space.Self does; the scripts ask for no other.
        /// </summary>
        public void Rotate(Vector3 i_Eulers, Space i_RelativeTo = Space.Self)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(i_Eulers.x, i_Eulers.y, i_Eulers.z);
        }

        public void Rotate(float i_X, float i_Y, float i_Z)
        {
            Rotate(new Vector3(i_X, i_Y, i_Z));
        }

        /// <summary>
        /// A direct child by name, active or not.
        /// </summary>
        public Transform Find(string i_Name)
        {
            return m_Children.Find(child => child.name == i_Name);
        }
    }

    /// <summary>
    /// The anchored position is the position relative to the parent, with the anchors at the
    /// parent's centre.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
