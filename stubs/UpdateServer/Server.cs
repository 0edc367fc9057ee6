/*
 * Stand-in for the update server the client asks at start (UpdateController). It listens on 127.0.0.1 and
 * answers HTTP "GET /version" with the newest app version it announces and whether the upgrade is forced, as
 * JSON: {"version":"1.1.0","force":true}. Any other path is not found.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace IxneLixUpdateServer
{
    public class Server
    {
        private readonly TcpListener _listener;
        private readonly string _announcement;

        public Server(int port, string version, bool force)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _announcement = string.Format("{{\"version\":\"{0}\",\"force\":{1}}}", version, force ? "true" : "false");
        }

        /// <summary>
        /// The port listened on (the one given, or the one picked for port 0).
        /// </summary>
        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            _listener.Start();
            Thread accept = new Thread(AcceptLoop);
            accept.IsBackground = true;
            accept.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    Thread serve = new Thread(() => Serve(client));
                    serve.IsBackground = true;
                    serve.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        // One request a connection: the request line, the headers up to the blank line, then the answer.
        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
                    string line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                    {
                    }
                    bool found = request.Length > 1 && request[0] == "GET" && request[1] == "/version";
                    byte[] body = Encoding.UTF8.GetBytes(found ? _announcement : "not found");
                    string head = string.Format("HTTP/1.1 {0}\r\nContent-Type: {1}\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n",
                        found ? "200 OK" : "404 Not Found", found ? "application/json" : "text/plain", body.Length);
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    stream.Write(body, 0, body.Length);
                    Console.WriteLine("{0} {1}: {2}", request[0], request.Length > 1 ? request[1] : string.Empty, found ? _announcement : "404");
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
