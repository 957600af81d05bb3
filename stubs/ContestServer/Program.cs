// Contest stand-in: a plain stand-in of the contest's server for this machine (not the real server).
// Starts it on 127.0.0.1 at the port given on the command line (default 5080) and runs until
// Ctrl+C or SIGTERM.
using System;

namespace ContestServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = Server.DefaultPort;
            if (args.Length > 0 && (!int.TryParse(args[0], out port) || port < 1 || port > 65535))
            {
                Console.Error.WriteLine("usage: ContestServer [port]   (default " + Server.DefaultPort + ")");
                return 2;
            }

            using (Server server = Server.Start(port, Console.Out))
            {
                server.WaitForShutdown();
            }
            return 0;
        }
    }
}
