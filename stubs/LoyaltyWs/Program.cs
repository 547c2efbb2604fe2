// Stand-in for the loyalty web service: starts the small replacement server on 127.0.0.1.
// Usage: dotnet run --project stubs/LoyaltyWs -- PORT DATA.json
using System;
using System.IO;
using System.Threading;

namespace JalvoTix.Stubs
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string chemin = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.json");

            var server = LoyaltyWsServer.Start(port, chemin);
            Console.WriteLine("LoyaltyWs stand-in listening on http://127.0.0.1:" + port + "/loyalty/rest/cydeliamobile/ (" + chemin + ")");

            var fin = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; fin.Set(); };
            fin.WaitOne();

            server.Stop();
            return 0;
        }
    }
}
