// Stand-in for the Unity engine's built-in components and UI: only the members the game's
// scripts use. Rigidbody moves its object each physics step; the others hold what is set on them.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float[] layerCullDistances = new float[32];

        // The camera on the active object tagged MainCamera.
        public static Camera main
        {
            get { return Engine.scene.Where(go => go.activeInHierarchy && go.CompareTag("MainCamera")).Select(go => go.GetComponent<Camera>()).FirstOrDefault(); }
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        Vector3 force;

        public void AddRelativeForce(Vector3 relativeForce)
        {
            force += transform.rotation * relativeForce;
        }

        internal void Step(float deltaTime)
        {
            velocity += force / mass * deltaTime;
            force = Vector3.zero;
            transform.position += velocity * deltaTime;
        }
    }

    public class Collider : Component
    {
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float brakeTorque;
    }

    public class Collision
    {
        public Collision(Vector3 relativeVelocity)
        {
            this.relativeVelocity = relativeVelocity;
        }

        public Vector3 relativeVelocity { get; }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission;
        public float startSpeed;
        public float startSize;
    }

    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];

        // Read and written as copies, as the engine hands them.
        public Vector3[] vertices
        {
            get { return (Vector3[])points.Clone(); }
            set { points = (Vector3[])value.Clone(); }
        }

        // This mesh holds no triangles, so there are no normals to work out again.
        public void RecalculateNormals()
        {
        }

        public override string ToString()
        {
            return string.Join(" ", points);
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        bool ownMesh;

        // The first read gives this object its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (!ownMesh)
                {
                    sharedMesh = new Mesh { name = sharedMesh.name + " Instance", vertices = sharedMesh.vertices };
                    ownMesh = true;
                }
                return sharedMesh;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class AudioSource : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }
}
