// Stand-in for the update server: the console entry. Usage: IxneLixUpdateServer VERSION [force]
// announces VERSION ("major.minor.res") as the newest app version, forced with "force". It listens on the port of
// IXNELIX_UPDATE_SERVER (the client's setting, 127.0.0.1:PORT; default port 7791).
using System;
using System.Threading;

namespace IxneLixUpdateServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: IxneLixUpdateServer VERSION [force]");
                return;
            }
            string address = Environment.GetEnvironmentVariable("IXNELIX_UPDATE_SERVER");
            int port;
            if (string.IsNullOrEmpty(address) || !int.TryParse(address.Substring(address.LastIndexOf(':') + 1), out port))
            {
                port = 7791;
            }
            Server server = new Server(port, args[0], args.Length > 1 && args[1] == "force");
            server.Start();
            Console.WriteLine("update server on 127.0.0.1:{0}, newest app version {1}{2}", server.Port, args[0], args.Length > 1 && args[1] == "force" ? ", forced" : string.Empty);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
