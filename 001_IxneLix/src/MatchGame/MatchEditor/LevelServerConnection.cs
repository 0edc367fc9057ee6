/*
 * The editor's TCP connection to the level server. A message on the wire is
 * [int32 length][int32 EMessageId][protobuf-net bytes of the record], little-endian, the length
 * counting the id and the record. A reader thread queues what arrives; the editor drains the queue
 * on its main thread. A lost connection queues MSG_NetDisconnected_Notice. The level server
 * stand-in (stubs/LevelServer) uses the same Write/Read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
    public class LevelServerConnection
    {
        private const int ConnectTimeoutMs = 3000;

        /// <summary>
        /// The client is created once per instance and closed by Connect's failure paths, Close and
        /// Lost, so each instance makes at most one connection.
        /// </summary>
        private readonly TcpClient _client = new TcpClient();
        /// <summary>
        /// Pairs of message id and body bytes in arrival order. The reader thread fills it and the
        /// caller drains it, so every access locks the queue itself.
        /// </summary>
        private readonly Queue<KeyValuePair<int, byte[]>> _inbox = new Queue<KeyValuePair<int, byte[]>>();
        private NetworkStream _stream;
        /// <summary>
        /// Set by Close or Lost and never cleared, so Connected stays false afterwards. It is
        /// volatile because the reader thread and the caller's thread both read and write it.
        /// </summary>
        private volatile bool _closed;

        public bool Connected
        {
            // _stream is null until Connect succeeds, so this is false before Connect.
            get { return _stream != null && !_closed; }
        }

        /// <summary>
        /// Connects and starts the reader; false when the server cannot be reached.
        /// </summary>
        public bool Connect(string host, int port)
        {
            try
            {
                // Wait returns false once ConnectTimeoutMs passes; closing the client abandons the
                // pending connect. An unreachable host makes Wait throw, and the catch below
                // handles that.
                if (!_client.ConnectAsync(host, port).Wait(ConnectTimeoutMs))
                {
                    _client.Close();
                    return false;
                }
            }
            catch (Exception)
            {
                _client.Close();
                return false;
            }
            _stream = _client.GetStream();
            Thread reader = new Thread(ReadLoop);
            // A background thread, so a reader blocked in Read does not keep the process alive.
            reader.IsBackground = true;
            reader.Start();
            return true;
        }

        public void Send(EMessageId id, object record)
        {
            // A send while disconnected drops the record and queues a disconnect notice, which the
            // editor sees when it drains the queue.
            if (!Connected)
            {
                Enqueue((int)EMessageId.MSG_NetDisconnected_Notice, new byte[0]);
                return;
            }
            try
            {
                Write(_stream, (int)id, record);
            }
            catch (Exception)
            {
                // A failed write counts as a lost connection: Lost closes the client and queues
                // the notice.
                Lost();
            }
        }

        /// <summary>
        /// Never blocks. When the queue is empty it returns false with id 0 and a null body, so the
        /// caller can loop until false to drain everything.
        /// </summary>
        public bool TryReceive(out int id, out byte[] body)
        {
            lock (_inbox)
            {
                if (_inbox.Count == 0)
                {
                    id = 0;
                    body = null;
                    return false;
                }
                KeyValuePair<int, byte[]> message = _inbox.Dequeue();
                id = message.Key;
                body = message.Value;
                return true;
            }
        }

        public void Close()
        {
            // Setting _closed before closing the client makes Lost do nothing when the reader's
            // Read then fails. An explicit Close therefore queues no notice.
            _closed = true;
            _client.Close();
        }

        public static void Write(Stream stream, int id, object record)
        {
            MemoryStream body = new MemoryStream();
            if (record != null)
            {
                ProtoBuf.Serializer.NonGeneric.Serialize(body, record);
            }
            MemoryStream frame = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(frame);
            // The length counts the 4-byte id plus the body. For example, a 10-byte record gives
            // length 14 and an 18-byte frame; a null record gives length 4.
            writer.Write((int)body.Length + 4);
            writer.Write(id);
            // GetBuffer can be longer than the data, so only Length bytes are copied.
            writer.Write(body.GetBuffer(), 0, (int)body.Length);
            writer.Flush();
            // Each whole frame is written under a lock on the stream, so frames written from two
            // threads cannot interleave.
            lock (stream)
            {
                stream.Write(frame.GetBuffer(), 0, (int)frame.Length);
                stream.Flush();
            }
        }

        /// <summary>
        /// Reads one message; false at the end of the stream.
        /// </summary>
        public static bool Read(Stream stream, out int id, out byte[] body)
        {
            id = 0;
            body = null;
            byte[] head = new byte[8];
            if (!ReadFully(stream, head))
            {
                return false;
            }
            int length = BitConverter.ToInt32(head, 0);
            id = BitConverter.ToInt32(head, 4);
            // A length under 4 cannot hold the id, so it ends reading as if the stream had closed.
            if (length < 4)
            {
                return false;
            }
            body = new byte[length - 4];
            return ReadFully(stream, body);
        }

        public static T Parse<T>(byte[] body)
        {
            return ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(body));
        }

        private static bool ReadFully(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                // Read may return fewer bytes than asked for, so the loop repeats until the buffer
                // is full; 0 means the stream ended.
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        private void ReadLoop()
        {
            try
            {
                int id;
                byte[] body;
                while (Read(_stream, out id, out body))
                {
                    Enqueue(id, body);
                }
            }
            catch (Exception)
            {
            }
            // Every way out of the loop, whether end of stream, a bad length or an exception,
            // reaches Lost.
            Lost();
        }

        private void Lost()
        {
            // The reader and a failing Send can both get here. The flag lets only the first call
            // close the client and queue the notice.
            if (!_closed)
            {
                _closed = true;
                _client.Close();
                Enqueue((int)EMessageId.MSG_NetDisconnected_Notice, new byte[0]);
            }
        }

        private void Enqueue(int id, byte[] body)
        {
            lock (_inbox)
            {
                _inbox.Enqueue(new KeyValuePair<int, byte[]>(id, body));
            }
        }
    }
}
