// Stands in for Unity's rendering types: a camera renders nothing, textures hold pixel arrays, PNG encoding hands on to ImageSharp.
using System;
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        /// <summary>
        /// Draws nothing in this stub, whereas Unity renders the camera's view into its target
        /// texture.
        /// </summary>
        public void Render()
        {
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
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

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// Format and mipmap are ignored here: pixels are always kept as Color32, whereas Unity
        /// stores the given format, so an RGB24 texture there has no alpha channel.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public Color GetPixel(int x, int y)
        {
            return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
                pixels[y * width + x] = color;
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
        }

        // Nothing is rendered here, so what a camera target holds, and so what is read back, is blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            ReadPixels(source, destX, destY);
        }

        /// <summary>
        /// Uploads nothing, unlike Unity; set pixels are already in the array that reads and
        /// encoding use.
        /// </summary>
        public void Apply(bool updateMipmaps = true)
        {
        }

        /// <summary>
        /// makeNoLongerReadable is ignored: pixels stay readable here, whereas Unity frees the CPU
        /// copy and later reads fail.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        public byte[] EncodeToPNG()
        {
            using (Image<Rgba32> image = new Image<Rgba32>(width, height))
            {
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = pixels[(height - 1 - y) * width + x];
                        image[x, y] = new Rgba32(c.r, c.g, c.b, c.a);
                    }
                using (MemoryStream stream = new MemoryStream())
                {
                    image.SaveAsPng(stream);
                    return stream.ToArray();
                }
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// Rect and pivot are ignored in this stub, while Unity's sprite shows only the rect of the
        /// texture, placed around the pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            color = source.color;
            name = source.name;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public bool receiveShadows = true;
        public UnityEngine.Rendering.ShadowCastingMode shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

        public Material material
        {
            get
            {
                if (sharedMaterial != null && !(sharedMaterial.name ?? "").EndsWith(" (Instance)"))
                    sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        public int vertexCount;
        public Color[] colors = new Color[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            get
            {
                if (sharedMesh != null && !(sharedMesh.name ?? "").EndsWith(" Instance"))
                    sharedMesh = new Mesh { name = sharedMesh.name + " Instance", vertexCount = sharedMesh.vertexCount, colors = (Color[])sharedMesh.colors.Clone() };
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public enum LightShadows
    {
        None = 0,
        Hard = 1,
        Soft = 2
    }

    public class Light : Behaviour
    {
        public LightShadows shadows;
        public float intensity = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3
    }
}

namespace UnityStandardAssets.ImageEffects
{
    // Stands in for the Standard Assets colour-correction camera effect: a saturation the death sequence animates.
    public class ColorCorrectionCurves : UnityEngine.MonoBehaviour
    {
        public float saturation = 1f;
    }
}
