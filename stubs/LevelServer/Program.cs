// Stand-in for the level server: the console entry. Usage: IxneLixLevelServer [data folder]
// (default ./LevelServerData, or IXNELIX_LEVEL_SERVER_ROOT); the port is IXNELIX_LEVEL_SERVER_PORT (default 7790).
using System;
using System.Threading;

namespace IxneLixLevelServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string root = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("IXNELIX_LEVEL_SERVER_ROOT");
            if (string.IsNullOrEmpty(root))
            {
                root = "LevelServerData";
            }
            int port;
            if (!int.TryParse(Environment.GetEnvironmentVariable("IXNELIX_LEVEL_SERVER_PORT"), out port))
            {
                port = 7790;
            }
            Server server = new Server(root, port);
            server.Start();
            Console.WriteLine("level server on 127.0.0.1:{0}, data in {1}", server.Port, System.IO.Path.GetFullPath(root));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
