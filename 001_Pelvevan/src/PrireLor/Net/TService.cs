/*
 * The TCP service: each ConnectChannel makes a new TChannel with the next id.
 */
using System.Net;

namespace PrireLor.Net
{
    public class TService : AService
    {
        private long idGenerator = 0;

        public override AChannel ConnectChannel(IPEndPoint ipEndPoint)
        {
            idGenerator++;
            return new TChannel(idGenerator, ipEndPoint);
        }
    }
}
