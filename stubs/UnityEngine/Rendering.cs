// Stand-in for Unity's rendering types (Unity engine, not rebuilt): Camera (projection maths only), Light,
// Renderer, MeshRenderer, MeshFilter, Mesh, Material and ParticleSystem. Nothing is drawn; they keep state.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first active, enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in EngineHost.objects)
                    if (g.inScene && !g.destroyed && g.tag == "MainCamera" && g.activeInHierarchy)
                    {
                        Camera c = g.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        // Half height of the view at distance z in front of the camera.
        float HalfHeight(float z) => orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>Viewport (0..1, 0..1, distance along the view) to world.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z), w = h * aspect;
            var local = new Vector3((position.x - 0.5f) * 2f * w, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z), w = h * aspect;
            if (h == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / (2f * w) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
        }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    public class Renderer : Component
    {
        bool _enabled = true;
        public bool enabled { get => _enabled; set => _enabled = value; }
        public Material sharedMaterial { get; set; }
    }

    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class Mesh : Object
    {
        public Mesh() { }
    }

    public class Material : Object
    {
        /// <summary>Host side: a blank material of that name.</summary>
        public Material(string name) { this.name = name; }
    }

    public class ParticleSystem : Component
    {
        float startTime;
        bool playing;
        public Color startColor { get; set; } = Color.white;
        /// <summary>Seconds a non-looping system plays.</summary>
        internal float duration = 1f;
        /// <summary>Host side: a looping system plays until Stop; others for 1 s.</summary>
        public bool loop { get; set; }

        public bool isPlaying => playing && (loop || Time.time < startTime + duration);

        public void Play()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) { p.playing = true; p.startTime = Time.time; }
        }
        public void Stop()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = false;
        }
        public void Clear() { }

        public struct Particle { }
    }
}
