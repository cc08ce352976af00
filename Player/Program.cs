// The Player: does Unity's part for the game. Starts the stand-in server, builds the first scene, runs frames and reads commands.
using System;
using System.IO;
using GameServer;

namespace BCPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var settings = new ServerSettings();
            string script = null, serverUrl = null;
            var resource = Studio.BC.EnumResourceType.Local;
            var resourceConfig = Studio.BC.EnumResourceConfigType.Online;
            // Arguments are checked in this order and may repeat, with the last one winning. Each
            // Substring offset is the length of its prefix, so "--afk=30" gives 30. Enum names
            // ignore case, and a bad name or number throws before the session starts.
            foreach (var arg in args)
            {
                if (arg == "--maintain") settings.Maintain = true;
                else if (arg == "--force-update") settings.ForceUpdate = true;
                else if (arg == "--web-pages") settings.WebPages = true;
                else if (arg.StartsWith("--config=")) settings.ServiceConfig = (ServiceConfigMode)Enum.Parse(typeof(ServiceConfigMode), arg.Substring(9), true);
                else if (arg.StartsWith("--resource=")) resource = (Studio.BC.EnumResourceType)Enum.Parse(typeof(Studio.BC.EnumResourceType), arg.Substring(11), true);
                else if (arg.StartsWith("--afk=")) settings.AfkKickSeconds = int.Parse(arg.Substring(6));
                else if (arg.StartsWith("--server=")) serverUrl = arg.Substring(9);
                else if (arg.StartsWith("--resource-config=")) resourceConfig = (Studio.BC.EnumResourceConfigType)Enum.Parse(typeof(Studio.BC.EnumResourceConfigType), arg.Substring(18), true);
                else script = arg;
            }
            // BC_DATA names the session's data folder. Without it, a bc-player folder under the
            // system temp path is used.
            string data = Environment.GetEnvironmentVariable("BC_DATA") ?? Path.Combine(Path.GetTempPath(), "bc-player");
            using (var session = new Session(data, settings, Console.Out, resource, serverUrl, resourceConfig))
            {
                // Without a script, commands come from standard input until it ends or Execute
                // returns false. The using block disposes the session in either case.
                var input = script == null ? Console.In : new StreamReader(script);
                string line;
                while ((line = input.ReadLine()) != null)
                    if (!session.Execute(line)) break;
            }
            return 0;
        }
    }
}
