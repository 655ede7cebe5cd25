// Stand-in for the Unity engine's built-in components that src touches (Collider, BoxCollider, Rigidbody, Light,
// Renderer, MeshRenderer, SkinnedMeshRenderer, TrailRenderer, ParticleSystem, NavMeshAgent, Material, and the
// global-namespace NavMeshPathStatus): plain holders of the values that src sets and reads. Nothing is simulated
// or drawn; ParticleSystem.Play only records that it plays. A BoxCollider's world box is what Physics rays hit.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public bool isTrigger;

        // A ray against this collider alone: only a box can be hit.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            BoxCollider box = this as BoxCollider;
            float enter;
            if ((object)box == null || !box.IntersectRay(ray, out enter) || enter > distance)
            {
                return false;
            }
            hitInfo.m_Collider = this;
            hitInfo.m_Point = ray.m_Origin + ray.m_Direction * enter;
            hitInfo.m_Distance = enter;
            return true;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // The world box: position + center, size x the scales of the object and its parents (rotations ignored).
        internal void GetBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = Vector3.one;
            for (Transform t = transform; (object)t != null; t = t.parent)
            {
                scale = new Vector3(scale.x * t.localScale.x, scale.y * t.localScale.y, scale.z * t.localScale.z);
            }
            Vector3 half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) * 0.5f;
            Vector3 c = transform.position + new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z);
            min = c - half;
            max = c + half;
        }

        // Ray against the world box (slab test): the distance along the ray where it enters (0 when it starts inside).
        internal bool IntersectRay(Ray ray, out float enter)
        {
            Vector3 min, max;
            GetBounds(out min, out max);
            float near = 0f;
            float far = float.PositiveInfinity;
            float[] o = { ray.m_Origin.x, ray.m_Origin.y, ray.m_Origin.z };
            float[] d = { ray.m_Direction.x, ray.m_Direction.y, ray.m_Direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        enter = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            enter = near;
            return near <= far;
        }
    }

    public sealed class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
        }
    }

    public sealed class Light : Behaviour
    {
        public float range = 10f;
    }

    public class Renderer : Component
    {
        private bool m_enabled = true;
        private Material m_material;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public Material material
        {
            get
            {
                if (m_material == null)
                {
                    m_material = new Material();
                }
                return m_material;
            }
            set { m_material = value; }
        }

        public Material sharedMaterial
        {
            get { return material; }
            set { m_material = value; }
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class TrailRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private readonly System.Collections.Generic.Dictionary<string, Color> m_colors = new System.Collections.Generic.Dictionary<string, Color>();

        public Texture mainTexture;

        public bool HasProperty(string propertyName)
        {
            return m_colors.ContainsKey(propertyName);
        }

        public void SetColor(string propertyName, Color color)
        {
            m_colors[propertyName] = color;
        }
    }

    public sealed class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        public float startDelay;
        internal bool m_isPlaying;

        public void Play()
        {
            m_isPlaying = true;
        }

        public void Stop()
        {
            m_isPlaying = false;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        private Vector3 m_destination;

        public float speed = 3.5f;

        // No navigation mesh: the agent is at its destination at once.
        public Vector3 destination
        {
            get { return m_destination; }
            set
            {
                m_destination = value;
                transform.position = value;
            }
        }

        public bool pathPending
        {
            get { return false; }
        }

        public NavMeshPathStatus pathStatus
        {
            get { return NavMeshPathStatus.PathComplete; }
        }

        public float remainingDistance
        {
            get { return 0f; }
        }
    }
}

public enum NavMeshPathStatus
{
    PathComplete = 0
}
