// Servers stand-in (not the real servers): starts and stops them all on 127.0.0.1 — the data server
// (HTTP, on the port given), the login server (TCP 9000) and the gateways (TCP 9001..9003), the last
// two sharing one login service.
using System;
using System.IO;

namespace Servers
{
    public sealed class ServerHost : IDisposable
    {
        readonly DataServer data;
        readonly LoginServer login;
        readonly Gateways gateways;

        public ServerHost(int httpPort, TextWriter log)
        {
            var service = new LoginService(log);
            data = new DataServer(httpPort, log);
            login = new LoginServer(service);
            gateways = new Gateways(service);
        }

        public void Dispose()
        {
            data.Stop();
            login.Stop();
            gateways.Stop();
        }
    }
}
