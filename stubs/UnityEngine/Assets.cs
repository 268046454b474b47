// Part of stubs/UnityEngine, the plain stand-in for the Unity engine (see README.md).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    // A blank (transparent) texture until pixels are set; y counts from the bottom row.
    public class Texture2D : Texture
    {
        Color[] mPixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            mPixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) { return mPixels[y * width + x]; }
        public void SetPixel(int x, int y, Color color) { mPixels[y * width + x] = color; }
    }

    public class Mesh : Object
    {
    }

    public class Shader : Object
    {
        static Dictionary<string, Shader> mShaders = new Dictionary<string, Shader>();

        // The engine's shader of that name, the same object on every call.
        public static Shader Find(string name)
        {
            if (!mShaders.ContainsKey(name))
            {
                mShaders[name] = new Shader();
                mShaders[name].name = name;
            }
            return mShaders[name];
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;

        public Material(Shader shader) { this.shader = shader; }
    }

    public class Renderer : Component
    {
        public bool castShadows = true;
        public bool receiveShadows = true;
        public Material[] materials = new Material[0];
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        // For the host (stand-in only): a clip of that name lasting length seconds.
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>
    /// Plays nothing aloud: a clip plays from Play for its length over |pitch| in Time.time, unless
    /// it loops.
    /// </summary>
    public class AudioSource : Behaviour
    {
        bool mPlaying;
        float mStart;

        // Clips played by PlayClipAtPoint, for the host to read (stand-in only).
        public static List<AudioClip> playedAtPoint = new List<AudioClip>();

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float minVolume;
        public float maxVolume = 1f;
        public float rolloffFactor = 1f;

        public bool isPlaying
        {
            get { return mPlaying && clip != null && (loop || Time.time - mStart < clip.length / System.Math.Abs(pitch)); }
        }

        public void Play()
        {
            mPlaying = true;
            mStart = Time.time;
        }

        public void Pause() { mPlaying = false; }
        public void Stop() { mPlaying = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            playedAtPoint.Add(clip);
            Debug.Log("PlayClipAtPoint " + clip.name + " at " + position);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A blank placeholder GameObject named after the asset, when a file for it stands in the
        /// Resources folder beside the running program; null, as Unity answers, when none does.
        /// </summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder))
            {
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
                {
                    return new GameObject(Path.GetFileName(path), false);
                }
            }
            return null;
        }
    }

    /// <summary>
    /// An orthographic camera looking along +z from its position, 100 screen pixels to a world
    /// unit, centred on the screen.
    /// </summary>
    public class Camera : Behaviour
    {
        static Camera mMain;

        public Camera()
        {
            if (mMain == null)
            {
                mMain = this;
            }
        }

        // The first camera made unless the host sets another (stand-in only setter).
        public static Camera main { get { return mMain; } set { mMain = value; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return transform.position + new Vector3((p.x - Screen.width * 0.5f) / 100f, (p.y - Screen.height * 0.5f) / 100f, p.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction / direction.magnitude; }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest active GameObject on a layer in the mask whose sphere (centred on its
        /// position, radius half its largest scale) the ray meets within maxDistance; a sphere
        /// that holds the ray's origin is not hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject go in GameObject.mScene)
            {
                if (!go.activeSelf || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                Vector3 s = go.transform.localScale;
                float r = System.Math.Max(s.x, System.Math.Max(s.y, s.z)) * 0.5f;
                Vector3 oc = go.transform.position - ray.origin;
                float along = Vector3.Dot(oc, ray.direction);
                float miss2 = Vector3.Dot(oc, oc) - along * along;
                if (miss2 > r * r || Vector3.Dot(oc, oc) <= r * r)
                {
                    continue;
                }
                float half = (float)System.Math.Sqrt(r * r - miss2);
                float t = along - half;
                if (t >= 0 && t <= maxDistance && (!found || t < hitInfo.distance))
                {
                    found = true;
                    hitInfo.transform = go.transform;
                    hitInfo.distance = t;
                }
            }
            return found;
        }
    }
}
