// Stand-in for Unity's rendering, with nothing drawn: Sprite, SpriteRenderer, Texture2D and
// ImageConversion (reads a PNG's size), Camera (orthographic, screen pixels to world units),
// ScreenCapture (writes a blank PNG of the screen's size), Animator (remembers the trigger), AnimationClip.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        Rect rect;
        float pixelsPerUnit;

        public Texture2D texture { get; private set; }
        /// <summary>
        /// Centred on zero whatever the pivot; Unity's sprite bounds are offset by the pivot.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture.name };
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;

        public Bounds bounds => new Bounds(transform.position, sprite == null ? Vector3.zero : sprite.bounds.size);
    }

    public enum TextureFormat { ARGB32 }

    public class Texture2D : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
    }

    public static class ImageConversion
    {
        /// <summary>Takes the width and height from the PNG's header.</summary>
        public static bool LoadImage(this Texture2D texture, byte[] data)
        {
            // Reads only the size from a PNG header and stores no pixels; Unity decodes the image
            // and also accepts JPG.
            if (data.Length < 24 || !data.Take(8).SequenceEqual(Png.signature)) return false;
            texture.width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            texture.height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename) =>
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), Png.Blank(Screen.width, Screen.height));
    }

    static class Png
    {
        internal static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        /// <summary>A black one-bit greyscale image.</summary>
        internal static byte[] Blank(int width, int height)
        {
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 1;
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal)) zlib.Write(new byte[height * (1 + (width + 7) / 8)]);
            var png = new MemoryStream();
            png.Write(signature);
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(body);
            BinaryPrimitives.WriteUInt32BigEndian(number, Crc(body));
            png.Write(number);
        }

        static uint Crc(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor;

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        /// <summary>
        /// The input z is ignored; Unity's orthographic ScreenToWorldPoint uses it as the distance
        /// in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0) * UnitsPerPixel;

        /// <summary>
        /// The z here is scaled into pixels too; Unity's WorldToScreenPoint gives z in world units
        /// from the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) =>
            new Vector3(Screen.width / 2f, Screen.height / 2f, 0) + (position - transform.position) * (1 / UnitsPerPixel);
    }

    public class Animator : Behaviour
    {
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }
}
