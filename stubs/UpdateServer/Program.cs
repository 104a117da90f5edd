// Stand-in for the update server: runs UpdateServer on 127.0.0.1 until Enter is pressed.
using System;

namespace UpdateServerStandIn
{
    internal static class Program
    {
        /// <summary>Usage: UpdateServer &lt;folder&gt; [port]</summary>
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: UpdateServer <folder> [port]");
                return 1;
            }

            using (var server = new UpdateServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 0))
            {
                Console.WriteLine($"Update server stand-in serving {args[0]} at http://{server.Address}/ (Enter stops it)");
                Console.ReadLine();
            }

            return 0;
        }
    }
}
