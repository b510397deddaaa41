// Stand-in for Unity's built-in components and assets: Camera, Renderer, Material, Shader, textures,
// Sprite, Animation, AudioSource, GUITexture, GUIText, TextMesh, Canvas, Collider and Physics.
// There is no renderer: Camera.Render draws nothing and textures hold blank pixels; EncodeToPNG hands
// them on to StbImageWriteSharp. Colliders are boxes, tested by translation alone.
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Shader : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture2D : Texture
    {
        byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        /// <summary>
        /// Checks bounds only: unlike Unity, no pixels are copied, and destX and destY are ignored.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Reads from the active render texture, else the screen.
            RenderTexture target = RenderTexture.active;
            int targetWidth = target != null ? target.width : Screen.width, targetHeight = target != null ? target.height : Screen.height;
            if (source.x < 0 || source.y < 0 || System.Math.Round(source.x + source.width) > targetWidth || System.Math.Round(source.y + source.height) > targetHeight)
                Debug.LogError("Trying to read pixel out of bounds");
        }

        /// <summary>
        /// Empty: Unity uploads the pixels to the GPU here.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
            return png.ToArray();
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            properties = new Dictionary<string, object>(source.properties);
        }

        T Get<T>(string name)
        {
            object value;
            return properties.TryGetValue(name, out value) ? (T)value : default(T);
        }

        public void SetFloat(string name, float value)
        {
            properties[name] = value;
        }

        public float GetFloat(string name)
        {
            return Get<float>(name);
        }

        public void SetColor(string name, Color value)
        {
            properties[name] = value;
        }

        public Color GetColor(string name)
        {
            return Get<Color>(name);
        }

        public void SetTexture(string name, Texture value)
        {
            properties[name] = value;
        }

        public Texture GetTexture(string name)
        {
            return Get<Texture>(name);
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public Bounds bounds;
        Material instance;

        /// <summary>
        /// This renderer's own copy of the shared material, made on first use.
        /// </summary>
        public Material material
        {
            get
            {
                if (instance == null)
                    instance = new Material(sharedMaterial);
                return instance;
            }
        }
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;
        public float orthographicSize = 5;

        public void Render()
        {
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3((rect.x + position.x * rect.width) * Screen.width, (rect.y + position.y * rect.height) * Screen.height, position.z);
        }

        /// <summary>
        /// An orthographic camera looking along +z.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            // Rotation and projection mode are ignored, while Unity follows both; with
            // orthographicSize 5 each pixel spans 10 / Screen.height world units.
            float unit = orthographicSize / (Screen.height * 0.5f);
            Vector3 offset = new Vector3((position.x - Screen.width * 0.5f) * unit, (position.y - Screen.height * 0.5f) * unit, 0);
            return new Ray(transform.position + offset, new Vector3(0, 0, 1));
        }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        string playing;

        /// <summary>
        /// The state of a clip; asking for a clip adds it.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                // An unknown name gets a new state here, whereas Unity returns null for a clip the
                // Animation lacks.
                AnimationState state = states.Find(s => s.name == name);
                if (state == null)
                {
                    state = new AnimationState { name = name };
                    states.Add(state);
                }
                return state;
            }
        }

        /// <summary>
        /// Plays the first clip.
        /// </summary>
        public bool Play()
        {
            return states.Count > 0 && Play(states[0].name);
        }

        public bool Play(string name)
        {
            // Any name plays and returns true; Unity returns false when there is no such clip.
            playing = this[name].name;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return playing == name && enabled && gameObject.activeInHierarchy;
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing;

        public void Play()
        {
            playing = true;
        }

        public bool isPlaying
        {
            // Once played it stays playing while enabled and active: there is no clip whose end,
            // and no Stop, could clear it.
            get { return playing && enabled && gameObject.activeInHierarchy; }
        }
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public class GUIText : Behaviour
    {
        public string text = string.Empty;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// Where along the ray it enters this box (slab test), or -1 if it misses.
        /// </summary>
        internal float Enter(Ray ray)
        {
            Vector3 c = transform.position + center;
            float near = 0, far = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                float lo = c[axis] - size[axis] / 2, hi = c[axis] + size[axis] / 2, o = ray.origin[axis], d = ray.direction[axis];
                if (d == 0)
                {
                    if (o < lo || o > hi)
                        return -1;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position + center, b = other.transform.position + other.center;
            for (int axis = 0; axis < 3; axis++)
            {
                if (System.Math.Abs(a[axis] - b[axis]) * 2 > size[axis] + other.size[axis])
                    return false;
            }
            return true;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        static List<Collider> Colliders()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                Collider c = go.GetComponent<Collider>();
                if (go.live && c != null)
                    all.Add(c);
            }
            return all;
        }

        /// <summary>
        /// The nearest collider that the ray meets within distance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            float nearest = distance;
            foreach (Collider c in Colliders())
            {
                // A ray that starts inside a box hits it at distance 0, whereas Unity's raycast
                // does not detect a collider around its origin.
                float d = c.Enter(ray);
                if (d >= 0 && d <= nearest)
                {
                    nearest = d;
                    hit.transform = c.transform;
                }
            }
            return hit.transform != null;
        }

        /// <summary>
        /// OnTriggerEnter when a trigger and another collider first overlap, OnTriggerStay after;
        /// both objects hear it.
        /// </summary>
        internal static void Triggers()
        {
            List<Collider> all = Colliders();
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].Overlaps(all[j]))
                        now.Add(new KeyValuePair<Collider, Collider>(all[i], all[j]));
                }
            }
            foreach (KeyValuePair<Collider, Collider> pair in now)
            {
                string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                if (pair.Key && pair.Value)
                    Engine.Message(pair.Key.gameObject, message, pair.Value, false);
                if (pair.Key && pair.Value)
                    Engine.Message(pair.Value.gameObject, message, pair.Key, false);
            }
            // No Rigidbody is needed and OnTriggerExit is never sent: a pair that stops
            // overlapping just drops out of touching, while Unity requires a Rigidbody and sends
            // OnTriggerExit.
            touching = now;
        }
    }
}
