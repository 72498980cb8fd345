/*
 * Makes the channels that sessions connect through.
 */
using System.Net;

namespace PrireLor.Net
{
    public abstract class AService
    {
        public abstract AChannel ConnectChannel(IPEndPoint ipEndPoint);
    }
}
