/*
 * Reads 16- and 32-bit integers from table data streams by filling one shared four-byte buffer and
 * decoding it with BitConverter in the platform's byte order.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace IxneLix.Common.Config
{
    static class DatabaseStreamReader
    {
        static byte[] reader_buffer = new byte[4];

        private static void ReadFully(Stream stream, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                int read = stream.Read(reader_buffer, offset, count - offset);
                if (read <= 0)
                    throw new EndOfStreamException();
                offset += read;
            }
        }

        public static UInt16 ReadUShort(Stream stream)
        {
            // Only the first two buffer bytes are decoded. For example, bytes 01 02 on a
            // little-endian machine give 0x0201, which is 513.
            ReadFully(stream, 2);
            return BitConverter.ToUInt16(reader_buffer, 0);
        }

        public static Int32 ReadInt(Stream stream)
        {
            ReadFully(stream, 4);
            return BitConverter.ToInt32(reader_buffer, 0);
        }

        public static UInt32 ReadUInt(Stream stream)
        {
            ReadFully(stream, 4);
            return BitConverter.ToUInt32(reader_buffer, 0);
        }
    }
}
