// Stand-in for the Unity engine's physics queries (UnityEngine.Physics, Ray, RaycastHit, LayerMask, Collision,
// ForceMode): there is no physics world, so every raycast hits nothing. LayerMask.NameToLayer reads a fixed table.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        internal Vector3 m_Origin;
        internal Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;

        public Collider collider
        {
            get { return m_Collider; }
        }

        public Vector3 point
        {
            get { return m_Point; }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
        {
            return new RaycastHit[0];
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            return new RaycastHit[0];
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            return new RaycastHit[0];
        }
    }

    public struct LayerMask
    {
        private static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "UIMask", 8 },
            { "Guide", 9 },
            { "GuideLayer", 10 },
            { "MapCity", 11 },
            { "InsPlayer1", 12 },
            { "InsPlayer4", 15 },
        };

        // The layer number of a layer name, -1 for an unknown name (as Unity).
        public static int NameToLayer(string layerName)
        {
            int layer;
            if (layerName != null && s_layers.TryGetValue(layerName, out layer))
            {
                return layer;
            }
            return -1;
        }
    }

    public class Collision
    {
        internal Collider m_Collider;

        public Collider collider
        {
            get { return m_Collider; }
        }
    }

    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }
}
