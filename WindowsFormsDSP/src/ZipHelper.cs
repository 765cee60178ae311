using System.IO;
using System.IO.Compression;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 压缩存储: the preset store keeps the DSP-PRO file contents GZip-compressed.
    /// </summary>
    public static class ZipHelper
    {
        public static byte[] Compress(byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
                {
                    zip.Write(data, 0, data.Length);
                }
                // Read only after the GZipStream is disposed: disposing writes the last block and
                // the footer, so an earlier ToArray would give a cut-off stream.
                return output.ToArray();
            }
        }

        public static byte[] Decompress(byte[] data)
        {
            using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                zip.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
