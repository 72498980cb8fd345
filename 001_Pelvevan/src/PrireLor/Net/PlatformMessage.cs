/*
 * Client and server logic heartbeats share sub code 1 under main 400.
 */
namespace PrireLor.Net
{
	public class PlatformMessage
	{
		public const int MDM_CS_Platform = 400;
		public const int SUB_CS_C_HeartLogic    = 1;
		public const int SUB_CS_C_MessageError  = 4;

		public const int SUB_CS_S_HeartLogic    = 1;
	}
}
