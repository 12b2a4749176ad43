// Stand-in for the engine: screen capture (writes a blank PNG of the screen's size).

using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Writes a black 720 x 1280 image times superSize and prints `[screenshot] path`.
    /// </summary>
    public static class ScreenCapture
    {
        private static uint[] crcTable;

        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            // The file is complete when this call returns, unlike Unity, which takes the picture
            // from the rendered frame at the end of the current frame and uses the real screen
            // size.
            int width = 720 * superSize;
            int height = 1280 * superSize;
            string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
            Directory.CreateDirectory(dir);
            using (FileStream file = File.Create(filename))
            {
                file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                // 8-bit greyscale.
                byte[] header = new byte[13];
                WriteBigEndian(header, 0, (uint)width);
                WriteBigEndian(header, 4, (uint)height);
                header[8] = 8;
                WriteChunk(file, "IHDR", header);
                MemoryStream packed = new MemoryStream();
                using (ZLibStream zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
                {
                    // Each row: filter byte 0, then one zero byte per pixel.
                    byte[] row = new byte[width + 1];
                    for (int y = 0; y < height; y++)
                    {
                        zlib.Write(row);
                    }
                }
                WriteChunk(file, "IDAT", packed.ToArray());
                WriteChunk(file, "IEND", new byte[0]);
            }
            Player.Out.WriteLine("[screenshot] " + filename);
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, (uint)data.Length);
            stream.Write(length);
            byte[] typed = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
            data.CopyTo(typed, 4);
            stream.Write(typed);
            byte[] crc = new byte[4];
            WriteBigEndian(crc, 0, Crc(typed));
            stream.Write(crc);
        }

        private static void WriteBigEndian(byte[] buffer, int at, uint value)
        {
            buffer[at] = (byte)(value >> 24);
            buffer[at + 1] = (byte)(value >> 16);
            buffer[at + 2] = (byte)(value >> 8);
            buffer[at + 3] = (byte)value;
        }

        /// <summary>
        /// The CRC-32 PNG chunks carry.
        /// </summary>
        private static uint Crc(byte[] bytes)
        {
            if (crcTable == null)
            {
                crcTable = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    crcTable[n] = c;
                }
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in bytes)
            {
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
