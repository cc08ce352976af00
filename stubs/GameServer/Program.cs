// Stand-in game server's small Main: serves on loopback (HTTP on the port given, 0 or none: a free one) until Enter is pressed, or for good
// when it has no input, so that Players started with --server share it.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var settings = new ServerSettings();
            if (args.Length > 0) settings.Port = int.Parse(args[0]);
            using (var server = new StandInServer(settings))
            {
                server.Start();
                Console.WriteLine("service config: " + server.ServiceConfigUrl);
                if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
