// Engine stand-in: camera, sound, light and rendering as plain records. Nothing is drawn; each
// sound played is printed as "[sound] CLIP VOLUME".
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (var go in World.objects)
                    if (go.IsLive)
                        foreach (var c in go.GetComponents<Camera>())
                            if (c.enabled)
                                list.Add(c);
                return list.ToArray();
            }
        }

        public static Camera main
        {
            get
            {
                foreach (var c in allCameras)
                    if (c.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        float TanHalf
        {
            get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
        }

        float Aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = (position.x / Screen.width * 2 - 1) * TanHalf * Aspect;
            float y = (position.y / Screen.height * 2 - 1) * TanHalf;
            // Unity starts this ray on the near clip plane; here it starts at the camera position
            // itself.
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((p.x / (p.z * TanHalf * Aspect) + 1) * 0.5f * Screen.width,
                (p.y / (p.z * TanHalf) + 1) * 0.5f * Screen.height, p.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class Texture : Object
    {
        public Texture(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material material
        {
            // Unity's material getter gives the renderer its own copy; here it returns the shared
            // material, so a change to it reaches every renderer that shares it.
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        readonly List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get
            {
                var all = new List<int>();
                foreach (var sub in m_SubMeshes)
                    all.AddRange(sub);
                return all.ToArray();
            }
            set
            {
                m_SubMeshes.Clear();
                m_SubMeshes.Add((int[])value.Clone());
            }
        }

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set
            {
                while (m_SubMeshes.Count < value)
                    m_SubMeshes.Add(new int[0]);
                if (value < m_SubMeshes.Count)
                    m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value);
            }
        }

        public int[] GetTriangles(int submesh)
        {
            return (int[])m_SubMeshes[submesh].Clone();
        }

        internal static Mesh Cube()
        {
            // Unity's built-in cube has 24 vertices, four per face; this one has only the 8
            // corners, which all 12 triangles share.
            var mesh = new Mesh { name = "Cube" };
            var v = new List<Vector3>();
            for (int i = 0; i < 8; i++)
                v.Add(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
            mesh.vertices = v.ToArray();
            mesh.triangles = new[] { 0, 2, 3, 0, 3, 1, 4, 5, 7, 4, 7, 6, 0, 1, 5, 0, 5, 4, 2, 6, 7, 2, 7, 3, 0, 4, 6, 0, 6, 2, 1, 3, 7, 1, 7, 5 };
            return mesh;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            // Unity's mesh getter gives this filter its own copy; here it returns the shared mesh.
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class ParticleSystem : Component
    {
        /// <summary>Particles emitted so far.</summary>
        public int particleCount { get; private set; }

        public void Emit(int count)
        {
            // Unity's particleCount is the number of particles alive now; here it only adds up
            // every Emit count, since no particle ever dies.
            particleCount += count;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        float playedAt = -1;

        public bool isPlaying
        {
            get { return playedAt >= 0 && clip != null && Time.unscaledTime - playedAt < clip.length; }
        }

        public void Play()
        {
            playedAt = Time.unscaledTime;
            Print(clip, volume);
        }

        public void Stop()
        {
            playedAt = -1;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            Print(clip, volume * volumeScale);
        }

        static void Print(AudioClip clip, float volume)
        {
            if (clip != null)
                Host.Print("[sound] " + clip.name + " " + volume.ToString("0.##", CultureInfo.InvariantCulture));
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }
}
