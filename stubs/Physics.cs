// Stand-in for Unity's physics (UnityEngine): rigid bodies moved by forces and gravity each fixed
// step, colliders as spheres sized from their transform, overlap queries, and the collision and
// trigger enter messages. No contact response. Not Unity's code: written from the game's use.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public Vector3 velocity;
        internal Vector3 acceleration;

        /// <summary>
        /// The position is ignored, so an off-centre push gives no turning force. Unity also adds
        /// torque from the offset.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force: acceleration += force / mass; break;
                case ForceMode.Acceleration: acceleration += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        /// <summary>Pushes away from the point below <paramref name="position"/>, fading to nothing at <paramref name="radius"/>.</summary>
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier, ForceMode mode = ForceMode.Force)
        {
            Vector3 d = transform.position - (position - Vector3.up * upwardsModifier);
            float distance = Vector3.Distance(transform.position, position);
            if (distance <= radius)
            {
                AddForce(d.normalized * force * (1f - distance / radius), mode);
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Every collider is treated as a sphere whose radius is half the largest absolute lossy
        /// scale. A unit-scaled BoxCollider gets radius 0.5, where Unity would use the box's own
        /// size and shape.
        /// </summary>
        internal float radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return 0.5f * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class BoxCollider : Collider { }

    public class SphereCollider : Collider { }

    /// <summary>Holds its mesh as data and takes no part in overlaps.</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];

        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])value.Clone(); }
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// A plain field that gives back the assigned Mesh itself. Unity's MeshFilter.mesh getter
        /// first replaces a shared mesh with a copy.
        /// </summary>
        public Mesh mesh;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            return Colliders(StandIn.AllObjects()).FindAll(c => (layerMask & (1 << c.gameObject.layer)) != 0
                && Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
        }

        static List<Collider> Colliders(List<GameObject> objects)
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider col && col.enabled && !(col is MeshCollider) && !col.destroyed)
                    {
                        list.Add(col);
                    }
                }
            }
            return list;
        }

        internal static void Step(float dt)
        {
            List<GameObject> objects = StandIn.AllObjects();
            foreach (GameObject go in objects)
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb != null && !rb.isKinematic)
                {
                    rb.velocity += ((rb.useGravity ? gravity : Vector3.zero) + rb.acceleration) * dt;
                    rb.transform.position += rb.velocity * dt;
                }
                if (rb != null)
                {
                    rb.acceleration = Vector3.zero;
                }
            }
            List<Collider> all = Colliders(objects);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Enter(a, b);
                        }
                    }
                }
            }
            // Only enter messages come from this step. Unlike Unity, no stay or exit messages are
            // sent.
            touching = now;
        }

        static void Enter(Collider a, Collider b)
        {
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            if (ra == rb)
            {
                return;
            }
            if (a.isTrigger || b.isTrigger)
            {
                if (ra != null || rb != null)
                {
                    StandIn.SendToScripts(a.gameObject, "OnTriggerEnter", b);
                    StandIn.SendToScripts(b.gameObject, "OnTriggerEnter", a);
                }
            }
            else if ((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))
            {
                StandIn.SendToScripts(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                StandIn.SendToScripts(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
            }
        }
    }

    public static class Gizmos
    {
        /// <summary>
        /// Draws nothing. Unity draws the wire sphere in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
