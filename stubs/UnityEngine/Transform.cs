// Stand-in for UnityEngine.Transform (Unity engine): parent, ordered children, local and world position, rotation
// and scale. Kept plain: world position = parent's world position + localPosition (the parents' rotation and scale
// are ignored for positions); world rotation = parent's world rotation * localRotation; localScale is kept as set
// (no world scale). Setting `parent` keeps the world position and rotation, as Unity does. Enumerating a Transform
// walks its children by index, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        #region Hierarchy

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                if ((object)m_parent == (object)value)
                {
                    return;
                }
                for (Transform t = value; (object)t != null; t = t.m_parent)
                {
                    if ((object)t == (object)this)
                    {
                        Debug.LogError("Transform.parent: cannot make an object a child of itself");
                        return;
                    }
                }
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                bool wasActive = m_gameObject.activeInHierarchy;
                if ((object)m_parent != null)
                {
                    m_parent.m_children.Remove(this);
                }
                m_parent = value;
                if ((object)value != null)
                {
                    value.m_children.Add(this);
                }
                position = worldPosition;
                rotation = worldRotation;
                EngineLoop.OnActiveChanged(m_gameObject, wasActive);
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.m_parent != null)
                {
                    t = t.m_parent;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public Transform Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.m_children)
                {
                    if (child.m_gameObject.name == part && !child.m_destroyed)
                    {
                        next = child;
                        break;
                    }
                }
                if ((object)next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_children.Count; i++)
            {
                yield return m_children[i];
            }
        }

        #endregion

        #region Position, rotation, scale

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector3 position
        {
            get { return (object)m_parent == null ? m_localPosition : m_parent.position + m_localPosition; }
            set { m_localPosition = (object)m_parent == null ? value : value - m_parent.position; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; }
        }

        public Quaternion rotation
        {
            get { return (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        #endregion

        #region Operations

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 forward = worldPosition - position;
            if (forward.sqrMagnitude > 1e-10f)
            {
                rotation = Quaternion.LookRotation(forward);
            }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public Vector3 InverseTransformPoint(float x, float y, float z)
        {
            return InverseTransformPoint(new Vector3(x, y, z));
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (position - this.position);
            return new Vector3(
                m_localScale.x == 0f ? 0f : local.x / m_localScale.x,
                m_localScale.y == 0f ? 0f : local.y / m_localScale.y,
                m_localScale.z == 0f ? 0f : local.z / m_localScale.z);
        }

        #endregion
    }
}
