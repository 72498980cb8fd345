/*
 * Two byte-sized enums, one of gateway result codes and one of connection-close reasons, each
 * starting at zero and counting up by one.
 */
namespace PrireLor.Net
{
    public enum GatewayErrorType : byte
    {
        /// <summary>
        /// Zero means success; every other member is a failure code, from 1 (IsGateway) to 18
        /// (OtherException).
        /// </summary>
        GatewayErrorType_Success = 0,
        GatewayErrorType_IsGateway,
        GatewayErrorType_NotGateway,
        GatewayErrorType_Virtual,
        GatewayErrorType_NotVirtual,
        GatewayErrorType_ExistSocket,
        GatewayErrorType_UnExistSocket,
        GatewayErrorType_ExistID,
        GatewayErrorType_ConnectFull,
        GatewayErrorType_Active,
        GatewayErrorType_UnActive,
        GatewayErrorType_Disconnect,
        GatewayErrorType_IndexError,
        GatewayErrorType_SizeError,
        GatewayErrorType_ConnectFail,
        GatewayErrorType_OutLimit,
        GatewayErrorType_SendFail,
        GatewayErrorType_IPUnsame,
        GatewayErrorType_OtherException
    }

    public enum CloseConnectReason : byte
    {
        /// <summary>
        /// The values run from 0 to 3, well inside the byte backing type.
        /// </summary>
        CloseConnectReason_ServerClose = 0,
        CloseConnectReason_ServerDisconnect,
        CloseConnectReason_ClientClose,
        CloseConnectReason_OtherException
    }
}
