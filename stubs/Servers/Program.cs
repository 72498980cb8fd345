// Servers stand-in (not the real servers): the console program. Usage: Servers [HTTP port, default
// 18080]; runs until Ctrl+C, printing a line for each request it answers.
using System;
using System.Threading;

namespace Servers
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using (new ServerHost(port, Console.Out))
            {
                Console.WriteLine("data server http://127.0.0.1:{0}/, login server 127.0.0.1:{1}, gateways 127.0.0.1:{2}..{3}; Ctrl+C stops",
                    port, LoginServer.Port, Gateways.FirstPort, Gateways.FirstPort + Gateways.Count - 1);
                stop.Wait();
            }
        }
    }
}
