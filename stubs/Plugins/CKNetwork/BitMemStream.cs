// Stand-in for CKNetwork's BitMemStream: an in-memory stream that is written first, then inverted and read
// back from the start. WirtePB writes a protobuf message as a length-prefixed block (uint32 little-endian
// length, then the bytes); Serial(ref MemoryStream) writes or reads such a block.
using System;
using System.IO;

namespace CKNetwork
{
    public class BitMemStream : IStream
    {
        private MemoryStream _buffer = new MemoryStream();
        private bool _isReading;

        public BitMemStream(bool inputStream)
        {
            _isReading = inputStream;
        }

        // Switches between writing and reading; reading starts at the beginning of what was written.
        public void Invert()
        {
            _isReading = !_isReading;
            _buffer.Position = 0;
        }

        public void WirtePB<T>(T pb)
        {
            if (_isReading)
            {
                throw new InvalidOperationException("BitMemStream is in reading mode");
            }
            using (MemoryStream ms = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(ms, pb);
                WriteBlock(ms.ToArray());
            }
        }

        public void Serial(ref MemoryStream b)
        {
            if (_isReading)
            {
                byte[] lenBytes = ReadBytes(4);
                int len = (int)BitConverter.ToUInt32(ToLittleEndian(lenBytes), 0);
                byte[] data = ReadBytes(len);
                if (b == null)
                {
                    b = new MemoryStream();
                }
                b.Write(data, 0, data.Length);
            }
            else
            {
                WriteBlock(b == null ? new byte[0] : b.ToArray());
            }
        }

        private void WriteBlock(byte[] data)
        {
            byte[] len = ToLittleEndian(BitConverter.GetBytes((uint)data.Length));
            _buffer.Write(len, 0, 4);
            _buffer.Write(data, 0, data.Length);
        }

        private byte[] ReadBytes(int count)
        {
            byte[] data = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = _buffer.Read(data, read, count - read);
                if (n <= 0)
                {
                    throw new EndOfStreamException("BitMemStream: read past the end");
                }
                read += n;
            }
            return data;
        }

        private static byte[] ToLittleEndian(byte[] bytes)
        {
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }
    }
}
