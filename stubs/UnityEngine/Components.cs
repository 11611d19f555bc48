// Stand-in for the Unity engine's built-in components: Camera, AudioSource, Rigidbody and
// SphereCollider. Bodies move each frame; a swept contact of a moving body's sphere with another
// sphere calls OnTriggerEnter on both, once a pair.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;

        /// <summary>
        /// Gives the first active and enabled Camera whatever its tag, while Unity takes only a
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        /// <summary>
        /// Scales by the x axis only, while Unity scales a sphere collider's radius by the largest
        /// absolute axis of the scale.
        /// </summary>
        internal float worldRadius => radius * System.Math.Abs(transform.lossyScale.x);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        static HashSet<(Collider, Collider)> touched = new HashSet<(Collider, Collider)>();

        public void AddForce(Vector3 force) => velocity += force * (0.02f / mass);

        internal static void Move(float deltaTime)
        {
            foreach (Rigidbody body in Engine.components.OfType<Rigidbody>().ToList())
            {
                if (body.destroyed || !body.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 from = body.transform.position, path = body.velocity * deltaTime;
                body.transform.position = from + path;
                var mine = body.GetComponent<SphereCollider>();
                foreach (SphereCollider other in Engine.components.OfType<SphereCollider>().ToList())
                {
                    if (mine == null || other.destroyed || other.gameObject == body.gameObject || !other.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    Vector3 centre = other.transform.position;
                    float t = Vector3.Dot(path, path) > 0 ? System.Math.Clamp(Vector3.Dot(centre - from, path) / Vector3.Dot(path, path), 0, 1) : 0;
                    // Any two spheres trigger here with no isTrigger check, and a pair is never
                    // removed from touched, so it enters only once, unlike Unity, which fires
                    // again after the colliders part.
                    if ((from + path * t - centre).magnitude <= mine.worldRadius + other.worldRadius && touched.Add((mine, other)))
                    {
                        Enter(mine.gameObject, other);
                        Enter(other.gameObject, mine);
                    }
                }
            }
        }

        static void Enter(GameObject go, Collider other)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                b.Send("OnTriggerEnter", other);
            }
        }
    }
}
