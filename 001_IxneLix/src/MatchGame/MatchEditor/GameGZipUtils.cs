/*
 * GZip helpers built on Unity.IO.Compression. They compress text into a MemoryStream, or wrap text
 * or bytes in a decompressing GZipStream that the caller reads from.
 */
using System.IO;
using System.Text;
using Unity.IO.Compression;

namespace MatchGame.MatchEditor
{
    public static class GameGZipUtils 
    {
        public static MemoryStream Compress(string text)
        {
            var bytes = Encoding.Default.GetBytes(text);
            var ms = new MemoryStream();
            // Disposing the GZipStream before returning writes the remaining compressed data and
            // the gzip footer.
            using (GZipStream gzip = new GZipStream(ms, CompressionMode.Compress))
            {
                gzip.Write(bytes, 0, bytes.Length);
            }
            return ms;
        }

        public static GZipStream Decompress(string text)
        {
            // Text is turned into bytes with Encoding.Default, the same encoding Compress uses.
            var bytes = Encoding.Default.GetBytes(text);
            return Decompress(bytes);
        }
        
        public static GZipStream Decompress(byte[] txtBuffer)
        {
            var sms = new MemoryStream(txtBuffer);
            // Passing false for leaveOpen means that disposing the returned GZipStream also closes
            // the MemoryStream behind it.
            var gzip = new GZipStream(sms, CompressionMode.Decompress, false);
            return gzip;
        }
    }
}
