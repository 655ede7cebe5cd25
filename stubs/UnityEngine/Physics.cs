// Stand-in for the Unity engine's physics queries (UnityEngine.Physics, Ray, RaycastHit, LayerMask, Collision,
// ForceMode). A ray hits the enabled BoxColliders of active scene objects in its layer mask: each is an axis-aligned
// box at the object's world position + center, of size x the scales of the object and its parents (rotations are
// ignored); a hit within the distance counts, RaycastAll lists them nearest first. Each frame, after FixedUpdate,
// EngineLoop has the boxes of objects with a Rigidbody or a trigger collider checked against the others: when two
// start to overlap, both objects get OnTriggerEnter(Collider) (either box a trigger) or else OnCollisionEnter(Collision),
// once until they part. LayerMask.NameToLayer reads a fixed table.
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
        internal float m_Distance;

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
        // Every layer but "Ignore Raycast", as Unity's Physics.DefaultRaycastLayers.
        private const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            return Hits(new Ray(origin, direction), distance, layerMask).Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            List<RaycastHit> hits = Hits(ray, distance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
        {
            return RaycastAll(new Ray(origin, direction), float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            return RaycastAll(new Ray(origin, direction), distance, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            return Hits(ray, distance, layerMask).ToArray();
        }

        // The enabled box colliders of active scene objects in the mask that the ray meets within distance, nearest first.
        private static List<RaycastHit> Hits(Ray ray, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    float enter;
                    if (box.enabled && box.IntersectRay(ray, out enter) && enter <= distance)
                    {
                        RaycastHit hit = new RaycastHit();
                        hit.m_Collider = box;
                        hit.m_Point = ray.m_Origin + ray.m_Direction * enter;
                        hit.m_Distance = enter;
                        hits.Add(hit);
                    }
                }
            }
            hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
            return hits;
        }

        // Pairs of boxes that overlapped at the last check.
        private static readonly List<KeyValuePair<BoxCollider, BoxCollider>> s_touching = new List<KeyValuePair<BoxCollider, BoxCollider>>();

        // Sends the enter messages of the pairs that have started to overlap since the last frame.
        internal static void SendContacts()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                    {
                        if (box.enabled)
                        {
                            boxes.Add(box);
                        }
                    }
                }
            }
            List<KeyValuePair<BoxCollider, BoxCollider>> touching = new List<KeyValuePair<BoxCollider, BoxCollider>>();
            List<KeyValuePair<BoxCollider, BoxCollider>> entered = new List<KeyValuePair<BoxCollider, BoxCollider>>();
            foreach (BoxCollider mover in boxes)
            {
                if (!mover.isTrigger && (object)mover.GetComponent<Rigidbody>() == null)
                {
                    continue;
                }
                foreach (BoxCollider other in boxes)
                {
                    if ((object)other.gameObject == (object)mover.gameObject || !Overlap(mover, other) || Find(touching, mover, other))
                    {
                        continue;
                    }
                    KeyValuePair<BoxCollider, BoxCollider> pair = new KeyValuePair<BoxCollider, BoxCollider>(mover, other);
                    touching.Add(pair);
                    if (!Find(s_touching, mover, other))
                    {
                        entered.Add(pair);
                    }
                }
            }
            s_touching.Clear();
            s_touching.AddRange(touching);
            foreach (KeyValuePair<BoxCollider, BoxCollider> pair in entered)
            {
                SendEnter(pair.Key, pair.Value);
                SendEnter(pair.Value, pair.Key);
            }
        }

        internal static void ClearContacts()
        {
            s_touching.Clear();
        }

        private static void SendEnter(BoxCollider self, BoxCollider other)
        {
            if (Object.IsNull(self) || !self.gameObject.activeInHierarchy)
            {
                return;
            }
            if (self.isTrigger || other.isTrigger)
            {
                self.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                Collision collision = new Collision();
                collision.m_Collider = other;
                self.gameObject.SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
            }
        }

        private static bool Find(List<KeyValuePair<BoxCollider, BoxCollider>> pairs, BoxCollider a, BoxCollider b)
        {
            foreach (KeyValuePair<BoxCollider, BoxCollider> pair in pairs)
            {
                if (((object)pair.Key == a && (object)pair.Value == b) || ((object)pair.Key == b && (object)pair.Value == a))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 amin, amax, bmin, bmax;
            a.GetBounds(out amin, out amax);
            b.GetBounds(out bmin, out bmax);
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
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
        Impulse = 1
    }
}
