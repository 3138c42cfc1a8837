// Stand-in for the Unity engine's physics: sphere colliders, rigidbodies and raycasts, with no collision response.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody => collider.GetComponentInParent<Rigidbody>();
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal bool Overlaps(SphereCollider other) => Vector3.Distance(transform.position, other.transform.position) < radius + other.radius;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        /// <summary>
        /// Moves the body at once in this stub; Unity's Rigidbody.MovePosition takes effect at the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector3 target) => position = target;

        /// <summary>Mass is 1: an impulse adds to the velocity at once, a force over one frame.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
            }
        }

        internal void Simulate(float deltaTime)
        {
            if (!isKinematic)
            {
                velocity += useGravity ? Physics.gravity * deltaTime : Vector3.zero;
                position += velocity * deltaTime;
            }
        }
    }

    public static class Physics
    {
        /// <summary>
        /// A fixed value in this stub, rebuilt on each read; Unity's Physics.gravity can also be
        /// set.
        /// </summary>
        public static Vector3 gravity => new Vector3(0, -9.81f, 0);

        /// <summary>The nearest sphere the ray enters from outside, within maxDistance and the layer mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = ~0)
        {
            hitInfo = default;
            hitInfo.distance = float.MaxValue;
            foreach (SphereCollider sphere in Object.FindObjectsOfType<SphereCollider>())
            {
                Vector3 fromCentre = ray.origin - sphere.transform.position;
                float b = Vector3.Dot(fromCentre, ray.direction);
                float c = Vector3.Dot(fromCentre, fromCentre) - sphere.radius * sphere.radius;
                float t = -b - MathF.Sqrt(b * b - c);
                if ((layerMask & (1 << sphere.gameObject.layer)) != 0 && c > 0 && t >= 0 && t <= maxDistance && t < hitInfo.distance)
                {
                    hitInfo.point = ray.GetPoint(t);
                    hitInfo.normal = (hitInfo.point - sphere.transform.position).normalized;
                    hitInfo.distance = t;
                    hitInfo.collider = sphere;
                }
            }
            return !(hitInfo.collider is null);
        }
    }
}
