// Stand-in for the Unity engine: rigidbodies and colliders keep their state (velocity, forces); no collisions are
// computed. A raycast hits the colliders that the host says are under the pointer (EngineHost.SetRaycastTargets).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// AddForce changes velocity at once here, scaled by fixedDeltaTime and mass as the mode asks;
    /// Unity gathers forces and applies them in the next physics step. Every call, even on a
    /// kinematic body, is also recorded in forces.
    /// </summary>
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public readonly List<Vector3> forces = new List<Vector3>();

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            forces.Add(force);
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void AddRelativeForce(Vector3 force) => AddForce(transform.TransformDirection(force));
        public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(transform.TransformDirection(force), mode);
        public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque * (Time.fixedDeltaTime / mass); }
        public void MovePosition(Vector3 p) => position = p;
        public void MoveRotation(Quaternion r) => rotation = r;
        public void Sleep() { velocity = angularVelocity = Vector3.zero; }
        /// <summary>
        /// WakeUp does nothing here, since no body ever sleeps; in Unity it wakes a sleeping body.
        /// </summary>
        public void WakeUp() { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }
    public class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
    public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; }
    public class CapsuleCollider : Collider { }
    public class MeshCollider : Collider { }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Vector3 relativeVelocity { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        internal static readonly List<Collider> pointed = new List<Collider>();
        /// <summary>
        /// This raycast ignores the ray's direction and returns the first enabled pointed collider
        /// within maxDistance, with the hit point at that collider's position, not the nearest
        /// surface hit as in Unity. The default mask of -1 takes every layer, where Unity's default
        /// skips the Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            var c = pointed.FirstOrDefault(x => x != null && x.enabled && x.gameObject.activeInHierarchy && ((1 << x.gameObject.layer) & layerMask) != 0
                                                  && Vector3.Distance(ray.origin, x.transform.position) <= maxDistance);
            hit = new RaycastHit { collider = c, point = c == null ? Vector3.zero : c.transform.position, distance = c == null ? 0 : Vector3.Distance(ray.origin, c.transform.position) };
            return c != null;
        }
    }
}
