// Stand-in for the Unity engine's rendering types: Sprite, Texture2D, RenderTexture, Material, Shader, Graphics,
// Camera, Skybox, Renderer, SpriteRenderer and SkinnedMeshRenderer. They hold their values; nothing is drawn. A blank art asset (made by Resources for a name) is a
// 100x100 sprite or texture. The camera is orthographic, unrotated, and sees a 1920x1080 screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideAndDontSave = 61,
    }

    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public class Texture : Object
    {
        internal int width, height;
    }

    public sealed class Texture2D : Texture
    {
        private Color[] _pixels;

        internal Texture2D() : this(100, 100) { }

        public Texture2D(int width, int height)
        {
            this.width = Math.Max(0, width);
            this.height = Math.Max(0, height);
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        private Color[] Pixels => _pixels ?? (_pixels = new Color[width * height]);

        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length < Pixels.Length)
            {
                Debug.LogError("Texture2D.SetPixels: size of data to be filled was larger than the size of data provided");
                return;
            }
            Array.Copy(colors, Pixels, Pixels.Length);
        }

        /// <summary>Reads the screen into the texture; no screen is drawn, so the area read is black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var black = Color.black;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int tx = destX + x, ty = destY + y;
                    if (tx >= 0 && tx < width && ty >= 0 && ty < height) Pixels[ty * width + tx] = black;
                }
        }

        /// <summary>Uploads the pixels to the graphics card in Unity; here the pixels are already where they are read.</summary>
        public void Apply() { }

        /// <summary>The pixels as an 8-bit RGBA PNG file.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new byte[height * (1 + 4 * width)];
            int i = 0;
            for (int y = height - 1; y >= 0; y--) // PNG rows go top down; Unity's rows go bottom up
            {
                raw[i++] = 0;
                for (int x = 0; x < width; x++)
                {
                    var c = Pixels[y * width + x];
                    raw[i++] = ToByte(c.r);
                    raw[i++] = ToByte(c.g);
                    raw[i++] = ToByte(c.b);
                    raw[i++] = ToByte(c.a);
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8; // bit depth
            header[9] = 6; // colour type: RGBA
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte ToByte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            png.Write(head, 0, 8);
            png.Write(data, 0, data.Length);
            uint crc = Crc(head.Skip(4).Concat(data));
            var tail = new byte[4];
            WriteInt(tail, 0, (int)crc);
            png.Write(tail, 0, 4);
        }

        private static uint Crc(IEnumerable<byte> bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return crc ^ 0xFFFFFFFF;
        }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }
    }

    public static class Graphics
    {
        /// <summary>Draws a texture into a render texture through a material's shader; nothing is drawn.</summary>
        public static void Blit(Texture source, RenderTexture dest) { }

        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public sealed class Sprite : Object
    {
        private Texture2D _texture;

        internal Sprite()
        {
            rect = new Rect(0f, 0f, 100f, 100f);
            pivot = new Vector2(50f, 50f);
        }

        /// <summary>The texture the sprite is cut from; a blank sprite's texture has the sprite's name.</summary>
        public Texture2D texture => _texture ?? (_texture = new Texture2D((int)rect.width, (int)rect.height) { name = name });

        /// <summary>In pixels of the texture.</summary>
        public Rect rect { get; }

        /// <summary>In pixels from the rect's bottom left corner.</summary>
        public Vector2 pivot { get; }

        internal float pixelsPerUnit => 100f;
    }

    public sealed class Shader : Object
    {
        internal Shader() { }

        public bool isSupported => true;
    }

    public class Material : Object
    {
        private Dictionary<string, float> _floats = new Dictionary<string, float>();
        private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        internal Shader shader;

        internal Material() { }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public HideFlags hideFlags { get; set; }

        public void SetFloat(string name, float value) { _floats[name] = value; }

        public void SetTexture(string name, Texture value) { _textures[name] = value; }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>The simulated screen, in pixels.</summary>
        internal static int screenWidth = 1920, screenHeight = 1080;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public float orthographicSize { get; set; } = 5f;
        public float farClipPlane { get; set; } = 1000f;

        private float UnitsPerPixel => 2f * orthographicSize / screenHeight;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var cam = transform.position;
            return new Vector3(cam.x + (position.x - screenWidth / 2f) * UnitsPerPixel,
                cam.y + (position.y - screenHeight / 2f) * UnitsPerPixel, cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var cam = transform.position;
            return new Vector3((position.x - cam.x) / UnitsPerPixel + screenWidth / 2f,
                (position.y - cam.y) / UnitsPerPixel + screenHeight / 2f, position.z - cam.z);
        }
    }

    public sealed class Skybox : Behaviour
    {
        public Material material { get; set; }
    }

    public class Renderer : Component
    {
        private Material _material;

        public bool enabled { get; set; } = true;

        /// <summary>Whether a camera would draw it: here, whenever it is enabled on an active object.</summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;

        public Material material
        {
            get => _material ?? (_material = new Material { name = "Default-Material" });
            set => _material = value;
        }

        /// <summary>World-space box around what is drawn.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var ppu = sprite.pixelsPerUnit;
                var size = new Vector3(sprite.rect.width / ppu, sprite.rect.height / ppu, 0f);
                var center = new Vector3(size.x / 2f - sprite.pivot.x / ppu, size.y / 2f - sprite.pivot.y / ppu, 0f);
                var scale = transform.lossyScale;
                var worldSize = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0f);
                return new Bounds(transform.position + Vector3.Scale(scale, center), worldSize);
            }
        }
    }

    public sealed class SkinnedMeshRenderer : Renderer
    {
        public bool updateWhenOffscreen { get; set; }
    }
}
