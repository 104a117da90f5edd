// Stand-in for the ADM tracker and its remote-configuration server, used to run the program's device code here.
using System;
using System.Globalization;
using System.Threading;

namespace AdmTracker
{
    internal static class Program
    {
        private const string Usage =
            "usage: dotnet run --project stubs/AdmTracker -- <port> [--imei N] [--password P] [--model ADM50|ADM100|ADM007BLE]";

        public static int Main(string[] args)
        {
            int port = -1;
            string imei = "123456789012345";
            string password = "0";
            string model = "ADM50";
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                bool hasValue = i + 1 < args.Length;
                if (arg == "--imei" && hasValue)
                {
                    imei = args[++i];
                }
                else if (arg == "--password" && hasValue)
                {
                    password = args[++i];
                }
                else if (arg == "--model" && hasValue)
                {
                    model = args[++i];
                }
                else if (port < 0 && int.TryParse(arg, NumberStyles.None, CultureInfo.InvariantCulture, out int parsed) && parsed <= 65535)
                {
                    port = parsed;
                }
                else
                {
                    Console.Error.WriteLine(Usage);
                    return 2;
                }
            }

            if (port < 0)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            TrackerStandIn standIn;
            try
            {
                standIn = new TrackerStandIn(imei, password, model);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(Usage);
                return 2;
            }

            using (standIn)
            {
                standIn.Log = message => Console.WriteLine(message);
                int boundPort = standIn.Start(port);
                Console.WriteLine("ADM tracker stand-in: {0}, IMEI {1}, password '{2}', listening on 127.0.0.1:{3} (Ctrl+C stops)",
                    standIn.Model, standIn.Imei, standIn.Password, boundPort);

                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                stop.Wait();
            }

            return 0;
        }
    }
}
