/*
 * Error codes fall in two bands: 2000xx for remote shut, timeouts and parsing, and 3000xx for
 * gateway closes.
 */
namespace PrireLor.Net
{
    public enum MessageError
    {
        RemoteShut = 200000,
        TimeOut = 200001,
        DataParser = 200003,
        HeartTimeOut = 200002,
        /// <summary>
        /// The gateway-close codes run consecutively from 300000 to 300006.
        /// </summary>
        GatewayClose_RegisterFail3 = 300000,
        GatewayClose_RegisterFail2 = 300001,
        GatewayClose_ServerClose3 = 300002,
        GatewayClose_ServerDisconnect3 = 300003,
        GatewayClose_ClientClose3 = 300004,
        GatewayClose_OtherException = 300005,
        GatewayClose_RegisterTimeOut = 300006
    }
}
