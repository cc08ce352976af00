// Stand-in game server's small Main: serves on loopback until Enter is pressed.
using System;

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
                Console.ReadLine();
            }
        }
    }
}
