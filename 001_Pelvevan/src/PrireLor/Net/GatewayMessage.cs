/*
 * Gateway protocol codes are grouped as one main command constant plus sub-command constants, and
 * each packet class derives from VPacketBase and only carries fields. ClientConnectKey bundles two
 * socket ids and a gateway id. It travels inside CMD_GW_C_Register2, and CMD_GW_S_ResultBind3
 * returns the same two socket id fields alongside an error.
 */
namespace PrireLor.Net
{
	public class GatewayMessage
	{
		/// <summary>
		/// Sub codes 1 and 2 below belong to main code 0, not to main code 300.
		/// </summary>
		public const int MDM_KN_COMMAND = 0;
		public const int SUB_KN_DETECT_SOCKET = 1;
		public const int SUB_KN_VALIDATE_SOCKET = 2;

		public const int MDM_GW_GatewayServer		=   300;

		public const int SUB_GW_C_Register2			=   302;
		public const int SUB_GW_C_HeartGateway2		= 	304;

		/// <summary>
		/// Server-sent sub codes run from 401 to 410, while the client-sent ones are 302 and 304.
		/// </summary>
		public const int SUB_GW_S_ResultBind3		= 	401;
		public const int SUB_GW_S_ResultBind2		= 	402;
		public const int SUB_GW_S_ResultRegister3	= 	403;
		public const int SUB_GW_S_ResultRegister2	= 	404;
		public const int SUB_GW_S_CloseConnect3		= 	408;
		public const int SUB_GW_S_CloseConnect2		= 	409;
		public const int SUB_GW_S_HeartGateway2		=	410;
	}

	public class GatewayAddress
	{
		public ushort nID;
		public string strAddress;
		public ushort nPort;
	}

	public class CMD_GW_S_ResultBind3 : VPacketBase
	{
		public GatewayErrorType eError;
		public uint nIDSocketGateway3;
		public uint nIDSocketClient;
	}

	public class ClientConnectKey : VPacketBase
	{
		public uint nIDSocketGateway3 = 0;
		public uint nIDSocketClient   = 0;
		public ushort nIDGateway3     = 0;

		/// <summary>
		/// Every argument defaults to zero, so new ClientConnectKey() holds the same values as a
		/// key after Reset.
		/// </summary>
		public ClientConnectKey(uint _nIDSocketGateway3 = 0,
		                        uint _nIDSocketClient = 0, 
		                        ushort _nIDGateway3 = 0)
		{
			nIDSocketGateway3 = _nIDSocketGateway3;
			nIDSocketClient   = _nIDSocketClient;
			nIDGateway3       = _nIDGateway3;
		}

		public void Reset()
		{
			nIDSocketGateway3 = 0;
			nIDSocketClient   = 0;
			nIDGateway3       = 0;
		}
	}
	public class CMD_GW_C_Register2 : VPacketBase
	{
		public ClientConnectKey nKey;
	}
	public class CMD_GW_S_ResultBind2 : VPacketBase
	{
		public GatewayErrorType eError;
	}
	public class CMD_GW_S_ResultRegister3 : VPacketBase
	{
		public GatewayErrorType eResult;
	}
	public class CMD_GW_S_ResultRegister2 : VPacketBase
	{
		public GatewayErrorType eResult;
	}
	public class CMD_GW_S_CloseConnect3 : VPacketBase
	{
		public CloseConnectReason eReason;
	}
	public class CMD_GW_S_CloseConnect2 : VPacketBase
	{
		public CloseConnectReason eReason;
	}

}
