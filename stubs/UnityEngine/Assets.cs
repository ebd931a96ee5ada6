// Part of the Unity engine stand-in: art and data assets (Texture, Texture2D, Sprite, AudioClip, TextAsset, Material); art is blank.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public partial class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    // Keeps a size, not pixels: a loaded PNG is given back as it was, anything else encodes as a blank image.
    public partial class Texture2D : Texture
    {
        byte[] m_png;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // reads the size of a PNG or JPEG image
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            int w = 0, h = 0;
            if (data[0] == 0x89 && data[1] == (byte)'P')
            {
                w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            else if (data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 8 < data.Length;)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    byte marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xC2) { h = (data[i + 5] << 8) | data[i + 6]; w = (data[i + 7] << 8) | data[i + 8]; break; }
                    i += 2 + ((data[i + 2] << 8) | data[i + 3]);
                }
            }
            if (w <= 0 || h <= 0) return false;
            width = w;
            height = h;
            // A JPEG sets only the size and is not kept, so its EncodeToPNG later gives a blank
            // image, whereas Unity decodes the JPEG's pixels and encodes those.
            m_png = data[0] == 0x89 ? data : null;
            return true;
        }

        public byte[] EncodeToPNG()
        {
            // A loaded PNG comes back byte for byte, whereas Unity re-encodes the texture's
            // pixels, so chunks and compression can differ there.
            if (m_png != null) return (byte[])m_png.Clone();
            var raw = new MemoryStream();
            // Each scanline is a zero filter byte plus four zero bytes per pixel (a row 2 pixels
            // wide is 9 bytes), so the image is fully transparent black, where Unity would encode
            // the texture's actual pixels.
            var row = new byte[1 + width * 4];
            for (int y = 0; y < height; y++) raw.Write(row, 0, row.Length);
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var ihdr = new byte[13];
            WriteBE(ihdr, 0, width);
            WriteBE(ihdr, 4, height);
            ihdr[8] = 8;
            ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[4];
            WriteBE(head, 0, data.Length);
            s.Write(head);
            byte[] t = Encoding.ASCII.GetBytes(type);
            s.Write(t);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (byte[] part in new[] { t, data })
                foreach (byte x in part)
                {
                    crc ^= x;
                    for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            WriteBE(head, 0, (int)~crc);
            s.Write(head);
        }
    }

    public sealed partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        internal Vector2 m_pivot;
        internal float m_pixelsPerUnit = 100f;

        // size and centre in world units, relative to the pivot
        internal Bounds bounds => new Bounds((rect.size * 0.5f - m_pivot) / m_pixelsPerUnit, rect.size / m_pixelsPerUnit);

        // pivot is given as a fraction of the rectangle
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite
        {
            texture = texture,
            rect = rect,
            m_pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
            name = texture != null ? texture.name : ""
        };
    }

    // A placeholder clip lasts 0 seconds.
    public sealed partial class AudioClip : Object
    {
        public float length { get; }
    }

    public partial class TextAsset : Object
    {
        readonly byte[] m_bytes;

        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_bytes = bytes ?? new byte[0]; }

        public string text => Encoding.UTF8.GetString(m_bytes);
        public override string ToString() => text;
    }

    public partial class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }
}
