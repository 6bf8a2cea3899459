// Start of the stand-in for the online service: listens on the loopback address only.
// Usage: WebServer [--port N] [--account user:password[:first:last]]...
using System;
using System.Collections.Generic;
using System.Threading;

namespace Telvimex.Stubs.WebServer
{
    public static class Program
    {
        /// <summary>
        /// The port configuration.json points every service address at.
        /// </summary>
        public const int DefaultPort = 18080;

        public static int Main(string[] args)
        {
            int port = DefaultPort;
            var accounts = new List<Account>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length)
                {
                    port = int.Parse(args[++i]);
                }
                else if (args[i] == "--account" && i + 1 < args.Length)
                {
                    accounts.Add(Account.Parse(args[++i]));
                }
                else
                {
                    Console.Error.WriteLine("Usage: WebServer [--port N] [--account user:password[:first:last]]...");
                    return 2;
                }
            }

            using (var server = new LocalWebServer(port, accounts))
            {
                server.Start();
                Console.WriteLine("Listening on " + server.BaseAddress + " with " + accounts.Count + " account(s); end with Ctrl+C.");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }
            return 0;
        }
    }
}
